// Stand-in for the Unity engine: plain 2D physics (Rigidbody2D, BoxCollider2D, trigger and collision messages).
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public float mass = 1, gravityScale = 1;
        public Vector2 velocity;
        // A force over one physics step.
        public void AddForceAtPosition(Vector2 force, Vector2 position) { velocity = velocity + force / mass * Time.fixedDeltaTime; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        internal static HashSet<(BoxCollider2D, BoxCollider2D)> contacts = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        static List<T> Live<T>() where T : Component
        {
            var l = new List<T>();
            foreach (var r in Engine.roots.ToArray()) Engine.Walk(r, g => { if (g.Live) l.AddRange(g.GetComponents<T>()); });
            return l;
        }

        static bool Overlap(BoxCollider2D a, BoxCollider2D b)
        {
            Vector2 pa = (Vector2)a.transform.position + a.offset, pb = (Vector2)b.transform.position + b.offset;
            // The boxes are compared without rotation or scale, so a rotated or scaled box still
            // counts as its unrotated, unscaled size.
            return System.Math.Abs(pa.x - pb.x) < (a.size.x + b.size.x) / 2 && System.Math.Abs(pa.y - pb.y) < (a.size.y + b.size.y) / 2;
        }

        // One step: bodies fall and move, then boxes that start to overlap a body's box get their messages.
        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            var bodies = Live<Rigidbody2D>();
            foreach (var b in bodies)
            {
                b.velocity = b.velocity + gravity * b.gravityScale * dt;
                b.transform.position = b.transform.position + (Vector3)(b.velocity * dt);
            }
            var boxes = Live<BoxCollider2D>().Where(c => c.enabled).ToList();
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            var fresh = new List<(BoxCollider2D, BoxCollider2D)>();
            foreach (var a in boxes.Where(c => (object)c.GetComponent<Rigidbody2D>() != null))
                foreach (var b in boxes)
                {
                    if (ReferenceEquals(a.go, b.go) || !Overlap(a, b)) continue;
                    var key = RuntimeHelpers.GetHashCode(a) < RuntimeHelpers.GetHashCode(b) ? (a, b) : (b, a);
                    if (now.Add(key) && !contacts.Contains(key)) fresh.Add(key);
                }
            contacts = now;
            // Only Enter messages are sent, and overlapping solid boxes are never pushed apart.
            // Unity also sends Stay and Exit messages and resolves the overlap.
            foreach (var (a, b) in fresh)
            {
                bool trigger = a.isTrigger || b.isTrigger;
                Send(a, b, trigger);
                Send(b, a, trigger);
            }
        }

        static void Send(BoxCollider2D to, BoxCollider2D other, bool trigger)
        {
            if (!to.go.Live) return;
            foreach (var m in to.go.comps.OfType<MonoBehaviour>().Where(m => m.awoken).ToArray())
            {
                if (trigger) Engine.Call(m, "OnTriggerEnter2D", other);
                else Engine.Call(m, "OnCollisionEnter2D", new Collision2D { gameObject = other.go });
            }
        }
    }
}
