// Stand-in for Unity's physics (UnityEngine): every collider is a sphere of radius times the largest
// world scale; Rigidbody integrates forces and gravity; each step sends OnCollisionEnter for new
// contacts that involve a moving body and OnTriggerEnter/Stay/Exit for trigger overlaps.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force }

    public class Collider : Component
    {
        public bool isTrigger;
        public bool enabled = true;
        internal bool Live => enabled && !destroyed && gameObject.activeInHierarchy;
        internal float WorldRadius
        {
            get { Vector3 s = transform.lossyScale; return ((SphereCollider)this).radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        internal Vector3 velocity;
        internal Vector3 force;

        /// <summary>ForceMode.Force: force over a mass of 1, applied over the next step.</summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { this.force += force; }
    }

    public class Collision
    {
        public Transform transform;
    }

    public static class Physics
    {
        static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        static Collider[] Solid() => Engine.Live().SelectMany(g => g.components.OfType<Collider>()).Where(c => c.Live && !c.isTrigger).ToArray();

        /// <summary>Distance between centres in double, so that very large spheres (the sea) stay exact.</summary>
        static double Gap(Vector3 a, Vector3 b)
        {
            double x = (double)a.x - b.x, y = (double)a.y - b.y, z = (double)a.z - b.z;
            return Math.Sqrt(x * x + y * y + z * z);
        }

        /// <summary>
        /// Triggers are never returned, unlike Unity, whose default query includes them.
        /// </summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
            => Solid().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && Gap(position, c.transform.position) < radius + c.WorldRadius).ToArray();

        /// <summary>The nearest solid sphere that the ray enters within maxDistance.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            hit = default;
            double best = maxDistance;
            // No layer mask, and triggers are skipped; Unity's overload skips only the Ignore
            // Raycast layer and by default hits triggers.
            foreach (Collider c in Solid())
            {
                Vector3 o = ray.origin, d = ray.direction, p = c.transform.position;
                double ox = (double)o.x - p.x, oy = (double)o.y - p.y, oz = (double)o.z - p.z, r = c.WorldRadius;
                double b = ox * d.x + oy * d.y + oz * d.z, disc = b * b - (ox * ox + oy * oy + oz * oz - r * r);
                if (disc < 0) continue;
                double t = -b - Math.Sqrt(disc);
                if (t < 0 || t > best) continue;
                best = t;
                hit = new RaycastHit { point = o + d * (float)t, collider = c };
            }
            return hit.collider != null;
        }

        static bool Moving(Collider c)
        {
            Rigidbody body = c.GetComponent<Rigidbody>();
            return body != null && !body.isKinematic;
        }

        /// <summary>One fixed step: integrate the bodies, then send the contact messages.</summary>
        internal static void Step()
        {
            foreach (Rigidbody body in Engine.Live().SelectMany(g => g.components.OfType<Rigidbody>()).ToArray())
            {
                if (!body.isKinematic)
                {
                    body.velocity += (body.force + gravity) * Time.deltaTime;
                    body.transform.position += body.velocity * Time.deltaTime;
                }
                else body.velocity = Vector3.zero;
                body.force = Vector3.zero;
            }
            Collider[] all = Engine.Live().SelectMany(g => g.components.OfType<Collider>()).Where(c => c.Live).ToArray();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (a.GetHashCode() > b.GetHashCode()) (a, b) = (b, a);
                    if (!a.Live || !b.Live || a.isTrigger && b.isTrigger || a.transform.Root == b.transform.Root) continue;
                    if (Gap(a.transform.position, b.transform.position) >= a.WorldRadius + b.WorldRadius) continue;
                    // Trigger pairs need no Rigidbody here; Unity needs one on either collider.
                    if (!a.isTrigger && !b.isTrigger && !Moving(a) && !Moving(b)) continue;
                    now.Add((a, b));
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger && contacts.Contains((a, b))) continue;
                    string message = trigger ? contacts.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter" : "OnCollisionEnter";
                    if (trigger) { Engine.SendAll(a.gameObject, message, b); Engine.SendAll(b.gameObject, message, a); }
                    else
                    {
                        Engine.SendAll(a.gameObject, message, new Collision { transform = b.transform });
                        Engine.SendAll(b.gameObject, message, new Collision { transform = a.transform });
                    }
                }
            foreach ((Collider a, Collider b) in contacts)
                if ((a.isTrigger || b.isTrigger) && !now.Contains((a, b)) && a.Live && b.Live)
                {
                    Engine.SendAll(a.gameObject, "OnTriggerExit", b);
                    Engine.SendAll(b.gameObject, "OnTriggerExit", a);
                }
            contacts = now;
        }
    }
}
