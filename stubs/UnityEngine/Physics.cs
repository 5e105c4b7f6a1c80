// A plain stand-in for the Unity engine: 2D bodies, box colliders, contacts and circle checks.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity, this stub resolves a body by its position alone. Mass, bounciness and friction
    /// play no part, and only the moving body's position and velocity change in its own pass.
    /// </summary>
    public enum ForceMode2D { Force, Impulse }

    public struct LayerMask
    {
        public int value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1;
        public float gravityScale = 1;

        public void AddForce(Vector2 force, ForceMode2D mode) =>
            velocity += force * ((mode == ForceMode2D.Impulse ? 1 : Time.deltaTime) / mass);
    }

    // A box of the given size around its object's position.
    public class Collider2D : Component
    {
        public Vector2 size = new Vector2(1, 1);
        public bool isTrigger;

        // How deep the two boxes overlap on each axis; zero is touching.
        internal Vector2 Overlap(Collider2D other)
        {
            Vector2 d = other.transform.position - transform.position;
            return new Vector2((size.x + other.size.x) / 2 - Math.Abs(d.x), (size.y + other.size.y) / 2 - Math.Abs(d.y));
        }
    }

    public class Collision2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        private const float Gravity = -9.81f;
        private static readonly HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();
        private static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore = true)
        {
            if (ignore)
            {
                ignored.Add((collider1, collider2));
                ignored.Add((collider2, collider1));
            }
            else
            {
                ignored.Remove((collider1, collider2));
                ignored.Remove((collider2, collider1));
            }
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, LayerMask layerMask) =>
            Object.FindObjectsOfType<Collider2D>().FirstOrDefault(c => (layerMask.value >> c.gameObject.layer & 1) == 1 && Touches(c, point, radius));

        private static bool Touches(Collider2D c, Vector2 point, float radius)
        {
            Vector3 d = (Vector3)point - c.transform.position;
            float dx = Math.Max(Math.Abs(d.x) - c.size.x / 2, 0), dy = Math.Max(Math.Abs(d.y) - c.size.y / 2, 0);
            return dx * dx + dy * dy <= radius * radius;
        }

        internal static void Step(float dt)
        {
            Collider2D[] all = Object.FindObjectsOfType<Collider2D>();
            foreach (Rigidbody2D rb in Object.FindObjectsOfType<Rigidbody2D>())
            {
                rb.velocity.y += Gravity * rb.gravityScale * dt;
                rb.transform.position += (Vector3)(rb.velocity * dt);
                Collider2D own = rb.GetComponent<Collider2D>();
                if (own == null || own.isTrigger)
                {
                    continue;
                }
                foreach (Collider2D other in all.Where(o => o != own && !o.isTrigger && !ignored.Contains((own, o))))
                {
                    // A body is pushed out of a solid box on the shallower axis and stops on it.
                    Vector2 depth = own.Overlap(other);
                    Vector3 away = rb.transform.position - other.transform.position;
                    if (depth.x <= 0 || depth.y <= 0)
                    {
                        continue;
                    }
                    if (depth.x < depth.y)
                    {
                        rb.transform.position += new Vector3(away.x < 0 ? -depth.x : depth.x, 0);
                        rb.velocity.x = 0;
                    }
                    else
                    {
                        rb.transform.position += new Vector3(0, away.y < 0 ? -depth.y : depth.y);
                        rb.velocity.y = 0;
                    }
                }
            }

            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Length; i++)
            {
                for (int j = i + 1; j < all.Length; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    Vector2 depth = a.Overlap(b);
                    if (a.GetComponent<Rigidbody2D>() == null && b.GetComponent<Rigidbody2D>() == null || ignored.Contains((a, b)) || depth.x < -0.001f || depth.y < -0.001f)
                    {
                        continue;
                    }
                    // This stub only sends enter messages, once when a pair starts touching.
                    // Unlike Unity, no Stay or Exit messages ever follow.
                    if (now.Add((a, b)) && !touching.Contains((a, b)))
                    {
                        bool trigger = a.isTrigger || b.isTrigger;
                        foreach ((Collider2D to, Collider2D other) in new[] { (a, b), (b, a) })
                        {
                            to.gameObject.components.ToList().ForEach(c => Engine.Call(c, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger ? other : new Collision2D { collider = other }));
                        }
                    }
                }
            }
            touching = now;
        }
    }
}
