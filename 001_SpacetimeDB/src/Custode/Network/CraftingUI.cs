/*
 * Shows the local player's progression, crafting and lore as a tabbed IMGUI book, and runs a
 * three-strike forging minigame, reading rows from the SpacetimeDB client cache and sending
 * reducer calls. Update polls each frame. Every half second it mirrors MiningNode rows into cube
 * objects and asks once for look extras. It then finds the nearest ore vein and sends input to the
 * forge, the book toggle or mining. OnGUI draws overlays and then either the forge panel or the
 * open book. The shared field forgeRecipe, with -1 meaning idle, switches both Update and OnGUI
 * into forge mode; StartForge sets it and Strike or cancelling clear it.
 */
using System.Collections.Generic;
using SpacetimeDB;
using SpacetimeDB.Types;
using UnityEngine;
using Custode.Controls;
using Custode.Player;
using Custode.UI;
using Custode.Combat;

namespace Custode.Network
{
    public class CraftingUI : MonoBehaviour
    {
        private bool open;
        private int tab;
        private Vector2 scroll;
        /// <summary>
        /// Found lazily from the first PlayerMovement; while null, every proximity check reports
        /// nothing nearby.
        /// </summary>
        private Transform player;
        /// <summary>
        /// Next Time.time at which rows are resynced; starting at 0 makes the first connected
        /// Update sync at once.
        /// </summary>
        private float syncAt;
        /// <summary>
        /// Meaningful only while hasNearNode is true; FindNode clears that flag each frame before
        /// searching.
        /// </summary>
        private ulong nearNode;
        private bool hasNearNode;
        /// <summary>
        /// Stays true after the first request, so SetLookExtras is sent at most once per component
        /// lifetime even while the look row is still on its way.
        /// </summary>
        private bool lookRequested;
        /// <summary>
        /// Both maps are keyed by MiningNode Id and only ever added to or overwritten, never
        /// pruned.
        /// </summary>
        private readonly Dictionary<ulong, GameObject> rocks = new Dictionary<ulong, GameObject>();
        private readonly Dictionary<ulong, MiningNode> nodes = new Dictionary<ulong, MiningNode>();
        /// <summary>
        /// Index into the Rec* arrays of the recipe being forged, or -1 when no forge session is
        /// running.
        /// </summary>
        private int forgeRecipe = -1;
        private int strikes;
        private float strikeSum;
        /// <summary>
        /// Time driving the marker; Strike reseeds it with Random.value so each strike starts from
        /// a new phase.
        /// </summary>
        private float forgeT;
        private GUIStyle title;
        private GUIStyle text;
        private GUIStyle small;

