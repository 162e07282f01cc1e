// A stand-in for the Unity engine: 3D rays against box colliders.
using System;
using System.Linq;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public class Collider : Component
    {
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1f, 1f, 1f);
    }

    public static class Physics
    {
        // The nearest box on the layers of layerMask that the ray enters within maxDistance.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            float nearest = maxDistance;
            foreach (var box in Engine.Active().Where(o => (layerMask & 1 << o.layer) != 0).SelectMany(o => o.GetComponents<BoxCollider>()))
            {
                float enter = 0f;
                float exit = nearest;
                for (int axis = 0; axis < 3; axis++)
                {
                    float origin = ray.origin[axis];
                    float direction = ray.direction[axis];
                    float low = box.transform.position[axis] - box.size[axis] / 2;
                    float high = low + box.size[axis];
                    if (direction == 0f)
                    {
                        enter = origin < low || origin > high ? float.PositiveInfinity : enter;
                        continue;
                    }
                    enter = Math.Max(enter, Math.Min((low - origin) / direction, (high - origin) / direction));
                    exit = Math.Min(exit, Math.Max((low - origin) / direction, (high - origin) / direction));
                }
                if (enter <= exit)
                {
                    nearest = enter;
                    hitInfo.collider = box;
                }
            }
            return hitInfo.collider != null;
        }
    }
}
