// Stand-in for the Unity engine (host program, not rebuilt): bodies, box colliders on the x, y plane,
// collisions (no bounce) and the physics step of a frame.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
    public enum Space { World, Self }

    public class Rigidbody : Component
    {
        public bool isKinematic, useGravity = true;
        public Vector3 velocity, angularVelocity;

        public void AddForce(Vector3 force, ForceMode mode)
        {
            // Mass is not used: Impulse acts as VelocityChange and Force as Acceleration, whereas
            // Unity divides both by the body's mass.
            velocity += mode == ForceMode.VelocityChange || mode == ForceMode.Impulse ? force : force * Time.deltaTime;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
        public Vector3 size;
        public Bounds bounds => new Bounds(transform.position, size);
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public GameObject gameObject;
        public Rigidbody rigidbody;
        public Vector3 relativeVelocity;
        public ContactPoint[] contacts;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        static Rigidbody Body(Collider c)
        {
            var b = c.GetComponent<Rigidbody>();
            return b != null && !b.isKinematic ? b : null;
        }

        static Collision Hit(Collider a, Collider b, Vector3 point) => new Collision
        {
            gameObject = b.gameObject,
            rigidbody = b.GetComponent<Rigidbody>(),
            relativeVelocity = (Body(a)?.velocity ?? Vector3.zero) - (Body(b)?.velocity ?? Vector3.zero),
            contacts = new[] { new ContactPoint { point = point } }
        };

        internal static void Step(float dt)
        {
            foreach (var rb in Engine.comps.OfType<Rigidbody>())
            {
                if (rb.isKinematic || rb.Dead || !rb.gameObject.activeInHierarchy) continue;
                if (rb.useGravity) rb.velocity += gravity * dt;
                // Only linear velocity moves the body; angularVelocity is never applied, whereas
                // Unity turns the body with it.
                rb.transform.position += rb.velocity * dt;
            }
            var cols = Engine.comps.OfType<Collider>().Where(c => c.enabled && !c.isTrigger && !c.Dead && c.gameObject.activeInHierarchy).ToList();
            var now = new HashSet<(Collider, Collider)>();
            var hits = new List<(GameObject, Collision, GameObject, Collision)>();
            for (int i = 0; i < cols.Count; i++)
            {
                if (Body(cols[i]) == null) continue;
                for (int j = 0; j < cols.Count; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    if (a.gameObject == b.gameObject || j < i && Body(b) != null) continue;
                    Vector3 amin = a.bounds.min, amax = a.bounds.max, bmin = b.bounds.min, bmax = b.bounds.max;
                    if (amin.x >= bmax.x || bmin.x >= amax.x || amin.y >= bmax.y || bmin.y >= amax.y) continue;
                    var key = i < j ? (a, b) : (b, a);
                    now.Add(key);
                    if (Engine.touching.Contains(key)) continue;
                    var p = new Vector3((System.Math.Max(amin.x, bmin.x) + System.Math.Min(amax.x, bmax.x)) / 2,
                        (System.Math.Max(amin.y, bmin.y) + System.Math.Min(amax.y, bmax.y)) / 2, a.transform.position.z);
                    hits.Add((a.gameObject, Hit(a, b, p), b.gameObject, Hit(b, a, p)));
                }
            }
            Engine.touching = now;
            foreach (var (a, ha, b, hb) in hits)
            {
                // Only OnCollisionEnter is sent; Unity also sends OnCollisionStay and
                // OnCollisionExit.
                a.SendMessage("OnCollisionEnter", ha);
                b.SendMessage("OnCollisionEnter", hb);
            }
        }
    }
}
