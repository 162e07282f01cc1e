// A stand-in for the Unity engine: plain 2D physics. Bodies move by gravity and their forces and report
// the contacts that begin and end; there is no collision response and no joint solver.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public float mass = 1f;
        public bool isKinematic;
        public Vector2 linearVelocity;
        public float angularVelocity;
        Vector2 force;
        float torque;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = value;
        }

        public void AddForce(Vector2 force)
        {
            this.force += force;
        }

        public void AddTorque(float torque)
        {
            this.torque += torque;
        }

        internal void Step(float deltaTime)
        {
            // A kinematic body never moves here, unlike Unity, where a kinematic Rigidbody2D still
            // moves by its velocities; forces on it are dropped in both.
            if (!isKinematic)
            {
                linearVelocity += (Physics2D.gravity + force / mass) * deltaTime;
                // Torque is divided by mass, unlike Unity, which divides it by the body's
                // rotational inertia.
                angularVelocity += torque / mass * 180f / (float)Math.PI * deltaTime;
                position += linearVelocity * deltaTime;
                transform.rotation = Quaternion.Euler(0, 0, transform.rotation.eulerAngles.z + angularVelocity * deltaTime);
            }
            force = Vector2.zero;
            torque = 0f;
        }
    }

    public class Collider2D : Component
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal float Distance(Vector2 point)
        {
            Vector2 centre = transform.position;
            float dx = Math.Max(Math.Abs(point.x - centre.x) - size.x / 2, 0f);
            float dy = Math.Max(Math.Abs(point.y - centre.y) - size.y / 2, 0f);
            return (float)Math.Sqrt(dx * dx + dy * dy);
        }

        // Boxes that only touch, to within rounding, don't overlap.
        internal bool Overlaps(BoxCollider2D other)
        {
            Vector2 offset = other.transform.position - transform.position;
            // Only position and size decide here; rotation and scale are ignored, unlike Unity,
            // which turns and scales a BoxCollider2D with its transform.
            return Math.Abs(offset.x) < (size.x + other.size.x) / 2 - 0.001f && Math.Abs(offset.y) < (size.y + other.size.y) / 2 - 0.001f;
        }
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public Rigidbody2D rigidbody;
        public Vector2 relativeVelocity;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
        public bool enableCollision;
        public bool autoConfigureConnectedAnchor = true;
        public Vector2 anchor;
        public Vector2 connectedAnchor;
        public float breakForce;
        public float breakTorque;
    }

    public class FixedJoint2D : Joint2D
    {
        public float dampingRatio;
        public float frequency;
    }

    public class WheelJoint2D : Joint2D
    {
        public bool useMotor;
        public JointMotor2D motor;
    }

    public struct JointMotor2D
    {
        public float motorSpeed;
        public float maxMotorTorque;

        public override string ToString() => $"speed {motorSpeed}, torque {maxMotorTorque}";
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0f, -9.81f);
        internal static HashSet<(BoxCollider2D, BoxCollider2D)> contacts = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        // The live boxes on the layers of layerMask.
        static List<BoxCollider2D> Colliders(int layerMask = -1)
        {
            return Engine.Active().Where(o => (layerMask & 1 << o.layer) != 0).SelectMany(o => o.GetComponents<BoxCollider2D>()).ToList();
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = -1)
        {
            return Colliders(layerMask).Where(c => c.Distance(point) <= radius).ToArray<Collider2D>();
        }

        // The nearest box on the layers of layerMask that the ray crosses within distance, each box lying flat at its depth.
        public static RaycastHit2D GetRayIntersection(Ray ray, float distance, int layerMask)
        {
            var hit = new RaycastHit2D();
            foreach (var box in Colliders(layerMask))
            {
                float along = (box.transform.position.z - ray.origin.z) / ray.direction.z;
                if (along >= 0f && along <= distance && box.Distance(ray.origin + ray.direction * along) == 0f)
                {
                    distance = along;
                    hit.collider = box;
                }
            }
            return hit;
        }

        static bool Dynamic(Component part)
        {
            var body = part.GetComponent<Rigidbody2D>();
            return body != null && !body.isKinematic;
        }

        static Vector2 Velocity(Component part)
        {
            var body = part.GetComponent<Rigidbody2D>();
            return body != null ? body.linearVelocity : Vector2.zero;
        }

        static void Report(string message, BoxCollider2D self, BoxCollider2D other)
        {
            self.gameObject.SendMessage(message, new Collision2D
            {
                gameObject = other.gameObject,
                rigidbody = other.GetComponent<Rigidbody2D>(),
                relativeVelocity = Velocity(other) - Velocity(self)
            });
        }

        internal static void Simulate()
        {
            Engine.Active().SelectMany(o => o.GetComponents<Rigidbody2D>()).ToList().ForEach(b => b.Step(Time.fixedDeltaTime));
            var colliders = Colliders();
            var touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var (a, b) = (colliders[i], colliders[j]);
                    if (a.gameObject != b.gameObject && (Dynamic(a) || Dynamic(b)) && a.Overlaps(b))
                    {
                        touching.Add((a, b));
                    }
                }
            }
            foreach (var (a, b) in touching.Except(contacts))
            {
                Report("OnCollisionEnter2D", a, b);
                Report("OnCollisionEnter2D", b, a);
            }
            foreach (var (a, b) in contacts.Except(touching))
            {
                Report("OnCollisionExit2D", a, b);
                Report("OnCollisionExit2D", b, a);
            }
            contacts = touching;
        }
    }
}