        private static readonly string[] Tabs = { "Maestrie", "Sentieri", "Mestieri", "Grimorio", "Destino" };
        private static readonly string[] FamilyNames = { "Lame corte", "Lame lunghe", "Asce", "Armi da impatto", "Armi in asta", "Lotta" };
        private static readonly string[] MasteryRanks = { "Inesperto", "Apprendista", "Esperto", "Specialista", "Maestro", "Gran Maestro" };
        /// <summary>
        /// Points needed for each rank, indexed by rank; the value at rank+1 is shown as the next
        /// goal.
        /// </summary>
        private static readonly uint[] MasteryNeed = { 0, 50, 150, 400, 1000, 2500 };
        private static readonly string[] CraftNames = { "Minatore", "Fabbro" };
        private static readonly string[] CraftRanks = { "Novizio", "Apprendista", "Garzone", "Artigiano", "Maestro", "Gran Maestro" };
        private static readonly uint[] CraftNeed = { 0, 20, 60, 150, 400, 1000 };
        /// <summary>
        /// RecOut, RecIn, RecQty and RecRank are parallel and indexed by recipe; the index is sent
        /// to ForgeItem as a byte, so order and lengths must stay aligned. For example, recipe 2
        /// takes 2 of RecIn[2] and needs rank 0.
        /// </summary>
        private static readonly string[] RecOut = { "lingotto_ferro", "pugnale", "spada_corta", "mazza", "scudo", "martello", "ascia", "spada_lunga", "maglia", "spadone" };
        private static readonly string[] RecIn = { "ferro_grezzo", "lingotto_ferro", "lingotto_ferro", "lingotto_ferro", "lingotto_ferro", "lingotto_ferro", "lingotto_ferro", "lingotto_ferro", "lingotto_ferro", "lingotto_ferro" };
        private static readonly uint[] RecQty = { 2, 1, 2, 2, 2, 2, 3, 3, 6, 5 };
        private static readonly int[] RecRank = { 0, 0, 0, 0, 1, 1, 1, 2, 3, 3 };
        private static readonly string[] FusionNames = { "Vapore", "Fiamma dell'Alba", "Rogo Arcano", "Brina Lucente", "Gelo del Vuoto", "Sigillo di Luce" };
        private static readonly string[] FusionHints = { "Fuoco + Gelo", "Fuoco + Luce", "Fuoco + Arcano", "Gelo + Luce", "Gelo + Arcano", "Luce + Arcano" };
        /// <summary>
        /// Maps ClassId to a row of Paths; for example ClassId 5 gives group 1. A ClassId past the
        /// end falls back to group 0.
        /// </summary>
        private static readonly int[] GroupOf = { 0, 0, 0, 0, 1, 1, 2, 2, 3, 3 };
        /// <summary>
        /// Slot i unlocks at PathLevels[i], and i is the slot byte passed to ChoosePath.
        /// </summary>
        private static readonly int[] PathLevels = { 25, 50, 75 };
        private static readonly string[][] Paths =
        {
            new[] { "Sentiero della Lama", "Sentiero dello Scudo", "Sentiero della Furia" },
            new[] { "Sentiero degli Elementi", "Sentiero del Velo", "Sentiero del Tempo" },
            new[] { "Sentiero della Luce", "Sentiero della Natura", "Sentiero della Soglia" },
            new[] { "Sentiero dell'Ombra", "Sentiero del Viandante", "Sentiero della Voce" },
        };

        /// <summary>
        /// Returns null unless a connection exists, is connected and is subscribed, so callers
        /// treat null as "cache not ready" and skip the frame.
        /// </summary>
        private static NetworkManager Net()
        {
            NetworkManager nm = NetworkManager.Instance;
            if (nm == null || nm.Conn == null || !nm.IsConnected || !nm.IsSubscribed) return null;
            return nm;
        }

        /// <summary>
        /// Keeps the last index i from 1 whose threshold pts meets, or 0. With ascending thresholds
        /// that is the highest rank reached: 420 against MasteryNeed passes 400 at index 3 but not
        /// 1000, so it returns 3.
        /// </summary>
        private static byte RankFor(uint pts, uint[] need)
        {
            byte rank = 0;
            for (int i = 1; i < need.Length; i++) if (pts >= need[i]) rank = (byte)i;
            return rank;
        }

        /// <summary>
        /// Linear scan for the first row owned by LocalIdentity; null until the server has created
        /// the character.
        /// </summary>
        private PlayerCharacter Me(NetworkManager nm)
        {
            foreach (var c in nm.Conn.Db.PlayerCharacter.Iter())
                if (c.Player.Equals(nm.LocalIdentity)) return c;
            return null;
        }

        private PlayerDeeds MyDeeds(NetworkManager nm)
        {
            foreach (var d in nm.Conn.Db.PlayerDeeds.Iter())
                if (d.Player.Equals(nm.LocalIdentity)) return d;
            return null;
        }

        private PlayerLook MyLook(NetworkManager nm)
        {
            foreach (var l in nm.Conn.Db.PlayerLook.Iter())
                if (l.Player.Equals(nm.LocalIdentity)) return l;
            return null;
        }

        /// <summary>
        /// Linear scan by key; DrawCrafts calls this twice per recipe on every OnGUI pass.
        /// </summary>
        private ItemDef Def(NetworkManager nm, string key)
        {
            foreach (var d in nm.Conn.Db.ItemDef.Iter())
                if (d.Key == key) return d;
            return null;
        }

