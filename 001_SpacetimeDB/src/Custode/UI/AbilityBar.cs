/*
 * Shows the local player's ability bar, the current zone and the PvP target on the HUD, and sends
 * ability and attack requests to the server. Every 0.3 s, Refresh rescans the synced tables for
 * the local identity's character, growth, mana, skill and ability rows, and rebuilds the six slot
 * arrays. Update turns key presses and clicks into reducer calls through Use, which starts a local
 * cooldown. OnGUI then draws from the same arrays through Slot. The static fields PvpTarget,
 * ClassId, RaceId, IsRuneMage and Level are public so other code can read the latest state.
 */
using System.Collections.Generic;
using Custode.Network;
using SpacetimeDB.Types;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Custode.UI
{
    // Barra delle abilita del giocatore: classe, razza, Leggenda. Le prime 4 voci
    // sono le abilita di classe sulle scorciatoie 1-4 (il Rune Mage tiene le Rune).
    // 5 e il dono della razza, 6 il dono Leggenda.
    public class AbilityBar : MonoBehaviour
    {
        /// <summary>
        /// Set only when the local character row is found, so it keeps its last value if that row
        /// disappears.
        /// </summary>
        public static uint Level;
        /// <summary>
        /// All four arrays are indexed by slot 0-5; a null def means the slot is empty and cannot
        /// be used.
        /// </summary>
        AbilityDef[] defs = new AbilityDef[6];
        int[] ranks = new int[6];
        /// <summary>
        /// Cooldown end times are on Time.unscaledTime; cdLen keeps the full length so the overlay
        /// can show the fraction left.
        /// </summary>
        float[] readyAt = new float[6];
        float[] cdLen = new float[6];
        PlayerGrowth growth;
        int mana, manaMax;
        /// <summary>
        /// dataAt throttles Refresh and clickAt throttles click attacks, each to once per 0.3 s.
        /// </summary>
        float dataAt, clickAt;

        /// <summary>
        /// Holds the remote player's object name without its 16-character "GiocatoreRemoto_"
        /// prefix; empty means no player target.
        /// </summary>
        public static string PvpTarget = "";
        /// <summary>
        /// Starts true so keys 1-4 stay unbound until the first Refresh has found a class.
        /// </summary>
        public static bool IsRuneMage = true;
        public static int ClassId = -1, RaceId = -1;
        /// <summary>
        /// -1 matches neither computed state (0 or 1), so the first Refresh with a class always
        /// calls ShowRunes.
        /// </summary>
        int runeState = -1;

        // Zone sicure: un giocatore dentro non puo essere preso di mira.
        static readonly float[] SafeX = { 0f, 85f, -60f, -95f, -91f };
        /// <summary>
        /// SafeX, SafeZ, SafeR and SafeName are parallel: index i gives one circle's centre, radius
        /// and name.
        /// </summary>
        static readonly float[] SafeZ = { 0f, -60f, 120f, 55f, -22f };
        static readonly float[] SafeR = { 68f, 64f, 68f, 44f, 28f };
        static readonly string[] SafeName = { "Kermas", "Borgomarino", "Pietralta", "Vallechiara", "Kermas (quartiere ovest)" };
        // Terre Contese: PvP libero.
        static readonly float[] WarX = { 160f, 172f, -110f };
        static readonly float[] WarZ = { 150f, 176f, 175f };
        static readonly float[] WarR = { 40f, 30f, 40f };

        /// <summary>
        /// Tests only the XZ plane, ignoring height. Safe circles are checked before war circles
        /// and the first hit wins. Example: p=(50,y,10) is about 51 from (0,0), under 68, so it
        /// returns "Zona franca: Kermas". p=(165,y,160) matches no safe circle and is about 11 from
        /// (160,150), so it returns the Terre Contese text. Outside every circle it returns "".
        /// </summary>
        public static string ZoneAt(Vector3 p)
        {
            for (int i = 0; i < SafeX.Length; i++)
                if (new Vector2(p.x - SafeX[i], p.z - SafeZ[i]).magnitude < SafeR[i])
                    return "Zona franca: " + SafeName[i];
            for (int i = 0; i < WarX.Length; i++)
                if (new Vector2(p.x - WarX[i], p.z - WarZ[i]).magnitude < WarR[i])
                    return "Terre Contese: PvP libero";
            return "";
        }
        string zone = "";
        string toast = "";
        float toastAt = -10f;

        void Update()
        {
            var nm = HudKit.Net;
            if (nm == null || CharacterCreation.IsOpen) return;
            if (Time.unscaledTime >= dataAt) { dataAt = Time.unscaledTime + 0.3f; Refresh(nm); }
            var player = HudKit.Player;
            if (player != null)
            {
                string z = ZoneAt(player.position);
                // The toast fires only on a change: moving from one zone straight into another
                // announces the new one, and moving to "" shows the leave message.
                if (z != zone)
                {
                    toast = z.Length > 0 ? "Entri: " + z : "Lasci la zona";
                    toastAt = Time.unscaledTime;
                    zone = z;
                }
            }
            // Placed after the zone tracking so zones still update while the player types, but no
            // hotkey fires.
            if (HudKit.Typing()) return;
            var kb = Keyboard.current;
            if (kb != null)
            {
                // For a Rune Mage, digits 1-4 are not handled here.
                if (!IsRuneMage)
                {
                    if (kb.digit1Key.wasPressedThisFrame) Use(nm, 0);
                    if (kb.digit2Key.wasPressedThisFrame) Use(nm, 1);
                    if (kb.digit3Key.wasPressedThisFrame) Use(nm, 2);
                    if (kb.digit4Key.wasPressedThisFrame) Use(nm, 3);
                }
                if (kb.digit5Key.wasPressedThisFrame) Use(nm, 4);
                if (kb.digit6Key.wasPressedThisFrame) Use(nm, 5);
                // Shift+Tab bersaglia il prossimo giocatore
                if (kb.tabKey.wasPressedThisFrame && kb.shiftKey.isPressed) CyclePlayer(player);
                if (kb.escapeKey.wasPressedThisFrame) PvpTarget = "";
            }
            // Clic con un giocatore bersagliato (senza bersaglio mostro) = attacca
            var mouse = Mouse.current;
            // A left click attacks only when a player is targeted and no monster is, at most once
            // per 0.3 s; errors from the call are ignored.
            if (mouse != null && mouse.leftButton.wasPressedThisFrame
                && PvpTarget.Length > 0 && TargetFrame.Target == null
                && Time.unscaledTime > clickAt)
            {
                clickAt = Time.unscaledTime + 0.3f;
                try { nm.Conn.Reducers.AttackPlayer(PvpTarget); } catch { }
            }
        }

        void Refresh(Custode.Network.NetworkManager nm)
        {
            // Reset on every pass, so with no character row the bar hides and falls back to Rune
            // Mage mode.
            ClassId = -1;
            foreach (var c in nm.Conn.Db.PlayerCharacter.Iter())
                if (c.Player.Equals(nm.LocalIdentity)) { ClassId = c.ClassId; RaceId = c.RaceId; Level = c.Level; }
            IsRuneMage = ClassId == 4 || ClassId < 0;
            growth = null;
            foreach (var g in nm.Conn.Db.PlayerGrowth.Iter())
                if (g.Player.Equals(nm.LocalIdentity)) growth = g;
            foreach (var m in nm.Conn.Db.PlayerMana.Iter())
                if (m.Player.Equals(nm.LocalIdentity)) { mana = m.Mana; manaMax = m.MaxMana; }
            // Clears stale definitions before the lookup; a slot with no PlayerSkill row keeps
            // rank 1.
            for (int i = 0; i < 6; i++) { defs[i] = null; ranks[i] = 1; }
            // Returns before the rune toggle, so runes keep their last visibility while no class
            // is known.
            if (ClassId < 0) return;
            // Example: ClassId 2, RaceId 3 and a Legend with LegendGift 1 give keys c2_0..c2_3, d3
            // and L1. The sixth key is only built for a Legend whose gift is at most 2.
            string[] keys = { "c" + ClassId + "_0", "c" + ClassId + "_1", "c" + ClassId + "_2", "c" + ClassId + "_3",
                "d" + RaceId, growth != null && growth.Legend && growth.LegendGift <= 2 ? "L" + growth.LegendGift : "" };
            foreach (var d in nm.Conn.Db.AbilityDef.Iter())
                for (int i = 0; i < 6; i++)
                    if (d.Key == keys[i]) defs[i] = d;
            // Skill row keys for slots 0-5, in the same order as the ability keys above.
            string[] akeys = { "a0", "a1", "a2", "a3", "dono", "leg" };
            foreach (var s in nm.Conn.Db.PlayerSkill.Iter())
                if (s.Player.Equals(nm.LocalIdentity))
                    for (int i = 0; i < 6; i++)
                        if (s.Key == akeys[i]) ranks[i] = s.Rank;
            int rs = IsRuneMage ? 1 : 0;
            if (rs != runeState) { runeState = rs; ShowRunes(IsRuneMage); }
        }

        /// <summary>
        /// Passing true includes inactive children, so hidden rune widgets can be shown again.
        /// </summary>
        static void ShowRunes(bool on)
        {
            var canvas = GameObject.Find("HUDCanvas");
            if (canvas == null) return;
            foreach (var t in canvas.GetComponentsInChildren<Transform>(true))
                if (t.name.StartsWith("Runa_") || t.name == "Dardo" || t.name == "Onda") t.gameObject.SetActive(on);
        }

        void Use(Custode.Network.NetworkManager nm, int slot)
        {
            var d = defs[slot];
            if (d == null) return;
            if (Time.unscaledTime < readyAt[slot]) return;
            ulong target = TargetFrame.TargetId;
            // The player name is sent as the victim only when no monster id is selected (0).
            string victim = target == 0 ? PvpTarget : "";
            // The cooldown starts only if the call does not throw; the server's actual outcome is
            // not checked.
            try { nm.Conn.Reducers.UseAbility((byte)slot, target, victim); } catch { return; }
            // Cd is in tenths of a second and each rank above 1 removes 6%. Example: Cd 80 at rank
            // 5 gives 8 × 76/100 = 6.08 s.
            float cd = d.Cd / 10f * (100 - 6 * (ranks[slot] - 1)) / 100f;
            // Floors the cooldown at 0.5 s, which also covers very high ranks that would make the
            // factor zero or negative.
            cdLen[slot] = Mathf.Max(0.5f, cd);
            readyAt[slot] = Time.unscaledTime + cdLen[slot];
        }

        /// <summary>
        /// Reused on every cycle so a press does not allocate a new list.
        /// </summary>
        readonly List<Transform> others = new List<Transform>();
        // Bersaglia il giocatore piu vicino, poi il successivo ad ogni pressione
        void CyclePlayer(Transform me)
        {
            if (me == null) return;
            HudKit.Roots("GiocatoreRemoto_", others);
            // 900 is 30 squared, so only players within 30 units stay.
            others.RemoveAll(t => (t.position - me.position).sqrMagnitude > 900f);
            if (others.Count == 0) { PvpTarget = ""; return; }
            // The list is re-sorted nearest-first on each press, so the order follows current
            // positions.
            others.Sort((a, b) => (a.position - me.position).sqrMagnitude.CompareTo((b.position - me.position).sqrMagnitude));
            int cur = -1;
            for (int i = 0; i < others.Count; i++)
                if (others[i].name.Substring(16) == PvpTarget) cur = i;
            PvpTarget = others[(cur + 1) % others.Count].name.Substring(16);
        }

        void OnGUI()
        {
            if (HudKit.Net == null || ClassId < 0 || CharacterCreation.IsOpen) return;
            GUI.depth = 5;
            // u scales every size; a slot is 58u square.
            float u = HudKit.U, W = Screen.width, H = Screen.height;
            float S = 58f * u;
            float y = H - 30f * u - 80f * u;
            float cx = W * 0.5f;
            if (!IsRuneMage)
                for (int i = 0; i < 4; i++)
                    Slot(i, cx - 190f * u + i * 78f * u, y, S, (i + 1).ToString());
            // In Rune Mage mode the race and Legend slots move right to 330u, leaving room for the
            // rune widgets.
            float right = IsRuneMage ? 330f * u : 150f * u;
            Slot(4, cx + right, y, S, "5");
            // Slot 5 is always drawn, even empty; slot 6 appears only when a Legend ability was
            // found.
            if (defs[5] != null) Slot(5, cx + right + 78f * u, y, S, "6");
            // Barra della risorsa classe: Furia / Vigore
            if (growth != null && !IsRuneMage)
            {
                int c = ClassId;
                bool fury = c == 1;
                // Fury is treated as 0-100. Vigor is a ratio, and Max(1, ...) avoids division by
                // zero when VigorMax is 0.
                float f = fury ? growth.Fury / 100f : (float)growth.Vigor / Mathf.Max(1, growth.VigorMax);
                // Classes 2, 5, 6, 7 and 9 get no resource bar.
                if (!(c == 2 || c == 5 || c == 6 || c == 7 || c == 9))
                {
                    var rb = new Rect(cx - 190f * u, y - 16f * u, 312f * u - 20f * u, 9f * u);
                    HudKit.Box(rb, new Color(0, 0, 0, 0.6f));
                    HudKit.Box(new Rect(rb.x, rb.y, rb.width * Mathf.Clamp01(f), rb.height),
                        fury ? new Color(0.9f, 0.2f, 0.15f) : new Color(0.95f, 0.75f, 0.2f));
                    HudKit.Text(new Rect(rb.x, rb.y - 18f * u, rb.width, 18f * u),
                        fury ? "Furia " + growth.Fury : "Vigore " + growth.Vigor + "/" + growth.VigorMax, 13, HudKit.Parchment, TextAnchor.MiddleLeft);
                }
            }
            if (PvpTarget.Length > 0)
            {
                var pt = new Rect(W * 0.5f - 160f * u, 96f * u, 320f * u, 30f * u);
                HudKit.Box(pt, new Color(0.25f, 0.02f, 0.02f, 0.8f));
                HudKit.Frame(pt, new Color(1, 0.3f, 0.25f), 1.5f * u);
                HudKit.Text(pt, "Giocatore: " + PvpTarget + "   (Esc per lasciare)", 15, Color.white, TextAnchor.MiddleCenter);
            }
            if (zone.Length > 0)
                HudKit.Text(new Rect(16f * u, 150f * u, 420f * u, 22f * u), zone, 14,
                    zone.StartsWith("Terre") ? new Color(1f, 0.45f, 0.35f) : new Color(0.6f, 0.9f, 1f), TextAnchor.MiddleLeft);
            // Alpha stays 1 for the first 2 s and then fades linearly; at a=2.5 it is 0.5, and at
            // 3 s the toast is gone.
            float a = Time.unscaledTime - toastAt;
            if (a < 3f && toast.Length > 0)
            {
                float al = Mathf.Clamp01(3f - a);
                HudKit.Text(new Rect(0, H * 0.22f, W, 40f * u), toast, 26, new Color(1f, 0.92f, 0.75f, al), TextAnchor.MiddleCenter);
            }
        }

        void Slot(int i, float x, float y, float s, string key)
        {
            float u = HudKit.U;
            var r = new Rect(x, y, s, s);
            var d = defs[i];
            HudKit.Box(r, new Color(0.08f, 0.06f, 0.1f, 0.85f));
            // Race and Legend slots (4 and 5) get a gold, thicker frame.
            HudKit.Frame(r, i >= 4 ? HudKit.Gold : new Color(0.55f, 0.45f, 0.75f), (i >= 4 ? 2 : 1.2f) * u);
            if (d == null) { HudKit.Text(r, "-", 18, Color.gray, TextAnchor.MiddleCenter); return; }
            string name = d.Name;
            // The race slot shows the name stored in growth when it is set, in place of the
            // definition name.
            if (i == 4 && growth != null && growth.DonoName.Length > 0) name = growth.DonoName;
            // Names are cut to 9 characters to fit the slot.
            string nm = name.Length > 9 ? name.Substring(0, 9) : name;
            HudKit.Text(new Rect(r.x, r.y + 4f * u, r.width, r.height - 8f * u), nm, 11, Color.white, TextAnchor.MiddleCenter);
            HudKit.Text(new Rect(r.x + 3f * u, r.y + 1f * u, 20f * u, 16f * u), key, 12, HudKit.Gold, TextAnchor.UpperLeft);
            HudKit.Text(new Rect(r.x, r.yMax - 16f * u, r.width - 3f * u, 15f * u), "G" + ranks[i], 10, new Color(0.8f, 0.75f, 1f), TextAnchor.LowerRight);
            float left = readyAt[i] - Time.unscaledTime;
            if (left > 0f && cdLen[i] > 0f)
            {
                // The dark overlay covers the lower fraction f of the slot. Example: 3 s left of 6
                // shades the bottom half, and 2.1 s left reads "3".
                float f = Mathf.Clamp01(left / cdLen[i]);
                HudKit.Box(new Rect(r.x, r.y + r.height * (1 - f), r.width, r.height * f), new Color(0, 0, 0, 0.65f));
                HudKit.Text(r, Mathf.CeilToInt(left).ToString(), 18, Color.white, TextAnchor.MiddleCenter);
            }
            // The invisible button lets a click use the slot, going through the same checks in
            // Use.
            if (GUI.Button(r, GUIContent.none, GUIStyle.none))
            {
                var net = HudKit.Net;
                if (net != null) Use(net, i);
            }
            // The tooltip opens above the hovered slot and is moved left so it stays at least 8 px
            // inside the right screen edge. It shows the base cooldown Cd/10 without the rank
            // reduction. Res 0, 1 and 2 name the resource; other values leave it blank.
            if (r.Contains(Event.current.mousePosition))
            {
                string res = d.Res == 0 ? "mana" : d.Res == 1 ? "vigore" : d.Res == 2 ? "furia" : "";
                string txt = name + "  (grado " + ranks[i] + "/5)\n" +
                    (i == 4 && growth != null && growth.DonoText.Length > 0 ? growth.DonoText : d.Text) +
                    (d.Cost > 0 ? "\nCosto: " + d.Cost + " " + res : "") +
                    "\nRicarica: " + (d.Cd / 10f).ToString("0.#") + " s";
                var sty = HudKit.Label(13, HudKit.Parchment, TextAnchor.UpperLeft);
                sty.wordWrap = true;
                float w = 300f * u;
                float h = sty.CalcHeight(new GUIContent(txt), w - 16f * u) + 12f * u;
                var panel = new Rect(Mathf.Min(r.x, Screen.width - w - 8f), r.y - h - 8f * u, w, h);
                HudKit.Box(panel, new Color(0.05f, 0.04f, 0.06f, 0.92f));
                HudKit.Frame(panel, HudKit.Gold, 1f);
                GUI.Label(new Rect(panel.x + 8f * u, panel.y + 6f * u, w - 16f * u, h), txt, sty);
                sty.wordWrap = false;
            }
        }
    }
}
