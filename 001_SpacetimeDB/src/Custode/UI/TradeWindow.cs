/*
 * Toggles a centred trade panel with H and, while it is open, rebuilds at most every 0.4 seconds
 * two lists from the client's TradeOffer table: offers addressed to the local identity and offers
 * it sent. Update fills the lists and caches item names once. OnGUI draws them, copies the
 * recipient and price fields into the static Target and Price, and sends TradeAnswer to accept,
 * refuse or withdraw. Target and Price are public statics, so they can be read without a reference
 * to the window.
 */
using System.Collections.Generic;
using SpacetimeDB.Types;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Custode.UI
{
    /// <summary>
    /// Finestra del trading: le offerte in partenza e quelle in arrivo, con accetta e rifiuta. Si offre
    /// dallo zaino con Maiusc + clic sull'oggetto.
    /// </summary>
    public class TradeWindow : MonoBehaviour
    {
        private bool open;
        /// <summary>
        /// Time.time before which Update skips the table scan; it is pushed 0.4 s ahead after each
        /// refresh.
        /// </summary>
        private float dataAt;
        private readonly List<TradeOffer> incoming = new List<TradeOffer>();
        private readonly List<TradeOffer> outgoing = new List<TradeOffer>();
        /// <summary>
        /// Maps item key to display name, filled from ItemDef the first time a refresh finds it
        /// empty.
        /// </summary>
        private readonly Dictionary<string, string> names = new Dictionary<string, string>();
        public static string Target = "";
        /// <summary>
        /// Set from priceText only when it parses; the lists show prices divided by 100.
        /// </summary>
        public static uint Price;
        private string priceText = "0";

        private void Update()
        {
            // H toggles the panel, freeing and showing the cursor while open and locking it again
            // on close.
            if (HudKit.Pressed(Key.H)) { open = !open; Cursor.lockState = open ? CursorLockMode.None : CursorLockMode.Locked; Cursor.visible = open; }
            var net = HudKit.Net;
            // Nothing is scanned while closed, without a connection, or before the throttle
            // expires, so the lists can lag the table by up to 0.4 s.
            if (!open || net == null || Time.time < dataAt) return;
            dataAt = Time.time + 0.4f;
            incoming.Clear(); outgoing.Clear();
            // Offers that are neither to nor from the local player are skipped; an offer with both
            // ends local lands only in incoming, because To is tested first.
            foreach (var t in net.Conn.Db.TradeOffer.Iter())
            {
                if (t.To.Equals(net.LocalIdentity)) incoming.Add(t);
                else if (t.From.Equals(net.LocalIdentity)) outgoing.Add(t);
            }
            // The cache loads only while empty, so if ItemDef has no rows yet it is retried on the
            // next refresh.
            if (names.Count == 0) foreach (var d in net.Conn.Db.ItemDef.Iter()) names[d.Key] = d.Name;
        }

        /// <summary>
        /// Falls back to the raw key when no name is cached.
        /// </summary>
        private string N(string k) => names.TryGetValue(k, out var v) ? v : k;

        private void OnGUI()
        {
            if (!open) return;
            var net = HudKit.Net;
            GUI.depth = 2;
            float u = HudKit.U;
            // Base size is 600 by 520 scaled by HudKit.U, capped to leave 15 px on each side; e.g.
            // U = 2 on 1280x720 gives w = min(1250, 1200) = 1200 and h = min(690, 1040) = 690.
            float w = Mathf.Min(Screen.width - 30, 600 * u), h = Mathf.Min(Screen.height - 30, 520 * u);
            var panel = new Rect((Screen.width - w) / 2, (Screen.height - h) / 2, w, h);
            HudKit.Box(panel, new Color(0.11f, 0.08f, 0.06f, 0.97f));
            HudKit.Frame(panel, HudKit.Gold, 2 * u);
            HudKit.Text(new Rect(panel.x, panel.y + 8 * u, w, 34 * u), "Scambi", 26, HudKit.Gold, TextAnchor.MiddleCenter);

            GUILayout.BeginArea(new Rect(panel.x + 20 * u, panel.y + 50 * u, w - 40 * u, h - 66 * u));
            var txt = HudKit.Label(15, HudKit.Parchment);
            GUILayout.Label("Per offrire: scrivi il nome di chi riceve e il prezzo in corone (0 = dono), poi apri lo zaino (C) e fai Maiusc + clic sull'oggetto. Dovete stare vicini.", new GUIStyle(txt) { wordWrap = true });
            GUILayout.BeginHorizontal();
            GUILayout.Label("A chi:", txt, GUILayout.Width(70 * u));
            Target = GUILayout.TextField(Target, 30, GUILayout.Width(200 * u));
            GUILayout.Label("Corone:", txt, GUILayout.Width(80 * u));
            priceText = GUILayout.TextField(priceText, 7, GUILayout.Width(90 * u));
            // An empty or non-numeric field leaves Price at its last value; the 7-character limit
            // keeps it below ten million.
            if (uint.TryParse(priceText, out uint p)) Price = p;
            GUILayout.EndHorizontal();

            GUILayout.Space(10);
            GUILayout.Label("Offerte per te", HudKit.Label(18, HudKit.Gold));
            if (incoming.Count == 0) GUILayout.Label("nessuna", txt);
            foreach (var t in incoming)
            {
                GUILayout.BeginHorizontal(GUI.skin.box);
                // Integer division by 100 drops the remainder, so a price of 250 reads as 2
                // corone; quantity shows only above 1, and a zero price reads as a gift.
                GUILayout.Label($"{t.FromName}: {N(t.ItemKey)}{(t.Qty > 1 ? $" x{t.Qty}" : "")}{(t.Price > 0 ? $"  per {t.Price / 100} corone" : "  in dono")}", txt);
                // Both buttons send the offer id to TradeAnswer, true to accept and false to
                // refuse; the lists reflect the outcome only after the next refresh.
                if (GUILayout.Button("Accetta", GUILayout.Width(100 * u))) net.Conn.Reducers.TradeAnswer(t.Id, true);
                if (GUILayout.Button("Rifiuta", GUILayout.Width(100 * u))) net.Conn.Reducers.TradeAnswer(t.Id, false);
                GUILayout.EndHorizontal();
            }

            GUILayout.Space(10);
            GUILayout.Label("Le tue offerte", HudKit.Label(18, HudKit.Gold));
            if (outgoing.Count == 0) GUILayout.Label("nessuna", txt);
            foreach (var t in outgoing)
            {
                GUILayout.BeginHorizontal(GUI.skin.box);
                GUILayout.Label($"{N(t.ItemKey)}{(t.Qty > 1 ? $" x{t.Qty}" : "")}{(t.Price > 0 ? $"  per {t.Price / 100} corone" : "  in dono")}", txt);
                // Withdrawing an own offer uses the same call as refusing, with false.
                if (GUILayout.Button("Ritira", GUILayout.Width(100 * u))) net.Conn.Reducers.TradeAnswer(t.Id, false);
                GUILayout.EndHorizontal();
            }

            GUILayout.Space(10);
            // Closes the panel and locks the cursor.
            if (GUILayout.Button("Chiudi (H)", GUILayout.Height(32 * u))) { open = false; Cursor.lockState = CursorLockMode.Locked; }
            GUILayout.EndArea();
        }
    }
}
