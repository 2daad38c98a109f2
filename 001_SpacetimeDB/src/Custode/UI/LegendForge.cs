/*
 * Holds shared world lookup tables and helpers for the UI. It also holds a MonoBehaviour that
 * opens a forge or altar panel when the local player stands near one. WorldTables keeps parallel
 * arrays that share one index (city, tier, origin, pet, weather, rank). Its helpers scan the
 * client's SpacetimeDB tables for rows owned by the local identity. LegendForge polls those tables
 * every 0.4 seconds in Update to find a nearby tomb, forge NPC or altar, and caches the player's
 * inventory only while its panel is open. Pressing X loots a tomb or opens or closes the panel,
 * and OnGUI draws buttons that each call a server reducer.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using SpacetimeDB.Types;
using Custode.Network;

namespace Custode.UI
{
    /// <summary>
    /// Arrays that share an index must keep the same order and length; Cities, CityX and CityZ
    /// describe cities 0 to 3, the indexes that NearestCity and OriginRep use.
    /// </summary>
    public static class WorldTables
    {
        public static readonly string[] Cities = { "Kermas", "Borgomarino", "Pietralta", "Vallechiara" };
        public static readonly float[] CityX = { 0f, 85f, -60f, -95f };
        public static readonly float[] CityZ = { 0f, -60f, 120f, 55f };

        public static readonly string[] Tiers = { "Sospetto", "Neutrale", "Amico", "Onorato", "Venerato", "Esaltato" };
        /// <summary>
        /// Tier only compares entries from index 2 upward; negative points give index 0 and 0 to
        /// 249 give index 1, so the first two values are never read.
        /// </summary>
        public static readonly int[] TierMin = { int.MinValue, 0, 250, 1000, 3000, 6000 };
        public static readonly string[] TierPerk =
        {
            "prezzi +10%, niente case", "", "prezzi -3%", "prezzi -6%, oggetti dell'Intendente",
            "prezzi -10%, armi della citta'", "prezzi -15%, titolo di Eroe",
        };

        public static readonly string[] Origins = { "Orfano di Kermas", "Figlio del fabbro", "Novizio di Monte Alter",
                                                    "Carovaniere del Daruk", "Nobile decaduto", "Cacciatore del Dalmar", "Marinaio del delta" };
        public static readonly string[] OriginPerk =
        {
            "Conosci i vicoli: -5% sui prezzi a Kermas e parti Amico di Kermas.",
            "La forgia e' casa tua: riparazioni a meta' prezzo e +5 qualita' quando forgi; Pietralta ti conosce.",
            "Le preghiere del monte: +10% alle cure che dai, +5% a quelle che ricevi; parti Amico di Pietralta.",
            "La strada insegna: -7% su tutto quello che compri, +10% su quello che vendi, un po' di fama in ogni citta'.",
            "Il nome resta: 10 monete d'oro in piu' all'inizio, tassa della banca dimezzata, Kermas ti rispetta.",
            "Figlio dei prati: +20% esperienza dalle bestie, scuoi meglio, parti Amico di Vallechiara.",
            "Il mare nel sangue: la pesca cresce il doppio, pesci rari piu' facili, parti Amico di Borgomarino.",
        };

        public static readonly string[] Pets = { "Cane da caccia", "Gatto di bottega", "Falco pellegrino", "Volpe rossa",
                                                 "Gufo reale", "Lupacchiotto", "Coniglio delle nebbie", "Corvo parlante" };
        /// <summary>
        /// Parallel to Pets and PetText by index, so all three must keep the same order.
        /// </summary>
        public static readonly ulong[] PetPrice = { 3000, 1500, 8000, 5000, 6000, 0, 1000, 4000 };
        public static readonly string[] PetText =
        {
            "+1% esperienza per livello del cane.", "+1% monete dai nemici per livello.",
            "+0,5% danni per livello (il Ramingo lo paga meta').", "Piu' erbe raccolte (+2% per livello).",
            "Rigenera il tuo mana (di notte e di giorno).", "+1% danni con le armi per livello.",
            "+0,5% schivata per livello.", "Ti tiene compagnia e parla troppo: un amico, non un'arma.",
        };

        public static readonly string[] WeatherNames = { "Sereno", "Nuvoloso", "Pioggia", "Nebbia", "Neve", "Temporale" };
        public static readonly string[] WeatherFx =
        {
            "Fuoco +5%", "", "Fuoco -20%, archi -10%, pesca abbondante, erbe che ricrescono prima",
            "i mostri ti notano piu' tardi, lame e archi +10%, Luce -10%",
            "Gelo +15%, il vigore cala fuori dalle citta'", "fulmini fuori dalle citta', Arcano +10%, archi -10%",
        };

        public static readonly string[] Ranks = { "E", "D", "C", "B", "A", "S" };
        public static readonly string[] Diff = { "media", "media", "alta", "alta", "leggendaria", "leggendaria" };
        /// <summary>
        /// Parallel to Ranks, Diff and RankColor by index.
        /// </summary>
        public static readonly uint[] RankMin = { 10, 20, 35, 50, 70, 90 };
        public static readonly Color[] RankColor = {
            new Color(0.6f, 0.8f, 0.6f), new Color(0.35f, 0.9f, 0.4f), new Color(0.35f, 0.6f, 1f),
            new Color(0.7f, 0.4f, 1f), new Color(1f, 0.6f, 0.2f), new Color(1f, 0.25f, 0.2f),
        };

        // Now() segue il tick dell'orologio del mondo
        // tra un aggiornamento e l'altro del server
        private static ulong tick;
        /// <summary>
        /// -1 means no clock row has been seen yet, so Now returns 0 until the first one arrives.
        /// </summary>
        private static float tickAt = -1f;
        /// <summary>
        /// When the server clock row shows a new tick, records the local unscaled time it was seen;
        /// between updates it adds 10 ticks per elapsed second. Example: tick 500 seen at 12.0 s
        /// and queried at 12.35 s gives 500 + 3 = 503, since the fraction is truncated.
        /// </summary>
        public static ulong Now(NetworkManager nm)
        {
            foreach (var c in nm.Conn.Db.ServerClock.Iter())
                if (c.Tick != tick) { tick = c.Tick; tickAt = Time.unscaledTime; }
            return tickAt < 0f ? 0 : tick + (ulong)Mathf.Max(0f, (Time.unscaledTime - tickAt) * 10f);
        }

        public static string Span(ulong ticks)
        {
            // Ticks are tenths of a second, matching Now's rate; 45000 ticks is 4500 s, that is 75
            // min, shown as 1 h 15 min, while 48 hours or more switches to whole days.
            ulong s = ticks / 10;
            if (s < 60) return s + " s";
            ulong m = s / 60;
            if (m < 60) return m + " min";
            ulong h = m / 60;
            return h < 48 ? h + " h " + (m % 60) + " min" : (h / 24) + " giorni";
        }

        /// <summary>
        /// Splits one coin count by hundreds and tens: 1234 becomes 12 co 3 ca 4 cr.
        /// </summary>
        public static string Gold(ulong c) { return (c / 100) + " co " + (c / 10 % 10) + " ca " + (c % 10) + " cr"; }

        /// <summary>
        /// Starting reputation that an origin index (into Origins) gives with a city index; origin
        /// 3 gets 100 with every city and unlisted pairs get 0.
        /// </summary>
        public static int OriginRep(int org, int city)
        {
            if (org == 0 && city == 0) return 250;
            if (org == 6 && city == 1) return 250;
            if (org == 2 && city == 2) return 250;
            if (org == 1 && city == 2) return 150;
            if (org == 5 && city == 3) return 250;
            if (org == 4 && city == 0) return 150;
            if (org == 3) return 100;
            return 0;
        }

        /// <summary>
        /// Example: 1200 points passes 250 (t = 2) and 1000 (t = 3) but not 3000, so it returns 3;
        /// any value from 0 to 249 stays at 1.
        /// </summary>
        public static int Tier(int pts)
        {
            if (pts < 0) return 0;
            int t = 1;
            for (int i = 2; i < TierMin.Length; i++) if (pts >= TierMin[i]) t = i;
            return t;
        }

        /// <summary>
        /// Adds the origin bonus to the points in the first CityRep row matching the local player
        /// and city; with no such row only the bonus counts.
        /// </summary>
        public static int RepPoints(NetworkManager nm, int org, int city)
        {
            int pts = OriginRep(org, city);
            foreach (var r in nm.Conn.Db.CityRep.Iter())
                if (r.Player.Equals(nm.LocalIdentity) && r.City == city) return pts + r.Points;
            return pts;
        }

        // Zone di pesca da 0 a 3; -1 se nessuna.
        public static int FishZone(float x, float z)
        {
            // Checks run in order, so a point inside two regions takes the earlier zone: zones 1
            // and 2 are circles of radius 26 and 32, zone 3 is everything west of x -232, zone 0 a
            // strip 32 wide around x 80 limited to |z| < 230.
            if (new Vector2(x - 101, z + 100).magnitude < 26) return 1;
            if (new Vector2(x - 120, z + 165).magnitude < 32) return 2;
            if (x < -232) return 3;
            if (Mathf.Abs(x - 80) < 16 && Mathf.Abs(z) < 230) return 0;
            return -1;
        }

        public static string Dir(float dx, float dz)
        {
            string[] d = { "nord", "nord-est", "est", "sud-est", "sud", "sud-ovest", "ovest", "nord-ovest" };
            // Atan2(dx, dz) measures clockwise from +z, so +z is north and +x east; adding 22.5
            // centres each 45-degree sector. Example: dx -1, dz 0 gives -90, then 270, and 292.5 /
            // 45 = 6, west; 350 degrees gives 8, which wraps to 0, north.
            float ang = Mathf.Atan2(dx, dz) * Mathf.Rad2Deg;
            if (ang < 0) ang += 360;
            return d[(int)((ang + 22.5f) / 45) % 8];
        }

        /// <summary>
        /// Returns the first PlayerCharacter row owned by the local identity, or null when the
        /// client cache holds none.
        /// </summary>
        public static PlayerCharacter Me(NetworkManager nm)
        {
            foreach (var c in nm.Conn.Db.PlayerCharacter.Iter())
                if (c.Player.Equals(nm.LocalIdentity)) return c;
            return null;
        }

        public static PlayerExtra Extra(NetworkManager nm)
        {
            foreach (var x in nm.Conn.Db.PlayerExtra.Iter())
                if (x.Player.Equals(nm.LocalIdentity)) return x;
            return null;
        }

        // Inventario disponibile (non equipaggiato) di una chiave.
        public static uint Count(NetworkManager nm, string key)
        {
            uint n = 0;
            // Quantities from every unequipped stack with this key are summed, so split stacks
            // count together.
            foreach (var it in nm.Conn.Db.InventoryItem.Iter())
                if (it.Owner.Equals(nm.LocalIdentity) && it.Key == key && !it.Equipped) n += it.Qty;
            return n;
        }

        /// <summary>
        /// Measures from the player transform given by HudKit on the x/z plane and returns the
        /// first NPC of that shop type within r, not necessarily the closest.
        /// </summary>
        public static NpcProfile NearShop(NetworkManager nm, byte shop, float r)
        {
            var me = HudKit.Player;
            if (me == null) return null;
            Vector2 m = new Vector2(me.position.x, me.position.z);
            foreach (var n in nm.Conn.Db.NpcProfile.Iter())
                if (n.ShopType == shop && (new Vector2(n.X, n.Z) - m).magnitude < r) return n;
            return null;
        }

        // Citta' piu' vicina entro max; -1 se nessuna.
        public static int NearestCity(float x, float z, float max)
        {
            // A circle of radius 30 around (-91, -22) returns city 0 before the search, whatever
            // max is; otherwise the closest of the four city centres strictly under max wins.
            if (new Vector2(x + 91, z + 22).magnitude < 30) return 0;
            int best = -1;
            float bestD = max;
            for (int c = 0; c < 4; c++)
            {
                float d = new Vector2(x - CityX[c], z - CityZ[c]).magnitude;
                if (d < bestD) { bestD = d; best = c; }
            }
            return best;
        }

        /// <summary>
        /// Passing true frees and shows the cursor for menus; false locks and hides it.
        /// </summary>
        public static void Lock(bool open)
        {
            Cursor.lockState = open ? CursorLockMode.None : CursorLockMode.Locked;
            Cursor.visible = open;
        }
    }

    public class LegendForge : MonoBehaviour
    {
        /// <summary>
        /// Index 0 is empty so the loop index equals the aura code sent to ForgeUnlock, 1 to 5.
        /// </summary>
        static readonly string[] Auras = { "", "Brace (3 scaglie di drago)", "Gelo (3 pellicce di yeti)",
            "Ombra (3 essenze spettrali)", "Luce (5 acque sante)", "Sangue (3 corna di demone)" };
        static readonly string[] Heralds = { "Araldo del Fuoco Nero", "Araldo dell'Ultimo Inverno",
            "Araldo del Velo Strappato", "Araldo della Fame Antica" };
        /// <summary>
        /// Index 0 is empty so loop indexes 1 to 4 double as the effect code sent to ForgeWeaponFx.
        /// </summary>
        static readonly string[] Fx = { "", "Brace (2 scaglie)", "Gelo (2 pellicce)", "Luce (3 acque sante)",
            "Ombra (2 essenze)" };

        bool open;
        int mode; // 1 forgia, 2 araldo
        /// <summary>
        /// Next unscaled time at which Update rescans the tables; setting it to 0 forces a rescan
        /// on the next frame.
        /// </summary>
        float dataAt;
        readonly List<InventoryItem> items = new List<InventoryItem>();
        /// <summary>
        /// Inventory ids that have a PersonalItem row; the panel leaves these out of awakening and
        /// lists them under the permanent weapon mark section.
        /// </summary>
        readonly HashSet<ulong> personal = new HashSet<ulong>();
        /// <summary>
        /// Item definitions by key, filled on the first refresh while open and kept after that.
        /// </summary>
        readonly Dictionary<string, ItemDef> defs = new Dictionary<string, ItemDef>();
        string forgeName = "";
        Vector2 scroll;
        Tomb nearTomb;
        bool nearForge;
        bool nearAltar;

        void Update()
        {
            var n = HudKit.Net;
            if (n == null) return;
            var me = HudKit.Player;
            if (me == null) return;
            Vector2 m = new Vector2(me.position.x, me.position.z);

            // Proximity and inventory scans run at most every 0.4 s instead of every frame.
            if (Time.unscaledTime >= dataAt)
            {
                dataAt = Time.unscaledTime + 0.4f;
                nearTomb = null;
                // A tomb counts when it is within 4 m and either owned by the player or contested
                // with the player recorded as killer; if several qualify, the last one iterated
                // wins.
                foreach (var t in n.Conn.Db.Tomb.Iter())
                    if ((new Vector2(t.X, t.Z) - m).magnitude < 4f
                        && (t.Owner.Equals(n.LocalIdentity)
                            || (t.Contested && t.HasKiller && t.Killer.Equals(n.LocalIdentity))))
                        nearTomb = t;
                nearForge = false;
                foreach (var p in n.Conn.Db.NpcProfile.Iter())
                    if (p.Id == "pa_fabbro" && (new Vector2(p.X, p.Z) - m).magnitude < 7f) nearForge = true;
                nearAltar = (new Vector2(-145f, 175f) - m).magnitude < 14f;
                // Inventory lists are rebuilt only while the panel is open, so a closed panel
                // skips the inventory scan.
                if (open)
                {
                    items.Clear();
                    personal.Clear();
                    foreach (var it in n.Conn.Db.InventoryItem.Iter())
                        if (it.Owner.Equals(n.LocalIdentity)) items.Add(it);
                    foreach (var pi in n.Conn.Db.PersonalItem.Iter())
                        personal.Add(pi.InvId);
                    if (defs.Count == 0)
                        foreach (var d in n.Conn.Db.ItemDef.Iter()) defs[d.Key] = d;
                }
            }

            if (HudKit.Pressed(Key.X))
            {
                // X is handled in priority order: close the panel, else loot a tomb, else open;
                // the forge wins over the altar when both are in range.
                if (open) Close();
                else if (nearTomb != null) n.Conn.Reducers.LootTomb(nearTomb.Id);
                else if (nearForge || nearAltar)
                {
                    mode = nearForge ? 1 : 2;
                    open = true;
                    Cursor.lockState = CursorLockMode.None;
                    Cursor.visible = true;
                    // Forces the next Update to refill items, personal and defs at once instead of
                    // after up to 0.4 s.
                    dataAt = 0;
                }
            }
            // Moving out of range of both the forge and the altar shuts the panel even mid-use.
            if (open && !nearForge && !nearAltar) Close();
        }

        void Close()
        {
            open = false;
            Cursor.lockState = CursorLockMode.Locked;
        }

        void OnGUI()
        {
            float u = HudKit.U;
            // When closed, only draws a hint at two thirds of screen height, chosen in the same
            // priority as the X key.
            if (!open)
            {
                string hint = nearTomb != null ? "X: riprendi cio' che e' nella tomba"
                    : nearForge ? "X: Forgia delle Leggende"
                    : nearAltar ? "X: chiama un Araldo della Soglia" : "";
                if (hint.Length > 0)
                    HudKit.Text(new Rect(0, Screen.height * 0.66f, Screen.width, 26 * u), hint,
                        17, HudKit.Gold, TextAnchor.MiddleCenter);
                return;
            }
            var n = HudKit.Net;
            if (n == null) return;
            GUI.depth = 2;
            // The panel is 760 by 600 scaled by HudKit.U, shrunk to keep a 15-pixel margin on each
            // side of small screens, and centred.
            float w = Mathf.Min(Screen.width - 30f, 760f * u);
            float h = Mathf.Min(Screen.height - 30f, 600f * u);
            var r = new Rect((Screen.width - w) * 0.5f, (Screen.height - h) * 0.5f, w, h);
            HudKit.Box(r, new Color(0.10f, 0.05f, 0.04f, 0.97f));
            HudKit.Frame(r, HudKit.Gold, 2 * u);
            HudKit.Text(new Rect(r.x, r.y + 8 * u, w, 34 * u),
                mode == 1 ? "Forgia delle Leggende" : "Altare del Custode",
                26, HudKit.Gold, TextAnchor.MiddleCenter);
            // Returning right after Close skips the rest of this frame's drawing before any
            // GUILayout area is begun.
            if (GUI.Button(new Rect(r.xMax - 120 * u, r.y + 12 * u, 100 * u, 28 * u), "Chiudi (X)")) { Close(); return; }

            GUILayout.BeginArea(new Rect(r.x + 16 * u, r.y + 52 * u, w - 32 * u, h - 68 * u));
            scroll = GUILayout.BeginScrollView(scroll);
            var head = HudKit.Label(17, HudKit.Gold, TextAnchor.UpperLeft);
            var txt = new GUIStyle(HudKit.Label(14, HudKit.Parchment, TextAnchor.UpperLeft)) { wordWrap = true };
            if (mode == 2)
            {
                GUILayout.Label("Gli Araldi rispondono solo a chi e' al livello 100 con tutte le caratteristiche a 25. Si combattono DA SOLI: se qualcuno entra nel cerchio (40 m), la Prova non vale. Hai 15 minuti.", txt);
                // Herald index 0 to 3 goes straight to HeraldChallenge and the panel closes; the
                // client sends the request without checking the requirements in the text.
                for (byte i = 0; i < 4; i++)
                    if (GUILayout.Button("Chiama: " + Heralds[i], GUILayout.Height(34 * u)))
                    { n.Conn.Reducers.HeraldChallenge(i); Close(); }
            }
            else
            {
                GUILayout.Label("AURE (anche 20 monete d'oro)", head);
                for (byte a = 1; a <= 5; a++)
                    if (GUILayout.Button(Auras[a])) n.Conn.Reducers.ForgeUnlock(a);
                GUILayout.Label("EMBLEMI (2 ossa antiche e 20 monete d'oro)", head);
                GUILayout.BeginHorizontal();
                for (byte b = 1; b <= 8; b++)
                    if (GUILayout.Button("Emblema " + b)) n.Conn.Reducers.ForgeUnlock((byte)(10 + b));
                GUILayout.EndHorizontal();
                GUILayout.Label("RISVEGLIARE UN OGGETTO EPICO (5 scaglie di drago e 50 monete d'oro)", head);
                GUILayout.BeginHorizontal();
                GUILayout.Label("Nome:", txt, GUILayout.Width(60 * u));
                // The name is capped at 32 characters, stays after a press and goes with every
                // awaken button.
                forgeName = GUILayout.TextField(forgeName, 32, GUILayout.Width(300 * u));
                GUILayout.EndHorizontal();
                foreach (var it in items)
                {
                    // Only non-personal items of rarity 3 or above are offered; equipped items are
                    // included because items holds every owned row.
                    if (personal.Contains(it.Id)) continue;
                    if (ItemInfo.RarityOf(it.Key) < 3) continue;
                    // Falls back to the raw key when defs has no entry for it.
                    string nm = defs.TryGetValue(it.Key, out var d) ? d.Name : it.Key;
                    if (GUILayout.Button("Risveglia: " + nm))
                        n.Conn.Reducers.ForgeAwaken(it.Id, forgeName);
                }
                GUILayout.Label("SEGNO PERMANENTE SULL'ARMA RISVEGLIATA (anche 30 monete d'oro)", head);
                foreach (var it in items)
                {
                    if (!personal.Contains(it.Id)) continue;
                    string nm = defs.TryGetValue(it.Key, out var d) ? d.Name : it.Key;
                    GUILayout.BeginHorizontal();
                    GUILayout.Label(nm, txt, GUILayout.Width(220 * u));
                    // Each personal item gets one button per effect code 1 to 4, sent with that
                    // item's id.
                    for (byte f = 1; f <= 4; f++)
                        if (GUILayout.Button(Fx[f])) n.Conn.Reducers.ForgeWeaponFx(it.Id, f);
                    GUILayout.EndHorizontal();
                }
            }
            GUILayout.EndScrollView();
            GUILayout.EndArea();
        }
    }
}
