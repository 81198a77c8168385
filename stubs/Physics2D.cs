// Stand-in for Unity's 2D physics (the Unity engine is not here): Rigidbody2D bodies that the frame
// loop moves by their velocity and turns by their angular velocity (no gravity, no collisions), the
// colliders, Collision2D for the host's collision messages, AreaEffector2D and Physics2D.Raycast.
using System;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public RigidbodyType2D bodyType;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
        public Bounds bounds => new Bounds(transform.position, halfSize * 2);

        // Half sizes of the shape around the object's position; a circle answers with its radius.
        internal virtual Vector2 halfSize => Vector2.zero;
        internal virtual bool round => false;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 halfSize => size / 2;
    }

    public class CapsuleCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(0.5f, 1);
        internal override Vector2 halfSize => size / 2;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override Vector2 halfSize => new Vector2(radius, radius);
        internal override bool round => true;
    }

    public class AreaEffector2D : Behaviour
    {
    }

    // What the host hands to OnCollisionEnter2D/OnCollisionExit2D: the other object's collider.
    public class Collision2D
    {
        public Collision2D(Collider2D other) => collider = other;

        public Collider2D collider { get; }
        public GameObject gameObject => collider.gameObject;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;
        public Rigidbody2D rigidbody => collider == null ? null : collider.attachedRigidbody;
    }

    public static class Physics2D
    {
        const int IgnoreRaycastLayer = 2;

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) =>
            Raycast(origin, direction, distance, ~(1 << IgnoreRaycastLayer));

        // The nearest enabled collider of an active object that the ray crosses; a collider that
        // holds the origin is hit there.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            Vector2 dir = direction / Math.Max(direction.magnitude, 1e-6f);
            var best = new RaycastHit2D { distance = float.MaxValue };
            foreach (GameObject go in Frames.Live())
            {
                if ((layerMask & (1 << go.layer)) == 0)
                    continue;
                foreach (Component c in go.components)
                    if (c is Collider2D col && col.enabled && Entry(col, origin, dir, out float t) && t <= distance && t < best.distance)
                        best = new RaycastHit2D { collider = col, distance = t, point = origin + dir * t };
            }
            return best.collider == null ? default : best;
        }

        static bool Entry(Collider2D col, Vector2 origin, Vector2 dir, out float t)
        {
            Vector2 center = col.transform.position;
            Vector2 half = col.halfSize;
            Vector2 o = origin - center;
            t = 0;
            if (col.round)
            {
                float b = o.x * dir.x + o.y * dir.y, c = o.x * o.x + o.y * o.y - half.x * half.x;
                if (c <= 0)
                    return true;
                float disc = b * b - c;
                t = -b - (float)Math.Sqrt(Math.Max(disc, 0));
                return disc >= 0 && t >= 0;
            }
            float near = 0, far = float.MaxValue;
            return Slab(o.x, dir.x, half.x, ref near, ref far) && Slab(o.y, dir.y, half.y, ref near, ref far) && (t = near) >= 0;
        }

        static bool Slab(float o, float d, float half, ref float near, ref float far)
        {
            if (Math.Abs(d) < 1e-6f)
                return Math.Abs(o) <= half;
            float t1 = (-half - o) / d, t2 = (half - o) / d;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }
    }
}
