// A stand-in for the Unity engine: the camera, and parts that only hold values (nothing is drawn or heard).
using System;
using System.Collections.Generic;
using System.Linq;
using static System.FormattableString;

namespace UnityEngine
{
    // Orthographic, on an 800x600 screen.
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;

        public float aspect => 800f / 600f;

        // The live camera tagged MainCamera.
        public static Camera main => Engine.Active().Where(o => o.CompareTag("MainCamera")).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c is not null);

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unit = orthographicSize * 2f / 600f;
            Vector3 eye = transform.position;
            // Ignores the camera's rotation, which Unity applies.
            return new Vector3(eye.x + (position.x - 400f) * unit, eye.y + (position.y - 300f) * unit, eye.z + position.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            // The ray always points along +z, ignoring the camera's rotation, where Unity uses the
            // camera's forward direction.
            return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane)), new Vector3(0f, 0f, 1f));
        }
    }

    public class Mesh
    {
        public Vector3[] vertices;
        public int[] triangles;

        public override string ToString() => $"Mesh of {vertices.Length} vertices, {triangles.Length / 3} triangles";
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class MeshRenderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public class Shader
    {
        public string name;

        /// <summary>
        /// Always makes a shader, where Unity returns null for a name it can't find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material
    {
        public Shader shader;
        public Color color;

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public override string ToString() => $"{shader.name} {color}";
    }

    public class ParticleSystem : Component
    {
        float rate;

        public bool isPlaying { get; private set; }

        public EmissionModule emission => new EmissionModule(this);

        public void Play()
        {
            isPlaying = true;
        }

        public struct EmissionModule
        {
            readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system)
            {
                this.system = system;
            }

            public float rateOverTime
            {
                get => system.rate;
                set => system.rate = value;
            }

            public override string ToString() => Invariant($"rateOverTime {rateOverTime}");
        }
    }

    public class AudioSource : Component
    {
        public float volume = 1f;
        public float pitch = 1f;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }
    }

    // Records each shape drawn, for the host to list.
    public static class Gizmos
    {
        public static Color color;
        public static readonly List<string> drawn = new List<string>();

        public static void DrawSphere(Vector3 center, float radius) => drawn.Add(Invariant($"sphere {center} radius {radius} {color}"));

        public static void DrawWireSphere(Vector3 center, float radius) => drawn.Add(Invariant($"wire sphere {center} radius {radius} {color}"));
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);

        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class RequireComponent : Attribute
    {
        /// <summary>
        /// Does nothing here, unlike Unity, where AddComponent also adds the required component.
        /// </summary>
        public RequireComponent(Type requiredComponent)
        {
        }
    }
}
