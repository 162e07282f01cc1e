// A stand-in for the Unity engine: the scene's objects and the player loop, one frame a call from the host.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(GameObject target, float time)> doomed = new List<(GameObject, float)>();
        static int frameCount;

        // The scene's objects, inactive ones too, without the prefab templates.
        public static List<GameObject> LiveObjects()
        {
            return objects.Where(o => !o.isPrefab && !o.destroyed).ToList();
        }

        public static IEnumerable<GameObject> Active()
        {
            return LiveObjects().Where(o => o.activeSelf);
        }

        static List<MonoBehaviour> Behaviours()
        {
            return Active().SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList();
        }

        public static void RunFrame()
        {
            foreach (var behaviour in Behaviours().Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Message("Start");
            }
            // FixedUpdate runs exactly once a frame here, just before physics, unlike Unity, where
            // it runs zero or more times a frame depending on time passed.
            Behaviours().ForEach(b => b.Message("FixedUpdate"));
            Physics2D.Simulate();
            if (Input.GetMouseButtonDown(0) && Camera.main != null)
            {
                Vector2 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                Physics2D.OverlapCircleAll(point, 0f).FirstOrDefault()?.gameObject.SendMessage("OnMouseDown");
            }
            Behaviours().ForEach(b => b.Message("Update"));

            frameCount++;
            Time.time = frameCount * Time.deltaTime;
            Input.EndFrame();
            foreach (var doom in doomed.Where(d => d.time <= Time.time + 0.0001f).ToList())
            {
                doom.target.destroyed = true;
                doomed.Remove(doom);
            }
            objects.RemoveAll(o => o.destroyed);
        }

        internal static void Clear()
        {
            objects.ForEach(o => o.destroyed = true);
            objects.Clear();
            doomed.Clear();
            Physics2D.contacts.Clear();
        }
    }
}
