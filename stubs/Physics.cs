// Stand-in for the Unity engine: plain 2D physics, no solver. Gravity moves bodies; overlaps send
// the trigger and collision messages; nothing is pushed out or bounced.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class EdgeCollider2D : Collider2D
    {
        public Vector2[] points;
        public float edgeRadius;
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
    }

    public static class Physics2D
    {
        internal static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void Step()
        {
            foreach (Rigidbody2D body in Loop.All<Rigidbody2D>())
            {
                // Gravity is a fixed 9.81 downward here, with no setting for it such as Unity's
                // Physics2D.gravity.
                body.velocity.y -= 9.81f * body.gravityScale * Time.deltaTime;
                body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
            }
            var colliders = Loop.All<Collider2D>().Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            // Only a collider whose own object holds a Rigidbody2D starts a check, while Unity
            // also counts a collider under a parent that has the body.
            foreach (Collider2D a in colliders.Where(c => c.GetComponent<Rigidbody2D>() != null))
                foreach (Collider2D b in colliders)
                {
                    if (a.gameObject == b.gameObject || now.Contains((b, a)) || now.Contains((a, b)) || !Overlap(a, b)) continue;
                    now.Add((a, b));
                    bool first = !touching.Contains((a, b)) && !touching.Contains((b, a));
                    if (a.isTrigger || b.isTrigger)
                    {
                        if (first) { Tell(a, "OnTriggerEnter2D", b); Tell(b, "OnTriggerEnter2D", a); }
                        Tell(a, "OnTriggerStay2D", b);
                        Tell(b, "OnTriggerStay2D", a);
                    }
                    else if (first)
                    {
                        Tell(a, "OnCollisionEnter2D", new Collision2D { collider = b });
                        Tell(b, "OnCollisionEnter2D", new Collision2D { collider = a });
                    }
                }
            // Pairs that stop touching get no OnTriggerExit2D or OnCollisionExit2D, and touching
            // solid pairs no OnCollisionStay2D, unlike Unity, which sends all three.
            touching = now;
        }

        private static void Tell(Collider2D to, string message, object arg)
        {
            if (!to.gameObject.activeInHierarchy) return;
            foreach (MonoBehaviour b in to.gameObject.components.OfType<MonoBehaviour>().ToList())
                if (b.enabled && !b.destroyed) Loop.Send(b, message, arg);
        }

        private static bool Overlap(Collider2D a, Collider2D b)
        {
            if (a is EdgeCollider2D) (a, b) = (b, a);
            if (!(a is CircleCollider2D circle)) return false;
            Vector2 centre = circle.transform.position;
            if (b is CircleCollider2D other)
                return Vector2.Distance(centre, other.transform.position) < circle.radius + other.radius;
            var edge = (EdgeCollider2D)b;
            Vector2[] p = edge.points.Select(v => (Vector2)(edge.transform.position + Transform.Turn(v, edge.transform.Angle))).ToArray();
            for (int i = 0; i + 1 < p.Length; i++)
                if (Distance(centre, p[i], p[i + 1]) < circle.radius + edge.edgeRadius) return true;
            return false;
        }

        private static float Distance(Vector2 c, Vector2 p, Vector2 q)
        {
            Vector2 d = q - p;
            float len = d.x * d.x + d.y * d.y;
            float t = len == 0 ? 0 : Mathf.Clamp(((c.x - p.x) * d.x + (c.y - p.y) * d.y) / len, 0f, 1f);
            return Vector2.Distance(c, p + d * t);
        }
    }
}
