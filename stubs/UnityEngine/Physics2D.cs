/* Stand-in for UnityEngine's 2D physics: Physics2D (the layer collision matrix), Rigidbody2D, Collider2D, BoxCollider2D, Collision2D, ContactPoint2D. Each fixed step
   dynamic bodies take gravity, forces and velocity; overlapping or touching axis-aligned boxes send the trigger or collision
   messages (Enter, Stay, Exit) to both objects, and a solid contact pushes the dynamic body out, to the side it stood on before the step, along the axis on which the two
   were apart before the step (at a corner, the one they were closer to touching on; else the shallower one). */
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezePositionX = 1,
        FreezePositionY = 2,
        FreezePosition = 3,
        FreezeRotation = 4,
        FreezeAll = 7
    }

    /// <summary>The layer collision matrix of the project's physics settings.</summary>
    public static class Physics2D
    {
        /// <summary>
        /// Unity's Physics2D also holds gravity and the raycast and overlap queries; this stub has
        /// only the layer collision matrix.
        /// </summary>
        internal static readonly HashSet<(int, int)> IgnoredLayers = new HashSet<(int, int)>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            var pair = (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
            if (ignore)
                IgnoredLayers.Add(pair);
            else
                IgnoredLayers.Remove(pair);
        }
    }

    /// <summary>
    /// This body has no mass, drag, angular velocity or body type, unlike Unity's Rigidbody2D, so
    /// AddForce and collisions treat every dynamic body alike.
    /// </summary>
    public sealed class Rigidbody2D : Component
    {
        internal Vector2 pendingForce;
        internal Vector3 stepStart;

        public Vector2 velocity { get; set; }

        public float gravityScale { get; set; } = 1f;

        public bool isKinematic { get; set; }

        public RigidbodyConstraints2D constraints { get; set; }

        /* A force over the next step on a mass of 1. */
        public void AddForce(Vector2 force)
        {
            if (!isKinematic)
            {
                pendingForce += force;
            }
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }

        public Bounds bounds => Box();

        public Rigidbody2D attachedRigidbody => go.GetComponentInParent<Rigidbody2D>();

        internal abstract Bounds Box();
    }

    /* A unit box scaled by the transform's lossyScale, centred on its position. */
    public class BoxCollider2D : Collider2D
    {
        internal override Bounds Box()
        {
            Vector3 scale = transform.lossyScale;
            return new Bounds(transform.position, new Vector3(Math.Abs(scale.x), Math.Abs(scale.y), 0f));
        }
    }

    /// <summary>
    /// Only the point is kept, whereas Unity's ContactPoint2D also gives the normal, separation and
    /// the two colliders.
    /// </summary>
    public struct ContactPoint2D
    {
        public Vector2 point { get; internal set; }
    }

    /// <summary>
    /// Unity's Collision2D also carries otherCollider, rigidbody and relativeVelocity; here there
    /// are only the other collider and the contact points.
    /// </summary>
    public class Collision2D
    {
        public Collider2D collider { get; internal set; }

        public ContactPoint2D[] contacts { get; internal set; }

        public GameObject gameObject => collider.gameObject;
    }
}

namespace UnityEngine.StandIn
{
    internal static class Physics
    {
        /// <summary>
        /// Gravity is fixed and points down the y axis here, whereas Unity reads it from
        /// Physics2D.gravity, which scripts can change and whose default is (0, -9.81).
        /// </summary>
        private const float Gravity = -9.81f;
        private const float Touch = 1e-4f;

        private sealed class Pair
        {
            public Collider2D a;
            public Collider2D b;
            public bool trigger;
            public ContactPoint2D[] points;
        }

        private static List<Collider2D> _colliders = new List<Collider2D>();
        private static List<Rigidbody2D> _bodies = new List<Rigidbody2D>();
        private static Dictionary<long, Pair> _touching = new Dictionary<long, Pair>();

        internal static void Reset()
        {
            _colliders = new List<Collider2D>();
            _bodies = new List<Rigidbody2D>();
            _touching = new Dictionary<long, Pair>();
        }

        internal static void Register(Component component)
        {
            if (component is Collider2D collider)
            {
                _colliders.Add(collider);
            }
            else if (component is Rigidbody2D body)
            {
                _bodies.Add(body);
            }
        }

        internal static void Sweep()
        {
            _colliders.RemoveAll(c => c.destroyed);
            _bodies.RemoveAll(b => b.destroyed);
        }