        /// <summary>
        /// Sums Qty over every stack of this key owned by the local player; stacks of 1 and 2 give
        /// 3. A missing key gives 0.
        /// </summary>
        private uint Have(NetworkManager nm, string key)
        {
            uint total = 0;
            foreach (var it in nm.Conn.Db.InventoryItem.Iter())
                if (it.Owner.Equals(nm.LocalIdentity) && it.Key == key) total += it.Qty;
            return total;
        }

        /// <summary>
        /// Compares distance on the X/Z plane only, ignoring height, against a 5.5-unit reach to
        /// the NPC whose Id is "fabbro".
        /// </summary>
        private bool NearSmith(NetworkManager nm)
        {
            if (player == null) return false;
            foreach (var n in nm.Conn.Db.NpcProfile.Iter())
                if (n.Id == "fabbro" && Vector2.Distance(new Vector2(n.X, n.Z), new Vector2(player.position.x, player.position.z)) <= 5.5f)
                    return true;
            return false;
        }

        private void Update()
        {
            NetworkManager nm = Net();
            if (nm == null) return;
            if (player == null)
            {
                PlayerMovement pm = FindFirstObjectByType<PlayerMovement>();
                if (pm != null) player = pm.transform;
            }
            // Throttles table scans to twice a second; the 0.5 s interval also bounds how stale
            // FindNode's cached nodes can be.
            if (Time.time >= syncAt)
            {
                syncAt = Time.time + 0.5f;
                SyncRocks(nm);
                // A look request is only sent once a character exists and the player still has no
                // look row.
                if (!lookRequested && Me(nm) != null && MyLook(nm) == null)
                {
                    lookRequested = true;
                    nm.Conn.Reducers.SetLookExtras(0, 2, 0, 0, 0, 0);
                }
            }
            // While character creation is up, the book closes and any forge session is dropped
            // without a reducer call, and no input is handled.
            if (CharacterCreation.IsOpen) { open = false; forgeRecipe = -1; return; }
            FindNode();

            // Forge mode swallows input: the return keeps Craft and Interact from also firing
            // while hammering.
            if (forgeRecipe >= 0)
            {
                forgeT += Time.deltaTime;
                if (GameInput.Down(GameAct.Send) || GameInput.Down(GameAct.Attack)) Strike(nm);
                // Cancelling only resets local state; no reducer is called, so nothing is sent for
                // an abandoned forge.
                if (GameInput.Down(GameAct.Back)) forgeRecipe = -1;
                return;
            }

            if (GameInput.Down(GameAct.Craft)) open = !open;
            if (open && GameInput.Down(GameAct.Back)) open = false;
            // Sends MineNode on every Interact press while a vein is in range; nothing here limits
            // repeat presses.
            if (hasNearNode && GameInput.Down(GameAct.Interact)) nm.Conn.Reducers.MineNode(nearNode);
        }

        /// <summary>
        /// Creates one cube per node the first time it is seen, or again after the cube was
        /// destroyed, since Unity's overloaded null check catches destroyed objects. Each pass
        /// refreshes visibility from Amount.
        /// </summary>
        private void SyncRocks(NetworkManager nm)
        {
            foreach (var n in nm.Conn.Db.MiningNode.Iter())
            {
                nodes[n.Id] = n;
                if (!rocks.TryGetValue(n.Id, out GameObject rock) || rock == null)
                {
                    rock = GameObject.CreatePrimitive(PrimitiveType.Cube);
                    // Removes the primitive's default collider, leaving the cube purely visual.
                    Destroy(rock.GetComponent<Collider>());
                    rock.name = "Vena_" + n.Id;
                    rock.transform.position = new Vector3(n.X, 0.45f, n.Z);
                    rock.transform.localScale = new Vector3(1.8f, 1.1f, 1.5f);
                    // The colour is chosen from the ore key: "rame_grezzo" gets the first colour
                    // and any other ore the second.
                    VisualUtil.SetColor(rock.GetComponent<Renderer>(),
                        n.Ore == "rame_grezzo" ? new Color(0.75f, 0.45f, 0.25f)
                        : new Color(0.42f, 0.33f, 0.30f));
                    rocks[n.Id] = rock;
                }
                // Depleted veins are hidden rather than destroyed, so they reappear when Amount
                // rises again.
                rock.SetActive(n.Amount > 0);
            }
        }

