/*
 * Shows an in-game window, toggled with N, for the local player's ability ranks, race gift, legend
 * progress, titles, auras and honor, and sends rank-up, reset, legend-gift and flair choices to
 * the server. While the window is open, Update polls the client's SpacetimeDB cache every 0.4 s
 * and copies the local player's rows and all ability definitions into fields. OnGUI draws from
 * those fields, works out the free skill points, and passes them to Entry, which enables or
 * disables each rank-up button. Server requests go through nm.Conn.Reducers and never edit the
 * cached fields, so their results only appear after a later poll.
 */
using System.Collections.Generic;
using SpacetimeDB.Types;
using UnityEngine;
using UnityEngine.InputSystem;
using Custode.Network;

namespace Custode.UI
{
    /// <summary>Abilita', Dono e Leggenda (tasto N): perfeziona il proprio cammino fino al grado 5.</summary>
    public class SkillsWindow : MonoBehaviour
    {
        /// <summary>
        /// Set by the N key and cleared by the close button; while false, Update skips polling and
        /// OnGUI draws nothing.
        /// </summary>
        private bool open;
        /// <summary>
        /// 0 is abilities, 1 is gift and legend, 2 is appearance and honor.
        /// </summary>
        private int tab;
        private Vector2 scroll;
        /// <summary>
        /// Holds every AbilityDef by Key; lookups use keys like "c{class}_{i}", "d{race}" and
        /// "L{n}".
        /// </summary>
        private readonly Dictionary<string, AbilityDef> defs = new();
        /// <summary>
        /// Only the local player's skill rows; a key with no row counts as rank 1 through Rank.
        /// </summary>
        private readonly Dictionary<string, int> ranks = new();
        /// <summary>
        /// Unscaled time of the next allowed poll, so polling still runs when Time.timeScale is 0.
        /// </summary>
        private float dataAt;
        /// <summary>
        /// Stays null until a character row exists for the local identity; OnGUI then shows only
        /// the create-character message.
        /// </summary>
        private PlayerCharacter me;
        private PlayerGrowth growth;
        private PlayerFlair flair;

        /// <summary>
        /// Indexed by rune number 0-3, in step with the skill keys "r0".."r3"; RuneText is the
        /// parallel description array.
        /// </summary>
        private static readonly string[] RuneNames = { "Runa del Fuoco", "Runa del Gelo", "Runa della Luce", "Runa Arcana" };
        private static readonly string[] RuneText = { "Brucia nel tempo. +15% danni per grado.", "Rallenta. +15% danni per grado.", "Cura chi la lancia. +15% potenza per grado.", "Il colpo piu' forte. +15% danni per grado." };

        private void Update()
        {
            // N is ignored while character creation is open, so the two screens don't fight over
            // the cursor.
            if (HudKit.Pressed(Key.N) && !CharacterCreation.IsOpen)
            {
                open = !open;
                Cursor.lockState = open ? CursorLockMode.None : CursorLockMode.Locked;
                Cursor.visible = open;
            }
            var nm = HudKit.Net;
            // Throttles table scans; closing the window stops refreshes, and dataAt lets the first
            // frame after reopening refresh at once if it has passed.
            if (!open || nm == null || Time.unscaledTime < dataAt) return;
            dataAt = Time.unscaledTime + 0.4f;
            // Cleared first so a row that no longer exists doesn't survive; if several rows match,
            // the last one iterated wins.
            me = null; growth = null; flair = null;
            foreach (var ch in nm.Conn.Db.PlayerCharacter.Iter())
                if (ch.Player.Equals(nm.LocalIdentity)) me = ch;
            foreach (var g in nm.Conn.Db.PlayerGrowth.Iter())
                if (g.Player.Equals(nm.LocalIdentity)) growth = g;
            foreach (var f in nm.Conn.Db.PlayerFlair.Iter())
                if (f.Player.Equals(nm.LocalIdentity)) flair = f;
            // Both dictionaries are rebuilt from scratch each poll so removed definitions or
            // skills disappear.
            defs.Clear();
            foreach (var d in nm.Conn.Db.AbilityDef.Iter()) defs[d.Key] = d;
            ranks.Clear();
            foreach (var s in nm.Conn.Db.PlayerSkill.Iter())
                if (s.Player.Equals(nm.LocalIdentity)) ranks[s.Key] = (int)s.Rank;
        }

