// Stand-in for the Unity engine (UnityEngine): plain 2D physics (bodies, circle colliders, collisions and triggers).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;

        public Vector2 position
        {
            get => transform.position;
            set { var p = transform.position; transform.position = new Vector3(value.x, value.y, p.z); }
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (var t = transform; !(t is null); t = t.parentT) { var rb = t.gameObject.GetComponent<Rigidbody2D>(); if (!(rb is null)) return rb; }
                return null;
            }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class ConstantForce2D : Behaviour
    {
        public Vector2 force;
    }

    public struct ContactPoint2D
    {
        public Vector2 point, normal;
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public Collider2D collider;
        public Rigidbody2D rigidbody;
        public Transform transform;
        public ContactPoint2D[] contacts;
    }

    static class Physics2D
    {
        internal static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>
        /// Unlike Unity, this step moves bodies by velocity alone, with no gravity, drag, rotation
        /// or ConstantForce2D. It checks only pairs of circle colliders and sends only the Enter
        /// messages, never Stay or Exit.
        /// </summary>
        internal static void Step(float dt)
        {
            var colliders = new List<CircleCollider2D>();
            foreach (var go in Engine.objects.ToArray())
            {
                if (!go.live) continue;
                foreach (var c in go.components)
                {
                    if (c is Rigidbody2D rb)
                    {
                        var p = rb.transform.position;
                        rb.transform.position = new Vector3(p.x + rb.velocity.x * dt, p.y + rb.velocity.y * dt, p.z);
                    }
                    else if (c is CircleCollider2D cc && cc.enabled) colliders.Add(cc);
                }
            }
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    CircleCollider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D ba = a.attachedRigidbody, bb = b.attachedRigidbody;
                    if (ba is null && bb is null || ReferenceEquals(ba, bb)) continue;
                    Vector2 pa = a.transform.position, pb = b.transform.position;
                    float d = Vector2.Distance(pa, pb);
                    if (d >= a.radius + b.radius) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b)) || !a.isActiveAndEnabled || !b.isActiveAndEnabled) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        a.gameObject.SendMessage("OnTriggerEnter2D", b);
                        b.gameObject.SendMessage("OnTriggerEnter2D", a);
                        continue;
                    }
                    Vector2 n = d > 0 ? (pb - pa) / d : Vector2.up;
                    // Unlike Unity, a hit reverses the closing speed along the normal as if both
                    // masses were equal, does so only when both sides have bodies, and leaves any
                    // overlap unresolved.
                    if (!(ba is null) && !(bb is null))
                    {
                        float approach = Vector2.Dot(ba.velocity - bb.velocity, n);
                        if (approach > 0) { ba.velocity -= n * approach; bb.velocity += n * approach; }
                    }
                    Vector2 point = pa + n * a.radius;
                    a.gameObject.SendMessage("OnCollisionEnter2D", Hit(b, bb, point, -n));
                    b.gameObject.SendMessage("OnCollisionEnter2D", Hit(a, ba, point, n));
                }
            touching = now;
        }

        static Collision2D Hit(Collider2D other, Rigidbody2D body, Vector2 point, Vector2 normal) => new Collision2D
        {
            gameObject = other.gameObject, collider = other, rigidbody = body, transform = other.transform,
            contacts = new[] { new ContactPoint2D { point = point, normal = normal } }
        };
    }
}