        /// <summary>
        /// Uses the cached nodes rather than the live table. Starting best at 3.0 admits only veins
        /// strictly closer than 3 units, and the nearest one wins. Empty veins are skipped.
        /// </summary>
        private void FindNode()
        {
            hasNearNode = false;
            if (player == null) return;
            float best = 3.0f;
            foreach (var n in nodes.Values)
            {
                if (n.Amount == 0) continue;
                float d = Vector2.Distance(new Vector2(n.X, n.Z), new Vector2(player.position.x, player.position.z));
                if (d < best) { best = d; nearNode = n.Id; hasNearNode = true; }
            }
        }

        /// <summary>
        /// Resets the strike tally and closes the book, so OnGUI switches to the forge panel on its
        /// next pass.
        /// </summary>
        private void StartForge(int recipe)
        {
            forgeRecipe = recipe;
            strikes = 0;
            strikeSum = 0f;
            forgeT = 0f;
            open = false;
        }

        /// <summary>
        /// Ping-pongs between 0 and 1, getting faster with each strike: rates 1.1, 1.45 and 1.8.
        /// For example, forgeT 1.0 at strike 0 gives 1.1, which folds back to 0.9.
        /// </summary>
        private float MarkerPos()
        {
            return Mathf.PingPong(forgeT * (1.1f + strikes * 0.35f), 1f);
        }

        private void Strike(NetworkManager nm)
        {
            if (forgeRecipe < 0) return;
            // Scores closeness to the centre: 0.5 scores 1, 0.6 scores 0.8, and either edge scores
            // 0.
            strikeSum += 1f - Mathf.Abs(MarkerPos() - 0.5f) * 2f;
            strikes++;
            forgeT = Random.value;
            // After three strikes the average becomes a percentage: 1 + 0.8 + 0.6 = 2.4, then 2.4
            // / 3 * 100 = 80. Clamping keeps it in 0..100 before the byte cast.
            if (strikes >= 3)
            {
                int result = Mathf.Clamp(Mathf.RoundToInt(strikeSum / 3f * 100f), 0, 100);
                nm.Conn.Reducers.ForgeItem("fabbro", (byte)forgeRecipe, (byte)result);
                // The session ends locally as soon as the request is sent, whatever the server
                // does with it.
                forgeRecipe = -1;
            }
        }

        private void Styles()
        {
            // Built once on the first OnGUI call, because GUI.skin can only be read inside OnGUI.
            // They are copied from the custom skin's label set just before.
            if (title != null) return;
            title = new GUIStyle(GUI.skin.label) { fontSize = 20, fontStyle = FontStyle.Bold, wordWrap = true };
            title.normal.textColor = new Color(0.95f, 0.85f, 0.6f);
            text = new GUIStyle(GUI.skin.label) { fontSize = 15, wordWrap = true };
            text.normal.textColor = new Color(0.92f, 0.92f, 0.95f);
            small = new GUIStyle(GUI.skin.label) { fontSize = 13, wordWrap = true };
            small.normal.textColor = new Color(0.78f, 0.84f, 0.95f);
        }

