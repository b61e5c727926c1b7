// Stand-in for Unity's 2D physics, written for this project; not Unity's code. Rigidbody2D.velocity
// moves its object each frame; enabled colliders on active objects are tested for overlap and get
// OnTriggerEnter2D on the frame they begin to overlap and OnTriggerStay2D on every frame they do.
// There is no collision response.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        /// <summary>
        /// Step only adds velocity times deltaTime to the position. There is no gravity, mass or
        /// drag, unlike Unity, where a body falls by default.
        /// </summary>
        public Vector2 velocity;
    }

    public abstract class Collider2D : Behaviour
    {
        static int count;
        internal readonly int id = ++count;
        public Vector2 offset;

        /// <summary>The outline in world space; a circle gives its centre and radius instead.</summary>
        internal abstract Vector2[] Outline(out Vector2 centre, out float radius);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override Vector2[] Outline(out Vector2 centre, out float radius)
        {
            centre = default;
            radius = 0;
            Vector2 h = size / 2;
            return new[] { new Vector2(-h.x, -h.y), new Vector2(h.x, -h.y), new Vector2(h.x, h.y), new Vector2(-h.x, h.y) }
                .Select(p => (Vector2)transform.TransformPoint(p + offset)).ToArray();
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override Vector2[] Outline(out Vector2 centre, out float r)
        {
            centre = transform.TransformPoint(offset);
            Vector3 s = transform.lossyScale;
            r = radius * System.Math.Max(System.Math.Abs(s.x), System.Math.Abs(s.y));
            return null;
        }
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];

        internal override Vector2[] Outline(out Vector2 centre, out float radius)
        {
            centre = default;
            radius = 0;
            return points.Select(p => (Vector2)transform.TransformPoint(p + offset)).ToArray();
        }
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void Clear() => touching.Clear();

        class Body
        {
            public Collider2D collider;
            public Vector2[] outline;
            public Vector2 centre, min, max;
            public float radius;
        }

        internal static void Step()
        {
            List<GameObject> live = Engine.objects.Where(g => g.InScene && g.activeInHierarchy).ToList();
            foreach (GameObject g in live)
            {
                Rigidbody2D rb = g.GetComponent<Rigidbody2D>();
                if (rb) g.transform.position += (Vector3)(rb.velocity * Time.deltaTime);
            }

            var bodies = new List<Body>();
            foreach (Collider2D c in live.SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled))
            {
                var b = new Body { collider = c };
                b.outline = c.Outline(out b.centre, out b.radius);
                if (b.outline == null)
                {
                    b.min = b.centre - new Vector2(b.radius, b.radius);
                    b.max = b.centre + new Vector2(b.radius, b.radius);
                }
                else if (b.outline.Length > 0)
                {
                    b.min = new Vector2(b.outline.Min(p => p.x), b.outline.Min(p => p.y));
                    b.max = new Vector2(b.outline.Max(p => p.x), b.outline.Max(p => p.y));
                }
                else continue;
                bodies.Add(b);
            }
            bodies.Sort((a, b) => a.min.x.CompareTo(b.min.x));

            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < bodies.Count; i++)
            {
                for (int j = i + 1; j < bodies.Count && bodies[j].min.x <= bodies[i].max.x; j++)
                {
                    Body a = bodies[i], b = bodies[j];
                    if (a.collider.gameObject == b.collider.gameObject || a.min.y > b.max.y || b.min.y > a.max.y || !Overlap(a, b)) continue;
                    // Any two overlapping enabled colliders on different objects count. Neither
                    // needs isTrigger or a Rigidbody2D, unlike Unity, which sends trigger messages
                    // only when one collider is a trigger and a body is involved.
                    now.Add(a.collider.id < b.collider.id ? (a.collider, b.collider) : (b.collider, a.collider));
                }
            }
            foreach (var (a, b) in now)
            {
                bool enter = !touching.Contains((a, b));
                Tell(a, b, enter);
                Tell(b, a, enter);
            }
            // Pairs that stop overlapping are simply dropped. No OnTriggerExit2D is ever sent,
            // unlike Unity.
            touching = now;
        }

        static void Tell(Collider2D self, Collider2D other, bool enter)
        {
            foreach (MonoBehaviour m in self.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                if (!Engine.Receives(m)) continue;
                if (enter) Engine.Send(m, "OnTriggerEnter2D", other);
                Engine.Send(m, "OnTriggerStay2D", other);
            }
        }

        static bool Overlap(Body a, Body b)
        {
            if (a.outline == null && b.outline == null) return Vector2.Distance(a.centre, b.centre) <= a.radius + b.radius;
            if (a.outline == null) return CircleMeetsPolygon(a.centre, a.radius, b.outline);
            if (b.outline == null) return CircleMeetsPolygon(b.centre, b.radius, a.outline);
            return !Separated(a.outline, b.outline) && !Separated(b.outline, a.outline);
        }

        /// <summary>True when an edge normal of p is an axis that separates the two convex outlines.</summary>
        static bool Separated(Vector2[] p, Vector2[] q)
        {
            for (int i = 0; i < p.Length; i++)
            {
                Vector2 edge = p[(i + 1) % p.Length] - p[i];
                var axis = new Vector2(-edge.y, edge.x);
                float pMin = p.Min(v => Dot(v, axis)), pMax = p.Max(v => Dot(v, axis));
                float qMin = q.Min(v => Dot(v, axis)), qMax = q.Max(v => Dot(v, axis));
                if (pMax < qMin || qMax < pMin) return true;
            }
            return false;
        }

        static float Dot(Vector2 a, Vector2 b) => a.x * b.x + a.y * b.y;

        static bool CircleMeetsPolygon(Vector2 c, float r, Vector2[] poly)
        {
            bool inside = false;
            for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
            {
                Vector2 a = poly[i], b = poly[j];
                if ((a.y > c.y) != (b.y > c.y) && c.x < (b.x - a.x) * (c.y - a.y) / (b.y - a.y) + a.x) inside = !inside;
                Vector2 ab = b - a;
                float t = Mathf.Clamp(Dot(c - a, ab) / System.Math.Max(Dot(ab, ab), 1e-12f), 0, 1);
                if (Vector2.Distance(c, a + ab * t) <= r) return true;
            }
            return inside;
        }
    }
}