        /// <summary>Grado massimo raggiungibile col livello.</summary>
        private static int Cap(uint lvl)
        {
            // Example: level 34 gives 3, level 35 gives 4, and anything below 10 gives 1.
            return lvl >= 50 ? 5 : lvl >= 35 ? 4 : lvl >= 20 ? 3 : lvl >= 10 ? 2 : 1;
        }
        private static int CapLevel(int r)
        {
            // For a rank r that has hit the cap, returns the level where Cap first exceeds r: r=2
            // gives 20, where Cap becomes 3. Any other r returns 50.
            return r == 3 ? 35 : r == 2 ? 20 : r == 1 ? 10 : 50;
        }

        /// <summary>
        /// Unlearned skills read as rank 1, the starting rank.
        /// </summary>
        private int Rank(string k) => ranks.TryGetValue(k, out var v) ? v : 1;

        private void OnGUI()
        {
            if (!open) return;
            var nm = HudKit.Net;
            // Lower GUI.depth values are drawn on top, so this window sits under scripts using
            // depth 0 or 1.
            GUI.depth = 2;
            float u = HudKit.U;
            // Scales 820x680 by HudKit.U but always leaves at least 15 px on each side of small
            // screens.
            float w = Mathf.Min(Screen.width - 30, 820 * u), h = Mathf.Min(Screen.height - 30, 680 * u);
            var box = new Rect((Screen.width - w) * 0.5f, (Screen.height - h) * 0.5f, w, h);
            HudKit.Box(box, new Color(0.08f, 0.06f, 0.10f, 0.97f));
            HudKit.Frame(box, HudKit.Gold, 2f * u);
            HudKit.Text(new Rect(box.x, box.y + 8 * u, w, 34 * u), "Abilita', Dono e Leggenda", 26, HudKit.Gold, TextAnchor.MiddleCenter);
            if (me == null || nm == null)
            {
                HudKit.Text(new Rect(box.x, box.y + 60 * u, w, 30 * u), "Crea prima il personaggio.", 16, HudKit.Parchment, TextAnchor.MiddleCenter);
                return;
            }
            int spent = 0;
            // Rank 1 is free and each rank above it costs one point; for ranks {a0:3, a1:1,
            // dono:2}, spent is 2+0+1 = 3.
            foreach (var kv in ranks) spent += Mathf.Max(0, kv.Value - 1);
            // One point per level plus one per ten levels: level 25 gives 25 + 2 = 27.
            int totalPts = (int)me.Level + (int)me.Level / 10;
            int free = totalPts - spent;
            string[] tabs = { "Abilita'", "Dono e Leggenda", "Aspetto e onore" };
            // Toggles styled as buttons act as tabs; the tab != i check resets the scroll only
            // when the tab actually changes.
            for (int i = 0; i < 3; i++)
                if (GUI.Toggle(new Rect(box.x + 20 * u + i * 200 * u, box.y + 48 * u, 190 * u, 30 * u), tab == i, tabs[i], GUI.skin.button) && tab != i)
                {
                    tab = i;
                    scroll = Vector2.zero;
                }
            if (GUI.Button(new Rect(box.xMax - 120 * u, box.y + 48 * u, 100 * u, 30 * u), "Chiudi (N)"))
            {
                open = false;
                Cursor.lockState = CursorLockMode.Locked;
            }
            HudKit.Text(new Rect(box.x + 20 * u, box.y + 84 * u, w - 40 * u, 24 * u),
                "Livello " + me.Level + "  -  punti abilita' liberi: " + free + " (su " + totalPts + ")  -  grado massimo ora: " + Cap(me.Level)
                + (me.StatPoints > 0 ? "  -  punti caratteristica da spendere: " + me.StatPoints + " (C)" : ""), 15, free > 0 ? new Color(0.6f, 1f, 0.6f) : HudKit.Parchment, TextAnchor.MiddleLeft);
            // The scroll area begins below the title, tab row and point summary, so only the lists
            // scroll.
            GUILayout.BeginArea(new Rect(box.x + 16 * u, box.y + 114 * u, w - 32 * u, h - 130 * u));
            scroll = GUILayout.BeginScrollView(scroll);
            var txt = HudKit.Label(15, HudKit.Parchment, TextAnchor.UpperLeft);
            var wrap = new GUIStyle(txt) { wordWrap = true };
            var tit = HudKit.Label(18, HudKit.Gold, TextAnchor.UpperLeft);
            if (tab == 0)
            {
                // Class 4 gets fixed rune and form entries keyed r0-r3, f0 and f1, not entries
                // from defs.
                if (me.ClassId == 4)
                {
                    GUILayout.Label("Il Mago delle Rune perfeziona le sue rune: 1-4 scelgono la runa, Q dardo, F onda, due rune diverse e Q per la fusione. Le fusioni crescono col grado delle rune usate.", wrap);
                    for (int i = 0; i < 4; i++) Entry(nm, "r" + i, RuneNames[i], RuneText[i], "", "", free, tit, txt, wrap);
                    Entry(nm, "f0", "Forma del Dardo", "Il dardo colpisce un bersaglio fino a 22 m.", "", "", free, tit, txt, wrap);
                    Entry(nm, "f1", "Forma dell'Onda", "L'onda colpisce tutti intorno a te.", "", "", free, tit, txt, wrap);
                }
                else
                {
                    // Other classes show up to four definitions "c{ClassId}_{i}", ranked under the
                    // key "a{i}"; missing definitions are skipped.
                    for (int i = 0; i < 4; i++)
                        if (defs.TryGetValue("c" + me.ClassId + "_" + i, out var d))
                            Entry(nm, "a" + i, (i + 1) + ". " + d.Name, d.Text, d.Aw3, d.Aw5, free, tit, txt, wrap);
                }
                GUILayout.Space(10);
                // Looks for an NPC of shop type 8 or 5 within 6 m, which the button text describes
                // as a temple or inn.
                var npc = NearNpc(nm, 8, 5);
                uint resets = growth != null ? growth.Resets : 0;
                // The price doubles with each earlier reset, capped at six doublings: 0 resets
                // gives 1000, 3 gives 8000, 6 or more gives 64000, shown divided by 100 as 10, 80
                // and 640 gold.
                ulong cost = 1000UL << (int)Mathf.Min(resets, 6);
                // With no NPC nearby the button is disabled, so it can't be clicked and npc.Id is
                // never read on a null npc.
                GUI.enabled = npc != null;
                if (GUILayout.Button(npc != null ? "Ripensa il cammino da " + npc.Name + " (" + (cost / 100) + " monete d'oro)" : "Per ripensare il cammino vai in un tempio o in una locanda", GUILayout.Height(30 * u)))
                    nm.Conn.Reducers.ResetSkills(npc.Id);
                GUI.enabled = true;
            }
            else if (tab == 1)
            {
                // The gift is looked up by race; a non-empty DonoName or DonoText stored in growth
                // replaces the definition's name or text.
                if (defs.TryGetValue("d" + me.RaceId, out var gift))
                {
                    string nm2 = growth != null && growth.DonoName.Length > 0 ? growth.DonoName : gift.Name;
                    string tx = growth != null && growth.DonoText.Length > 0 ? growth.DonoText : gift.Text;
                    GUILayout.Label("IL TUO DONO (tasto 5)", tit);
                    Entry(nm, "dono", nm2, tx, gift.Aw3, "Tecnica finale: potenza +50% e la prima volta un'Eco nelle Cronache.", free, tit, txt, wrap);
                }
                GUILayout.Space(10);
                GUILayout.Label("LA LEGGENDA", tit);
                if (growth != null && growth.Legend)
                {
                    // A LegendGift above 2 means no legend gift has been chosen yet, so the three
                    // choices L0-L2 are offered as buttons that send their index.
                    if (growth.LegendGift > 2)
                    {
                        GUILayout.Label("Sei una Leggenda. Scegli il tuo Dono della Leggenda (per sempre):", wrap);
                        for (byte L = 0; L < 3; L++)
                            if (defs.TryGetValue("L" + L, out var gl))
                                if (GUILayout.Button(gl.Name + " - " + gl.Text, GUILayout.Height(32 * u)))
                                    nm.Conn.Reducers.ChooseLegendGift(L);
                    }
                    else if (defs.TryGetValue("L" + growth.LegendGift, out var gl))
                        Entry(nm, "leg", gl.Name + " (tasto 6)", gl.Text, gl.Aw3, gl.Aw5, free, tit, txt, wrap);
                    // Classes 4, 5, 6, 7 and 9 are described as magic users and every other class
                    // as weapon users.
                    GUILayout.Label("Danni doppi con " + (me.ClassId == 4 || me.ClassId == 5 || me.ClassId == 6 || me.ClassId == 7 || me.ClassId == 9 ? "le magie" : "le armi") + " (x1,25 contro i giocatori).", txt);
                }
                else
                {
                    // Unchecked checklist shown until growth.Legend is set; the boxes are ticked
                    // from the cached character values.
                    GUILayout.Label((me.Level >= 100 ? "[fatto] " : "[ ] ") + "Livello 100 (ora " + me.Level + ")", txt);
                    GUILayout.Label((me.Str >= 25 && me.Dex >= 25 && me.Con >= 25 && me.Intel >= 25 && me.Wis >= 25 && me.Cha >= 25 ? "[fatto] " : "[ ] ") + "Tutte le caratteristiche a 25: For " + me.Str + ", Des " + me.Dex + ", Cos " + me.Con + ", Int " + me.Intel + ", Sag " + me.Wis + ", Car " + me.Cha, txt);
                    GUILayout.Label("[ ] Sconfiggere DA SOLI un Araldo della Soglia all'Altare del Custode (tasto X davanti all'altare).", wrap);
                    GUILayout.Label("Per le caratteristiche: 1 punto ogni 5 livelli, le Prove di vetta (prima volta), i Sigilli dei Leggendari (primo abbattimento di ogni leggendario) e i Tomi degli Antichi.", wrap);
                }
            }
            else
            {
                // Titoli, aure, emblemi, onore
                GUILayout.Label("TITOLO sotto il nome", tit);
                GUILayout.BeginHorizontal();
                int tk = 0;
                // Title i is unlocked when bit i of flair.Titles is set, and index 0 is always
                // available; tk counts the buttons drawn so that every fourth one starts a new
                // row.
                for (byte i = 0; i < Titles.Length; i++)
                    if (i == 0 || (flair != null && (flair.Titles & (1 << i)) != 0))
                    {
                        if (GUILayout.Button(Titles[i], GUILayout.Width(180 * u)))
                            nm.Conn.Reducers.SetFlair(i, flair != null ? flair.Aura : (byte)0, flair != null ? flair.Emblem : (byte)0);
                        if (++tk % 4 == 0) { GUILayout.EndHorizontal(); GUILayout.BeginHorizontal(); }
                    }
                GUILayout.EndHorizontal();
                GUILayout.Label("AURA", tit);
                GUILayout.BeginHorizontal();
                for (byte i = 0; i < Auras.Length; i++)
                    if (i == 0 || (flair != null && (flair.Auras & (1 << i)) != 0))
                        if (GUILayout.Button(Auras[i], GUILayout.Width(120 * u)))
                            nm.Conn.Reducers.SetFlair(TitleIndex(), i, flair != null ? flair.Emblem : (byte)0);
                GUILayout.EndHorizontal();
                GUILayout.Label("Aure ed emblemi si forgiano alla Forgia delle Leggende di Pietralta (tasto X da Dorian Incudine).", wrap);
                GUILayout.Space(8);
                GUILayout.Label("ONORE E PVP", tit);
                GUILayout.Label("Onore: " + (growth != null ? growth.Honor : 0) + "  -  Ranghi: Spada di Bronzo 50, Spada d'Argento 200, Lama del Regno 600, Signore della Guerra 1500.", wrap);
                if (flair != null && flair.Marked)
                    GUILayout.Label("Porti il MARCHIO DEL SANGUE: chiunque puo' darti la caccia. Taglia: " + (growth != null ? growth.Bounty / 100 : 0) + " monete d'oro.", new GUIStyle(wrap) { normal = { textColor = new Color(1f, 0.4f, 0.35f) } });
                // With no growth row, the default respawn name is shown.
                GUILayout.Label("Riapparizione: " + (growth != null ? growth.HomeName : "Piazza di Kermas") + " (dormi in una locanda per cambiarla).", wrap);
                GUILayout.Label("Duelli: /duello Nome, poi l'altro scrive /accetta. Maiusc+Tab sceglie un giocatore, clic sinistro lo colpisce.", wrap);
            }
            GUILayout.EndScrollView();
            GUILayout.EndArea();
        }

