// Stand-in for the game engine's API (the engine is not rebuilt): bodies that move by their
// velocity, boxes aligned with the axes that report overlaps, and rays. There is no contact
// response: bodies pass through each other.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode
    {
        Impulse
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public float drag { get; set; }
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public bool detectCollisions { get; set; } = true;

        // The body's mass is 1, so an impulse adds itself to the velocity.
        public void AddForce(Vector3 force, ForceMode mode)
        {
            velocity += force;
        }
    }

    public class Collider : Component
    {
        public bool isTrigger { get; set; }
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = new Vector3(1, 1, 1);

        // The box's lowest and highest corners in the world.
        internal (Vector3 min, Vector3 max) Bounds()
        {
            Vector3 middle = transform.TransformPoint(center);
            Vector3 s = Transform.Scale(size, transform.lossyScale);
            Vector3 half = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) / 2;
            return (middle - half, middle + half);
        }
    }

    public class Collision
    {
        internal Collision(GameObject gameObject)
        {
            this.gameObject = gameObject;
        }

        public GameObject gameObject { get; }
    }

    public struct RaycastHit
    {
        public Transform transform { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<(BoxCollider, BoxCollider)> contacts = new HashSet<(BoxCollider, BoxCollider)>();
        // The boxes as the last step left them, which rays are cast against.
        static List<(BoxCollider box, Vector3 min, Vector3 max)> boxes = new List<(BoxCollider, Vector3, Vector3)>();

        internal static void Clear()
        {
            contacts.Clear();
            boxes.Clear();
        }

        // Colliders that take part, with their bounds: enabled, on active objects, on a body that
        // detects collisions.
        static List<(BoxCollider, Vector3, Vector3)> Boxes()
        {
            return Engine.Active<BoxCollider>().Where(c => c.enabled && (c.GetComponentInParent<Rigidbody>()?.detectCollisions ?? true))
                .Select(c =>
                {
                    var (min, max) = c.Bounds();
                    return (c, min, max);
                }).ToList();
        }

        // Moves the bodies, then sends OnTriggerEnter, OnTriggerStay or OnCollisionEnter to both
        // sides of each overlapping pair.
        internal static void Step()
        {
            foreach (Rigidbody body in Engine.Active<Rigidbody>().ToList())
            {
                if (body.isKinematic) continue;
                if (body.useGravity) body.velocity += gravity * Time.deltaTime;
                body.velocity *= Math.Max(0, 1 - body.drag * Time.deltaTime);
                body.transform.position += body.velocity * Time.deltaTime;
            }
            boxes = Boxes();
            var touching = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    var (a, aMin, aMax) = boxes[i];
                    var (b, bMin, bMax) = boxes[j];
                    bool overlap = aMin.x < bMax.x && bMin.x < aMax.x && aMin.y < bMax.y && bMin.y < aMax.y && aMin.z < bMax.z && bMin.z < aMax.z;
                    if (!overlap || a.gameObject == b.gameObject) continue;
                    bool was = contacts.Contains((a, b));
                    touching.Add((a, b));
                    if (a.isTrigger || b.isTrigger)
                    {
                        string message = was ? "OnTriggerStay" : "OnTriggerEnter";
                        Engine.Send(a.gameObject, message, b);
                        Engine.Send(b.gameObject, message, a);
                    }
                    else if (!was)
                    {
                        Engine.Send(a.gameObject, "OnCollisionEnter", new Collision(b.gameObject));
                        Engine.Send(b.gameObject, "OnCollisionEnter", new Collision(a.gameObject));
                    }
                }
            }
            contacts = touching;
        }

        /// <summary>
        /// The nearest box, as the last step left it, that the ray enters within maxDistance; boxes
        /// that hold the origin are skipped.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            float[] o = { origin.x, origin.y, origin.z };
            Vector3 unit = direction.normalized;
            float[] d = { unit.x, unit.y, unit.z };
            bool found = false;
            foreach (var (box, min, max) in boxes)
            {
                float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
                if (Enumerable.Range(0, 3).All(k => lo[k] <= o[k] && o[k] <= hi[k])) continue;
                float enter = 0, exit = maxDistance;
                for (int k = 0; k < 3 && enter <= exit; k++)
                {
                    if (Math.Abs(d[k]) < 1e-7f)
                    {
                        if (o[k] < lo[k] || o[k] > hi[k]) enter = float.MaxValue;
                        continue;
                    }
                    float t1 = (lo[k] - o[k]) / d[k], t2 = (hi[k] - o[k]) / d[k];
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (enter > exit) continue;
                hitInfo = new RaycastHit { transform = box.transform, distance = enter };
                maxDistance = enter;
                found = true;
            }
            return found;
        }
    }
}