        internal static void Step(float dt)
        {
            foreach (Rigidbody2D body in _bodies.ToArray())
            {
                if (!body.destroyed && body.go.activeInHierarchy)
                {
                    Integrate(body, dt);
                }
            }

            var live = new List<Collider2D>();
            var owners = new List<Rigidbody2D>();
            foreach (Collider2D c in _colliders)
            {
                if (!c.destroyed && c.isEnabled && c.go.activeInHierarchy)
                {
                    live.Add(c);
                    owners.Add(c.attachedRigidbody);
                }
            }

            var now = new Dictionary<long, Pair>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    Pair pair = Test(live[i], live[j], owners[i], owners[j]);
                    if (pair != null)
                    {
                        now[Key(pair.a, pair.b)] = pair;
                    }
                }
            }

            Dictionary<long, Pair> before = _touching;
            _touching = now;
            foreach (KeyValuePair<long, Pair> entry in now)
            {
                bool stay = before.TryGetValue(entry.Key, out Pair old) && old.trigger == entry.Value.trigger;
                Send(entry.Value, stay ? 1 : 0);
            }
            foreach (KeyValuePair<long, Pair> entry in before)
            {
                if (!now.TryGetValue(entry.Key, out Pair current) || current.trigger != entry.Value.trigger)
                {
                    entry.Value.points = new ContactPoint2D[0];
                    Send(entry.Value, 2);
                }
            }
        }

        private static void Integrate(Rigidbody2D body, float dt)
        {
            body.stepStart = body.transform.position;
            Vector2 v = body.velocity;
            if (!body.isKinematic)
            {
                v += (new Vector2(0f, Gravity * body.gravityScale) + body.pendingForce) * dt;
            }
            body.pendingForce = Vector2.zero;
            if ((body.constraints & RigidbodyConstraints2D.FreezePositionX) != 0)
            {
                v.x = 0f;
            }
            if ((body.constraints & RigidbodyConstraints2D.FreezePositionY) != 0)
            {
                v.y = 0f;
            }
            body.velocity = v;
            if (v.x != 0f || v.y != 0f)
            {
                body.transform.position += new Vector3(v.x * dt, v.y * dt, 0f);
            }
        }

        private static long Key(Collider2D a, Collider2D b)
        {
            return ((long)Math.Min(a.id, b.id) << 32) | (uint)Math.Max(a.id, b.id);
        }

        private static Pair Test(Collider2D a, Collider2D b, Rigidbody2D ra, Rigidbody2D rb)
        {
            if ((ra == null && rb == null) || ReferenceEquals(ra, rb)
                || Physics2D.IgnoredLayers.Contains((Math.Min(a.gameObject.layer, b.gameObject.layer), Math.Max(a.gameObject.layer, b.gameObject.layer))))
            {
                return null;
            }
            bool trigger = a.isTrigger || b.isTrigger;
            bool dynamicA = ra != null && !ra.isKinematic;
            bool dynamicB = rb != null && !rb.isKinematic;
            if (!trigger && !dynamicA && !dynamicB)
            {
                return null;
            }
            Bounds boxA = a.bounds;
            Bounds boxB = b.bounds;
            float overlapX = Math.Min(boxA.max.x, boxB.max.x) - Math.Max(boxA.min.x, boxB.min.x);
            float overlapY = Math.Min(boxA.max.y, boxB.max.y) - Math.Max(boxA.min.y, boxB.min.y);
            // Boxes up to 1e-4 apart still count as touching, so a body resting on another keeps
            // sending Stay; Unity uses Physics2D.defaultContactOffset for this margin instead.
            if (overlapX < -Touch || overlapY < -Touch)
            {
                return null;
            }
            var pair = new Pair { a = a, b = b, trigger = trigger };
            if (!trigger)
            {
                Vector3 moved = Moved(ra) - Moved(rb);
                float wasX = overlapX - Math.Abs(moved.x), wasY = overlapY - Math.Abs(moved.y);
                bool alongX = wasX <= Touch && wasY <= Touch ? wasX > wasY : wasY > Touch && wasX <= Touch || wasX > Touch && wasY > Touch && overlapX < overlapY;
                pair.points = Resolve(boxA, boxB, ra, rb, dynamicA, dynamicB, moved, alongX);
            }
            return pair;
        }

        /* How far a body moved in this step. */
        private static Vector3 Moved(Rigidbody2D body)
        {
            return body == null || body.isKinematic ? Vector3.zero : body.transform.position - body.stepStart;
        }

        /* Pushes the dynamic side(s) out along the given axis, to the side A stood on against B before the step (moved is
           A's move less B's), by the full depth on that side; removes velocity into the contact, and returns the two ends
           of the touching edge. */
        private static ContactPoint2D[] Resolve(Bounds boxA, Bounds boxB, Rigidbody2D ra, Rigidbody2D rb, bool dynamicA, bool dynamicB,
            Vector3 moved, bool alongX)
        {
            // The whole overlap is removed in one step, whereas Unity's solver separates bodies
            // over several steps and can leave a slight overlap.
            float sign = (alongX ? boxA.center.x - moved.x < boxB.center.x : boxA.center.y - moved.y < boxB.center.y) ? -1f : 1f;
            float depth = alongX ? (sign < 0f ? boxA.max.x - boxB.min.x : boxB.max.x - boxA.min.x)
                : (sign < 0f ? boxA.max.y - boxB.min.y : boxB.max.y - boxA.min.y);
            depth = Math.Max(0f, depth);
            float shareA = dynamicA ? (dynamicB ? 0.5f : 1f) : 0f;
            Push(ra, dynamicA, alongX, sign, depth * shareA);
            Push(rb, dynamicB, alongX, -sign, depth * (1f - shareA));
            if (alongX)
            {
                float x = sign < 0f ? (boxA.max.x + boxB.min.x) / 2f : (boxA.min.x + boxB.max.x) / 2f;
                float low = Math.Max(boxA.min.y, boxB.min.y);
                float high = Math.Min(boxA.max.y, boxB.max.y);
                return new[] { new ContactPoint2D { point = new Vector2(x, low) }, new ContactPoint2D { point = new Vector2(x, high) } };
            }
            float y = sign < 0f ? (boxA.max.y + boxB.min.y) / 2f : (boxA.min.y + boxB.max.y) / 2f;
            float left = Math.Max(boxA.min.x, boxB.min.x);
            float right = Math.Min(boxA.max.x, boxB.max.x);
            return new[] { new ContactPoint2D { point = new Vector2(left, y) }, new ContactPoint2D { point = new Vector2(right, y) } };
        }

        /* Moves a dynamic body by amount in direction and removes its velocity against that direction. */
        private static void Push(Rigidbody2D body, bool dynamic, bool alongX, float direction, float amount)
        {
            if (!dynamic)
            {
                return;
            }
            Vector2 v = body.velocity;
            if (alongX)
            {
                body.transform.position += new Vector3(direction * amount, 0f, 0f);
                // Only velocity into the contact is removed: velocity along it is kept, so there
                // is no friction or bounce, whereas in Unity a PhysicsMaterial2D sets both.
                v.x = v.x * direction < 0f ? 0f : v.x;
            }
            else
            {
                body.transform.position += new Vector3(0f, direction * amount, 0f);
                v.y = v.y * direction < 0f ? 0f : v.y;
            }
            body.velocity = v;
        }

        /* kind: 0 Enter, 1 Stay, 2 Exit. */
        private static void Send(Pair pair, int kind)
        {
            Deliver(pair.a, pair.b, pair, kind);
            Deliver(pair.b, pair.a, pair, kind);
        }

        private static void Deliver(Collider2D self, Collider2D other, Pair pair, int kind)
        {
            if (self.destroyed || !self.go.activeInHierarchy)
            {
                return;
            }
            object arg = other;
            Func<Messages, Message> pick;
            if (pair.trigger)
            {
                pick = kind == 0 ? (Func<Messages, Message>)(m => m.OnTriggerEnter2D) : kind == 1 ? m => m.OnTriggerStay2D : m => m.OnTriggerExit2D;
            }
            else
            {
                arg = new Collision2D { collider = other, contacts = pair.points };
                pick = kind == 0 ? (Func<Messages, Message>)(m => m.OnCollisionEnter2D) : kind == 1 ? m => m.OnCollisionStay2D : m => m.OnCollisionExit2D;
            }
            World.SendToObject(self.go, pick, arg);
            Rigidbody2D body = self.attachedRigidbody;
            if (body != null && body.go != self.go)
            {
                World.SendToObject(body.go, pick, arg);
            }
        }
    }
}