        private void OnGUI()
        {
            NetworkManager nm = Net();
            if (nm == null || CharacterCreation.IsOpen) return;
            GUI.skin = CustodeSkin.Skin;
            Styles();
            float w = Screen.width, h = Screen.height;

            PlayerDeeds deeds = MyDeeds(nm);
            // The active epiphany is drawn even when the book is closed.
            if (deeds != null && deeds.Epiphany.Length > 0)
                GUI.Label(new Rect(12, h * 0.42f, 420f, 24f), "Epifania: " + deeds.Epiphany, title);

            // The mining prompt is hidden while the book or the forge panel is covering the
            // screen.
            if (hasNearNode && !open && forgeRecipe < 0)
                GUI.Label(new Rect(w / 2 - 260f, h * 0.79f, 520f, 26f), "E: estrai il minerale (serve un piccone)", title);

            // The forge panel replaces the book and the K hint until the session ends.
            if (forgeRecipe >= 0)
            {
                DrawForge(nm);
                return;
            }
            GUI.Label(new Rect(w - 230f, h - 54f, 220f, 24f), "K: libro del risvegliato", small);
            if (!open) return;

            // The panel is capped at 680x560 and shrinks to leave a 20-pixel margin on small
            // screens.
            float pw = Mathf.Min(680f, w - 40f), ph = Mathf.Min(560f, h - 40f);
            GUILayout.BeginArea(new Rect((w - pw) / 2, (h - ph) / 2, pw, ph), GUI.skin.box);
            GUILayout.Label("Il Libro del Risvegliato", title);
            tab = GUILayout.Toolbar(tab, Tabs, GUILayout.Height(32));
            scroll = GUILayout.BeginScrollView(scroll);
            PlayerCharacter me = Me(nm);
            switch (tab)
            {
                case 0: DrawMastery(nm); break;
                case 1: DrawPaths(nm, me); break;
                case 2: DrawCrafts(nm); break;
                case 3: DrawGrimoire(nm); break;
                // Any tab index other than 0 to 3 falls through to the destiny page.
                default: DrawDestiny(nm, me, deeds); break;
            }
            GUILayout.EndScrollView();
            if (GUILayout.Button("Chiudi (K)", GUILayout.Height(32))) open = false;
            GUILayout.EndArea();
        }

        /// <summary>
        /// For each weapon family the last matching mastery row wins. Missing rows show rank 0 with
        /// 0 points, and the next threshold is omitted at the top rank; for example, rank 2 with
        /// 170 points reads "(170 / 400)".
        /// </summary>
        private void DrawMastery(NetworkManager nm)
        {
            GUILayout.Label("Ogni colpo andato a segno allena la famiglia dell'arma. Ogni grado: +1 al tiro per colpire, +1 danno ogni due gradi.", small);
            for (int f = 0; f < FamilyNames.Length; f++)
            {
                uint pts = 0; byte rank = 0;
                foreach (var m in nm.Conn.Db.WeaponMastery.Iter())
                    if (m.Player.Equals(nm.LocalIdentity) && m.Family == f) { pts = m.Points; rank = m.Rank; }
                string next = rank + 1 < MasteryNeed.Length ? " / " + MasteryNeed[rank + 1] : "";
                GUILayout.Label(FamilyNames[f] + ":  " + MasteryRanks[rank] + "   (" + pts + next + ")", text);
            }
        }

        /// <summary>
        /// Each slot shows the chosen path, a locked note, or three buttons from the class group's
        /// row. At level 60 with nothing chosen, slots 0 and 1 offer buttons and slot 2 stays
        /// locked.
        /// </summary>
        private void DrawPaths(NetworkManager nm, PlayerCharacter me)
        {
            if (me == null) return;
            int group = me.ClassId < GroupOf.Length ? GroupOf[me.ClassId] : 0;
            PlayerPath p = null;
            foreach (var cp in nm.Conn.Db.PlayerPath.Iter())
                if (cp.Player.Equals(nm.LocalIdentity)) p = cp;
            GUILayout.Label("Al livello 25, 50 e 75 scegli un Sentiero della tua classe. Ogni Sentiero: +5% danno e potere magico. La scelta e' per sempre.", small);
            // Null-conditional access turns a missing PlayerPath row into three null slots, which
            // the loop treats as empty.
            string[] chosen = { p?.Path25, p?.Path50, p?.Path75 };
            for (int slot = 0; slot < 3; slot++)
            {
                string cur = chosen[slot] ?? "";
                GUILayout.Space(6);
                if (cur.Length > 0)
                {
                    GUILayout.Label("Livello " + PathLevels[slot] + ":  " + cur, text);
                    continue;
                }
                if (me.Level < PathLevels[slot])
                {
                    GUILayout.Label("Livello " + PathLevels[slot] + ":  si aprira' piu' avanti", small);
                    continue;
                }
                GUILayout.Label("Livello " + PathLevels[slot] + ": scegli", text);
                GUILayout.BeginHorizontal();
                for (int s = 0; s < 3; s++)
                {
                    if (GUILayout.Button(Paths[group][s], GUILayout.Height(36)))
                        nm.Conn.Reducers.ChoosePath((byte)slot, (byte)s);
                }
                GUILayout.EndHorizontal();
            }
        }

