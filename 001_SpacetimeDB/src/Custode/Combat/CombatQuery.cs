using System.Collections.Generic;
using UnityEngine;

namespace Custode.Combat
{
    /// <summary>Calcola a chi si puo' fare male, in base alla fazione.</summary>
    public static class CombatQuery
    {
        /// <summary>
        /// Fixed size of 64: colliders beyond that in one query are dropped.
        /// </summary>
        private static readonly Collider[] Buffer = new Collider[64];
        /// <summary>
        /// Stops a target with several colliders from being listed twice.
        /// </summary>
        private static readonly HashSet<Health> Seen = new HashSet<Health>();

        /// <summary>Raccoglie i bersagli validi dentro un raggio.</summary>
        public static List<Health> FindTargets(Vector3 center, float radius, Faction attacker, List<Health> results)
        {
            // Results and Seen are cleared on every call; the static buffers mean calls must not
            // overlap.
            results.Clear();
            Seen.Clear();

            // All layers, triggers excluded.
            int n = Physics.OverlapSphereNonAlloc(center, radius, Buffer, ~0, QueryTriggerInteraction.Ignore);
            for (int i = 0; i < n; i++)
            {
                // Colliders on child objects lead to the Health in their parent.
                var health = Buffer[i].GetComponentInParent<Health>();
                if (health == null || health.IsDead) continue;
                if (!Seen.Add(health)) continue;
                if (!FactionRules.CanDamage(attacker, health.Faction)) continue;
                results.Add(health);
            }
            return results;
        }

        /// <summary>
        /// Sceglie il bersaglio migliore in un cono davanti a chi attacca.
        /// Torna null se non c'e' nessuno da colpire.
        /// </summary>
        public static Health FindBestTarget(Transform from, float range, float maxAngle, Faction attacker, List<Health> buffer)
        {
            // The sphere is centred on the feet, not raised like the area query.
            FindTargets(from.position, range, attacker, buffer);

            Health best = null;
            float bestScore = float.MaxValue;
            foreach (var h in buffer)
            {
                Vector3 toTarget = h.transform.position - from.position;
                // Angle and distance are measured on the ground plane only.
                toTarget.y = 0f;
                float angle = Vector3.Angle(from.forward, toTarget);
                if (angle > maxAngle) continue;

                // Preferisce chi e' piu' vicino, con un leggero vantaggio a chi e' davanti.
                float score = toTarget.magnitude + angle * 0.05f;
                if (score < bestScore)
                {
                    bestScore = score;
                    best = h;
                }
            }
            return best;
        }

        /// <summary>
        /// Gira il corpo verso la direzione orizzontale della telecamera (yaw),
        /// cosi' il cono di ricerca segue cio' che sta al centro dello schermo.
        /// </summary>
        public static void FaceCameraYaw(Transform t)
        {
            var cam = Camera.main;
            if (cam == null) return;
            // Only yaw is copied, so the camera's pitch never tilts the body.
            t.rotation = Quaternion.Euler(0f, cam.transform.eulerAngles.y, 0f);
        }
    }
}
