/*
 * Polls the Enemy and MonsterInfo tables into a per-id Row cache at most four times a second, and
 * draws bars every repaint from that cache. Update also refreshes the roots list through
 * HudKit.Roots. OnGUI walks roots, matches each one to a Row through HudKit.EnemyId, skips far or
 * off-screen enemies, then draws the bar, badge and pips. Head transforms are looked up once and
 * cached by instance id.
 */
using System.Collections.Generic;
using SpacetimeDB.Types;
using UnityEngine;

namespace Custode.UI
{
    /// <summary>
    /// Enemy bars over every nearby hostile: HP plate, a level badge coloured by
    /// the level gap to the player, and rank pips.
    /// Health and rank come from Enemy + MonsterInfo.
    /// </summary>
    public class OverheadBars : MonoBehaviour
    {
        class Row
        {
            public int hp, max, lastHp; public uint lvl; public byte rank; public bool dead;
            /// <summary>
            /// Starting at -100 keeps a new row out of the six-second hit window, since Time.time +
            /// 100 always exceeds 6.
            /// </summary>
            public float hitAt = -100f;
        }
        readonly Dictionary<ulong, Row> rows = new Dictionary<ulong, Row>();
        readonly Dictionary<int, Transform> heads = new Dictionary<int, Transform>();
        readonly List<Transform> roots = new List<Transform>();

        float dataAt;
        int myLevel;
        void Update()
        {
            // Between polls, OnGUI keeps drawing from the last snapshot.
            if (Time.time < dataAt) return; dataAt = Time.time + 0.25f;
            var net = HudKit.Net; if (net == null) return;
            myLevel = HudKit.PlayerLevel();
            foreach (var e in net.Conn.Db.Enemy.Iter())
            {
                // A new row copies the current Hp into lastHp, so the first sight of an already
                // wounded enemy does not count as a hit.
                if (!rows.TryGetValue(e.Id, out Row r)) { r = new Row { lastHp = e.Hp }; rows[e.Id] = r; }
                // Any Hp drop since the previous poll stamps hitAt.
                if (e.Hp < r.lastHp) r.hitAt = Time.time;
                r.lastHp = e.Hp; r.hp = e.Hp; r.max = e.MaxHp; r.dead = e.Dead;
            }
            foreach (var mi in net.Conn.Db.MonsterInfo.Iter())
                if (rows.TryGetValue(mi.EnemyId, out Row r2)) { r2.lvl = mi.Level; r2.rank = mi.Rank; }
            HudKit.Roots("NemicoServer_", roots);
        }

        Transform Head(Transform t)
        {
            // Unity's implicit bool is false for destroyed transforms, so a stale or null cache
            // entry triggers a fresh search.
            if (heads.TryGetValue(t.GetInstanceID(), out Transform h) && h) return h;
            h = Find(t, "Nome"); heads[t.GetInstanceID()] = h; return h;
        }
        /// <summary>
        /// Depth-first, returning the first match, which can be t itself.
        /// </summary>
        static Transform Find(Transform t, string n)
        {
            if (t.name == n) return t;
            for (int i = 0; i < t.childCount; i++) { var f = Find(t.GetChild(i), n); if (f) return f; }
            return null;
        }

        void OnGUI()
        {
            // Drawing only on Repaint keeps layout and input events from issuing the boxes again.
            if (Event.current.type != EventType.Repaint) return;
            Camera cam = Camera.main; Transform player = HudKit.Player;
            if (cam == null || player == null) return;
            GUI.depth = 6; float u = HudKit.U;
            foreach (var root in roots)
            {
                if (root == null || !root.gameObject.activeInHierarchy) continue;
                if (!rows.TryGetValue(HudKit.EnemyId(root), out Row r) || r.dead || r.max <= 0) continue;
                float dist = (root.position - player.position).magnitude;
                if (dist > 24f) continue;
                // Bars only when wounded, on target, high rank, or recently hit;
                // keeps the field uncluttered.
                bool show = r.hp < r.max || root == TargetFrame.Target || r.rank >= 2 ||
                            Time.time - r.hitAt < 6f;
                if (!show) continue;

                Transform head = Head(root);
                Vector3 anchor = head != null ? head.position : root.position + Vector3.up * 2.2f;
                Vector3 s = cam.WorldToScreenPoint(anchor);
                // A negative z means the point is behind the camera.
                if (s.z <= 0f) continue;

                // Bars shrink linearly with distance: at 12 units, scale = Lerp(1, 0.65, 0.5) =
                // 0.825.
                float scale = Mathf.Lerp(1f, 0.65f, dist / 24f);
                float w = (r.rank >= 3 ? 130f : 90f) * u * scale, h = (r.rank >= 3 ? 9f : 6f) * u * scale;
                // GUI y grows downward while screen y grows upward, hence the flip.
                float x = s.x - w * 0.5f, y = Screen.height - s.y + 6f * u;

                float pct = Mathf.Clamp01((float)r.hp / r.max);
                // For example, hp 30 of 100 gives pct 0.3 and a yellow bar; 0.2 or below turns
                // red.
                Color hpCol = pct > 0.5f ? new Color(0.35f, 0.95f, 0.45f) : pct > 0.2f ? new Color(1f, 0.85f, 0.2f) : new Color(1f, 0.25f, 0.2f);
                HudKit.Box(new Rect(x - 1, y - 1, w + 2, h + 2), new Color(0, 0, 0, 0.75f));
                HudKit.Box(new Rect(x, y, w, h), new Color(0.12f, 0.12f, 0.14f, 0.85f));
                HudKit.Box(new Rect(x, y, w * pct, h), hpCol);
                HudKit.Box(new Rect(x, y, w * pct, h * 0.4f), new Color(1, 1, 1, 0.25f));

                // Level badge: color depends on the level gap to the player.
                Color lv = HudKit.LevelColor((int)r.lvl - myLevel);
                // Restoring the saved matrix keeps the 45-degree rotation off later boxes.
                var old = GUI.matrix;
                Vector2 pivot = new Vector2(x - h - 2f * u, y + h * 0.5f);
                GUIUtility.RotateAroundPivot(45f, pivot);
                HudKit.Box(new Rect(pivot.x - h * 0.6f, pivot.y - h * 0.6f, h * 1.2f, h * 1.2f), lv);
                GUI.matrix = old;

                // Rank emblem: one gold pip per rank, up to four.
                for (int i = 0; i < r.rank && i < 4; i++)
                    HudKit.Box(new Rect(x + w - (i + 1) * 7f * u, y - 6f * u, 5f * u, 3f * u), HudKit.Gold);
            }
        }
    }
}
