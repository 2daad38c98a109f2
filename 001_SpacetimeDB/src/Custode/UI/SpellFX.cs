/*
 * Turns new rows of the networked SpellCast table into visual effects and sounds. Update polls the
 * table every 0.05 s and passes each row whose id is above the highest one seen to Spawn. Spawn
 * picks a bolt, an expanding ring, an aura or an impact from the row's form, snaps the point to
 * the ground with a raycast, and starts Bolt or Ring coroutines that destroy their own objects.
 * Elements gives each element's color, in the same order as the spell clips in SoundFX.
 */
using System.Collections;
using UnityEngine;
using Custode.Network;
using SpacetimeDB.Types;

namespace Custode.UI
{
    /// <summary>
    /// Anima gli incantesimi: ogni SpellCast nuovo diventa un effetto.
    /// </summary>
    public class SpellFX : MonoBehaviour
    {
        /// <summary>
        /// Indexed by element modulo 4.
        /// </summary>
        public static readonly Color[] Elements = {
            new Color(1.0f, 0.5f, 0.15f),   // FUOCO
            new Color(0.5f, 0.85f, 1.0f),   // GELO
            new Color(1.0f, 0.9f, 0.5f),    // LUCE
            new Color(0.75f, 0.45f, 1.0f) }; // ARCANO

        /// <summary>
        /// Highest SpellCast id already handled; new casts are recognised by having a larger id.
        /// </summary>
        ulong lastId;
        /// <summary>
        /// False until the first scan, which only records the highest id, so casts already in the
        /// table when polling begins are not replayed.
        /// </summary>
        bool init;
        float at;

        void Update()
        {
            if (Time.time < at) return;
            at = Time.time + 0.05f;
            var nm = HudKit.Net;
            if (nm == null) return;
            // Kept in a local so every row this pass is compared with the old lastId, in whatever
            // order Iter returns them.
            ulong last = lastId;
            foreach (var c in nm.Conn.Db.SpellCast.Iter())
            {
                if (c.Id <= lastId) continue;
                if (c.Id > last) last = c.Id;
                if (!init) continue;
                Spawn(nm, c);
            }
            lastId = last;
            init = true;
        }

        static float GroundY(float x, float z, float fallback)
        {
            // Casts from 30 above the reference height straight down for 80, so ground from 30
            // above to 50 below it is found; triggers are ignored.
            if (Physics.Raycast(new Vector3(x, fallback + 30f, z), Vector3.down, out RaycastHit h, 80f,
                                Physics.DefaultRaycastLayers, QueryTriggerInteraction.Ignore))
                return h.point.y;
            return fallback;
        }

        void Spawn(NetworkManager nm, SpellCast c)
        {
            var pl = HudKit.Player;
            // The ground search is anchored at the local player's height, or 0 with no player.
            float baseY = pl != null ? pl.position.y : 0f;
            Vector3 to = new Vector3(c.X, GroundY(c.X, c.Z, baseY), c.Z);
            Color col = Elements[c.Element % 4];

            if (c.Form == 0)                       // dardo verso il bersaglio
            {
                Vector3 from = to;
                foreach (var p in nm.Conn.Db.Player.Iter())
                    if (p.Identity.Equals(c.Caster)) { from = new Vector3(p.X, GroundY(p.X, p.Z, baseY), p.Z); break; }
                if (pl != null && c.Caster.Equals(nm.LocalIdentity)) from = pl.position;
                Vector3 tgt = to + Vector3.up;
                // Zero means no enemy target, so the bolt flies to 1 above the cast point;
                // otherwise it aims 1 above that enemy's object if one with the matching name
                // exists.
                if (c.TargetEnemy != 0)
                {
                    var tg = GameObject.Find("NemicoServer_" + c.TargetEnemy);
                    if (tg != null) tgt = tg.transform.position + Vector3.up * 1f;
                }
                StartCoroutine(Bolt(from + Vector3.up * 1.4f, tgt, col));
                SoundFX.Spell(c.Element, from);
            }
            else if (c.Form == 1)                  // ondata d'urto che si espande
            {
                StartCoroutine(Ring(to, col, 6f, 0.5f));
                ImpactFX.Burst(to + Vector3.up * 0.5f, col, 40, false);
                SoundFX.Spell(c.Element, to);
            }
            else if (c.Form == 2)                  // RUT: aura rossa, nessun impatto qui
                StartCoroutine(Ring(to, new Color(1f, 0.2f, 0.15f), 9f, 1.4f));
            else                                    // impatto del RUT
            {
                ImpactFX.Burst(to + Vector3.up * 0.5f, new Color(1f, 0.4f, 0.2f), 60, false);
                StartCoroutine(Ring(to, new Color(1f, 0.4f, 0.2f), 9f, 0.35f));
                // Shakes the camera only within 12 m of the impact, comparing squared distances.
                if (pl != null && (pl.position - to).sqrMagnitude < 12f * 12f) CameraShake.Add(0.2f);
                SoundFX.Hit(to, true);
            }
        }