        private byte TitleIndex()
        {
            if (flair == null) return 0;
            // Matches the stored title by its text; an unknown or missing title falls back to
            // index 0.
            for (byte i = 0; i < Titles.Length; i++) if (Titles[i] == flair.Title) return i;
            return 0;
        }

        /// <summary>
        /// The array order is meaningful: each index is both the bit tested in flair.Titles and the
        /// value sent to SetFlair.
        /// </summary>
        private static readonly string[] Titles = { "(nessuno)", "Leggenda", "Ammazzadraghi", "Spada di Bronzo", "Spada d'Argento", "Lama del Regno", "Signore della Guerra", "Custode dei Sigilli", "Erede delle Rune", "Pescatore Leggendario", "Sterminatore di Colossi", "Signore delle Soglie", "Mastro Artigiano", "Amico delle Bestie", "Eroe di Kermas", "Eroe di Borgomarino", "Eroe di Pietralta", "Eroe di Vallechiara", "Cronista di Gesta" };
        private static readonly string[] Auras = { "Nessuna", "Brace", "Gelo", "Ombra", "Luce", "Sangue" };

        /// <summary>
        /// Returns the first NPC of either shop type within 6 m on the XZ plane, ignoring height,
        /// or null when there is no player transform.
        /// </summary>
        private NpcProfile NearNpc(NetworkManager nm, byte a, byte b)
        {
            if (HudKit.Player == null) return null;
            foreach (var n in nm.Conn.Db.NpcProfile.Iter())
                if ((n.ShopType == a || n.ShopType == b) && ((new Vector2(n.X, n.Z) - new Vector2(HudKit.Player.position.x, HudKit.Player.position.z)).magnitude < 6f))
                    return n;
            return null;
        }

