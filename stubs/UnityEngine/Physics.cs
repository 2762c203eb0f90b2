// Stand-in for the engine's physics (not a physics engine): spheres and axis-aligned boxes that
// report OnTriggerEnter/OnTriggerExit when they start or stop overlapping, rays against them, and
// rigidbodies that move by their velocity, slowed by drag.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Behaviour
    {
        public Vector3 center = Vector3.zero;

        internal Vector3 worldCenter { get { return transform.TransformPoint(center); } }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal float worldRadius
        {
            get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        internal Vector3 halfExtents
        {
            // The box stays axis-aligned in world space in this stub, taking scale but not
            // rotation; Unity's BoxCollider turns with its transform, so hits and overlaps differ
            // for rotated boxes.
            get { Vector3 s = Vector3.Scale(size, transform.lossyScale) * 0.5f; return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)); }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity = Vector3.zero;
        public float drag;
        public float sleepThreshold = 0.005f;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
    }

    public static class Physics
    {
        private static HashSet<(Collider, Collider)> _touching = new HashSet<(Collider, Collider)>();

        /// <summary>The nearest collider that the ray enters within maxDistance, on a layer of the mask; one the ray starts inside is not hit.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (Collider c in Engine.LiveColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float t = c is SphereCollider s ? RaySphere(ray, s.worldCenter, s.worldRadius) : RayBox(ray, (BoxCollider)c);
                if (t < 0 || t > maxDistance || (found && t >= hitInfo.distance)) continue;
                found = true;
                hitInfo = new RaycastHit { collider = c, distance = t, point = ray.origin + ray.direction * t };
            }
            return found;
        }

        private static float RaySphere(Ray ray, Vector3 center, float radius)
        {
            Vector3 oc = ray.origin - center;
            float b = Vector3.Dot(oc, ray.direction);
            float c = oc.sqrMagnitude - radius * radius;
            if (c <= 0) return -1;
            float disc = b * b - c;
            if (disc < 0) return -1;
            return -b - (float)Math.Sqrt(disc);
        }

        private static float RayBox(Ray ray, BoxCollider box)
        {
            Vector3 min = box.worldCenter - box.halfExtents, max = box.worldCenter + box.halfExtents;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return -1;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near > far || near <= 0 ? -1 : near;
        }

        /// <summary>One fixed step: bodies move, then trigger messages go to both objects of each pair that starts or stops overlapping.</summary>
        internal static void Step(IEnumerable<Rigidbody> bodies, IEnumerable<Collider> colliders)
        {
            float dt = Time.fixedDeltaTime;
            foreach (Rigidbody r in bodies)
            {
                r.velocity = r.velocity * Math.Max(0f, 1f - r.drag * dt);
                // Bodies move only by their velocity and drag here, with no gravity, mass or
                // collision response; a Unity Rigidbody falls under gravity by default.
                r.transform.position += r.velocity * dt;
            }

            List<Collider> list = colliders.ToList();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < list.Count; i++)
                for (int j = i + 1; j < list.Count; j++)
                    if (list[i].gameObject != list[j].gameObject && Overlap(list[i], list[j])) now.Add((list[i], list[j]));

            foreach ((Collider a, Collider b) in now.Where(p => !_touching.Contains(p)).ToList())
            {
                Engine.SendToObject(a.gameObject, "OnTriggerEnter", b);
                Engine.SendToObject(b.gameObject, "OnTriggerEnter", a);
            }
            foreach ((Collider a, Collider b) in _touching.Where(p => !now.Contains(p)).ToList())
            {
                if (!Live(a) || !Live(b)) continue;
                Engine.SendToObject(a.gameObject, "OnTriggerExit", b);
                Engine.SendToObject(b.gameObject, "OnTriggerExit", a);
            }
            _touching = now;
        }

        private static bool Live(Collider c) { return c && c.enabled && c.gameObject.activeInHierarchy; }

        private static bool Overlap(Collider a, Collider b)
        {
            if (a is SphereCollider sa && b is SphereCollider sb)
                return Vector3.Distance(sa.worldCenter, sb.worldCenter) <= sa.worldRadius + sb.worldRadius;
            if (a is BoxCollider ba && b is BoxCollider bb)
            {
                Vector3 d = ba.worldCenter - bb.worldCenter, e = ba.halfExtents + bb.halfExtents;
                return Math.Abs(d.x) <= e.x && Math.Abs(d.y) <= e.y && Math.Abs(d.z) <= e.z;
            }
            SphereCollider s = a as SphereCollider ?? (SphereCollider)b;
            BoxCollider box = a as BoxCollider ?? (BoxCollider)b;
            Vector3 c = s.worldCenter, min = box.worldCenter - box.halfExtents, max = box.worldCenter + box.halfExtents;
            Vector3 closest = new Vector3(Mathf.Clamp(c.x, min.x, max.x), Mathf.Clamp(c.y, min.y, max.y), Mathf.Clamp(c.z, min.z, max.z));
            return Vector3.Distance(c, closest) <= s.worldRadius;
        }
    }
}
