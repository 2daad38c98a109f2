/*
 * Keeps enemies, remote players and root objects named as villagers or NPCs standing on whatever
 * surface is below them. Every 2 seconds the target list is rebuilt, and the targets' colliders
 * other than CharacterControllers are turned into triggers. Each LateUpdate casts a ray down
 * through every target and moves it to the highest non-trigger hit that is not part of itself.
 */
using System.Collections.Generic;
using UnityEngine;
using Custode.Player;
using Custode.Network;

namespace Custode.Art
{
    // Mantiene al suolo nemici, giocatori remoti, NPC e abitanti con un raycast verso il basso.
    // I loro collider diventano trigger.
    public class GroundSnap : MonoBehaviour
    {
        readonly List<Transform> targets = new List<Transform>();
        readonly RaycastHit[] hits = new RaycastHit[8];
        float refreshAt;

        void Refresh()
        {
            targets.Clear();
            foreach (var s in FindObjectsByType<ServerEnemy>(FindObjectsSortMode.None)) targets.Add(s.transform);
            foreach (var rp in FindObjectsByType<RemotePlayer>(FindObjectsSortMode.None)) targets.Add(rp.transform);
            foreach (var t in FindObjectsByType<GameObject>(FindObjectsSortMode.None))
            {
                // Only scene roots are matched by name, so child objects with these prefixes are
                // not snapped on their own.
                if (t.transform.parent != null) continue;
                if (t.name.StartsWith("Abitante_") || t.name.StartsWith("NPC_")) targets.Add(t.transform);
            }
            // collider come trigger, tranne il CharacterController
            foreach (var t in targets)
                foreach (var c in t.GetComponentsInChildren<Collider>())
                    if (!(c is CharacterController)) c.isTrigger = true;
        }

        void LateUpdate()
        {
            if (Time.time >= refreshAt) { refreshAt = Time.time + 2f; Refresh(); }

            foreach (var t in targets)
            {
                if (t == null || !t.gameObject.activeInHierarchy) continue;
                var p = t.position;
                // The ray starts 1.2 units above the feet and reaches 8, so ground from 1.2 above
                // to 6.8 below is found. Triggers, including the converted colliders, are ignored,
                // and at most 8 hits are kept.
                int n = Physics.RaycastNonAlloc(p + Vector3.up * 1.2f, Vector3.down, hits, 8f, ~0, QueryTriggerInteraction.Ignore);
                float ground = float.MinValue;
                for (int i = 0; i < n; i++)
                {
                    var c = hits[i].transform;
                    if (c == t || c.IsChildOf(t)) continue;
                    if (hits[i].point.y > ground) ground = hits[i].point.y;
                }
                // With no hit the target stays where it is; differences under 0.01 are not
                // written.
                if (ground > float.MinValue && Mathf.Abs(ground - p.y) > 0.01f)
                    t.position = new Vector3(p.x, ground, p.z);
            }
        }
    }
}