        private void Entry(NetworkManager nm, string key, string name, string text, string aw3, string aw5, int free, GUIStyle tit, GUIStyle lab, GUIStyle wrap)
        {
            // The rank comes from the polled skills and the cap from the current level, so both
            // lag the server by up to one poll.
            int r = Rank(key), cap = Cap(me.Level);
            float u = HudKit.U;
            GUILayout.BeginVertical(GUI.skin.box);
            GUILayout.BeginHorizontal();
            GUILayout.Label(name + "   grado " + r + "/5", tit);
            GUILayout.FlexibleSpace();
            // The upgrade needs a rank below 5, a rank below the level cap and at least one free
            // point; the label explains which limit applies.
            GUI.enabled = r < 5 && r < cap && free > 0;
            // Example: at level 15 the cap is 2, so a rank-2 skill shows "Dal livello 20".
            if (GUILayout.Button(r >= 5 ? "Massimo" : r >= cap ? "Dal livello " + CapLevel(r) : "Perfeziona", GUILayout.Width(150 * u), GUILayout.Height(26 * u)))
                nm.Conn.Reducers.RaiseSkill(key);
            GUI.enabled = true;
            GUILayout.EndHorizontal();
            GUILayout.Label(text, wrap);
            GUILayout.Label("Ogni grado: +20% potenza, -6% ricarica, +10% durata.", lab);
            // Awakening lines appear only when the definition provides text, marked as awakened
            // once the rank reaches 3 or 5.
            if (aw3.Length > 0) GUILayout.Label((r >= 3 ? "[risvegliato] " : "Grado 3: ") + aw3, wrap);
            if (aw5.Length > 0) GUILayout.Label((r >= 5 ? "[risvegliato] " : "Grado 5: ") + aw5, wrap);
            GUILayout.EndVertical();
        }
    }
}