        IEnumerator Bolt(Vector3 from, Vector3 to, Color col)
        {
            var ps = ImpactFX.MakeSystem("Dardo", null, 200);
            var main = ps.main;
            main.startLifetime = 0.35f;
            main.startSpeed = 0.2f;
            main.startSize = new ParticleSystem.MinMaxCurve(0.12f, 0.28f);
            main.startColor = col;
            var em = ps.emission;
            em.rateOverTime = 260;
            var sh = ps.shape;
            sh.shapeType = ParticleSystemShapeType.Sphere;
            sh.radius = 0.08f;
            ps.transform.position = from;
            ps.Play();

            var lg = new GameObject("LuceDardo");
            var li = lg.AddComponent<Light>();
            li.type = LightType.Point;
            li.range = 4f;
            li.intensity = 2.5f;
            li.color = col;
            li.shadows = LightShadows.None;

            // Flies at 28 units per second, clamped: 14 m takes 0.5 s, 2 m is raised to 0.08 s, 20
            // m is capped at 0.6 s.
            float dur = Mathf.Clamp(Vector3.Distance(from, to) / 28f, 0.08f, 0.6f);
            for (float t = 0; t < dur; t += Time.deltaTime)
            {
                // Straight-line travel plus a half-sine lift that peaks 0.4 above the line at
                // mid-flight.
                Vector3 p = Vector3.Lerp(from, to, t / dur) + Vector3.up * Mathf.Sin(Mathf.PI * t / dur) * 0.4f;
                ps.transform.position = p;
                lg.transform.position = p;
                yield return null;
            }
            // Stops emitting but keeps the system for 1 s so the trail's 0.35 s particles fade
            // out; the light is removed at once.
            em.rateOverTime = 0;
            ImpactFX.Burst(to, col, 36, false);
            Destroy(lg);
            Destroy(ps.gameObject, 1f);
        }

        IEnumerator Ring(Vector3 at, Color col, float radius, float dur)
        {
            var go = new GameObject("Anello");
            var lr = go.AddComponent<LineRenderer>();
            lr.useWorldSpace = false;
            lr.loop = true;
            lr.positionCount = 64;
            // Unit circle in local space; the transform's x and z scale set the actual radius.
            for (int i = 0; i < 64; i++)
            {
                float a = i / 64f * Mathf.PI * 2f;
                lr.SetPosition(i, new Vector3(Mathf.Cos(a), 0f, Mathf.Sin(a)));
            }
            var m = ImpactFX.GlowMaterial();
            if (m != null) lr.sharedMaterial = m;
            lr.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            go.transform.position = at + Vector3.up * 0.12f;
            for (float t = 0; t < dur; t += Time.deltaTime)
            {
                // Square-root easing makes the ring grow fast and then slow: a quarter of the way
                // through it is halfway from 0.3 to radius.
                float s = Mathf.Lerp(0.3f, radius, Mathf.Sqrt(t / dur));
                go.transform.localScale = new Vector3(s, 1f, s);
                var cc = col;
                // Fades linearly to transparent while the line thins from 0.35 to 0.08.
                cc.a = 1f - t / dur;
                lr.startColor = cc;
                lr.endColor = cc;
                lr.widthMultiplier = Mathf.Lerp(0.35f, 0.08f, t / dur);
                yield return null;
            }
            Destroy(go);
        }
    }
}
