/*
 * Keeps the player's current enemy target and displays it as a spinning ring under the enemy and a
 * frame at the top of the screen with name, level, rank and health. Targets are chosen by Tab,
 * which steps nearest first through enemies within 35 m, by clicking near one on screen with a
 * free cursor, or by taking the nearest within 9 m when a click or the mobile timer finds none
 * selected. Update drops the target when it is destroyed, inactive, beyond 50 m or 1.5 s after
 * death. Every 0.15 s Refresh copies the enemy's data from the networked tables into fields that
 * LateUpdate and OnGUI draw. Target and TargetId are static, so other scripts can read the
 * selection.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using Custode.Network;
using SpacetimeDB.Types;

namespace Custode.UI
{
    /// <summary>
    /// Bersaglio: tab-targeting (Tab passa al nemico successivo)
    /// e la cornice dell'avversario in cima allo schermo. Solo per i nemici.
    /// </summary>
    public class TargetFrame : MonoBehaviour
    {
        /// <summary>
        /// Null when nothing is selected, and TargetId is 0 then.
        /// </summary>
        public static Transform Target;
        public static ulong TargetId;

        void Start()
        {
            var go = new GameObject("CerchioBersaglio");
            go.transform.SetParent(transform, false);
            ring = go.AddComponent<LineRenderer>();
            ring.useWorldSpace = false;
            ring.loop = true;
            // 48-point unit circle, scaled by rank in LateUpdate and hidden until there is a live
            // target.
            ring.positionCount = 48;
            for (int i = 0; i < 48; i++)
            {
                float a = i / 48f * Mathf.PI * 2f;
                ring.SetPosition(i, new Vector3(Mathf.Cos(a), 0f, Mathf.Sin(a)));
            }
            ring.widthMultiplier = 0.06f;
            var m = ImpactFX.GlowMaterial();
            if (m != null) ring.sharedMaterial = m;
            ring.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            ring.enabled = false;
        }

        readonly List<Transform> cand = new List<Transform>();
        string tName = "";
        int hp, maxHp, myLevel;
        uint lvl;
        byte rank;
        bool dead;
        float dataAt, deadAt;
        LineRenderer ring;

        void Update()
        {
            var pl = HudKit.Player;
            // Shift+Tab does not cycle targets.
            if (HudKit.Pressed(Key.Tab) && !(Keyboard.current != null && Keyboard.current.shiftKey.isPressed))
                Cycle(pl);

            var m = Mouse.current;
            if (m != null && m.leftButton.wasPressedThisFrame && !HudKit.Typing())
            {
                if (Cursor.lockState != CursorLockMode.Locked)
                    PickAt(m.position.ReadValue());      // con mouse libero: clic sul bersaglio lo acquisisce
                // Runs after PickAt, so a click that picked nothing falls back to the nearest
                // enemy within 9 m; with a locked cursor only this fallback applies.
                if (Target == null)
                    Nearest(pl, 9f);                     // senza bersaglio il clic prende il nemico piu' vicino
            }

            if (Application.isMobilePlatform && Target == null && Time.frameCount % 20 == 0)
                Nearest(pl, 9f);                         // su mobile niente tap a mondo aperto: il bersaglio e' automatico

            // The cast tests the raw reference: a destroyed Unity object still compares equal to
            // null with ==, and the next line relies on that to detect it.
            if ((object)Target != null)
            {
                bool gone = Target == null || !Target.gameObject.activeInHierarchy;
                bool far = !gone && pl != null && (Target.position - pl.position).sqrMagnitude > 50f * 50f;
                // A dead target stays selected for 1.5 s so the frame can show it as defeated.
                if (gone || far || (dead && Time.time > deadAt)) Clear();
            }

            if (Target != null && Time.time >= dataAt) { dataAt = Time.time + 0.15f; Refresh(); }
        }

        void LateUpdate()
        {
            if (ring == null) return;
            ring.enabled = Target != null && !dead;
            if (!ring.enabled) return;
            // Rank widens the ring: rank 0 gives 0.85, rank 4 gives 1.57.
            float s = 0.85f + rank * 0.18f;
            ring.transform.position = Target.position + Vector3.up * 0.07f;
            ring.transform.localScale = new Vector3(s, 1f, s);
            ring.transform.rotation = Quaternion.Euler(0f, Time.time * 40f, 0f);
            // Tinted by how far the target's level lies above or below the player's.
            Color c = HudKit.LevelColor((int)lvl - myLevel);
            c.a = 0.8f + 0.2f * Mathf.Sin(Time.time * 5f);      // pulsa come un incantesimo tenuto
            ring.startColor = c;
            ring.endColor = c;
        }

        /// <summary>
        /// Emptying tName hides the frame until Refresh fills it; dataAt 0 makes that refresh
        /// happen on the next Update.
        /// </summary>
        void Select(Transform t) { Target = t; TargetId = HudKit.EnemyId(t); dead = false; dataAt = 0; tName = ""; }
        void Clear() { Target = null; TargetId = 0; dead = false; }

        void Cycle(Transform p)
        {
            if (p == null) return;
            HudKit.Roots("NemicoServer_", cand);
            cand.RemoveAll(t => (t.position - p.position).sqrMagnitude > 35f * 35f);
            if (cand.Count == 0) return;
            // Nearest first. A target not in the list gives index -1, so Tab selects the nearest,
            // and the last entry wraps to the first, e.g. index 2 of 3 goes to 0.
            cand.Sort((a, b) => (a.position - p.position).sqrMagnitude.CompareTo((b.position - p.position).sqrMagnitude));
            int i = Target != null ? cand.IndexOf(Target) : -1;
            Select(cand[(i + 1) % cand.Count]);
        }

        void Nearest(Transform p, float max)
        {
            if (p == null) return;
            HudKit.Roots("NemicoServer_", cand);
            Transform best = null;
            // Starts at the squared limit, so only enemies closer than max qualify.
            float bd = max * max;
            foreach (var t in cand)
            {
                float d = (t.position - p.position).sqrMagnitude;
                if (d < bd) { bd = d; best = t; }
            }
            if (best != null) Select(best);
        }

        void PickAt(Vector2 mp)
        {
            var cam = Camera.main;
            if (cam == null) return;
            HudKit.Roots("NemicoServer_", cand);
            Transform best = null;
            float bd = 70f * HudKit.U;
            foreach (var t in cand)
            {
                // Aims at a point 1.1 above the enemy; points behind the camera are skipped, and
                // only an enemy within 70 scaled pixels of the cursor can be picked.
                Vector3 sp = cam.WorldToScreenPoint(t.position + Vector3.up * 1.1f);
                if (sp.z <= 0) continue;
                float d = Vector2.Distance(mp, new Vector2(sp.x, sp.y));
                if (d < bd) { bd = d; best = t; }
            }
            if (best != null) Select(best);
        }

        void Refresh()
        {
            var nm = HudKit.Net;
            if (nm == null || TargetId == 0) return;
            myLevel = HudKit.PlayerLevel();
            foreach (var e in nm.Conn.Db.Enemy.Iter())
            {
                if (e.Id != TargetId) continue;
                tName = e.Name; hp = e.Hp; maxHp = e.MaxHp;
                // deadAt is set only on the change to dead, so later refreshes don't push the 1.5
                // s delay back.
                if (e.Dead && !dead) { dead = true; deadAt = Time.time + 1.5f; }
                break;
            }
            foreach (var m in nm.Conn.Db.MonsterInfo.Iter())
                if (m.EnemyId == TargetId) { lvl = m.Level; rank = m.Rank; break; }
        }

        /// <summary>
        /// Index 0 is never shown: OnGUI labels only ranks 1 to 4.
        /// </summary>
        static readonly string[] Ranks = { "Normale", "Veterano", "Elite", "Capo", "Leggendario" };

        void OnGUI()
        {
            if (Target == null || string.IsNullOrEmpty(tName)) return;
            GUI.depth = 4;
            float u = HudKit.U;
            float w = 400f * u, h = 76f * u;
            var r = new Rect((Screen.width - w) * 0.5f, 14f * u, w, h);
            HudKit.Box(r, new Color(0.05f, 0.04f, 0.03f, 0.72f));
            // Rank 2 and up get a gold border; rank 3 and up get a thicker border and a gold name.
            Color border = rank >= 2 ? HudKit.Gold : new Color(0.45f, 0.38f, 0.28f, 1f);
            HudKit.Frame(r, border, rank >= 3 ? 3f * u : 1.5f * u);

            int diff = (int)lvl - myLevel;
            Color lc = HudKit.LevelColor(diff);
            // No level text when it is 0, and "??" when the target is 10 or more levels above the
            // player.
            string levTxt = lvl == 0 ? "" : (diff >= 10 ? "Liv. ??" : "Liv. " + lvl);
            string rankTxt = rank > 0 && rank < Ranks.Length ? "  " + Ranks[rank] : "";

            HudKit.Text(new Rect(r.x + 12f * u, r.y + 6f * u, w * 0.62f, 26f * u), tName, 20,
                rank >= 3 ? HudKit.Gold : HudKit.Parchment, TextAnchor.MiddleLeft);
            HudKit.Text(new Rect(r.x + w * 0.55f, r.y + 6f * u, w * 0.42f, 26f * u), levTxt + rankTxt, 17, lc, TextAnchor.MiddleRight);

            var bar = new Rect(r.x + 12f * u, r.y + 40f * u, w - 24f * u, 24f * u);
            HudKit.Box(bar, new Color(0.15f, 0.03f, 0.03f, 0.9f));
            // maxHp of 0 shows an empty bar instead of dividing by zero.
            float f = maxHp > 0 ? Mathf.Clamp01(hp / (float)maxHp) : 0f;
            HudKit.Box(new Rect(bar.x, bar.y, bar.width * f, bar.height),
                       dead ? new Color(0.35f, 0.35f, 0.35f) : new Color(0.75f, 0.12f, 0.1f));
            // Pale strip over the top 35% of the filled part.
            HudKit.Box(new Rect(bar.x, bar.y, bar.width * f, bar.height * 0.35f), new Color(1f, 1f, 1f, 0.12f));
            HudKit.Text(bar, dead ? "Sconfitto" : hp + " / " + maxHp, 15, Color.white, TextAnchor.MiddleCenter);
        }
    }
}
