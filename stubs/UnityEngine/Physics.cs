// Headless stand-in for the Unity engine: colliders as simple shapes (box, sphere, capsule) measured by signed
// distance, with real overlap, ray and sphere-cast queries and a character controller that slides out of them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity physics headless: each collider shape reports a signed distance to a world
    /// point. Ray and sphere casts march along the direction by that distance inside the shape's
    /// bounding sphere, overlap tests compare it with the radius, and CharacterController.Move
    /// pushes the capsule out along the distance gradient.
    /// </summary>
    public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1, Collide = 2 }

    public struct RaycastHit
    {
        /// <summary>
        /// The hit normal is stored but not exposed, whereas Unity's RaycastHit offers a public
        /// normal.
        /// </summary>
        internal Collider col;
        internal Vector3 hitPoint, hitNormal;
        internal float dist;

        public Vector3 point => hitPoint;
        public Collider collider => col;
        public float distance => dist;
        public Transform transform => col != null ? col.transform : null;
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

        internal override bool IsEnabled => enabled;

        /// <summary>Signed distance from a world point to the surface (negative inside).</summary>
        internal virtual float Distance(Vector3 p) => float.PositiveInfinity;

        /// <summary>A world sphere holding the whole shape.</summary>
        internal virtual void Bound(out Vector3 center, out float radius)
        {
            center = transform.position;
            radius = 0f;
        }

        internal Vector3 Normal(Vector3 p)
        {
            const float e = 1e-3f;
            var n = new Vector3(
                Distance(p + new Vector3(e, 0f, 0f)) - Distance(p - new Vector3(e, 0f, 0f)),
                Distance(p + new Vector3(0f, e, 0f)) - Distance(p - new Vector3(0f, e, 0f)),
                Distance(p + new Vector3(0f, 0f, e)) - Distance(p - new Vector3(0f, 0f, e)));
            return n.sqrMagnitude > 1e-12f ? n.normalized : Vector3.up;
        }

        internal static float MaxAbs(float a, float b) => Math.Max(Math.Abs(a), Math.Abs(b));

        /// <summary>Distance to a capsule given by a local center, height and radius along the object's up axis.</summary>
        internal float CapsuleDistance(Vector3 p, Vector3 localCenter, float height, float radius)
        {
            Vector3 s = transform.lossyScale;
            float r = radius * MaxAbs(s.x, s.z);
            float half = Math.Max(height * Math.Abs(s.y) * 0.5f - r, 0f);
            Vector3 c = transform.LocalToWorld(localCenter);
            Vector3 axis = transform.rotation * Vector3.up;
            float t = Mathf.Clamp(Vector3.Dot(p - c, axis), -half, half);
            return (p - (c + axis * t)).magnitude - r;
        }

        internal void CapsuleBound(Vector3 localCenter, float height, float radius, out Vector3 center, out float bound)
        {
            Vector3 s = transform.lossyScale;
            float r = radius * MaxAbs(s.x, s.z);
            center = transform.LocalToWorld(localCenter);
            bound = Math.Max(height * Math.Abs(s.y) * 0.5f, r);
        }
    }

    /// <summary>
    /// Internal here with internal center and size fields, while Unity's BoxCollider, like its
    /// SphereCollider, is public with public properties.
    /// </summary>
    internal sealed class BoxCollider : Collider
    {
        internal Vector3 center;
        internal Vector3 size = Vector3.one;

        internal override float Distance(Vector3 p)
        {
            Vector3 s = transform.lossyScale;
            Vector3 h = new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) * 0.5f;
            Vector3 q = Quaternion.Inverse(transform.rotation) * (p - transform.LocalToWorld(center));
            Vector3 d = new Vector3(Math.Abs(q.x) - h.x, Math.Abs(q.y) - h.y, Math.Abs(q.z) - h.z);
            Vector3 outside = Vector3.Max(d, Vector3.zero);
            return outside.magnitude + Math.Min(Math.Max(d.x, Math.Max(d.y, d.z)), 0f);
        }

        internal override void Bound(out Vector3 c, out float radius)
        {
            Vector3 s = transform.lossyScale;
            c = transform.LocalToWorld(center);
            radius = new Vector3(size.x * s.x, size.y * s.y, size.z * s.z).magnitude * 0.5f;
        }
    }

    internal sealed class SphereCollider : Collider
    {
        internal Vector3 center;
        internal float radius = 0.5f;

        float WorldRadius()
        {
            Vector3 s = transform.lossyScale;
            return radius * Math.Max(Math.Abs(s.x), MaxAbs(s.y, s.z));
        }

        internal override float Distance(Vector3 p) => (p - transform.LocalToWorld(center)).magnitude - WorldRadius();

        internal override void Bound(out Vector3 c, out float r)
        {
            c = transform.LocalToWorld(center);
            r = WorldRadius();
        }
    }

    public sealed class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float height { get; set; } = 2f;
        public float radius { get; set; } = 0.5f;

        internal override float Distance(Vector3 p) => CapsuleDistance(p, center, height, radius);
        internal override void Bound(out Vector3 c, out float r) => CapsuleBound(center, height, radius, out c, out r);
    }

    public sealed class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
    }

    /// <summary>A capsule standing on the object's origin, as the project's characters are set up.</summary>
    public sealed class CharacterController : Collider
    {
        /// <summary>
        /// Defaults differ from Unity, whose CharacterController starts with center at zero, height
        /// 2 and radius 0.5; these values are also internal fields rather than public properties.
        /// </summary>
        internal Vector3 center = new Vector3(0f, 0.9f, 0f);
        internal float height = 1.8f;
        internal float radius = 0.3f;
        bool grounded;

        public bool isGrounded => grounded;

        internal override float Distance(Vector3 p) => CapsuleDistance(p, center, height, radius);
        internal override void Bound(out Vector3 c, out float r) => CapsuleBound(center, height, radius, out c, out r);

        /// <summary>
        /// Returns nothing, while Unity's Move returns CollisionFlags; here grounded is set only
        /// when a pushed-out normal has y above 0.6.
        /// </summary>
        public void Move(Vector3 motion)
        {
            if (!enabled || !gameObject.activeInHierarchy) return;
            Transform t = transform;
            t.position += motion;
            grounded = false;
            for (int iter = 0; iter < 4; iter++)
            {
                bool pushed = false;
                foreach (Collider c in Physics.Candidates(-1, QueryTriggerInteraction.Ignore))
                {
                    if (c == this || c.transform.IsChildOf(t)) continue;
                    Vector3 s = t.lossyScale;
                    float r = radius * MaxAbs(s.x, s.z);
                    float half = Math.Max(height * Math.Abs(s.y) * 0.5f - r, 0f);
                    Vector3 mid = t.LocalToWorld(center);
                    Vector3 axis = t.rotation * Vector3.up;
                    float best = float.PositiveInfinity;
                    Vector3 at = mid;
                    for (int k = 0; k <= 8; k++)
                    {
                        Vector3 p = mid + axis * (-half + half * 2f * k / 8f);
                        float d = c.Distance(p);
                        if (d < best) { best = d; at = p; }
                    }
                    float depth = r - best;
                    if (depth <= 1e-4f) continue;
                    Vector3 n = c.Normal(at);
                    t.position += n * depth;
                    pushed = true;
                    if (n.y > 0.6f) grounded = true;
                }
                if (!pushed) break;
            }
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        internal static IEnumerable<Collider> Candidates(int mask, QueryTriggerInteraction qti)
        {
            foreach (Collider c in Engine.FindAll<Collider>())
            {
                if (!c.enabled) continue;
                if (c.isTrigger && qti == QueryTriggerInteraction.Ignore) continue;
                if ((mask & (1 << c.gameObject.layer)) == 0) continue;
                yield return c;
            }
        }

        /// <summary>Marches along the ray by the shape's distance; the start must lie outside the (inflated) shape.</summary>
        static bool March(Collider c, Vector3 origin, Vector3 dir, float inflate, float maxDistance, out float hitT)
        {
            hitT = 0f;
            c.Bound(out Vector3 bc, out float br);
            br += inflate;
            Vector3 oc = origin - bc;
            float b = Vector3.Dot(oc, dir);
            float disc = b * b - (oc.sqrMagnitude - br * br);
            if (disc < 0f) return false;
            float sq = (float)Math.Sqrt(disc);
            float tFar = -b + sq;
            if (tFar < 0f) return false;
            float t = Math.Max(0f, -b - sq);
            if (c.Distance(origin) - inflate <= 0f) return false;
            float end = Math.Min(maxDistance, tFar);
            for (int i = 0; i < 256 && t <= end; i++)
            {
                float d = c.Distance(origin + dir * t) - inflate;
                if (d < 1e-4f)
                {
                    hitT = t;
                    return true;
                }
                t += d;
            }
            return false;
        }

        static List<RaycastHit> Cast(Vector3 origin, float radius, Vector3 direction, float maxDistance, int mask, QueryTriggerInteraction qti)
        {
            var hits = new List<RaycastHit>();
            Vector3 dir = direction.normalized;
            if (dir.sqrMagnitude < 1e-12f) return hits;
            foreach (Collider c in Candidates(mask, qti))
            {
                if (!March(c, origin, dir, radius, maxDistance, out float t)) continue;
                Vector3 centerAt = origin + dir * t;
                Vector3 n = c.Normal(centerAt);
                hits.Add(new RaycastHit { col = c, dist = t, hitNormal = n, hitPoint = centerAt - n * radius });
            }
            hits.Sort((a, b) => a.dist.CompareTo(b.dist));
            return hits;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask,
            QueryTriggerInteraction queryTriggerInteraction)
        {
            List<RaycastHit> hits = Cast(origin, 0f, direction, maxDistance, layerMask, queryTriggerInteraction);
            hitInfo = hits.Count > 0 ? hits[0] : default;
            return hits.Count > 0;
        }

        public static int RaycastNonAlloc(Vector3 origin, Vector3 direction, RaycastHit[] results, float maxDistance, int layerMask,
            QueryTriggerInteraction queryTriggerInteraction) =>
            Fill(Cast(origin, 0f, direction, maxDistance, layerMask, queryTriggerInteraction), results);

        public static int SphereCastNonAlloc(Vector3 origin, float radius, Vector3 direction, RaycastHit[] results, float maxDistance,
            int layerMask, QueryTriggerInteraction queryTriggerInteraction) =>
            Fill(Cast(origin, radius, direction, maxDistance, layerMask, queryTriggerInteraction), results);

        static int Fill(List<RaycastHit> hits, RaycastHit[] results)
        {
            int n = Math.Min(hits.Count, results.Length);
            for (int i = 0; i < n; i++) results[i] = hits[i];
            return n;
        }

        public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results, int layerMask,
            QueryTriggerInteraction queryTriggerInteraction)
        {
            int n = 0;
            foreach (Collider c in Candidates(layerMask, queryTriggerInteraction))
            {
                if (n >= results.Length) break;
                if (c.Distance(position) <= radius) results[n++] = c;
            }
            return n;
        }
    }
}
