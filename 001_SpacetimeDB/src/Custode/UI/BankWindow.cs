/*
 * Shows a combined bank and auction-house window for the local player while they stand within 7
 * units of an NPC whose ShopType is 10. Every 0.4 seconds Update finds that banker in the
 * SpacetimeDB client cache. While the window is open, it also copies the player's account, wallet,
 * loose inventory, stored items and every auction lot into local lists. OnGUI draws only from
 * those copies and turns each button into a reducer call. The server makes the change, and it
 * appears on a later refresh.
 */
using System;
using System.Collections.Generic;
using SpacetimeDB.Types;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Custode.UI
{
    /// <summary>
    /// Il Banchiere e la Casa d'Aste: due pannelli in uno (U per aprire vicino al banchiere).
    /// Banca: zaino <-> forziere + tassa settimanale. Asta: metto oggetti in vendita con prezzo,
    /// compro a vista; il 5% va in commissione.
    /// </summary>
    public class BankWindow : MonoBehaviour
    {
        /// <summary>
        /// tab 0 is the bank and 1 is the auction house; both tabs share the two scroll positions.
        /// </summary>
        bool open; int tab; Vector2 leftScroll, rightScroll;
        NpcProfile banker;
        BankAccount acc;
        ulong wallet;
        readonly List<InventoryItem> inv = new List<InventoryItem>();
        readonly List<BankItem> bank = new List<BankItem>();
        readonly List<AuctionLot> lots = new List<AuctionLot>();
        /// <summary>
        /// Filled only the first time a refresh runs with the dictionary empty, so definitions
        /// added later are not picked up.
        /// </summary>
        readonly Dictionary<string, ItemDef> defs = new Dictionary<string, ItemDef>();
        /// <summary>
        /// Raw text typed by the player, in whole gold coins, parsed again on every OnGUI pass.
        /// </summary>
        string coinText = "10", priceText = "";
        /// <summary>
        /// Time of the next cache scan; setting it to 0 makes the next Update rescan at once.
        /// </summary>
        float dataAt;

        void Update()
        {
            var net = HudKit.Net; if (net == null) return;
            if (Time.unscaledTime >= dataAt)
            {
                // Unscaled time keeps the refresh running even if the game's time scale is 0.
                dataAt = Time.unscaledTime + 0.4f;
                // Cleared on each scan, then set to the last matching NPC in iteration order;
                // distance is measured on the XZ plane only, so height is ignored.
                banker = null;
                var p = HudKit.Player;
                if (p != null)
                    foreach (var n in net.Conn.Db.NpcProfile.Iter())
                        if (n.ShopType == 10 && new Vector2(n.X, n.Z) - new Vector2(p.position.x, p.position.z) is var d && d.magnitude < 7f)
                            banker = n;
                if (open)
                {
                    // acc stays null when the player has no account row; the UI then shows 0 coins
                    // and 40 slots.
                    acc = null; foreach (var a in net.Conn.Db.BankAccount.Iter()) if (a.Player.Equals(net.LocalIdentity)) acc = a;
                    wallet = 0; foreach (var w in net.Conn.Db.Wallet.Iter()) if (w.Player.Equals(net.LocalIdentity)) wallet = w.Copper;
                    // Lists are rebuilt only while the window is open, so a closed window keeps
                    // old data until the refresh forced on opening.
                    inv.Clear(); bank.Clear(); lots.Clear();
                    // Equipped items are left out, so only backpack contents can be deposited or
                    // auctioned.
                    foreach (var i in net.Conn.Db.InventoryItem.Iter()) if (i.Owner.Equals(net.LocalIdentity) && !i.Equipped) inv.Add(i);
                    foreach (var i in net.Conn.Db.BankItem.Iter()) if (i.Player.Equals(net.LocalIdentity)) bank.Add(i);
                    foreach (var l in net.Conn.Db.AuctionLot.Iter()) lots.Add(l);
                    // Cheapest lots come first.
                    lots.Sort((a, b) => a.Price.CompareTo(b.Price));
                    if (defs.Count == 0) foreach (var f in net.Conn.Db.ItemDef.Iter()) defs[f.Key] = f;
                }
            }
            if (HudKit.Pressed(Key.U))
            {
                // Opening needs a banker nearby; closing is always allowed.
                if (!open && banker == null) return;   // la banca si apre solo vicino al banchiere
                open = !open;
                Cursor.lockState = open ? CursorLockMode.None : CursorLockMode.Locked;
                Cursor.visible = open;
                // Forces the next frame to reload the lists, because this frame's scan ran before
                // the toggle.
                dataAt = 0f;
            }
            // banker only changes on a scan, so walking away closes the window within about 0.4
            // seconds.
            if (open && banker == null) { open = false; Cursor.lockState = CursorLockMode.Locked; }   // lontani dal banchiere: si chiude
        }

        /// <summary>
        /// Unknown keys show the raw key as their name.
        /// </summary>
        string Name(string k) => defs.TryGetValue(k, out var d) ? d.Name : k;
        uint Price(string k) => defs.TryGetValue(k, out var d) ? d.Price : 1;
        /// <summary>
        /// Splits copper into three units of 100, 10 and 1; for example, 1234 gives "12 co 3 ca 4
        /// cr".
        /// </summary>
        static string Gold(ulong c) => $"{c / 100} co {c / 10 % 10} ca {c % 10} cr";

        /// <summary>
        /// Estimates an item's worth in copper. The base from ItemInfo.Value is scaled by remaining
        /// durability and raised 20% per enchant level. For example, base 100 with durability
        /// 30/100 and enchant 2 gives 100 × 0.3 × 1.4 = 42.
        /// </summary>
        ulong Value(string k, int dur, int ench)
        {
            double v = ItemInfo.Value(k, Price(k));
            if (defs.TryGetValue(k, out var d) && d.MaxDurability > 0)
                v *= Mathf.Clamp((float)dur / d.MaxDurability, 0.1f, 1f);
            v *= 1.0 + 0.2 * Mathf.Max(0, ench);
            // Rounded, and never below 1 copper.
            return (ulong)Math.Max(1, Math.Round(v));
        }

        void OnGUI()
        {
            // Nothing is drawn away from a banker; when closed, only the prompt line at 70% of
            // screen height is shown.
            if (banker == null) return;
            float u = HudKit.U;
            if (!open)
            {
                HudKit.Text(new Rect(0f, Screen.height * 0.7f, Screen.width, 26f * u), $"U: Banca e Casa d'Aste da {banker.Name}", 17, HudKit.Gold, TextAnchor.MiddleCenter);
                return;
            }
            var net = HudKit.Net; if (net == null) return;
            // Sets the draw order against other OnGUI scripts, where lower depth draws on top.
            GUI.depth = 2;
            // The panel is capped at 860×640 scaled units and keeps a 15-pixel margin on each side
            // of the screen.
            float w = Mathf.Min(Screen.width - 30f, 860f * u), h = Mathf.Min(Screen.height - 30f, 640f * u);
            var r = new Rect((Screen.width - w) * 0.5f, (Screen.height - h) * 0.5f, w, h);
            HudKit.Box(r, new Color(0.08f, 0.07f, 0.05f, 0.97f)); HudKit.Frame(r, HudKit.Gold, 2f * u);
            HudKit.Text(new Rect(r.x, r.y + 8 * u, w, 32 * u), $"{banker.Name} - {banker.Title}", 22, HudKit.Gold, TextAnchor.MiddleCenter);
            if (GUI.Toggle(new Rect(r.x + 20 * u, r.y + 46 * u, 180 * u, 28 * u), tab == 0, "Banca", GUI.skin.button)) tab = 0;
            if (GUI.Toggle(new Rect(r.x + 210 * u, r.y + 46 * u, 180 * u, 28 * u), tab == 1, "Casa d'Aste", GUI.skin.button)) tab = 1;
            if (GUI.Button(new Rect(r.xMax - 120 * u, r.y + 46 * u, 100 * u, 28 * u), "Chiudi (U)")) { open = false; Cursor.lockState = CursorLockMode.Locked; }
            var rowStyle = HudKit.Label(14, HudKit.Parchment, TextAnchor.MiddleLeft);
            // Two columns with a 16-unit margin on the left, in the middle and on the right,
            // matching the area offsets below.
            float half = (w - 48 * u) * 0.5f;
            if (tab == 0)
            {
                // tassa: niente se il forziere è vuoto
                ulong val = 0; foreach (var it in bank) val += Value(it.Key, it.Durability, it.Enchant) * it.Qty;
                // This is the client's estimate: 0.5% of stored value, at least 5 copper, and
                // nothing for an empty chest. For example, 600 copper gives 5 and 4000 gives 20.
                ulong tax = val == 0 ? 0 : Math.Max(5, val / 200);
                // Below level 10 only this info line changes.
                string info = AbilityBar.Level >= 10
                    ? $"In banca: {Gold(acc != null ? acc.Copper : 0)}   Con te: {Gold(wallet)}   Spazi: {bank.Count}/{(acc != null ? (int)acc.Slots : 40)}   Tassa settimanale: {Gold(tax)}" + (acc != null && acc.Debt > 0 ? $"   DEBITO: {Gold(acc.Debt)}" : "")
                    : "La banca apre i suoi forzieri dal livello 10.";
                HudKit.Text(new Rect(r.x + 20 * u, r.y + 80 * u, w - 40 * u, 22 * u), info, 14, acc != null && acc.Debt > 0 ? new Color(1f, 0.5f, 0.4f) : HudKit.Parchment, TextAnchor.MiddleLeft);
                GUI.Label(new Rect(r.x + 20 * u, r.y + 108 * u, 150 * u, 26 * u), "Monete d'oro:", rowStyle);
                coinText = GUI.TextField(new Rect(r.x + 150 * u, r.y + 108 * u, 90 * u, 26 * u), coinText, 8);
                // Text that fails to parse leaves 0; the amount is sent to the reducers in copper,
                // hence ×100.
                ulong gold = 0; ulong.TryParse(coinText, out gold);
                // The boolean chooses direction: true deposits, false withdraws.
                if (GUI.Button(new Rect(r.x + 250 * u, r.y + 108 * u, 110 * u, 26 * u), "Deposita")) net.Conn.Reducers.BankCoins(gold * 100, true);
                if (GUI.Button(new Rect(r.x + 370 * u, r.y + 108 * u, 110 * u, 26 * u), "Ritira")) net.Conn.Reducers.BankCoins(gold * 100, false);
                if (GUI.Button(new Rect(r.x + 490 * u, r.y + 108 * u, 200 * u, 26 * u), "Compra 20 spazi")) net.Conn.Reducers.BankBuySlots();
                GUILayout.BeginArea(new Rect(r.x + 16 * u, r.y + 144 * u, half, h - 160 * u));
                GUILayout.Label("ZAINO", HudKit.Label(16, HudKit.Gold, TextAnchor.UpperLeft));
                leftScroll = GUILayout.BeginScrollView(leftScroll);
                foreach (var it in inv)
                {
                    GUILayout.BeginHorizontal();
                    GUILayout.Label(Name(it.Key) + (it.Qty > 1 ? $" x{it.Qty}" : ""), rowStyle, GUILayout.Width(half - 130 * u));
                    if (GUILayout.Button("Deposita", GUILayout.Width(100 * u))) net.Conn.Reducers.BankDeposit(it.Id, 0);
                    GUILayout.EndHorizontal();
                }
                GUILayout.EndScrollView(); GUILayout.EndArea();
                GUILayout.BeginArea(new Rect(r.x + 32 * u + half, r.y + 144 * u, half, h - 160 * u));
                GUILayout.Label("FORZIERE", HudKit.Label(16, HudKit.Gold, TextAnchor.UpperLeft));
                rightScroll = GUILayout.BeginScrollView(rightScroll);
                foreach (var it in bank)
                {
                    GUILayout.BeginHorizontal();
                    GUILayout.Label(Name(it.Key) + (it.Qty > 1 ? $" x{it.Qty}" : ""), rowStyle, GUILayout.Width(half - 130 * u));
                    if (GUILayout.Button("Ritira", GUILayout.Width(100 * u))) net.Conn.Reducers.BankWithdraw(it.Id);
                    GUILayout.EndHorizontal();
                }
                GUILayout.EndScrollView(); GUILayout.EndArea();
            }
            else
            {
                GUI.Label(new Rect(r.x + 20 * u, r.y + 80 * u, 520 * u, 24 * u), "Prezzo (monete d'oro, vuoto = valore dell'oggetto). Commissione 5% alla vendita.", rowStyle);
                priceText = GUI.TextField(new Rect(r.x + 560 * u, r.y + 80 * u, 100 * u, 24 * u), priceText, 9);
                // Empty or invalid text sends a price of 0, which the label above describes as
                // "use the item's value".
                ulong gold = 0; ulong.TryParse(priceText, out gold);
                GUILayout.BeginArea(new Rect(r.x + 16 * u, r.y + 112 * u, half, h - 128 * u));
                GUILayout.Label("METTI ALL'ASTA", HudKit.Label(16, HudKit.Gold, TextAnchor.UpperLeft));
                leftScroll = GUILayout.BeginScrollView(leftScroll);
                foreach (var it in inv)
                {
                    GUILayout.BeginHorizontal();
                    // The shown value is this client's estimate for the whole stack.
                    GUILayout.Label(Name(it.Key) + (it.Qty > 1 ? $" x{it.Qty}" : "") + $"  ({Gold(Value(it.Key, it.Durability, it.Enchant) * it.Qty)})", rowStyle, GUILayout.Width(half - 120 * u));
                    if (GUILayout.Button("All'asta", GUILayout.Width(90 * u))) net.Conn.Reducers.AuctionList(it.Id, 0, gold * 100);
                    GUILayout.EndHorizontal();
                }
                GUILayout.EndScrollView(); GUILayout.EndArea();
                GUILayout.BeginArea(new Rect(r.x + 32 * u + half, r.y + 112 * u, half, h - 128 * u));
                GUILayout.Label("IN VENDITA", HudKit.Label(16, HudKit.Gold, TextAnchor.UpperLeft));
                rightScroll = GUILayout.BeginScrollView(rightScroll);
                foreach (var l in lots)
                {
                    // The player's own lots, unless flagged Bank, offer cancel instead of buy.
                    bool own = l.Seller.Equals(net.LocalIdentity) && !l.Bank;
                    GUILayout.BeginHorizontal();
                    // A new style is built for every row on every OnGUI pass, colored by the
                    // item's rarity.
                    var rarityStyle = new GUIStyle(rowStyle); rarityStyle.normal.textColor = ItemInfo.RarityColor[ItemInfo.RarityOf(l.Key)];
                    GUILayout.Label(Name(l.Key) + (l.Qty > 1 ? $" x{l.Qty}" : "") + $" - {Gold(l.Price)} - {l.SellerName}", rarityStyle, GUILayout.Width(half - 120 * u));
                    if (GUILayout.Button(own ? "Ritira" : "Compra", GUILayout.Width(90 * u)))
                    {
                        if (own) net.Conn.Reducers.AuctionCancel(l.Id);
                        else net.Conn.Reducers.AuctionBuy(l.Id);
                    }
                    GUILayout.EndHorizontal();
                }
                GUILayout.EndScrollView(); GUILayout.EndArea();
            }
        }
    }
}
