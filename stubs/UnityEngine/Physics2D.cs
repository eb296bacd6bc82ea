// Stand-in for the Unity engine (UnityEngine): plain 2D physics. Turned boxes, circle casts, bodies
// moved by their velocity, overlap casts by layer mask and enter messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
        internal virtual Shape WorldShape { get { return new Shape(transform.position, Vector2.zero, 0, false); } }
        internal Vector2 Center { get { Vector2 s = Scale; return (Vector2)transform.position + (Vector2)(transform.rotation * new Vector3(offset.x * s.x, offset.y * s.y, 0)); } }
        internal Vector2 Scale { get { Vector3 s = Vector3.one; for (Transform t = transform; t != null; t = t.parent) s = Vector3.Scale(s, t.localScale); return new Vector2(Math.Abs(s.x), Math.Abs(s.y)); } }
        internal bool Live { get { return !destroyed && enabled && gameObject.activeInHierarchy; } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Shape WorldShape
        {
            get { Vector2 s = Scale; return new Shape(Center, new Vector2(size.x * s.x / 2, size.y * s.y / 2), transform.eulerAngles.z, false); }
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float drag;
        public float angularDrag = 0.05f;
        public float mass = 1;
        Vector2 _force;
        float _torque;

        public float rotation
        {
            get { return transform.eulerAngles.z; }
            set { transform.eulerAngles = new Vector3(0, 0, value); }
        }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse) velocity += force / mass;
            else _force += force;
        }

        public void AddRelativeForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) { AddForce(transform.TransformDirection(force), mode); }
        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
        {
            // Angular impulse is divided by mass here, while Unity divides by the body's
            // rotational inertia.
            if (mode == ForceMode2D.Impulse) angularVelocity += torque / mass;
            else _torque += torque;
        }

        /// <summary>
        /// No gravity is applied and overlapping bodies are never pushed apart, unlike Unity, which
        /// adds gravity scaled by gravityScale and resolves contacts.
        /// </summary>
        internal void Step(float dt)
        {
            velocity += _force / mass * dt;
            angularVelocity += _torque / mass * dt;
            velocity *= 1f / (1f + dt * drag);
            angularVelocity *= 1f / (1f + dt * angularDrag);
            _force = Vector2.zero;
            _torque = 0;
            transform.position += (Vector3)(velocity * dt);
            if (angularVelocity != 0) rotation = rotation + angularVelocity * dt;
        }
    }

    // A box turned by its angle, or a circle (half.x is the radius).
    internal struct Shape
    {
        readonly Vector2 c, half, ux, uy;
        readonly bool circle;

        internal Shape(Vector2 center, Vector2 half, float degrees, bool circle)
        {
            c = center;
            this.half = half;
            this.circle = circle;
            float a = degrees * Mathf.Deg2Rad;
            ux = new Vector2(Mathf.Cos(a), Mathf.Sin(a));
            uy = new Vector2(-ux.y, ux.x);
        }

        float Reach(Vector2 n) { return circle ? half.x : half.x * Math.Abs(Vector2.Dot(ux, n)) + half.y * Math.Abs(Vector2.Dot(uy, n)); }

        Vector2 Closest(Vector2 p)
        {
            Vector2 d = p - c;
            return c + ux * Mathf.Clamp(Vector2.Dot(d, ux), -half.x, half.x) + uy * Mathf.Clamp(Vector2.Dot(d, uy), -half.y, half.y);
        }

        internal static bool Overlap(Shape a, Shape b)
        {
            if (a.circle) { Shape t = a; a = b; b = t; }
            if (b.circle) return Vector2.Distance(a.Closest(b.c), b.c) <= b.half.x;
            foreach (Vector2 n in new[] { a.ux, a.uy, b.ux, b.uy })
                if (Math.Abs(Vector2.Dot(b.c - a.c, n)) > a.Reach(n) + b.Reach(n)) return false;
            return true;
        }
    }

    /// <summary>
    /// Joins nothing in this stub, while Unity's joint constrains the two bodies to turn about a
    /// shared point.
    /// </summary>
    public class HingeJoint2D : Behaviour { }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
        public Rigidbody2D rigidbody { get { return collider.attachedRigidbody; } }
        public Vector2 relativeVelocity { get; internal set; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public Rigidbody2D rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
        public static implicit operator bool(RaycastHit2D h) { return h.collider != null; }
    }

    public static class Physics2D
    {
        static readonly HashSet<long> _ignored = new HashSet<long>();
        static readonly HashSet<KeyValuePair<Collider2D, Collider2D>> _touching = new HashSet<KeyValuePair<Collider2D, Collider2D>>();

        internal static void Reset() { _ignored.Clear(); _touching.Clear(); }

        public static void IgnoreLayerCollision(int a, int b, bool ignore = true)
        {
            long k1 = a * 64L + b, k2 = b * 64L + a;
            if (ignore) { _ignored.Add(k1); _ignored.Add(k2); }
            else { _ignored.Remove(k1); _ignored.Remove(k2); }
        }

        static IEnumerable<Collider2D> Live() { return Engine.components.OfType<Collider2D>().Where(c => c.Live).ToList(); }

        // Casts with a zero direction are overlap tests: Unity's casts are only used that way here.
        static RaycastHit2D[] Cast(Shape shape, int mask)
        {
            return Live().Where(c => (mask & (1 << c.gameObject.layer)) != 0 && Shape.Overlap(shape, c.WorldShape))
                .Select(c => new RaycastHit2D { collider = c }).ToArray();
        }

        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance = Mathf.Infinity, int layerMask = -1)
        {
            return Cast(new Shape(origin, size / 2, angle, false), layerMask).FirstOrDefault();
        }

        public static RaycastHit2D[] BoxCastAll(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance = Mathf.Infinity, int layerMask = -1)
        {
            return Cast(new Shape(origin, size / 2, angle, false), layerMask);
        }

        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance = Mathf.Infinity, int layerMask = -1)
        {
            return Cast(new Shape(origin, new Vector2(radius, radius), 0, true), layerMask);
        }

        internal static void Step(float dt)
        {
            foreach (Rigidbody2D b in Engine.components.OfType<Rigidbody2D>().Where(b => !b.destroyed && b.gameObject.activeInHierarchy).ToList())
                b.Step(dt);
            List<Collider2D> live = Live().ToList();
            var now = new HashSet<KeyValuePair<Collider2D, Collider2D>>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider2D a = live[i], b = live[j];
                    if (!a.Live || !b.Live || _ignored.Contains(a.gameObject.layer * 64L + b.gameObject.layer)) continue;
                    Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if ((ra == null && rb == null) || (ra != null && ra == rb) || !Shape.Overlap(a.WorldShape, b.WorldShape)) continue;
                    var key = new KeyValuePair<Collider2D, Collider2D>(a, b);
                    now.Add(key);
                    if (_touching.Contains(key)) continue;
                    // Only Enter messages are sent, unlike Unity, which also sends the Stay and
                    // Exit messages for triggers and collisions.
                    if (a.isTrigger || b.isTrigger)
                    {
                        a.gameObject.SendMessage("OnTriggerEnter2D", b, SendMessageOptions.DontRequireReceiver);
                        b.gameObject.SendMessage("OnTriggerEnter2D", a, SendMessageOptions.DontRequireReceiver);
                    }
                    else
                    {
                        Vector2 va = ra == null ? Vector2.zero : ra.velocity, vb = rb == null ? Vector2.zero : rb.velocity;
                        a.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { collider = b, relativeVelocity = vb - va }, SendMessageOptions.DontRequireReceiver);
                        b.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { collider = a, relativeVelocity = va - vb }, SendMessageOptions.DontRequireReceiver);
                    }
                }
            _touching.Clear();
            _touching.UnionWith(now);
        }
    }
}
