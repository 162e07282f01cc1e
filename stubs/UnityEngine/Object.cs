// A stand-in for the Unity engine: objects, game objects and their components.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        internal virtual bool alive => !destroyed;

        // As in Unity, a destroyed object equals null.
        public static bool operator ==(Object a, Object b)
        {
            bool aGone = a is null || !a.alive;
            bool bGone = b is null || !b.alive;
            return aGone || bGone ? aGone && bGone : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object obj) => obj != null;

        public override bool Equals(object other) => ReferenceEquals(this, other);

        public override int GetHashCode() => base.GetHashCode();

        // A live copy; fields that pointed at the original's own parts point at the copy's.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag, layer = original.layer };
            copy.SetActive(original.activeSelf);
            var copies = new Dictionary<Object, Object> { [original] = copy, [original.transform] = copy.transform };
            foreach (var component in original.components.Skip(1))
            {
                // MemberwiseClone copies every field, private and non-serialized ones too, where
                // Unity copies only serialized fields and leaves the rest at their defaults.
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                if (clone is MonoBehaviour behaviour)
                {
                    behaviour.started = false;
                }
                copy.components.Add(clone);
                copies[component] = clone;
            }
            foreach (var clone in copy.components.Skip(1))
            {
                for (var type = clone.GetType(); type != typeof(Object); type = type.BaseType)
                {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.GetValue(clone) is Object value && copies.TryGetValue(value, out var pointed))
                        {
                            field.SetValue(clone, pointed);
                        }
                    }
                }
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        // Game objects only: they leave the scene at the end of the frame in which t seconds have passed.
        public static void Destroy(Object obj, float t = 0f)
        {
            // Unlike Unity, which also destroys a component passed here, anything but a game
            // object is ignored.
            if (obj is GameObject gameObject)
            {
                Engine.doomed.Add((gameObject, Time.time + t));
            }
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.Active().SelectMany(o => o.components).OfType<T>().ToArray();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public int layer;
        // Set by the host for a prefab template: it gets no messages, is not found and not simulated.
        public bool isPrefab;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform { get; }

        public bool activeSelf { get; private set; } = true;

        public void SetActive(bool value)
        {
            // Only the flag changes; Unity also calls OnEnable or OnDisable on the behaviours when
            // the state changes.
            activeSelf = value;
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // Unlike Unity, no Awake or OnEnable runs when the component is added.
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        // Calls the method of that name, private ones too, on each behaviour of this live, active object.
        public void SendMessage(string methodName, object value = null)
        {
            // Unity by default logs an error when no behaviour has the method; here nothing
            // happens.
            foreach (var behaviour in GetComponents<MonoBehaviour>())
            {
                behaviour.Message(methodName, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        internal override bool alive => gameObject.alive;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        // As Unity does, an exception thrown by a script is logged and the frame goes on.
        internal void Message(string methodName, object value = null)
        {
            var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null || !alive || !gameObject.activeSelf || gameObject.isPrefab)
            {
                return;
            }
            try
            {
                method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
            }
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;

        public Transform parent { get; private set; }

        // The game is 2D: a transform turns about z only.
        float Angle => rotation.eulerAngles.z * (float)Math.PI / 180f;

        public Vector3 up => new Vector3(-(float)Math.Sin(Angle), (float)Math.Cos(Angle), 0);

        public Vector3 right => new Vector3((float)Math.Cos(Angle), (float)Math.Sin(Angle), 0);

        public void SetParent(Transform parent)
        {
            // Only records the parent: position stays as set and doesn't follow it, unlike Unity.
            this.parent = parent;
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 offset = position - this.position;
            return new Vector3(Vector3.Dot(offset, right), Vector3.Dot(offset, up), offset.z);
        }
    }
}
