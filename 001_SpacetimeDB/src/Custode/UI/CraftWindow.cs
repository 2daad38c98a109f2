/*
 * Shows a crafting window, toggled with P, that lists recipes for three crafts and lets the player
 * start one through a server reducer. Update rebuilds the cached recipes, item names, owned
 * quantities, craft skills and nearby-station flags from the connection's tables, at most every
 * 0.4 s and only while the window is open. OnGUI only reads those caches to draw the tabs and
 * recipe rows. After a craft request it zeroes dataAt, so the next Update re-reads the tables.
 */
using System;
using System.Collections.Generic;
using Custode.Network;
using SpacetimeDB.Types;
using UnityEngine;
using UnityEngine.InputSystem;
using Custode.Player;

namespace Custode.UI
{
    /// <summary>Finestra mestieri: tab Cucina / Alchimia / Sartoria, ricette con requisiti ed esperienza.</summary>
    public class CraftWindow : MonoBehaviour
    {
        /// <summary>
        /// Crafts, Where and Station are parallel arrays indexed by tab number 0-2. The same index
        /// matches a recipe's Craft and a PlayerCraft row's Craft, and Station[i] is compared with
        /// NpcProfile.ShopType.
        /// </summary>
        private static readonly string[] Crafts = { "Cucina", "Alchimia", "Sartoria" };
        private static readonly string[] Where = { "vicino a un oste", "vicino a un alchimista", "vicino a un sarto" };
        private static readonly byte[] Station = { 5, 4, 6 };

        private bool open;
        private int tab;
        /// <summary>
        /// Time.time after which Update may rebuild the caches; setting it to 0 forces a rebuild on
        /// the next frame.
        /// </summary>
        private float dataAt;
        private Vector2 scroll;
        private readonly List<RecipeDef> recipes = new List<RecipeDef>();
        private readonly Dictionary<string, string> names = new Dictionary<string, string>();
        /// <summary>
        /// Total unequipped quantity per item key owned by the local player.
        /// </summary>
        private readonly Dictionary<string, uint> have = new Dictionary<string, uint>();
        /// <summary>
        /// skill and near are indexed by craft tab, like the static arrays.
        /// </summary>
        private readonly uint[] skill = new uint[3];
        private readonly bool[] near = new bool[3];

        private void Update()
        {
            if (HudKit.Pressed(Key.P))
            {
                open = !open;
                Cursor.lockState = open ? CursorLockMode.None : CursorLockMode.Locked;
                Cursor.visible = open;
            }
            var net = HudKit.Net;
            // Nothing is refreshed while the window is closed or there is no connection.
            if (!open || net == null || Time.time < dataAt) return;
            dataAt = Time.time + 0.4f;
            recipes.Clear(); have.Clear();
            foreach (var r in net.Conn.Db.RecipeDef.Iter()) recipes.Add(r);
            // Ascending MinSkill lists the easiest recipes first.
            recipes.Sort((a, b) => a.MinSkill.CompareTo(b.MinSkill));
            // Names are read only while the dictionary is empty, so later ItemDef changes are not
            // picked up.
            if (names.Count == 0)
                foreach (var i in net.Conn.Db.ItemDef.Iter()) names[i.Key] = i.Name;
            foreach (var it in net.Conn.Db.InventoryItem.Iter())
                if (it.Owner.Equals(net.LocalIdentity) && !it.Equipped)
                {
                    // Stacks with the same key add up: stacks of 3 and 4 give 7, and q is 0 for a
                    // key not seen yet.
                    have.TryGetValue(it.Key, out var q);
                    have[it.Key] = q + it.Qty;
                }
            // Reset on each refresh, so a craft with no PlayerCraft row reads 0 and a station the
            // player walked away from reads false.
            for (int i = 0; i < 3; i++) { skill[i] = 0; near[i] = false; }
            foreach (var pc in net.Conn.Db.PlayerCraft.Iter())
                if (pc.Player.Equals(net.LocalIdentity) && pc.Craft < 3) skill[pc.Craft] = pc.Skill;
            var player = HudKit.Player;
            // Without a player transform every near flag stays false, so no recipe can be
            // prepared.
            if (player != null)
                foreach (var n in net.Conn.Db.NpcProfile.Iter())
                    for (int i = 0; i < 3; i++)
                        if (n.ShopType == Station[i] &&
                            (new Vector2(n.X, n.Z) - new Vector2(player.position.x, player.position.z)).sqrMagnitude < 64f)
                            near[i] = true;
        }

