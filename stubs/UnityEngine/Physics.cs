// Stand-in for the Unity engine: plain 2D physics of boxes, gravity and contacts, with the members the scripts call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;

        /// <summary>
        /// Unity divides the force by the body's mass. This stub has no mass, so it acts as a mass
        /// of 1.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            float step = mode == ForceMode2D.Impulse ? 1f : Engine.deltaTime;
            velocity = new Vector2(velocity.x + force.x * step, velocity.y + force.y * step);
        }
    }

    public class Collider2D : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    static class Physics2D
    {
        const float gravity = 9.81f;
        const float skin = 0.01f;
        static HashSet<(BoxCollider2D, BoxCollider2D)> contacts = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        internal static void Reset()
        {
            contacts.Clear();
        }

        /// <summary>
        /// Unity steps physics at a fixed rate, 0.02 s by default, and spares kinematic bodies or a
        /// zero gravity scale. Here every body falls under full gravity once per frame.
        /// </summary>
        internal static void Step(float dt)
        {
            foreach (Rigidbody2D body in Engine.Live<Rigidbody2D>())
            {
                body.velocity.y -= gravity * dt;
                body.transform.position += new Vector3(body.velocity.x * dt, body.velocity.y * dt, 0f);
            }
            BoxCollider2D[] boxes = Engine.Live<BoxCollider2D>().ToArray();
            for (int i = 0; i < boxes.Length; i++)
            {
                for (int j = i + 1; j < boxes.Length; j++)
                {
                    Touch(boxes[i], boxes[j]);
                }
            }
        }

        static void Touch(BoxCollider2D a, BoxCollider2D b)
        {
            Vector3 pa = a.transform.position, pb = b.transform.position;
            float overlapX = (a.size.x + b.size.x) / 2 - Math.Abs(pa.x - pb.x);
            float overlapY = (a.size.y + b.size.y) / 2 - Math.Abs(pa.y - pb.y);
            bool moving = a.rigidbody2D != null || b.rigidbody2D != null;
            if (!a.enabled || !b.enabled || !moving || overlapX < -skin || overlapY < -skin)
            {
                contacts.Remove((a, b));
                return;
            }
            bool trigger = a.isTrigger || b.isTrigger;
            if (!trigger && overlapX > 0 && overlapY > 0)
            {
                if (overlapX < overlapY)
                {
                    Separate(a, b, Math.Sign(pa.x - pb.x) * overlapX, 0f);
                }
                else
                {
                    Separate(a, b, 0f, Math.Sign(pa.y - pb.y) * overlapY);
                }
            }
            if (contacts.Add((a, b)))
            {
                if (trigger)
                {
                    Engine.Send(a.gameObject, "OnTriggerEnter2D", b);
                    Engine.Send(b.gameObject, "OnTriggerEnter2D", a);
                }
                else
                {
                    Engine.Send(a.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
                    Engine.Send(b.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
                }
            }
        }

        // pushes a by (dx, dy) and b against it, shared when both move, and stops their speed into each other
        static void Separate(BoxCollider2D a, BoxCollider2D b, float dx, float dy)
        {
            Rigidbody2D ra = a.rigidbody2D, rb = b.rigidbody2D;
            float share = ra != null && rb != null ? 0.5f : 1f;
            Push(ra, dx * share, dy * share);
            Push(rb, -dx * share, -dy * share);
        }

        static void Push(Rigidbody2D body, float dx, float dy)
        {
            if (body == null)
            {
                return;
            }
            body.transform.position += new Vector3(dx, dy, 0f);
            if (body.velocity.x * dx < 0)
            {
                body.velocity.x = 0f;
            }
            if (body.velocity.y * dy < 0)
            {
                body.velocity.y = 0f;
            }
        }
    }
}