        /// <summary>
        /// Lists the craft skills, then the recipes. Skill index 1 supplies the smith rank that
        /// gates recipes.
        /// </summary>
        private void DrawCrafts(NetworkManager nm)
        {
            for (int c = 0; c < CraftNames.Length; c++)
            {
                uint pts = 0; byte rank = 0;
                foreach (var k in nm.Conn.Db.CraftSkill.Iter())
                    if (k.Player.Equals(nm.LocalIdentity) && k.Skill == c) { pts = k.Points; rank = k.Rank; }
                string next = rank + 1 < CraftNeed.Length ? " / " + CraftNeed[rank + 1] : "";
                GUILayout.Label(CraftNames[c] + ":  " + CraftRanks[rank] + "   (" + pts + next + ")", text);
            }
            GUILayout.Label("Minatore: compra un piccone dal fabbro e cerca le vene di roccia fuori dalle mura (E per estrarre).", small);
            GUILayout.Space(8);
            bool near = NearSmith(nm);
            GUILayout.Label(near ? "Forgia del fabbro: scegli cosa forgiare" : "Ricette (vai dal fabbro del Borgo per usare la forgia)", title);
            byte smithRank = 0;
            foreach (var k in nm.Conn.Db.CraftSkill.Iter())
                if (k.Player.Equals(nm.LocalIdentity) && k.Skill == 1) smithRank = k.Rank;
            for (int j = 0; j < RecOut.Length; j++)
            {
                ItemDef o = Def(nm, RecOut[j]);
                ItemDef i = Def(nm, RecIn[j]);
                // A recipe whose output or input ItemDef has not arrived yet is left out of the
                // list.
                if (o == null || i == null) continue;
                uint have = Have(nm, RecIn[j]);
                GUILayout.BeginHorizontal();
                GUILayout.Label(o.Name + "  <-  " + RecQty[j] + " x " + i.Name + " (hai " + have + ")" + (RecRank[j] > 0 ? "   grado: " + CraftRanks[RecRank[j]] : ""), text, GUILayout.Width(470));
                // Forge is clickable only near the smith, with enough input, and at a smith rank
                // at or above the recipe's rank.
                GUI.enabled = near && have >= RecQty[j] && smithRank >= RecRank[j];
                if (GUILayout.Button("Forgia", GUILayout.Width(100))) StartForge(j);
                // GUI.enabled is global state, so it is restored to stop later controls from being
                // drawn disabled.
                GUI.enabled = true;
                GUILayout.EndHorizontal();
            }
        }

        /// <summary>
        /// Matches discovery records by fusion name. Undiscovered fusions hide both name and hint,
        /// and a later matching record overrides an earlier one.
        /// </summary>
        private void DrawGrimoire(NetworkManager nm)
        {
            GUILayout.Label("Premi due rune diverse una dopo l'altra (es. 1 poi 3) e lancia subito il Dardo: le rune si fondono. Chi scopre una fusione per primo la firma per sempre nel Grimorio comune.", small);
            for (int i = 0; i < FusionNames.Length; i++)
            {
                string by = "";
                foreach (var r in nm.Conn.Db.FusionRecord.Iter())
                    if (r.Name == FusionNames[i]) by = r.DiscoveredBy;
                GUILayout.Label(by.Length > 0 ? FusionNames[i] + "  (" + FusionHints[i] + ")  -  scoperta da " + by : "???  -  ancora da scoprire", text);
            }
        }

