/*
 * Shows the last eight chat lines, a party roster with health bars and any pending party invite,
 * and lets the player type messages and slash commands. Update handles the T, Escape and G keys,
 * turns PlayerMovement off while typing, and every 0.3 seconds rebuilds the lines, party mates and
 * invite from the SpacetimeDB tables. OnGUI draws that state and reads the text field. The static
 * IsTyping flag links the two methods, and Send turns the typed text into one reducer call.
 */
using System.Collections.Generic;
using Custode.Network;
using Custode.Player;
using SpacetimeDB.Types;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Custode.UI
{
    // Chat di gioggio (tasto T) e chat di gruppo (/g <messaggio>).
    public class ChatPanel : MonoBehaviour
    {
        /// <summary>
        /// Static so other components can read it; Update, OnGUI and Send all change it.
        /// </summary>
        public static bool IsTyping;
        string input = "";
        /// <summary>
        /// Asks OnGUI to give the text field keyboard focus once, on the first repaint after the
        /// chat opens.
        /// </summary>
        bool focus;
        /// <summary>
        /// Parallel lists: colors[i] is the colour of lines[i], and both are cleared and refilled
        /// together.
        /// </summary>
        readonly List<string> lines = new();
        readonly List<Color> colors = new();

        float dataAt;
        Custode.Player.PlayerMovement pm;
        /// <summary>
        /// Records that this panel disabled PlayerMovement, so it re-enables only movement it
        /// turned off itself.
        /// </summary>
        bool stopped;

        void Update()
        {
            var net = HudKit.Net;
            var kb = Keyboard.current;
            if (kb == null) return;
            // T apre la chat di gioggio; /g <testo> va sulla chat di gruppo
            if (!IsTyping && kb.tKey.wasPressedThisFrame && !HudKit.Typing()) { IsTyping = true; focus = true; input = ""; }
            else if (IsTyping && kb.escapeKey.wasPressedThisFrame) IsTyping = false;

            // mentre scrivi il personaggio non si muove con le WASD
            if (pm == null) pm = Object.FindFirstObjectByType<Custode.Player.PlayerMovement>();
            // The lookup above repeats each frame until a PlayerMovement is found, then the cached
            // reference is reused.
            if (pm != null)
            {
                if (IsTyping && pm.enabled) { pm.enabled = false; stopped = true; }
                else if (!IsTyping && stopped) { pm.enabled = true; stopped = false; }
            }

            if (net == null) return;

            // un invito al gruppo: G per accettare (se non stai scrivendo)
            if (!IsTyping && invite.Length > 0 && kb.gKey.wasPressedThisFrame)
            { net.Conn.Reducers.PartyAccept(); invite = ""; }

            // Table reads are throttled to every 0.3 seconds, while the key handling above still
            // runs on every frame.
            if (Time.time < dataAt) return;
            dataAt = Time.time + 0.3f;

            // il mio gruppo e i suoi messaggi
            ulong party = 0;
            // party stays 0 when the player is in no party, which turns off the party-channel
            // match below.
            foreach (var m in net.Conn.Db.PartyMember.Iter())
                if (m.Player.Equals(net.LocalIdentity)) party = m.PartyId;
            // Public messages (channel 0) plus those of the player's own party, sorted by Id.
            var msgs = new List<ChatMessage>();
            foreach (var m in net.Conn.Db.ChatMessage.Iter())
                if (m.Channel == 0 || (party != 0 && m.PartyId == party)) msgs.Add(m);
            msgs.Sort((a, b) => a.Id.CompareTo(b.Id));
            lines.Clear(); colors.Clear();
            // Keeps only the newest eight: with 20 messages, indices 12 to 19.
            for (int i = Mathf.Max(0, msgs.Count - 8); i < msgs.Count; i++)
            {
                lines.Add((msgs[i].Channel == 1 ? "[gruppo] " : "") + msgs[i].Name + ": " + msgs[i].Text);
                colors.Add(msgs[i].Channel == 1 ? new Color(0.55f, 0.85f, 1f) : HudKit.Parchment);
            }
            // il pannello del gruppo: chi c'è, con la sua vita
            mates.Clear();
            if (party != 0)
            {
                // Other members of the party, without the local player, are matched to Player rows
                // for their name and health.
                var members = new List<PartyMember>();
                foreach (var m in net.Conn.Db.PartyMember.Iter())
                    if (m.PartyId == party && !m.Player.Equals(net.LocalIdentity)) members.Add(m);
                foreach (var p in net.Conn.Db.Player.Iter())
                    foreach (var m in members)
                        if (p.Identity.Equals(m.Player)) mates.Add(p);
            }
            // Cleared on each refresh so an invite disappears once its row is gone; if several
            // exist, the last one read is shown.
            invite = "";
            foreach (var i in net.Conn.Db.PartyInvite.Iter())
                if (i.To.Equals(net.LocalIdentity)) invite = i.FromName;
        }

        void Send()
        {
            var net = HudKit.Net;
            // The input is cleared and the chat closed even when nothing is sent.
            string t = input.Trim(); input = ""; IsTyping = false;
            if (net == null || t.Length == 0) return;
            // Prefixes are matched on a lowercase copy, but arguments are cut from the original
            // text so they keep their case; the offsets are the prefix lengths, 3 for "/g " and 8
            // for the others. Any other text, unknown slash commands included, goes out on channel
            // 0.
            string l = t.ToLowerInvariant();
            if (l.StartsWith("/g ")) net.Conn.Reducers.SendChat(1, t.Substring(3));
            else if (l.StartsWith("/invita ")) net.Conn.Reducers.PartyInviteName(t.Substring(8).Trim());
            else if (l == "/esci") net.Conn.Reducers.PartyLeave();
            else if (l.StartsWith("/duello ")) net.Conn.Reducers.DuelChallenge(t.Substring(8).Trim());
            else if (l == "/accetta") net.Conn.Reducers.DuelAnswer(true);
            else if (l == "/rifiuta") net.Conn.Reducers.DuelAnswer(false);
            else if (l.StartsWith("/caccia ")) net.Conn.Reducers.PartyKick(t.Substring(8).Trim());
            else net.Conn.Reducers.SendChat(0, t);
        }

        readonly List<SpacetimeDB.Types.Player> mates = new();
        string invite = "";

        void OnGUI()
        {
            // Higher than the character sheet's depth 3, so the sheet draws over the chat.
            GUI.depth = 7;
            float U = HudKit.U;
            float w = 440 * U, h = 20 * U;
            float x = 14 * U, y = Screen.height * 0.50f;
            // le righe piú recenti, sempre visibili
            if (lines.Count > 0 || IsTyping)
            {
                // The height covers the lines, or one line when there are none, plus room for the
                // text field while typing.
                HudKit.Box(new Rect(x - 4 * U, y - 4 * U, w + 8 * U, h * Mathf.Max(lines.Count, 1) + (IsTyping ? 36 * U : 8 * U)),
                    new Color(0, 0, 0, IsTyping ? 0.5f : 0.25f));
                for (int i = 0; i < lines.Count; i++)
                    HudKit.Text(new Rect(x, y + i * h, w, h), lines[i], 14, colors[i], TextAnchor.UpperLeft);
            }
            if (IsTyping)
            {
                // Invio manda il messaggio
                var e = Event.current;
                // Checked before the field is drawn, and the early return skips the field for this
                // event.
                if (e.type == EventType.KeyDown && (e.keyCode == KeyCode.Return || e.keyCode == KeyCode.KeypadEnter))
                { Send(); e.Use(); return; }
                // Esc si gestisce qui, dove la finestrella di scrittura ancora esiste
                if (e.type == EventType.KeyDown && e.keyCode == KeyCode.Escape)
                { IsTyping = false; e.Use(); return; }
                GUI.SetNextControlName("chat");
                // Capped at 200 characters and placed just below the last line.
                input = GUI.TextField(new Rect(x, y + h * Mathf.Max(lines.Count, 1) + 4 * U, w, 26 * U), input, 200);
                // Focus is applied during a repaint and the flag is cleared, so it happens once
                // per opening.
                if (focus && e.type == EventType.Repaint) { GUI.FocusControl("chat"); focus = false; }
                HudKit.Text(new Rect(x, y - 24 * U, w, 20 * U), "Invio manda  -  /g gruppo  -  /invita Nome  -  /esci  -  /caccia Nome  -  /duello Nome  -  /accetta", 12,
                    HudKit.Gold, TextAnchor.UpperLeft);
            }

            // il gruppo, la sua vita e l'invito: a sinistra, in alto
            float gy = Screen.height * 0.25f;
            // Mates stack downward from a quarter of the screen height, 44 units apart.
            for (int i = 0; i < mates.Count; i++)
            {
                var p = mates[i];
                var panel = new Rect(x, gy + i * 44 * U, 220 * U, 38 * U);
                HudKit.Box(panel, new Color(0.05f, 0.04f, 0.03f, 0.6f));
                HudKit.Text(new Rect(panel.x + 6 * U, panel.y + 2 * U, panel.width, 18 * U),
                    p.Name + (p.Dead ? "  (a terra)" : ""), 14, HudKit.Parchment, TextAnchor.UpperLeft);
                var bar = new Rect(panel.x + 6 * U, panel.y + 22 * U, panel.width - 12 * U, 10 * U);
                HudKit.Box(bar, new Color(0.15f, 0.03f, 0.03f));
                // A zero MaxHp draws an empty bar rather than dividing by zero.
                float f = p.MaxHp > 0 ? Mathf.Clamp01((float)p.Hp / p.MaxHp) : 0;
                HudKit.Box(new Rect(bar.x, bar.y, bar.width * f, bar.height), new Color(0.2f, 0.75f, 0.25f));
            }
            if (invite.Length > 0)
                HudKit.Text(new Rect(0, Screen.height * 0.16f, Screen.width, 30 * U),
                    invite + " ti invita nel gruppo: G per accettare", 20, HudKit.Gold, TextAnchor.MiddleCenter);
        }
    }
}
