/*
 * Once per second, when the connection is up and subscribed, rebuilds lookup caches of NPC
 * profiles, enemy names and monster species from the client database, then dresses every humanoid
 * Animator according to its scene root. The root selects the case: the local player, residents by
 * name suffix, the Aster NPC, remote players matched by position, or server enemies by parsed id.
 * Offline the caches are not cleared, so residents are still dressed from the last snapshot.
 */
using System.Collections.Generic;
using UnityEngine;
using Custode.Network;
using Custode.Player;
using SpacetimeDB.Types;

namespace Custode.Art
{
    public class Wardrobe : MonoBehaviour
    {
        readonly Dictionary<string, NpcProfile> npcs = new();
        readonly Dictionary<ulong, string> enemyNames = new();
        readonly Dictionary<ulong, string> species = new();
        /// <summary>
        /// Time.time at which the next pass may run; this throttles the scene scan to once per
        /// second.
        /// </summary>
        float next;

        static PlayerCharacter Pc(NetworkManager nm, object id)
        {
            // Linear scan of all characters; returns null when none belongs to the identity.
            foreach (var p in nm.Conn.Db.PlayerCharacter.Iter()) if (p.Player.Equals(id)) return p;
            return null;
        }

        void Update()
        {
            if (Time.time < next) return;
            next = Time.time + 1f;
            var nm = NetworkManager.Instance;
            bool net = nm != null && nm.Conn != null && nm.IsConnected && nm.IsSubscribed;
            if (net)
            {
                // The caches are cleared first so that rows deleted on the server drop out instead
                // of lingering.
                npcs.Clear(); enemyNames.Clear(); species.Clear();
                foreach (var n in nm.Conn.Db.NpcProfile.Iter()) npcs[n.Id] = n;
                foreach (var e in nm.Conn.Db.Enemy.Iter()) enemyNames[e.Id] = e.Name;
                foreach (var mi in nm.Conn.Db.MonsterInfo.Iter()) species[mi.EnemyId] = mi.Species;
            }

            foreach (var an in Object.FindObjectsByType<Animator>(FindObjectsSortMode.None))
            {
                if (an == null || !an.isHuman) continue;
                var r = an.transform.root;
                if (r.name == "AnteprimaPersonaggio") continue;
                // Each animator gets its own try, so one failure is only logged and the remaining
                // animators are still dressed.
                try { Handle(nm, net, an, r); }
                catch (System.Exception e) { Debug.LogWarning($"[Custode] Guardaroba: {e.Message}"); }
            }
        }

        void Handle(NetworkManager nm, bool net, Animator an, Transform r)
        {
            if (r.GetComponent<PlayerMovement>() != null)
            {
                if (!net) return;
                // A disguise takes priority over the character's own look.
                if (Looks.Disguise(nm, nm.LocalIdentity, out var dsg)) { Dresser.Dress(an, dsg); return; }
                var pc = Pc(nm, nm.LocalIdentity);
                // Prefers the "ettore" model, then "selvan"; when either is available it replaces
                // the look's Key.
                string vrm = VrmRoster.Has("ettore") ? "ettore" : VrmRoster.Has("selvan") ? "selvan" : null;
                if (pc != null && vrm != null)
                {
                    var lookV = Looks.FromPc(nm, pc); lookV.Key = vrm;
                    Dresser.Dress(an, lookV); return;
                }
                if (pc != null) Dresser.Dress(an, Looks.FromPc(nm, pc));
                return;
            }
            if (r.name.StartsWith("Abitante_"))
            {
                if (npcs.TryGetValue(r.name.Substring("Abitante_".Length), out var prof)) Dresser.Dress(an, Looks.FromNpc(prof));
                return;
            }
            if (r.name.StartsWith("NPC_"))
            {
                if (r.name.Contains("Aster")) Dresser.Dress(an, Looks.Aster());
                return;
            }
            if (r.GetComponent<RemotePlayer>() != null)
            {
                if (!net) return;
                // il remoto più vicino fra i Player
                SpacetimeDB.Types.Player best = null; float bd = 3f;
                foreach (var p in nm.Conn.Db.Player.Iter())
                {
                    if (p.Identity.Equals(nm.LocalIdentity)) continue;
                    float dist = Vector2.Distance(new Vector2(p.X, p.Z), new Vector2(r.position.x, r.position.z));
                    if (dist < bd) { bd = dist; best = p; }
                }
                if (best == null) return;
                if (Looks.Disguise(nm, best.Identity, out var dsg)) { Dresser.Dress(an, dsg); return; }
                var pc = Pc(nm, best.Identity);
                if (pc != null) Dresser.Dress(an, Looks.FromPc(nm, pc));
                return;
            }
            if (r.name.StartsWith("NemicoServer_"))
            {
                if (!net) return;
                // A root named "NemicoServer_42" yields eid 42; a suffix that is not a number
                // skips the enemy.
                if (!ulong.TryParse(r.name.Substring("NemicoServer_".Length), out ulong eid)) return;
                enemyNames.TryGetValue(eid, out string enemyName);
                species.TryGetValue(eid, out string sp);
                var cp = an.GetComponent<CombatPose>();
                // CombatPose is added on the first pass and reused on later passes.
                if (cp == null) cp = an.gameObject.AddComponent<CombatPose>();
                cp.EnemyId = eid;
                string beast = Looks.BeastFromName(sp, enemyName);
                // A beast match is checked before an outfit; eid % 1000 gives a bounded variant
                // seed, so 1234 becomes 234.
                if (beast != null) { Dresser.DressBeast(an, beast, (int)(eid % 1000)); return; }
                if (Looks.EnemyOutfit(sp, enemyName, out var preset)) Dresser.Dress(an, Looks.Monster(preset, (int)(eid % 1000)));
            }
        }
    }
}
