// Stand-in for Unity's 2D physics: box colliders, point queries and trigger messages (the engine is not available here).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        // World box as min and max corners; a plain Collider2D has no shape.
        internal virtual bool Box(out Vector2 min, out Vector2 max) { min = max = Vector2.zero; return false; }
        public bool OverlapPoint(Vector2 p) => Box(out var a, out var b) && p.x >= a.x && p.y >= a.y && p.x <= b.x && p.y <= b.y;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public Vector2 offset;

        internal override bool Box(out Vector2 min, out Vector2 max)
        {
            Vector3 p = transform.position, s = transform.lossyScale;
            Vector2 c = new Vector2(p.x + offset.x * s.x, p.y + offset.y * s.y);
            Vector2 half = new Vector2(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y)) / 2;
            min = c - half; max = c + half;
            return true;
        }
    }

    public class Collision2D
    {
        public Collider2D collider;
        public GameObject gameObject => collider.gameObject;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static IEnumerable<Collider2D> Live(int layerMask) =>
            Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0);

        // Only the point test the scripts use: the direction and distance are not followed.
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -1)
            => OverlapPointAll(origin, layerMask).Select(c => new RaycastHit2D { collider = c, point = origin }).ToArray();

        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = -1)
            => Live(layerMask).Where(c => c.OverlapPoint(point)).ToArray();

        static bool Overlap(Collider2D a, Collider2D b) =>
            a.Box(out var a0, out var a1) && b.Box(out var b0, out var b1)
            && a0.x < b1.x && b0.x < a1.x && a0.y < b1.y && b0.y < a1.y;

        // Colliders of one object, or of an object and its children, move as one body.
        static bool SameBody(Transform a, Transform b)
        {
            for (var t = a; t != null; t = t.parent) if (t == b) return true;
            for (var t = b; t != null; t = t.parent) if (t == a) return true;
            return false;
        }

        // Called once a frame: OnTriggerEnter2D / Stay2D / Exit2D to both objects of each pair.
        internal static void Step()
        {
            var cols = Live(-1).ToArray();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < cols.Length; i++)
                for (int j = i + 1; j < cols.Length; j++)
                {
                    Collider2D a = cols[i], b = cols[j];
                    if (!(a.isTrigger || b.isTrigger) || SameBody(a.transform, b.transform) || !Overlap(a, b)) continue;
                    var pair = a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);
                    now.Add(pair);
                    Send(pair, touching.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
                }
            foreach (var pair in touching)
                if (!now.Contains(pair)) Send(pair, "OnTriggerExit2D");
            touching = now;
        }

        static void Send((Collider2D a, Collider2D b) p, string message)
        {
            if (p.a != null) p.a.gameObject.SendMessage(message, p.b);
            if (p.b != null) p.b.gameObject.SendMessage(message, p.a);
        }
    }
}