        /// <summary>
        /// Shows the look section only when a look row exists. A missing deeds row replaces all
        /// deed lines with a placeholder message.
        /// </summary>
        private void DrawDestiny(NetworkManager nm, PlayerCharacter me, PlayerDeeds deeds)
        {
            PlayerLook look = MyLook(nm);
            if (look != null)
            {
                GUILayout.Label("Segno del destino: " + look.DestinySign, title);
                GUILayout.Label(look.DestinyText, text);
                GUILayout.Label("Patrono: " + look.Patron, text);
            }
            GUILayout.Space(8);
            if (deeds == null)
            {
                GUILayout.Label("Il mondo non ti conosce ancora: le tue azioni scriveranno la tua storia.", text);
                return;
            }
            GUILayout.Label("Vocazione segreta: " + (deeds.Vocation.Length > 0 ? deeds.Vocation : "si rivelera' al livello 10, da cio' che fai piu' spesso"), text);
            GUILayout.Label("Epifanie vissute: " + deeds.EpiphanyCount + (deeds.Epiphany.Length > 0 ? "   (attiva: " + deeds.Epiphany + ")" : ""), text);
            GUILayout.Space(6);
            GUILayout.Label("Le tue gesta", title);
            GUILayout.Label($"Nemici abbattuti {deeds.Kills}   Bestie cacciate {deeds.Beasts}   Incantesimi {deeds.Spells}   Fusioni {deeds.Fusions}", text);
            GUILayout.Label($"Dialoghi {deeds.Talks}   Oggetti forgiati {deeds.Crafts}   Minerale estratto {deeds.Mined}   Notti in locanda {deeds.Rests}", text);
        }

        /// <summary>
        /// Draws a fixed 280-pixel-high panel. The shaded target spans 45% to 55% of the track,
        /// centred on the 0.5 position where Strike scores best.
        /// </summary>
        private void DrawForge(NetworkManager nm)
        {
            float w = Mathf.Min(560f, Screen.width - 40f), h = 280f;
            Rect panel = new Rect((Screen.width - w) / 2f, (Screen.height - h) / 2f, w, h);
            GUI.Box(panel, GUIContent.none);
            ItemDef def = forgeRecipe >= 0 ? Def(nm, RecOut[forgeRecipe]) : null;
            GUI.Label(new Rect(panel.x + 16, panel.y + 12, w - 32, 28), "Forgia: " + (def != null ? def.Name : ""), title);
            GUI.Label(new Rect(panel.x + 16, panel.y + 44, w - 32, 40), "Colpisci quando il segno e' al centro (" + strikes + "/3). Invio, clic o il pulsante.", text);
            Rect track = new Rect(panel.x + 24, panel.y + 100, w - 48, 34);
            GUI.Box(track, GUIContent.none);
            Color prev = GUI.color;
            GUI.color = new Color(1f, 0.75f, 0.3f, 0.7f);
            GUI.DrawTexture(new Rect(track.x + track.width * 0.45f, track.y, track.width * 0.1f, track.height), Texture2D.whiteTexture);
            GUI.color = Color.white;
            // The marker is 6 pixels wide, so it is shifted 3 pixels left to centre it on
            // MarkerPos.
            GUI.DrawTexture(new Rect(track.x + track.width * MarkerPos() - 3, track.y - 6, 6, track.height + 12), Texture2D.whiteTexture);
            // Restores the caller's GUI.color so the tint does not leak into later drawing.
            GUI.color = prev;
            if (GUI.Button(new Rect(panel.x + 24, panel.y + 160, w - 48, 50), "Colpisci!")) Strike(nm);
            if (GUI.Button(new Rect(panel.x + 24, panel.y + 220, w - 48, 40), "Lascia stare"))
            {
                forgeRecipe = -1;
            }
        }
    }
}
