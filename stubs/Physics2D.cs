// Stand-in for the Unity engine's 2D physics. It is not Unity: simulated bodies fall under gravity
// and are stopped by solid colliders that have no simulated body (the ground), coming to rest on
// top of them; overlapping box colliders get the trigger or collision messages while one of the
// two has a simulated body.
// Axis-aligned boxes only: no layers, rotation, scale or friction.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public bool simulated = true;
        public Vector2 velocity;
        public float gravityScale = 1;
        public Vector2 position => transform.position;
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    static class Physics2D
    {
        const float gravity = -9.81f;
        // Boxes this close count as touching, so a body resting on the ground stays in contact.
        const float touch = 0.01f;

        internal static HashSet<(BoxCollider2D, BoxCollider2D, bool trigger)> contacts = new HashSet<(BoxCollider2D, BoxCollider2D, bool)>();

        static bool Simulated(GameObject go)
        {
            Rigidbody2D rb = go.GetComponent<Rigidbody2D>();
            return rb != null && rb.simulated;
        }

        // How far two boxes overlap along x and y; a negative value is a gap.
        static Vector2 Overlap(BoxCollider2D a, BoxCollider2D b)
        {
            Vector3 pa = a.transform.position, pb = b.transform.position;
            return new Vector2((a.size.x + b.size.x) / 2 - Math.Abs(pa.x - pb.x), (a.size.y + b.size.y) / 2 - Math.Abs(pa.y - pb.y));
        }

        internal static void Step()
        {
            List<BoxCollider2D> colliders = Engine.Live().SelectMany(go => go.components.OfType<BoxCollider2D>()).ToList();
            List<BoxCollider2D> solid = colliders.Where(c => !c.isTrigger && !Simulated(c.gameObject)).ToList();
            foreach (Rigidbody2D rb in Engine.Live().Select(go => go.GetComponent<Rigidbody2D>()).Where(rb => rb != null && rb.simulated))
            {
                float dt = Time.deltaTime;
                rb.velocity.y += gravity * rb.gravityScale * dt;
                Vector3 p = rb.transform.position;
                rb.transform.position = new Vector3(p.x + rb.velocity.x * dt, p.y + rb.velocity.y * dt, p.z);
                foreach (BoxCollider2D own in colliders.Where(c => c.gameObject == rb.gameObject && !c.isTrigger))
                {
                    foreach (BoxCollider2D ground in solid) PushOut(rb, own, ground);
                }
            }

            var now = new HashSet<(BoxCollider2D, BoxCollider2D, bool)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    BoxCollider2D a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || !(Simulated(a.gameObject) || Simulated(b.gameObject))) continue;
                    Vector2 o = Overlap(a, b);
                    if (o.x >= -touch && o.y >= -touch) now.Add((a, b, a.isTrigger || b.isTrigger));
                }
            }
            foreach (var c in contacts.Where(c => !now.Contains(c))) Send(c, "Exit");
            foreach (var c in now) Send(c, contacts.Contains(c) ? "Stay" : "Enter");
            contacts = now;
        }

        // Moves the body out of a solid box along the shallower axis and stops it on that axis.
        static void PushOut(Rigidbody2D rb, BoxCollider2D own, BoxCollider2D ground)
        {
            Vector2 o = Overlap(own, ground);
            if (o.x <= 0 || o.y <= 0) return;
            Vector3 p = rb.transform.position, g = ground.transform.position;
            if (o.x < o.y)
            {
                float side = p.x < g.x ? -1 : 1;
                rb.transform.position = new Vector3(p.x + side * o.x, p.y, p.z);
                if (rb.velocity.x * side < 0) rb.velocity.x = 0;
            }
            else
            {
                float side = p.y < g.y ? -1 : 1;
                rb.transform.position = new Vector3(p.x, p.y + side * o.y, p.z);
                // A body that lands on top comes to rest there, so it stands rather than slides.
                if (side > 0) rb.velocity = new Vector2(0, 0);
                else if (rb.velocity.y > 0) rb.velocity.y = 0;
            }
        }

        // Each of the two objects gets the message with the other one.
        static void Send((BoxCollider2D a, BoxCollider2D b, bool trigger) c, string phase)
        {
            string message = (c.trigger ? "OnTrigger" : "OnCollision") + phase + "2D";
            if (!c.a.gameObject.destroyed) Engine.Send(c.a.gameObject, message, c.trigger ? c.b : (object)new Collision2D { gameObject = c.b.gameObject });
            if (!c.b.gameObject.destroyed) Engine.Send(c.b.gameObject, message, c.trigger ? c.a : (object)new Collision2D { gameObject = c.a.gameObject });
        }
    }
}