        /// <summary>
        /// Unknown keys show as the raw key and count as 0 owned.
        /// </summary>
        private string N(string k) => names.TryGetValue(k, out var n) ? n : k;
        private uint H(string k) => have.TryGetValue(k, out var q) ? q : 0;

        private void OnGUI()
        {
            if (!open) return;
            var net = HudKit.Net;
            GUI.depth = 2;
            float u = HudKit.U;
            // The base size is 700x600 scaled by U, shrunk to leave 15 px per side: with U 1 on a
            // 640-wide screen, w is 610.
            float w = Mathf.Min(Screen.width - 30, 700f * u), h = Mathf.Min(Screen.height - 30, 600f * u);
            var panel = new Rect((Screen.width - w) * 0.5f, (Screen.height - h) * 0.5f, w, h);
            HudKit.Box(panel, new Color(0.11f, 0.08f, 0.06f, 0.97f));
            HudKit.Frame(panel, HudKit.Gold, 2f * u);
            HudKit.Text(new Rect(panel.x, panel.y + 8f * u, w, 34f * u), "Mestieri", 26, HudKit.Gold, TextAnchor.MiddleCenter);

            for (int i = 0; i < 3; i++)
                if (GUI.Toggle(new Rect(panel.x + 20 * u + i * 160 * u, panel.y + 48 * u, 150 * u, 30 * u), tab == i,
                        $"{Crafts[i]} {Mathf.Max(1, (int)skill[i])}", GUI.skin.button) && tab != i)
                {
                    tab = i; scroll = Vector2.zero;
                }
            if (GUI.Button(new Rect(panel.xMax - 120 * u, panel.y + 48 * u, 100 * u, 30 * u), "Chiudi (P)"))
            {
                open = false; Cursor.lockState = CursorLockMode.Locked;
            }

            var inner = new Rect(panel.x + 16 * u, panel.y + 88 * u, w - 32 * u, h - 104 * u);
            GUILayout.BeginArea(inner);
            var info = HudKit.Label(15, HudKit.Parchment, TextAnchor.UpperLeft);
            var title = HudKit.Label(17, HudKit.Gold, TextAnchor.UpperLeft);
            GUILayout.Label(near[tab]
                    ? "Sei nel posto giusto per lavorare."
                    : "Per lavorare devi essere " + Where[tab] + ": a Kermas, Borgomarino, Pietralta o Vallechiara.",
                new GUIStyle(info) { wordWrap = true });
            scroll = GUILayout.BeginScrollView(scroll);
            // Skill 0 counts as level 1, matching the tab label.
            int mySkill = Mathf.Max(1, (int)skill[tab]);
            foreach (var r in recipes)
            {
                if (r.Craft != tab) continue;
                // The second ingredient is checked only when Qb > 0; needing Qa 2 while holding 1
                // makes can false.
                bool can = mySkill >= r.MinSkill && H(r.A) >= r.Qa && (r.Qb == 0 || H(r.B) >= r.Qb);
                GUILayout.BeginVertical(GUI.skin.box);
                var tStyle = new GUIStyle(title);
                // Recipes above the player's level are still listed, with a greyed title.
                if (mySkill < r.MinSkill) tStyle.normal.textColor = new Color(0.55f, 0.5f, 0.45f);
                GUILayout.Label($"{N(r.Item)}{(r.Qty > 1 ? " x" + r.Qty : "")}   (abilita' {r.MinSkill})", tStyle);
                GUILayout.Label($"{N(r.A)} {H(r.A)}/{r.Qa}" + (r.Qb > 0 ? $"   -   {N(r.B)} {H(r.B)}/{r.Qb}" : ""), info);
                // GUI.enabled is restored right after the button so the next rows are not drawn
                // disabled.
                GUI.enabled = can && near[tab] && net != null;
                if (GUILayout.Button("Prepara", GUILayout.Width(140 * u), GUILayout.Height(28 * u)))
                {
                    // Only sends the request; zeroing dataAt makes the next Update re-read the
                    // tables to show the result.
                    net.Conn.Reducers.CraftRecipe(r.Key);
                    dataAt = 0f;
                }
                GUI.enabled = true;
                GUILayout.EndVertical();
            }
            GUILayout.EndScrollView();
            GUILayout.EndArea();
        }
    }
}
