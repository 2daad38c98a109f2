/*
 * Toggles a three-column character window with the C key and fills it from the local client's
 * SpacetimeDB tables. Update copies the player's items, item definitions, character row, equipped
 * arts, wallet and name into fields, at most every 0.4 seconds. While the sheet is open, Update
 * also feeds the character's look to CharacterPreview on every frame. OnGUI only draws from those
 * fields and the preview image. Clicking a backpack cell calls one reducer (use, equip, unequip or
 * trade offer) and zeroes the refresh timer, so the next Update rereads the tables.
 */
using System.Collections.Generic;
using Custode.Art;
using Custode.Network;
using SpacetimeDB.Types;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Custode.UI
{
    // La scheda del personaggio (C): il ritratto 3D, livello, esperienza,
    // caratteristiche, equipaggiamento e l'inventario.
    public class CharacterSheet : MonoBehaviour
    {
        /// <summary>
        /// Whether the sheet is shown; OnGUI returns at once while it is false, and Update stops
        /// right after the C toggle, so no tables are read when closed.
        /// </summary>
        bool open;
        /// <summary>
        /// Hover text for the backpack, cleared at the start of each grid pass and set by whichever
        /// cell is under the mouse.
        /// </summary>
        string tip = "";

        /// <summary>
        /// The local player's items, rebuilt on each refresh and kept sorted by kind and then by
        /// key, so grid positions stay stable between refreshes.
        /// </summary>
        readonly List<InventoryItem> items = new();
        /// <summary>
        /// Item definitions by key; filled only on a refresh that finds the dictionary empty, and
        /// reused after that.
        /// </summary>
        readonly Dictionary<string, ItemDef> defs = new();
        readonly List<string> arts = new();
        string pname = "";

        /// <summary>
        /// Indexed by ItemDef.Kind, which callers clamp to 0..6 first; the same kinds drive the
        /// click rules, where 3 is used and 0-2 and 6 are worn.
        /// </summary>
        static readonly string[] KindNames = { "Arma", "Armatura", "Scudo", "Consumabile", "Materiale", "Attrezzo", "Abito" };
        /// <summary>
        /// Cell fill colours, one per entry of KindNames at the same index.
        /// </summary>
        static readonly Color[] KindColors =
        {
            new Color(0.75f, 0.78f, 0.85f), new Color(0.55f, 0.60f, 0.70f), new Color(0.60f, 0.50f, 0.35f),
            new Color(0.85f, 0.30f, 0.30f), new Color(0.55f, 0.75f, 0.45f), new Color(0.65f, 0.55f, 0.40f),
            new Color(0.70f, 0.45f, 0.75f)
        };
        // Il grado di rarita è quanto il pezzo vale: prezzo e incantamento.
        static readonly string[] Rarity = { "Comune", "Non comune", "Raro", "Epico", "Leggendario" };
        /// <summary>
        /// Text and border colours, one per grade in Rarity, indexed by the result of RarityOf.
        /// </summary>
        static readonly Color[] RarityColors =
        {
            new Color(0.85f, 0.85f, 0.85f), new Color(0.35f, 0.90f, 0.35f), new Color(0.35f, 0.60f, 1f),
            new Color(0.75f, 0.40f, 1f), new Color(1f, 0.60f, 0.15f)
        };

        /// <summary>
        /// Maps price and enchant to a grade 0..4 by adding 0.8 per enchant level to log10(price +
        /// 1). Example: price 99 with no enchant gives p = 2, grade 1; price 999 at +1 gives 3 +
        /// 0.8 = 3.8, grade 3.
        /// </summary>
        static int RarityOf(ItemDef d, int enchant)
        {
            double p = System.Math.Log10(d.Price + 1.0) + enchant * 0.8;
            // This check comes before the thresholds, so a free weapon, armour or shield is top
            // grade whatever its enchant.
            if (d.Price == 0 && d.Kind <= 2) return 4; // pezzi unici
            if (p < 1.5) return 0;
            if (p < 2.6) return 1;
            if (p < 3.5) return 2;
            if (p < 4.4) return 3;
            return 4;
        }

        void Update()
        {
            // Opening frees and shows the cursor for clicking; closing locks and hides it again.
            if (HudKit.Pressed(Key.C))
            {
                open = !open;
                Cursor.lockState = open ? CursorLockMode.None : CursorLockMode.Locked;
                Cursor.visible = open;
            }
            if (!open) return;
            var net = HudKit.Net;
            if (net == null) return;

            // Table reads are throttled to every 0.4 seconds; a click in OnGUI sets dataAt to 0 so
            // the next Update refreshes at once.
            if (Time.time >= dataAt)
            {
                dataAt = Time.time + 0.4f;
                items.Clear();
                // The list was cleared just above, so items that left the table also leave the
                // grid.
                foreach (var it in net.Conn.Db.InventoryItem.Iter())
                    if (it.Owner.Equals(net.LocalIdentity)) items.Add(it);
                if (defs.Count == 0)
                    foreach (var d in net.Conn.Db.ItemDef.Iter()) defs[d.Key] = d;
                // Items with no definition sort last, because Kind returns 9 for them, above every
                // kind in KindNames.
                items.Sort((a, b) =>
                {
                    int ka = Kind(a), kb = Kind(b);
                    return ka == kb ? string.Compare(a.Key, b.Key, System.StringComparison.Ordinal)
                        : ka.CompareTo(kb);
                });
                // Reset before the scan, so a missing row leaves pc null and hides the character
                // sections; if several rows match, the last one wins.
                pc = null;
                foreach (var c in net.Conn.Db.PlayerCharacter.Iter())
                    if (c.Player.Equals(net.LocalIdentity)) pc = c;

                // le arti attive: il nome della tecnica col suo grado
                arts.Clear();
                // Art names by key; an equipped art whose definition is absent shows its raw key
                // before the rank.
                var names = new Dictionary<string, string>();
                foreach (var d in net.Conn.Db.ArtDef.Iter()) names[d.Key] = d.Name;
                foreach (var a in net.Conn.Db.PlayerArt.Iter())
                    if (a.Player.Equals(net.LocalIdentity) && a.Equipped)
                        arts.Add((names.TryGetValue(a.Key, out var n) ? n : a.Key) + " " + a.Rank);

                // Zeroed first so a missing wallet row shows no money rather than the previous
                // amount.
                copper = 0;
                foreach (var w in net.Conn.Db.Wallet.Iter())
                    if (w.Player.Equals(net.LocalIdentity)) copper = w.Copper;
                foreach (var p in net.Conn.Db.Player.Iter())
                    if (p.Identity.Equals(net.LocalIdentity)) pname = p.Name;
            }

            // il manichino mostra sempre il personaggio così com’è vestito
            if (pc != null)
            {
                // Runs every frame while open, not only on refresh; the look's key is replaced
                // with "selvan" whenever VrmRoster has that entry.
                var look = Looks.FromPc(net, pc);
                if (VrmRoster.Has("selvan")) look.Key = "selvan";
                CharacterPreview.FeedLook(look);
            }
        }

        /// <summary>
        /// Unknown keys map to 9 so they sort after all known kinds.
        /// </summary>
        int Kind(InventoryItem it) => defs.TryGetValue(it.Key, out var d) ? d.Kind : 9;
        /// <summary>
        /// The local player's character row, or null until one is found.
        /// </summary>
        PlayerCharacter pc;
        Vector2 scroll;
        /// <summary>
        /// Time.time after which Update rereads the tables.
        /// </summary>
        float dataAt;
        /// <summary>
        /// Wallet balance in copper; OnGUI splits it into coins.
        /// </summary>
        ulong copper;

        void OnGUI()
        {
            if (!open) return;
            var net = HudKit.Net;
            // A lower GUI.depth draws on top, so this window covers the chat panel, which uses
            // depth 7.
            GUI.depth = 3;
            float U = HudKit.U;
            // The window is 1000 by 660 UI units, shrunk on small screens to keep at least a 15
            // pixel margin on each side, and centred.
            float w = Mathf.Min(Screen.width - 30, 1000 * U), h = Mathf.Min(Screen.height - 30, 660 * U);
            var win = new Rect((Screen.width - w) * 0.5f, (Screen.height - h) * 0.5f, w, h);
            HudKit.Box(win, new Color(0.11f, 0.08f, 0.06f, 0.96f));
            HudKit.Frame(win, HudKit.Gold, 2 * U);
            string title = (pname.Length > 0 ? pname : "Il tuo personaggio");
            HudKit.Text(new Rect(win.x, win.y + 8 * U, w, 34 * U), title, 26, HudKit.Gold, TextAnchor.MiddleCenter);
            if (GUI.Button(new Rect(win.xMax - 110 * U, win.y + 10 * U, 96 * U, 28 * U), "Chiudi (C)"))
            {
                open = false; Cursor.lockState = CursorLockMode.Locked;
            }

            // colonna sinistra: ritratto + livello
            var left = new Rect(win.x + 16 * U, win.y + 50 * U, w * 0.30f, h - 66 * U);
            HudKit.Box(left, new Color(0, 0, 0, 0.35f));
            // The image CharacterPreview renders from the look fed in Update; while it is null,
            // the portrait area stays empty.
            var portrait = CharacterPreview.Image;
            if (portrait != null)
            {
                GUI.DrawTexture(new Rect(left.x + 6 * U, left.y + 6 * U, left.width - 12 * U,
                    left.height * 0.7f), portrait, ScaleMode.ScaleToFit);
            }
            // Text starts just below the portrait, which takes 70% of the column height.
            float ty = left.y + left.height * 0.72f;
            if (pc != null)
            {
                HudKit.Text(new Rect(left.x + 8 * U, ty, left.width - 16 * U, 22 * U),
                    pc.Race + " - " + pc.Class, 16, HudKit.Parchment, TextAnchor.UpperCenter);
                HudKit.Text(new Rect(left.x + 8 * U, ty + 24 * U, left.width - 16 * U, 22 * U),
                    "Livello " + pc.Level, 18, HudKit.Gold, TextAnchor.UpperCenter);
                var bar = new Rect(left.x + 16 * U, ty + 52 * U, left.width - 32 * U, 14 * U);
                HudKit.Box(bar, new Color(0.15f, 0.12f, 0.05f));
                // Fill fraction of the bar: 150 of 300 xp fills half, and a zero XpNext shows a
                // full bar instead of dividing by zero.
                float f = pc.XpNext > 0 ? Mathf.Clamp01((float)pc.Xp / pc.XpNext) : 1f;
                HudKit.Box(new Rect(bar.x, bar.y, bar.width * f, bar.height), new Color(0.95f, 0.78f, 0.25f));
                HudKit.Text(new Rect(left.x, ty + 70 * U, left.width, 20 * U),
                    pc.Xp + " / " + pc.XpNext + " esperienza", 13, HudKit.Parchment, TextAnchor.UpperCenter);
                // Copper is split at 100 per crown and 10 per silver, so 1234 shows 12 corone, 3
                // argento and 4 rame.
                HudKit.Text(new Rect(left.x, ty + 92 * U, left.width, 20 * U),
                    (copper / 100) + " corone  " + ((copper / 10) % 10) + " argento  " + (copper % 10) + " rame",
                    14, HudKit.Gold, TextAnchor.UpperCenter);
            }

            // colonna centrale: caratteristiche
            var mid = new Rect(left.xMax + 12 * U, left.y, w * 0.27f, left.height);
            // my is a running y cursor; each drawn line advances it, so the sections stack down
            // the column.
            float my = mid.y;
            HudKit.Text(new Rect(mid.x, my, mid.width, 24 * U), "Caratteristiche", 18, HudKit.Gold, TextAnchor.UpperLeft); my += 26 * U;
            if (pc != null)
            {
                string[] sn = { "Forza", "Destrezza", "Costituzione", "Intelligenza", "Saggezza", "Carisma" };
                int[] sv = { pc.Str, pc.Dex, pc.Con, pc.Intel, pc.Wis, pc.Cha };
                // sn and sv are parallel arrays of six entries in the same order.
                for (int i = 0; i < 6; i++)
                {
                    // The modifier rounds down, so a score of 9 gives (9-10)/2 = -1
                    // rather than 0.
                    int mod = Mathf.FloorToInt((sv[i] - 10) / 2f);
                    // A score of 14 shows as (+2); a negative modifier carries its own minus sign.
                    HudKit.Text(new Rect(mid.x, my, mid.width, 20 * U),
                        sn[i] + ":  " + sv[i] + "  (" + (mod >= 0 ? "+" : "") + mod + ")", 15,
                        HudKit.Parchment, TextAnchor.UpperLeft);
                    my += 21 * U;
                }
                if (pc.StatPoints > 0)
                {
                    HudKit.Text(new Rect(mid.x, my, mid.width, 20 * U),
                        "Punti da assegnare: " + pc.StatPoints + " (libro, K)", 13, HudKit.Gold, TextAnchor.UpperLeft); my += 21 * U;
                }
            }
            // l'equipaggiamento e le arti attive, in questa colonna
            my += 8 * U;
            HudKit.Text(new Rect(mid.x, my, mid.width, 24 * U), "Indossi", 18, HudKit.Gold, TextAnchor.UpperLeft); my += 26 * U;
            // Counts the equipped items that have a definition, so the placeholder appears when
            // none were drawn.
            int worn = 0;
            foreach (var it in items)
                if (it.Equipped && defs.TryGetValue(it.Key, out var d))
                {
                    int r = RarityOf(d, it.Enchant);
                    // Enchanted pieces get a " +N" suffix after the name.
                    string nm = KindNames[Mathf.Clamp(d.Kind, 0, 6)] + ": " + d.Name + (it.Enchant > 0 ? " +" + it.Enchant : "");
                    HudKit.Text(new Rect(mid.x, my, mid.width, 20 * U), nm, 14, RarityColors[r], TextAnchor.UpperLeft);
                    my += 20 * U; worn++;
                }
            if (worn == 0) { HudKit.Text(new Rect(mid.x, my, mid.width, 20 * U), "niente", 14, HudKit.Parchment, TextAnchor.UpperLeft); my += 20 * U; }
            my += 8 * U;
            HudKit.Text(new Rect(mid.x, my, mid.width, 24 * U), "Arti attive", 18, HudKit.Gold, TextAnchor.UpperLeft); my += 26 * U;
            // The placeholder does not advance my, which is no longer used after this section.
            if (arts.Count == 0) HudKit.Text(new Rect(mid.x, my, mid.width, 20 * U), "nessuna (Diario, J)", 14, HudKit.Parchment, TextAnchor.UpperLeft);
            foreach (var a in arts)
            {
                HudKit.Text(new Rect(mid.x, my, mid.width, 20 * U), a, 14, HudKit.Parchment, TextAnchor.UpperLeft); my += 20 * U;
            }

            // colonna destra: zaino, con il valore e il grado a vista
            var right = new Rect(mid.xMax + 12 * U, left.y, win.xMax - mid.xMax - 28 * U, left.height);
            HudKit.Text(new Rect(right.x, right.y, right.width, 24 * U), "Zaino  (clic: usa o indossa  -  destro: togli)", 16,
                HudKit.Gold, TextAnchor.UpperLeft);
            float cell = 64 * U;
            // Counts the columns that fit at 64 units plus a 6 unit gap, never fewer than one;
            // rows round up, so 7 items in 3 columns need 3 rows.
            int cols = Mathf.Max(1, Mathf.FloorToInt(right.width / (cell + 6 * U)));
            int rows = Mathf.CeilToInt(items.Count / (float)cols);
            var grid = new Rect(right.x, right.y + 28 * U, right.width, right.height - 70 * U);
            // Content height is at least the visible height and grows with the rows, so the view
            // scrolls only when items overflow.
            scroll = GUI.BeginScrollView(grid, scroll, new Rect(0, 0, right.width - 20 * U,
                Mathf.Max(grid.height, rows * (cell + 6 * U))));
            // Reset on each OnGUI pass so the hint disappears when the mouse leaves every cell.
            tip = "";
            var e = Event.current;
            for (int i = 0; i < items.Count; i++)
            {
                var it = items[i];
                // Items without a definition are skipped but keep their index, leaving an empty
                // slot in the grid.
                if (!defs.TryGetValue(it.Key, out var d)) continue;
                // Cells fill row by row: with 3 columns, index 4 lands in column 1 of row 1.
                var cellRect = new Rect((i % cols) * (cell + 6 * U), (i / cols) * (cell + 6 * U), cell, cell);
                int r = RarityOf(d, it.Enchant);
                HudKit.Box(cellRect, new Color(0.18f, 0.14f, 0.1f));
                HudKit.Box(new Rect(cellRect.x + 8 * U, cellRect.y + 8 * U, cellRect.width - 16 * U, cellRect.height - 16 * U),
                    KindColors[Mathf.Clamp(d.Kind, 0, 6)] * 0.8f);
                // Worn items get a thicker gold border instead of the rarity colour.
                HudKit.Frame(cellRect, it.Equipped ? HudKit.Gold : RarityColors[r], it.Equipped ? 3 * U : 1.5f * U);
                // The cell's label is the first two characters of the item name.
                string abbr = d.Name.Length > 2 ? d.Name.Substring(0, 2) : d.Name;
                HudKit.Text(new Rect(cellRect.x, cellRect.y + 10 * U, cellRect.width, cellRect.height * 0.5f),
                    abbr, 22, Color.white, TextAnchor.MiddleCenter);
                if (it.Qty > 1)
                    HudKit.Text(new Rect(cellRect.x, cellRect.yMax - 22 * U, cellRect.width - 6 * U, 20 * U),
                        "x" + it.Qty, 13, Color.white, TextAnchor.LowerRight);
                if (it.Enchant > 0)
                    HudKit.Text(new Rect(cellRect.x + 4 * U, cellRect.y + 2 * U, cellRect.width, 18 * U),
                        "+" + it.Enchant, 13, HudKit.Gold, TextAnchor.UpperLeft);
                // Inside the scroll view, the mouse position is in content coordinates, the same
                // space as cellRect.
                if (cellRect.Contains(e.mousePosition))
                {
                    // Optional stats appear only when they are non-zero, and wear is shown only
                    // for items with a maximum durability.
                    tip = d.Name + (it.Enchant > 0 ? " +" + it.Enchant : "") + "  -  " + KindNames[Mathf.Clamp(d.Kind, 0, 6)]
                        + ", " + Rarity[r]
                        + (d.DiceCount > 0 ? "  -  danno " + d.DiceCount + "d" + d.DiceSides + (d.DmgBonus > 0 ? "+" + d.DmgBonus : "") : "")
                        + (d.ArmorAc > 0 ? "  -  difesa +" + d.ArmorAc : "")
                        + (d.Heal > 0 ? "  -  cura " + d.Heal : "")
                        + (d.ManaGain > 0 ? "  -  mana " + d.ManaGain : "")
                        + (d.MaxDurability > 0 ? "  -  usura " + it.Durability + "/" + d.MaxDurability : "");
                    // Only a mouse-down on the hovered cell acts, and only while a connection
                    // exists.
                    if (e.type == EventType.MouseDown && net != null)
                    {
                        // con lo scambio aperto, Shift+clic offre l'oggetto
                        if (e.shift && e.button == 0 && TradeWindow.Target.Length > 0)
                        {
                            // Offers the whole stack; the ×100 puts the price in the same copper
                            // unit the wallet line splits into 100 per crown.
                            net.Conn.Reducers.TradeOfferItem(TradeWindow.Target, it.Id, it.Qty,
                                (ulong)TradeWindow.Price * 100); // in rame, non monete
                        }
                        else if (e.button == 1 && it.Equipped) net.Conn.Reducers.UnequipItem(it.Id);
                        else if (e.button == 0)
                        {
                            // Left click uses kind 3 and toggles wear on kinds 0-2 and 6; kinds 4
                            // and 5 do nothing but still reach the refresh below.
                            if (d.Kind == 3) net.Conn.Reducers.UseItem(it.Id);
                            else if (d.Kind <= 2 || d.Kind == 6)
                            {
                                // armi, scudi, armature e abiti si indossano anche da qui
                                if (it.Equipped) net.Conn.Reducers.UnequipItem(it.Id); else net.Conn.Reducers.EquipItem(it.Id);
                            }
                        }
                        // Forces the next Update to reread the tables, and consumes the event so
                        // no other GUI control handles the same click.
                        dataAt = 0; e.Use();
                    }
                }
            }
            GUI.EndScrollView();
            // Word wrap lets a long hover text use the two-line strip below the grid.
            var sty = new GUIStyle(HudKit.Label(14, HudKit.Parchment, TextAnchor.UpperLeft)) { wordWrap = true };
            GUI.Label(new Rect(right.x, right.yMax - 40 * U, right.width, 40 * U),
                tip.Length > 0 ? tip : "Passa sopra un oggetto per vederne i dettagli.", sty);
        }
    }
}
