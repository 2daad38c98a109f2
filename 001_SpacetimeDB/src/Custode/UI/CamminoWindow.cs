/*
 * Builds the player's progression window on top of the SpacetimeDB client cache. Update opens and
 * closes the window with Y. While it is open, Update calls Refresh at most every 0.4 seconds of
 * unscaled time. Refresh copies the local player's rows from the connection's tables into the
 * fields. OnGUI draws the selected tab from those fields and from a few live WorldTables queries.
 * Buttons send reducers through Call, which ignores exceptions and zeroes dataAt so the next
 * Update reloads the data straight away.
 */
using System;
using System.Collections.Generic;
using Custode.Network;
using SpacetimeDB.Types;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Custode.UI
{
    /// <summary>
    /// La finestra di Y: talenti, difesa e arte di classe, professioni, reputazioni, assicurazione dal Banchiere,
    /// incarichi della bacheca, portali e colossi, compagno animale, gesta, lettere e diario di battaglia.
    /// </summary>
    public class CamminoWindow : MonoBehaviour
    {
        /// <summary>
        /// True while the window is shown; Update checks it before refreshing and OnGUI checks it
        /// before drawing anything.
        /// </summary>
        private bool open;
        /// <summary>
        /// Index of the selected tab, in the order of Tabs; index 7 is the letters tab, which marks
        /// mail as read whenever it is entered.
        /// </summary>
        private int tab;
        private Vector2 scroll;
        /// <summary>
        /// Text typed in the rename box of the pet tab; it is kept between frames so the field
        /// keeps what the player wrote.
        /// </summary>
        private string petName = "";
        /// <summary>
        /// Raw text of the donation field; it is parsed on every frame, and text that does not
        /// parse gives zero.
        /// </summary>
        private string donate = "10";
        /// <summary>
        /// Rank of the "def" skill, reset to 1 on each refresh so that a player without that skill
        /// row shows rank 1.
        /// </summary>
        private int defRank = 1;
        /// <summary>
        /// Unscaled time of the next allowed refresh; setting it to 0 makes the next Update refresh
        /// at once.
        /// </summary>
        private float dataAt;

        private PlayerCharacter me;
        private PlayerExtra extra;
        private PlayerPet pet;
        /// <summary>
        /// Copper of the local player's wallet row, or 0 when no row matches; purchase buttons
        /// compare prices against it.
        /// </summary>
        private ulong wallet;
        /// <summary>
        /// Skill points left to spend, worked out in Refresh from level and the ranks already
        /// bought.
        /// </summary>
        private int freePts;
        private readonly List<TalentDef> talents = new List<TalentDef>();
        private readonly HashSet<string> myTalents = new HashSet<string>();
        private readonly Dictionary<byte, Profession> profs = new Dictionary<byte, Profession>();
        /// <summary>
        /// Skill for PlayerCraft kinds 0 to 2, defaulting to 1; Skill() reads it for professions
        /// 10, 2 and 4.
        /// </summary>
        private readonly uint[] craftSkill = new uint[3];
        /// <summary>
        /// Levels from CraftSkill points for kinds 0 and 1, used by Skill() for professions 1 and 0
        /// respectively.
        /// </summary>
        private readonly uint[] mineForge = new uint[2];
        private readonly List<QuestDef> dailies = new List<QuestDef>();
        /// <summary>
        /// The local player's quest rows keyed by quest key; the board tab looks each daily up here
        /// to tell accepted from completed.
        /// </summary>
        private readonly Dictionary<string, QuestState> qstate = new Dictionary<string, QuestState>();
        private readonly List<Portal> portals = new List<Portal>();
        private WorldBoss boss;
        private readonly HashSet<string> gesta = new HashSet<string>();
        private readonly List<Letter> letters = new List<Letter>();
        private readonly List<CombatLog> log = new List<CombatLog>();
        /// <summary>
        /// Only ability definitions whose keys start with "k" or "o", so the talent tab can find
        /// "k" and "o" followed by the class id.
        /// </summary>
        private readonly Dictionary<string, AbilityDef> abil = new Dictionary<string, AbilityDef>();
        /// <summary>
        /// Item key to display name, filled once from ItemDef; N() falls back to the raw key.
        /// </summary>
        private readonly Dictionary<string, string> names = new Dictionary<string, string>();

        /// <summary>
        /// Tab captions; their position is the value of tab and the case in OnGUI's switch.
        /// </summary>
        private static readonly string[] Tabs = { "Talenti", "Mestieri", "Citta'", "Bacheca", "Portali", "Compagno", "Gesta", "Lettere", "Battaglia" };
        /// <summary>
        /// Profession names, indexed by profession byte 0 to 5 together with ProfHow and Spec.
        /// </summary>
        private static readonly string[] Prof = { "Fabbro", "Minatore", "Alchimista", "Erborista", "Sarto", "Conciatore" };
        private static readonly string[] ProfHow =
        {
            "Forgia dal fabbro (K): qualita' migliore e firma col tuo nome.",
            "Vene di minerale col piccone.",
            "Pozioni ed elisir al banco dell'alchimista (P).",
            "Erbe nei prati e nei boschi (Z vicino alla pianta; il falcetto aiuta).",
            "Abiti e armature leggere dal sarto (P).",
            "Scuoi le bestie che abbatti (il coltello da scuoio aiuta)."
        };
        /// <summary>
        /// Six rows of six specialization labels each; row p, entry lv*2+o-1 is option o (1 or 2)
        /// at specialization level lv.
        /// </summary>
        private static readonly string[][] Spec =
        {
            new[] { "Spadaio: +8 qualita'", "Mercante d'armi: +10% vendita", "Tempra delle stelle: 15% +1", "Mano sicura: +12 qualita'", "Capolavoro: 25% +1", "Bottega illustre: +15 qualita'" },
            new[] { "Vena ricca: +15% pezzo in piu'", "Occhio per le gemme: 5% gemma", "Filone d'argento: +20% pezzo in piu'", "Mercante di metalli: +10% vendita", "Cuore della montagna: +1 sempre", "Gemme antiche: +10% gemma" },
            new[] { "Distillatore: 10% dose doppia", "Corpo temprato: pozioni +20%", "Doppio alambicco: +15% dose doppia", "Elisir potenti: pozioni +25%", "Maestro degli elisir: +25% dose doppia", "Pietra filosofale: 5% elisir in piu'" },
            new[] { "Mano verde: +1 erba", "Erbe rare: +10% fiori di luna", "Raccolta lesta: +20% doppio", "Mercante di erbe: +10% vendita", "Giardiniere: +1 erba", "Fiore della luna: +10% fiori" },
            new[] { "Ago d'argento: 10% doppio", "Mercante di stoffe: +10% vendita", "Telaio veloce: +15% doppio", "Abiti di corte: +10% vendita", "Gran sarto: +25% doppio", "Seta runica: 5% mantello elfico" },
            new[] { "Lama da scuoio: +25% pelle", "Pellicce pregiate: 5% pelliccia", "Mani esperte: +25% pelle", "Mercante di pelli: +10% vendita", "Gran conciatore: +1 pelle", "Trofei: +10% pelliccia" }
        };
        /// <summary>
        /// Reputation items sold two per city: index i belongs to city i/2, even entries need tier
        /// 3 and cost 5000, odd ones tier 4 and 20000.
        /// </summary>
        private static readonly string[] RepItems =
        {
            "stendardo_kermas", "lama_guardia_kermas", "mantello_marea", "tridente_marea",
            "elmo_rocca", "martello_rocca", "amuleto_spiga", "arco_vallechiara"
        };
        /// <summary>
        /// GKey, GName, GText and GPts are parallel and index-aligned: entry i of each describes
        /// the same deed, so any change must keep all four the same length and order.
        /// </summary>
        private static readonly string[] GKey =
        {
            "g_kill1", "g_kill100", "g_kill1000", "g_capo", "g_leggendario",
            "g_lv10", "g_lv25", "g_lv50", "g_lv75", "g_lv100", "g_leggenda",
            "g_portale", "g_portale_a", "g_portale_s", "g_colosso",
            "g_pesce", "g_pesce100", "g_pesce_leggenda",
            "g_mestiere25", "g_mestiere50", "g_mestiere75", "g_mestiere100",
            "g_casa", "g_compagno", "g_compagno10", "g_amico", "g_eroe",
            "g_bacheca10", "g_bacheca50", "g_borghi", "g_talento", "g_gesta20"
        };
        private static readonly string[] GName =
        {
            "Primo sangue", "Cento lame", "Mille battaglie", "Abbattere un capo", "Sigillo leggendario",
            "Risvegliato", "Viandante esperto", "Veterano di Kalendur", "Campione", "La vetta", "Leggenda",
            "Oltre la Soglia", "Soglia di rango A", "Soglia di rango S", "Colosso abbattuto",
            "Primo pesce", "Cento pesci", "Il pesce delle leggende",
            "Mano esperta", "Artigiano", "Maestro di bottega", "Mastro artigiano",
            "Una casa a Kalendur", "Un amico fedele", "Inseparabili", "Amico della citta'", "Eroe della citta'",
            "La bacheca", "Il volto della bacheca", "Viandante dei quattro borghi", "Il primo talento", "Cronista di gesta"
        };
        private static readonly string[] GText =
        {
            "Abbatti il primo nemico.", "Abbatti 100 nemici.", "Abbatti 1000 nemici.", "Abbatti un capo.", "Abbatti un leggendario.",
            "Livello 10.", "Livello 25.", "Livello 50.", "Livello 75.", "Livello 100.", "Diventa una Leggenda.",
            "Conquista un portale.", "Conquista un portale di rango A.", "Conquista un portale di rango S (titolo).", "Abbatti un Colosso del mondo (titolo).",
            "Pesca il primo pesce.", "Pesca 100 pesci.", "Pesca il Leviatano d'Argento (titolo).",
            "Un mestiere principale a 25.", "Un mestiere principale a 50.", "Un mestiere principale a 75.", "Un mestiere principale a 100 (titolo).",
            "Prendi una casa in affitto.", "Adotta un compagno animale.", "Compagno al livello 10 (titolo).", "Amico di una citta'.", "Esaltato in una citta' (titolo).",
            "10 incarichi della bacheca.", "50 incarichi della bacheca.", "Visita le quattro citta'.", "Scegli il primo talento.", "Compi 20 gesta (titolo)."
        };
        /// <summary>
        /// Points for each deed, shown in brackets; the header's total instead comes from
        /// extra.GestaPoints.
        /// </summary>
        private static readonly int[] GPts = { 5, 10, 50, 10, 25, 10, 15, 25, 35, 50, 100, 15, 50, 100, 50, 5, 15, 100, 10, 15, 25, 50, 15, 10, 25, 10, 50, 15, 40, 15, 5, 50 };

        private void Update()
        {
            // Toggling is ignored while character creation is open, so Y typed there does not open
            // this window.
            if (HudKit.Pressed(Key.Y) && !CharacterCreation.IsOpen)
            {
                open = !open;
                // Input lock follows the open state. Every path that closes the window must also
                // call WorldTables.Lock(false), as the Close button does.
                WorldTables.Lock(open);
                // Zeroing the timer makes the very next check refresh, so data is current as soon
                // as the window opens.
                dataAt = 0f;
                // Opening straight onto the letters tab counts as reading them, just like
                // switching to it in OnGUI.
                if (open && tab == 7) MarkRead();
            }
            var nm = HudKit.Net;
            // No refresh happens while closed or without a network manager, and none before
            // dataAt.
            if (!open || nm == null || Time.unscaledTime < dataAt) return;
            // Throttles table scans to one every 0.4 seconds while the window stays open.
            dataAt = Time.unscaledTime + 0.4f;
            Refresh(nm);
        }

        private void MarkRead()
        {
            var nm = HudKit.Net;
            // Sends the reducer that marks letters read; any exception from the connection is
            // ignored.
            if (nm != null) { try { nm.Conn.Reducers.ReadLetters(); } catch { } }
        }

        /// <summary>
        /// Rebuilds every cached field from the client tables, filtering by LocalIdentity;
        /// collections are cleared first, so rows deleted on the server disappear here too.
        /// </summary>
        private void Refresh(NetworkManager nm)
        {
            me = WorldTables.Me(nm);
            extra = WorldTables.Extra(nm);
            // Pet and wallet are reset before the scan so that a missing row shows as no pet and
            // zero copper, not as stale data.
            pet = null;
            foreach (var p in nm.Conn.Db.PlayerPet.Iter())
                if (p.Player.Equals(nm.LocalIdentity)) pet = p;
            wallet = 0;
            foreach (var w in nm.Conn.Db.Wallet.Iter())
                if (w.Player.Equals(nm.LocalIdentity)) wallet = w.Copper;
            // Item names are loaded only while the dictionary is empty, so later changes to
            // ItemDef are not picked up.
            if (names.Count == 0)
                foreach (var d in nm.Conn.Db.ItemDef.Iter()) names[d.Key] = d.Name;
            abil.Clear();
            foreach (var a in nm.Conn.Db.AbilityDef.Iter()) if (a.Key.StartsWith("k") || a.Key.StartsWith("o")) abil[a.Key] = a;
            talents.Clear(); myTalents.Clear();
            if (me != null)
                foreach (var t in nm.Conn.Db.TalentDef.Iter()) if (t.Cls == me.ClassId) talents.Add(t);
            // Sorts by Tier*10+Pick, i.e. tier first then pick while Pick stays below 10; tier 1
            // pick 2 gives 12 and comes before tier 2 pick 0 at 20.
            talents.Sort((a, b) => (a.Tier * 10 + a.Pick).CompareTo(b.Tier * 10 + b.Pick));
            foreach (var t in nm.Conn.Db.PlayerTalent.Iter())
                if (t.Player.Equals(nm.LocalIdentity)) myTalents.Add(t.Key);
            // Each skill rank above the first costs one point, so a skill at rank 4 adds 3 to
            // spent.
            int spent = 0;
            defRank = 1;
            foreach (var s in nm.Conn.Db.PlayerSkill.Iter())
                if (s.Player.Equals(nm.LocalIdentity))
                {
                    spent += Mathf.Max(0, s.Rank - 1);
                    if (s.Key == "def") defRank = s.Rank;
                }
            // Points earned are the level plus one per full ten levels; for example level 25 with
            // 10 spent gives 25 + 2 - 10 = 17. There is no character yet means 0.
            freePts = me != null ? (int)me.Level + (int)me.Level / 10 - spent : 0;
            profs.Clear();
            foreach (var p in nm.Conn.Db.Profession.Iter())
                if (p.Player.Equals(nm.LocalIdentity)) profs[p.Prof] = p;
            // Crafts start at 1 and rows with Craft of 3 or more are skipped so the array index
            // stays in range.
            for (int i = 0; i < 3; i++) craftSkill[i] = 1;
            foreach (var c in nm.Conn.Db.PlayerCraft.Iter())
                if (c.Player.Equals(nm.LocalIdentity) && c.Craft < 3) craftSkill[c.Craft] = Math.Max(1u, c.Skill);
            mineForge[0] = 1; mineForge[1] = 1;
            // Level is 1 plus one per 10 points, capped at 100: 250 points give 26, and 2000 give
            // 100.
            foreach (var cs in nm.Conn.Db.CraftSkill.Iter())
                if (cs.Player.Equals(nm.LocalIdentity) && cs.Skill < 2) mineForge[cs.Skill] = (uint)Math.Min(100, 1 + cs.Points / 10);
            dailies.Clear();
            qstate.Clear();
            // Only quest definitions of tier 8 count as board dailies; sorting by Num groups them
            // by city for TabBoard's headers.
            foreach (var q in nm.Conn.Db.QuestDef.Iter()) if (q.Tier == 8) dailies.Add(q);
            dailies.Sort((a, b) => a.Num.CompareTo(b.Num));
            foreach (var q in nm.Conn.Db.QuestState.Iter())
                if (q.Player.Equals(nm.LocalIdentity)) qstate[q.Key] = q;
            portals.Clear();
            foreach (var p in nm.Conn.Db.Portal.Iter()) portals.Add(p);
            boss = null;
            // If several WorldBoss rows exist, the last one returned by Iter is kept.
            foreach (var b in nm.Conn.Db.WorldBoss.Iter()) boss = b;
            gesta.Clear();
            foreach (var g in nm.Conn.Db.GestaDone.Iter())
                if (g.Player.Equals(nm.LocalIdentity)) gesta.Add(g.Key);
            letters.Clear();
            foreach (var l in nm.Conn.Db.Letter.Iter())
                if (l.Player.Equals(nm.LocalIdentity)) letters.Add(l);
            // Highest Id first; the combat log below is sorted the same way.
            letters.Sort((a, b) => b.Id.CompareTo(a.Id));
            log.Clear();
            foreach (var c in nm.Conn.Db.CombatLog.Iter())
                if (c.Player.Equals(nm.LocalIdentity)) log.Add(c);
            log.Sort((a, b) => b.Id.CompareTo(a.Id));
        }

        /// <summary>
        /// Display name for an item key, or the key itself when ItemDef has no entry.
        /// </summary>
        private string N(string k) { return names.TryGetValue(k, out var n) ? n : k; }

        /// <summary>
        /// Maps profession bytes to where their skill lives: 0 and 1 come from mineForge (swapped
        /// order), 2, 4 and 10 from craftSkill, and everything else from the Profession row, at
        /// least 1 and 1 when missing.
        /// </summary>
        private uint Skill(byte p)
        {
            switch (p)
            {
                case 0: return mineForge[1];
                case 1: return mineForge[0];
                case 2: return craftSkill[1];
                case 4: return craftSkill[2];
                case 10: return craftSkill[0];
                default:
                    return profs.TryGetValue(p, out var pr) ? Math.Max(1u, pr.Skill) : 1;
            }
        }

        /// <summary>
        /// A profession counts as primary only if its row exists and is flagged Primary.
        /// </summary>
        private bool Primary(byte p) { return profs.TryGetValue(p, out var pr) && pr.Primary; }

        /// <summary>
        /// Runs a reducer call and swallows any exception, then forces a refresh on the next Update
        /// so the UI shows the result.
        /// </summary>
        private void Call(Action a) { try { a(); } catch { } dataAt = 0; }

        private void OnGUI()
        {
            if (!open) return;
            var nm = HudKit.Net;
            // A depth of 2 sets this window's draw order relative to other OnGUI windows.
            GUI.depth = 2;
            float u = HudKit.U;
            // The panel is 940 by 720 scaled by HudKit.U, but never closer than 15 px to a screen
            // edge; at u = 1 on a 1280x720 screen it is 940 by 690.
            float w = Mathf.Min(Screen.width - 30f, 940f * u);
            float h = Mathf.Min(Screen.height - 30f, 720f * u);
            var r = new Rect((Screen.width - w) * 0.5f, (Screen.height - h) * 0.5f, w, h);
            HudKit.Box(r, new Color(0.07f, 0.07f, 0.1f, 0.97f));
            HudKit.Frame(r, HudKit.Gold, 2f * u);
            HudKit.Text(new Rect(r.x, r.y + 6f * u, w, 32f * u), "Il Cammino del Risvegliato",
                24, HudKit.Gold, TextAnchor.MiddleCenter);
            if (GUI.Button(new Rect(r.xMax - 110f * u, r.y + 8f * u, 96f * u, 26f * u), "Chiudi (Y)"))
            {
                open = false; WorldTables.Lock(false); return;
            }

            // The tab bar spans the panel minus 30 scaled px, split evenly among all Tabs entries.
            float tw = (w - 30f * u) / Tabs.Length;
            for (int i = 0; i < Tabs.Length; i++)
            {
                string label = Tabs[i];
                // The letters caption shows a count of unread letters from the last refresh, for
                // example "Lettere (2)".
                if (i == 7)
                {
                    int unread = 0;
                    foreach (var l in letters) if (!l.Read) unread++;
                    if (unread > 0) label += " (" + unread + ")";
                }
                if (GUI.Toggle(new Rect(r.x + 15f * u + i * tw, r.y + 42f * u, tw - 4f * u, 28f * u),
                        tab == i, label, GUI.skin.button))
                {
                    // Only an actual switch resets the scroll position; entering the letters tab
                    // also marks them read.
                    if (tab != i) { tab = i; scroll = Vector2.zero; if (i == 7) MarkRead(); }
                }
            }
            // Returns before BeginArea, so every tab method may read me without a null check.
            if (me == null || nm == null)
            {
                HudKit.Text(new Rect(r.x, r.y + 100f * u, w, 30f * u), "Crea prima il personaggio.", 16, HudKit.Parchment, TextAnchor.MiddleCenter);
                return;
            }
            GUILayout.BeginArea(new Rect(r.x + 16f * u, r.y + 80f * u, w - 32f * u, h - 96f * u));
            scroll = GUILayout.BeginScrollView(scroll);
            // Styles are rebuilt every OnGUI call: wrap, dim and ok copy lab and change only word
            // wrapping or colour.
            var lab = HudKit.Label(14, HudKit.Parchment, TextAnchor.UpperLeft);
            var wrap = new GUIStyle(lab) { wordWrap = true };
            var tit = HudKit.Label(17, HudKit.Gold, TextAnchor.UpperLeft);
            var dim = new GUIStyle(wrap); dim.normal.textColor = new Color(0.6f, 0.58f, 0.55f);
            var ok = new GUIStyle(wrap); ok.normal.textColor = new Color(0.6f, 1f, 0.6f);
            // Any tab index outside 0 to 7 falls through to the combat log.
            switch (tab)
            {
                case 0: TabTalents(nm, u, lab, wrap, tit, dim, ok); break;
                case 1: TabProfs(nm, u, lab, wrap, tit, dim, ok); break;
                case 2: TabCities(nm, u, lab, wrap, tit, dim, ok); break;
                case 3: TabBoard(nm, u, lab, wrap, tit, dim, ok); break;
                case 4: TabPortals(nm, u, lab, wrap, tit, dim, ok); break;
                case 5: TabPet(nm, u, lab, wrap, tit, dim, ok); break;
                case 6: TabGesta(u, lab, wrap, tit, dim, ok); break;
                case 7: TabLetters(nm, u, lab, wrap, tit, dim); break;
                default: TabLog(nm, wrap, tit, dim); break;
            }
            GUILayout.EndScrollView();
            GUILayout.EndArea();
        }

        private void TabTalents(NetworkManager nm, float u, GUIStyle lab, GUIStyle wrap, GUIStyle tit, GUIStyle dim, GUIStyle ok)
        {
            // Minimum level for each of the four talent tiers, indexed by tier 0 to 3.
            uint[] need = { 10, 30, 60, 90 };
            GUILayout.Label("TALENTI - un talento per grado, per sempre (si ripensano al tempio o dal Maestro delle Gilde)", tit);
            for (int tier = 0; tier < 4; tier++)
            {
                bool unlocked = me.Level >= need[tier];
                string chosen = "";
                // Finds the talent the player owns in this tier; an empty string means none has
                // been chosen yet.
                foreach (var t in talents) if (t.Tier == tier && myTalents.Contains(t.Key)) chosen = t.Key;
                GUILayout.Label("Grado " + (tier + 1) + " - dal livello " + need[tier] + (unlocked ? "" : "  (bloccato)"),
                    unlocked ? lab : dim);
                GUILayout.BeginHorizontal();
                foreach (var t in talents) if (t.Tier == tier)
                    {
                        bool mine = t.Key == chosen;
                        // Buttons are clickable only when the tier is unlocked and still empty, so
                        // a tier with a choice locks all its options.
                        GUI.enabled = unlocked && chosen.Length == 0;
                        GUI.color = mine ? new Color(0.6f, 1f, 0.6f) : Color.white;
                        if (GUILayout.Button((mine ? "[scelto] " : "") + t.Name + "\n" + t.Text, GUILayout.Height(46f * u), GUILayout.Width(286f * u)))
                            Call(() => nm.Conn.Reducers.ChooseTalent(t.Key));
                        GUI.color = Color.white; GUI.enabled = true;
                    }
                GUILayout.EndHorizontal();
            }
            GUILayout.BeginHorizontal();
            // Reset is offered next to a shop of kind 8 or 13 found by WorldTables.NearShop, and
            // only when the player has at least one talent.
            bool priest = WorldTables.NearShop(nm, 8, 7f) != null || WorldTables.NearShop(nm, 13, 7f) != null;
            GUI.enabled = priest && myTalents.Count > 0;
            uint resets = extra != null ? extra.TalentResets : 0;
            // Cost doubles with each past reset, capped after six: 500 shifted left by the reset
            // count, then divided by 100, gives 5, 10, 20, up to 320 for six or more.
            if (GUILayout.Button(priest ? "Ripensa i talenti (" + ((500UL << (int)Mathf.Min(resets, 6)) / 100) + " monete d'oro)" : "Per ripensare i talenti: tempio o Maestro delle Gilde",
                    GUILayout.Height(28f * u)))
                Call(() => nm.Conn.Reducers.ResetTalents());
            GUI.enabled = true;
            GUILayout.EndHorizontal();

            GUILayout.Space(10);
            // Defense and class-art abilities are looked up by prefix plus class id; a class
            // without one simply hides that box.
            abil.TryGetValue("k" + me.ClassId, out var defA);
            abil.TryGetValue("o" + me.ClassId, out var artA);
            if (defA != null)
            {
                GUILayout.BeginVertical(GUI.skin.box);
                GUILayout.BeginHorizontal();
                GUILayout.Label("DIFESA (tasto 7): " + defA.Name + "   grado " + defRank + "/5", tit);
                GUILayout.FlexibleSpace();
                // Highest defense rank the level allows; for example level 27 reaches the level-20
                // step and allows rank 3.
                int maxRank = me.Level >= 50 ? 5 : me.Level >= 35 ? 4 : me.Level >= 20 ? 3 : me.Level >= 10 ? 2 : 1;
                // Raising needs the rank below both 5 and the level limit, and at least one free
                // point.
                GUI.enabled = defRank < 5 && defRank < maxRank && freePts > 0;
                if (GUILayout.Button(defRank >= 5 ? "Massimo" : (defRank >= maxRank ? "Serve piu' livello" : "Perfeziona (" + freePts + " punti)"),
                        GUILayout.Width(200f * u)))
                    Call(() => nm.Conn.Reducers.RaiseSkill("def"));
                GUI.enabled = true;
                GUILayout.EndHorizontal();
                GUILayout.Label(defA.Text + "  Ricarica " + WorldTables.Span(defA.Cd) + ". " + defA.Aw3, wrap);
                GUILayout.EndVertical();
            }
            if (artA != null)
            {
                GUILayout.BeginVertical(GUI.skin.box);
                GUILayout.Label("ARTE DELLA CLASSE (tasto 8, fuori dal combattimento): " + artA.Name, tit);
                GUILayout.Label(artA.Text + "  Ricarica " + WorldTables.Span(artA.Cd) + "." + (me.ClassId == 6 ? " Per un giocatore preciso sceglilo con Maiusc+Tab." : ""), wrap);
                GUILayout.EndVertical();
            }
            GUILayout.Label("Difese di tutti: schivata (Destrezza e talenti), parata con un'arma in mano, blocco con lo scudo. Il Guerriero ha l'Ultimo baluardo: un colpo mortale lo lascia in piedi una volta ogni 5 minuti.", wrap);
            GUILayout.Label("Equilibrio: ogni classe ha un ruolo (difesa, danni, cure); contro i giocatori le cure valgono il 70% e gli stordimenti ripetuti durano meno fino all'immunita'.", dim);
        }

        private void TabProfs(NetworkManager nm, float u, GUIStyle lab, GUIStyle wrap, GUIStyle tit, GUIStyle dim, GUIStyle ok)
        {
            var trainer = WorldTables.NearShop(nm, 13, 7f);
            int primaries = 0;
            // Counts primaries among professions 0 to 5; choosing a new one is disabled once two
            // are set.
            for (byte p = 0; p < 6; p++) if (Primary(p)) primaries++;
            GUILayout.Label("MESTIERI PRINCIPALI (" + primaries + "/2) - si scelgono da un Maestro delle Gilde: Kermas (quartiere ovest), Borgomarino, Pietralta", tit);
            GUILayout.Label("Senza sceglierlo, un mestiere si ferma a 10 (apprendista). Da principale cresce fino a 100, con una specializzazione a 25, 50 e 75.", dim);
            for (byte p = 0; p < 6; p++)
            {
                bool prim = Primary(p);
                uint skill = Skill(p);
                GUILayout.BeginVertical(GUI.skin.box);
                GUILayout.BeginHorizontal();
                // The cap shown is 100 for a primary profession and 10 otherwise.
                GUILayout.Label(Prof[p] + "  " + skill + "/" + (prim ? 100 : 10) + (prim ? "  [principale]" : ""), prim ? ok : lab, GUILayout.Width(330f * u));
                GUILayout.Label(ProfHow[p], dim, GUILayout.Width(400f * u));
                GUILayout.FlexibleSpace();
                // Loop values are copied into locals so each button's lambda captures this
                // iteration's value.
                byte pp = p;
                if (!prim)
                {
                    GUI.enabled = trainer != null && primaries < 2;
                    if (GUILayout.Button("Scegli", GUILayout.Width(90f * u)))
                        Call(() => nm.Conn.Reducers.ChooseProfession(pp));
                }
                else
                {
                    GUI.enabled = trainer != null;
                    if (GUILayout.Button("Dimentica (20 co)", GUILayout.Width(140f * u)))
                        Call(() => nm.Conn.Reducers.ForgetProfession(pp));
                }
                GUI.enabled = true;
                GUILayout.EndHorizontal();
                if (prim)
                {
                    // Safe indexing: prim being true means profs holds this key.
                    var pr = profs[p];
                    byte[] specs = { pr.Spec1, pr.Spec2, pr.Spec3 };
                    for (byte lv = 0; lv < 3; lv++)
                    {
                        GUILayout.BeginHorizontal();
                        GUILayout.Label("A " + (25 * (lv + 1)) + ":", lab, GUILayout.Width(50f * u));
                        for (byte o = 1; o <= 2; o++)
                        {
                            bool mine = specs[lv] == o;
                            // A spec slot of 0 is unchosen; options open once skill reaches 25, 50
                            // or 75 for slots 0, 1 or 2, and stay locked after a choice.
                            GUI.enabled = specs[lv] == 0 && skill >= 25 * (lv + 1);
                            GUI.color = mine ? new Color(0.6f, 1f, 0.6f) : Color.white;
                            byte l = lv, cc = o;
                            // For level slot 1 and option 2 the label index is 1*2+2-1 = 3.
                            if (GUILayout.Button((mine ? "[scelta] " : "") + Spec[p][lv * 2 + o - 1], GUILayout.Width(330f * u)))
                                Call(() => nm.Conn.Reducers.ChooseSpec(pp, l, cc));
                            GUI.color = Color.white;
                        }
                        GUI.enabled = true;
                        GUILayout.EndHorizontal();
                    }
                }
                GUILayout.EndVertical();
            }

            GUILayout.Space(8);
            GUILayout.Label("MESTIERI SECONDARI (per tutti)", tit);
            GUILayout.Label("Cucina " + Skill(10) + "/100 - dall'oste (P). I pesci si cucinano: arrosto, zuppa del pescatore, banchetto del mare, piatto di luna.", wrap);
            GUILayout.Label("Pesca " + Skill(11) + "/100 - Z con la canna da pesca: fiume Tornin, porto di Borgomarino, paludi, costa dell'Oceano. Di notte esce il Pesce di luna; nei temporali, a volte, il Leviatano d'Argento.", wrap);
            GUILayout.Label("Primo soccorso " + Skill(12) + "/100 - bende da usare dallo zaino:", wrap);
            GUILayout.BeginHorizontal();
            if (GUILayout.Button("2 Bende (2 stoffe o 2 lane)", GUILayout.Width(260f * u))) Call(() => nm.Conn.Reducers.CraftAid(0));
            GUI.enabled = Skill(12) >= 25;
            if (GUILayout.Button("2 Bende spesse (25: 2 lane, 1 pelle)", GUILayout.Width(300f * u))) Call(() => nm.Conn.Reducers.CraftAid(1));
            GUI.enabled = Skill(12) >= 60;
            if (GUILayout.Button("2 Bende runiche (60: 2 lane, 1 essenza)", GUILayout.Width(300f * u))) Call(() => nm.Conn.Reducers.CraftAid(2));
            GUI.enabled = true;
            GUILayout.EndHorizontal();
            // The chest section appears only while the inventory count of sealed chests is above
            // zero.
            uint sealedChests = WorldTables.Count(nm, "forziere_sigillato");
            if (sealedChests > 0)
            {
                GUILayout.Space(6);
                GUILayout.Label("Hai " + sealedChests + " forzieri sigillati: la Lama del Falco li scassina col tasto 8, altrimenti li apre un fabbro per 5 monete d'oro.", wrap);
                GUI.enabled = WorldTables.NearShop(nm, 2, 7f) != null;
                if (GUILayout.Button("Fai aprire un forziere dal fabbro (5 co)", GUILayout.Width(320f * u))) Call(() => nm.Conn.Reducers.OpenChestAtSmith());
                GUI.enabled = true;
            }
        }

        private void TabCities(NetworkManager nm, float u, GUIStyle lab, GUIStyle wrap, GUIStyle tit, GUIStyle dim, GUIStyle ok)
        {
            int origin = me.OriginId;
            // The origin name comes from WorldTables.Origins when the id is in range, otherwise
            // from the character's own Origin text.
            GUILayout.Label("ORIGINE: " + (origin < WorldTables.Origins.Length ? WorldTables.Origins[origin] : me.Origin), tit);
            GUILayout.Label(origin < WorldTables.OriginPerk.Length ? WorldTables.OriginPerk[origin] : "", wrap);
            GUILayout.Space(8);
            GUILayout.Label("REPUTAZIONE NELLE CITTA'", tit);
            GUILayout.Label("Si guadagna con le imprese e gli incarichi della citta', cacciando i mostri dei suoi dintorni, raccontando storie in locanda. Si perde con la Prigione della Rocca.", dim);
            for (int c = 0; c < 4; c++)
            {
                int pt = WorldTables.RepPoints(nm, origin, c);
                int t = WorldTables.Tier(pt);
                // Next tier threshold, or 0 at the top tier, in which case the "/ next" part is
                // left out.
                int next = t + 1 < WorldTables.TierMin.Length ? WorldTables.TierMin[t + 1] : 0;
                GUILayout.BeginHorizontal();
                GUILayout.Label(WorldTables.Cities[c], tit, GUILayout.Width(150f * u));
                GUILayout.Label(WorldTables.Tiers[t] + "  (" + pt + (next > 0 ? " / " + next : "") + ")" +
                    (WorldTables.TierPerk[t].Length > 0 ? " - " + WorldTables.TierPerk[t] : ""), t >= 3 ? ok : lab);
                GUILayout.EndHorizontal();
            }
            var intend = WorldTables.NearShop(nm, 11, 7f);
            GUILayout.Space(8);
            if (intend == null)
            {
                GUILayout.Label("Gli Intendenti delle citta' vendono armi e mantelli a chi e' Onorato o Venerato, e accettano donazioni (fino a Onorato).", wrap);
            }
            else
            {
                // City of the nearby intendant within 120 units, or -1; with -1 no item row
                // matches and only the donation row is usable.
                int city = WorldTables.NearestCity(intend.X, intend.Z, 120f);
                GUILayout.Label("L'INTENDENTE " + intend.Name + (city >= 0 ? " - " + WorldTables.Cities[city] : ""), tit);
                for (int i = 0; i < RepItems.Length; i++)
                {
                    if (i / 2 != city) continue;   // ogni borgo vende gli oggetti di reputazione della propria citta'
                    // Even entries of the city's pair need tier 3 and odd ones tier 4; city 1 uses
                    // entries 2 and 3.
                    int needTier = i % 2 == 0 ? 3 : 4;
                    ulong price = (ulong)(i % 2 == 0 ? 5000 : 20000);
                    string key = RepItems[i];
                    GUILayout.BeginHorizontal();
                    GUILayout.Label(N(key) + " - " + WorldTables.Gold(price) + " - serve " + WorldTables.Tiers[needTier], lab, GUILayout.Width(600f * u));
                    GUI.enabled = city >= 0 && WorldTables.Tier(WorldTables.RepPoints(nm, origin, city)) >= needTier && wallet >= price;
                    if (GUILayout.Button("Compra", GUILayout.Width(100f * u)))
                        Call(() => nm.Conn.Reducers.BuyRepItem(key));
                    GUI.enabled = true;
                    GUILayout.EndHorizontal();
                }
                GUILayout.BeginHorizontal();
                GUILayout.Label("Dona monete d'oro (2 co = 1 punto):", lab, GUILayout.Width(300f * u));
                donate = GUILayout.TextField(donate, 6, GUILayout.Width(80f * u));
                // Text that does not parse as a number leaves d at 0, so a donation of 0 is sent.
                ulong.TryParse(donate, out var d);
                if (GUILayout.Button("Dona", GUILayout.Width(100f * u)))
                    Call(() => nm.Conn.Reducers.DonateCity(d * 100));
                GUILayout.EndHorizontal();
            }
            GUILayout.Space(8);
            GUILayout.Label("ASSICURAZIONE DEL BANCHIERE", tit);
            ulong now = WorldTables.Now(nm);
            // Insurance counts as active only while InsuredUntil is later than WorldTables.Now.
            bool insured = extra != null && extra.InsuredUntil > now;
            GUILayout.Label(insured ? "Sei assicurato ancora per " + WorldTables.Span(extra.InsuredUntil - now) + ": se cadi tieni gli oggetti rari e il 60% delle monete."
                                : "Costa il 2% del valore di quello che porti (minimo 5 co) a settimana: se cadi tieni gli oggetti rari e il 60% delle monete.", insured ? ok : wrap);
            GUI.enabled = WorldTables.NearShop(nm, 10, 7f) != null;
            if (GUILayout.Button(GUI.enabled ? "Assicurati per una settimana" : "Serve un banchiere vicino", GUILayout.Width(300f * u)))
                Call(() => nm.Conn.Reducers.BuyInsurance());
            GUI.enabled = true;
            GUILayout.Space(8);
            GUILayout.Label("CASE: ogni citta' ha un quartiere con case in affitto (Kermas a ovest fuori dalle mura, Borgomarino a est, Pietralta a ovest, Vallechiara a sud). Vai davanti alla porta e premi Z.", wrap);
        }

        private void TabBoard(NetworkManager nm, float u, GUIStyle lab, GUIStyle wrap, GUIStyle tit, GUIStyle dim, GUIStyle ok)
        {
            GUILayout.Label("LA BACHECA - tre incarichi al giorno per citta', cambiano a mezzanotte. Danno esperienza, monete e +60 reputazione.", tit);
            int lastCity = -1;
            foreach (var q in dailies)
            {
                // City index comes from the daily's number: Num 9023 gives (23)/10 = 2; values
                // outside 0 to 3 show an empty header.
                int city = (int)((q.Num - 9000) / 10);
                if (city != lastCity)
                {
                    lastCity = city;
                    GUILayout.Space(4);
                    GUILayout.Label(city >= 0 && city < 4 ? WorldTables.Cities[city].ToUpper() : "", tit);
                }
                qstate.TryGetValue(q.Key, out var st);
                // Completed wins over active: a finished quest shows only "compiuto" with no
                // buttons.
                bool active = st != null && st.Active, done = st != null && st.Completed > 0;
                GUILayout.BeginVertical(GUI.skin.box);
                GUILayout.BeginHorizontal();
                GUILayout.Label(q.Title + "  (livello " + q.Level + ")", done ? dim : lab);
                GUILayout.FlexibleSpace();
                string key = q.Key;
                if (done) GUILayout.Label("compiuto", ok, GUILayout.Width(100f * u));
                else if (!active)
                {
                    if (GUILayout.Button("Accetta", GUILayout.Width(110f * u))) Call(() => nm.Conn.Reducers.QuestAccept(key));
                }
                else
                {
                    // Quests of Kind 1 show progress as the inventory count of Target; other kinds
                    // use the stored Progress.
                    GUILayout.Label(q.Kind == 1 ? WorldTables.Count(nm, q.Target) + "/" + q.Count : st.Progress + "/" + q.Count, lab, GUILayout.Width(70f * u));
                    if (GUILayout.Button("Consegna", GUILayout.Width(110f * u))) Call(() => nm.Conn.Reducers.QuestTurnIn(key));
                }
                GUILayout.EndHorizontal();
                GUILayout.Label(q.Text, wrap);
                GUILayout.EndVertical();
            }
            // With no tier-8 definitions cached the board shows a wait message instead.
            if (dailies.Count == 0) GUILayout.Label("La bacheca si sta riempiendo: torna tra un minuto.", dim);
        }

        private void TabPortals(NetworkManager nm, float u, GUIStyle lab, GUIStyle wrap, GUIStyle tit, GUIStyle dim, GUIStyle ok)
        {
            ulong now = WorldTables.Now(nm);
            var p = HudKit.Player;
            GUILayout.Label("PORTALI DELLA SOGLIA - si aprono a rotazione nelle terre selvagge, restano aperti un'ora", tit);
            GUILayout.Label("Ranghi E e D: difficolta' media. C e B: alta. A e S: leggendaria (nel rango S attende il Drago della Soglia). Dentro: ondate di mostri e il Signore del Portale; chi c'e' alla fine si divide il tesoro. Z davanti al portale per entrare, Z dentro per uscire.", wrap);
            foreach (var z in portals)
            {
                // State 0 is a forming portal; the countdown appears only while Opens is still in
                // the future.
                if (z.State == 0)
                    GUILayout.Label("- Un portale si sta formando" + (z.Opens > now ? " (tra " + WorldTables.Span(z.Opens - now) + ")" : "") + ".", dim);
                else
                {
                    // Distance is horizontal only, from X and Z of the portal and the player; it
                    // is omitted when HudKit.Player is null.
                    string dist = p != null ? ((int)new Vector2(z.X - p.position.x, z.Z - p.position.z).magnitude) + " m a " +
                        WorldTables.Dir(z.X - p.position.x, z.Z - p.position.z) : "";
                    string state = z.State == 1 ? "aperto, chiude tra " + (z.Closes > now ? WorldTables.Span(z.Closes - now) : "poco")
                        : z.State == 2 ? "in corso: ondata " + Mathf.Min((int)z.Wave, (int)z.Waves) + " di " + z.Waves
                        : "conquistato da " + z.ClearedBy;
                    var col = new GUIStyle(lab);
                    // Rank is clamped to 5 before indexing RankColor, RankMin and Diff, so a
                    // higher rank reuses the last entry.
                    col.normal.textColor = WorldTables.RankColor[Mathf.Min(5, (int)z.Rank)];
                    GUILayout.Label(z.Name + " - livello " + z.Level + " (dal " + WorldTables.RankMin[Mathf.Min(5, (int)z.Rank)] + "), difficolta' " + WorldTables.Diff[Mathf.Min(5, (int)z.Rank)] + " - " + state + " - " + dist, col);
                }
            }
            GUILayout.Space(10);
            GUILayout.Label("I COLOSSI DEL MONDO - ogni 4 ore uno si risveglia, annunciato 10 minuti prima. Servono compagni.", tit);
            if (boss != null)
            {
                string dist = p != null ? " (" + ((int)new Vector2(boss.X - p.position.x, boss.Z - p.position.z).magnitude) + " m a " +
                    WorldTables.Dir(boss.X - p.position.x, boss.Z - p.position.z) + ")" : "";
                if (boss.Alive)
                    GUILayout.Label(boss.Name + " e' sveglio presso " + boss.Place + dist + "! Scappa dal cerchio rosso: quando colpisce, colpisce forte.", ok);
                else
                    GUILayout.Label("Prossimo: " + boss.Name + " presso " + boss.Place + dist + (boss.NextAt > now ? " tra " + WorldTables.Span(boss.NextAt - now) : "") + ".", wrap);
                GUILayout.Label("Chi e' vicino quando cade: 50 monete d'oro, frammenti di runa, essenze, spesso un oggetto epico, a volte un leggendario, e il titolo Sterminatore di Colossi.", dim);
            }
        }

        private void TabPet(NetworkManager nm, float u, GUIStyle lab, GUIStyle wrap, GUIStyle tit, GUIStyle dim, GUIStyle ok)
        {
            GUILayout.Label("IL TUO COMPAGNO", tit);
            if (pet != null)
            {
                // Pet kind is clamped to 7 before indexing Pets and PetText.
                int k = Mathf.Min(7, pet.Kind);
                // Experience is shown until level 10; the amount needed is level squared times 20,
                // so level 3 needs 180.
                GUILayout.Label(pet.Name + " - " + WorldTables.Pets[k] + ", livello " + pet.Level + "/10" + (pet.Level < 10 ? "  (esperienza " + pet.Xp + "/" + (pet.Level * pet.Level * 20) + ")" : ""), lab);
                GUILayout.Label(WorldTables.PetText[k] + " Cresce con te quando combatti.", wrap);
                GUILayout.BeginHorizontal();
                bool outNow = pet.Out;
                if (GUILayout.Button(outNow ? "Mandalo a riposare" : "Chiamalo con te", GUILayout.Width(220f * u))) Call(() => nm.Conn.Reducers.PetOut(!outNow));
                petName = GUILayout.TextField(petName, 20, GUILayout.Width(220f * u));
                string nn = petName;
                if (GUILayout.Button("Dagli questo nome", GUILayout.Width(200f * u))) Call(() => nm.Conn.Reducers.RenamePet(nn));
                GUILayout.EndHorizontal();
            }
            else GUILayout.Label("Non hai ancora un compagno: l'Allevatrice di Vallechiara e l'Allevatore del quartiere ovest di Kermas te ne affidano uno.", wrap);
            // The wolf-cub adoption button appears only while the inventory holds one.
            if (WorldTables.Count(nm, "cucciolo_lupo") > 0)
            {
                GUILayout.Space(6);
                if (GUILayout.Button("Adotta il cucciolo di lupo (prende il posto del compagno attuale)", GUILayout.Height(30f * u)))
                    Call(() => nm.Conn.Reducers.AdoptWolfCub());
            }
            GUILayout.Space(8);
            var breeder = WorldTables.NearShop(nm, 12, 7f);
            GUILayout.Label(breeder != null ? "DA " + breeder.Name.ToUpper() + " (prende il posto del compagno attuale)" : "COMPAGNI DISPONIBILI (vai da un'Allevatrice)", tit);
            for (byte i = 0; i < WorldTables.Pets.Length; i++)
            {
                if (i == 5) continue; // il lupacchiotto non si compra
                // Index 5 is skipped above, so that pet never gets a buy button.
                ulong price = WorldTables.PetPrice[i];
                // Class 3 pays half for pet 2; the same halved price is used for the label and the
                // wallet check.
                if (i == 2 && me.ClassId == 3) price /= 2;
                GUILayout.BeginHorizontal();
                GUILayout.Label(WorldTables.Pets[i] + " - " + WorldTables.Gold(price) + " - " + WorldTables.PetText[i], lab, GUILayout.Width(700f * u));
                GUI.enabled = breeder != null && wallet >= price;
                byte kk = i;
                if (GUILayout.Button("Adotta", GUILayout.Width(100f * u))) Call(() => nm.Conn.Reducers.AdoptPet(kk));
                GUI.enabled = true;
                GUILayout.EndHorizontal();
            }
            GUILayout.Label("Il Lupacchiotto non si compra: a volte lo lascia un capobranco dei lupi.", dim);
        }

        private void TabGesta(float u, GUIStyle lab, GUIStyle wrap, GUIStyle tit, GUIStyle dim, GUIStyle ok)
        {
            // Counts come from the done set against all GKey entries; points come from extra and
            // show 0 when it is missing.
            GUILayout.Label("IL LIBRO DELLE GESTA - " + gesta.Count + "/" + GKey.Length + " gesta, " + (extra != null ? extra.GestaPoints : 0) + " punti", tit);
            for (int i = 0; i < GKey.Length; i++)
            {
                // A deed counts as done when its key is in the GestaDone rows for this player.
                bool done = gesta.Contains(GKey[i]);
                GUILayout.Label((done ? "[fatto] " : "[ ] ") + GName[i] + " (" + GPts[i] + ") - " + GText[i], done ? ok : dim);
            }
        }

        private void TabLetters(NetworkManager nm, float u, GUIStyle lab, GUIStyle wrap, GUIStyle tit, GUIStyle dim)
        {
            GUILayout.BeginHorizontal();
            GUILayout.Label("LETTERE - cio' che ti e' successo mentre eri lontano", tit);
            GUILayout.FlexibleSpace();
            if (GUILayout.Button("Butta quelle lette", GUILayout.Width(200f * u))) Call(() => nm.Conn.Reducers.ClearLetters());
            GUILayout.EndHorizontal();
            if (letters.Count == 0) GUILayout.Label("Nessuna lettera.", dim);
            foreach (var l in letters)
            {
                GUILayout.BeginVertical(GUI.skin.box);
                GUILayout.BeginHorizontal();
                // Unread letters get the title style and a "[nuova]" tag.
                GUILayout.Label((l.Read ? "" : "[nuova] ") + "Da: " + l.From, l.Read ? lab : tit);
                GUILayout.FlexibleSpace();
                ulong id = l.Id;
                if (GUILayout.Button("Butta", GUILayout.Width(80f * u))) Call(() => nm.Conn.Reducers.DeleteLetter(id));
                GUILayout.EndHorizontal();
                GUILayout.Label(l.Text, wrap);
                GUILayout.EndVertical();
            }
        }

        private void TabLog(NetworkManager nm, GUIStyle wrap, GUIStyle tit, GUIStyle dim)
        {
            GUILayout.Label("DIARIO DI BATTAGLIA - gli ultimi 15 minuti", tit);
            ulong now = WorldTables.Now(nm);
            if (log.Count == 0) GUILayout.Label("Nulla di notevole.", dim);
            int n = 0;
            foreach (var c in log)
            {
                // Age is shown only when the entry's Tick is earlier than now; otherwise only the
                // text appears.
                GUILayout.Label((now > c.Tick ? WorldTables.Span(now - c.Tick) + " fa: " : "") + c.Text, wrap);
                // At most 60 entries are drawn, starting from the highest Id.
                if (++n >= 60) break;
            }
        }
    }
}
