// Plain stand-in for the Unity engine: camera rays, box colliders, rigidbodies under gravity and their messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Component
    {
        public Rect rect = new Rect(0, 0, 1, 1);

        public static Camera main =>
            Engine.scene.Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        // No projection: screen x, y are world x, y, cast from the camera's z along +z.
        public Ray ScreenPointToRay(Vector3 pos) => new Ray(new Vector3(pos.x, pos.y, transform.position.z), Vector3.forward);
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction * (1 / direction.magnitude);
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
    }

    // A box of size around its object's position.
    public class Collider : Component
    {
        public Vector3 size = new Vector3(1, 1, 1);
        public bool isTrigger;
    }

    public class Collision
    {
        public GameObject gameObject { get; }
        internal Collision(GameObject gameObject) => this.gameObject = gameObject;
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        internal Vector3 velocity;
        internal HashSet<Collider> contacts = new();
    }

    public static class Physics
    {
        static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);

        static Collider[] Colliders() => Engine.Active<Collider>();

        // The nearest collider on the ray, entered through the slabs of its box.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            float best = float.MaxValue;
            foreach (var c in Colliders())
            {
                // near starts at 0, so a box that contains the ray's origin is hit at distance 0.
                // Unity's Raycast does not report colliders the ray starts inside.
                float near = 0, far = float.MaxValue;
                for (int i = 0; i < 3; i++)
                {
                    float low = c.transform.position[i] - c.size[i] / 2, high = low + c.size[i];
                    float origin = ray.origin[i], direction = ray.direction[i];
                    if (direction == 0)
                    {
                        if (origin < low || origin > high)
                            far = -1;
                        continue;
                    }
                    float t1 = (low - origin) / direction, t2 = (high - origin) / direction;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far && near < best)
                {
                    best = near;
                    hitInfo = new RaycastHit { point = ray.origin + ray.direction * near, collider = c };
                }
            }
            return best < float.MaxValue;
        }

        // Non-kinematic bodies fall; a solid collider stops them, a trigger lets them pass. Each pair meets once.
        internal static void Simulate(float step)
        {
            var colliders = Colliders();
            // Only bodies that also have a collider move here. Unity applies gravity to a
            // rigidbody without one as well.
            foreach (var body in colliders.Select(c => c.GetComponent<Rigidbody>()).Where(r => r != null && !r.isKinematic).Distinct())
            {
                var own = body.GetComponent<Collider>();
                var before = body.transform.position;
                body.velocity += gravity * step;
                body.transform.position += body.velocity * step;
                foreach (var other in colliders.Where(c => c.gameObject != body.gameObject && Overlap(own, c)))
                {
                    if (!other.isTrigger && !own.isTrigger)
                    {
                        body.transform.position = before;
                        body.velocity = Vector3.zero;
                    }
                    // A pair, once it has met, is never cleared, so no Exit message is sent and
                    // Enter never repeats. Unity sends Exit on separation and Enter again on the
                    // next contact.
                    if (!body.contacts.Add(other))
                        continue;
                    if (other.isTrigger || own.isTrigger)
                    {
                        Tell(body.gameObject, "OnTriggerEnter", other);
                        Tell(other.gameObject, "OnTriggerEnter", own);
                    }
                    else
                    {
                        Tell(body.gameObject, "OnCollisionEnter", new Collision(other.gameObject));
                        Tell(other.gameObject, "OnCollisionEnter", new Collision(body.gameObject));
                    }
                }
            }
        }

        static bool Overlap(Collider a, Collider b)
        {
            Vector3 d = a.transform.position - b.transform.position, reach = (a.size + b.size) * 0.5f;
            return Math.Abs(d.x) < reach.x && Math.Abs(d.y) < reach.y && Math.Abs(d.z) < reach.z;
        }

        static void Tell(GameObject g, string message, object argument)
        {
            foreach (var b in g.GetComponents<MonoBehaviour>())
                Engine.Send(b, message, argument);
        }
    }
}
