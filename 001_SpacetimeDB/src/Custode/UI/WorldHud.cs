/*
 * A Unity HUD component that every 0.3 seconds reads the client-side tables of the SpacetimeDB
 * connection into cached fields: the single context action near the player, the two class
 * abilities, the weather, a world-boss banner, unread letters and, while a house is open, the
 * backpack and chest lists. Update runs that refresh and turns keys 7, 8 and Z into reducer calls
 * through Use and Act. OnGUI and its helpers draw from those cached fields. Act and Refresh share
 * ctxKind, ctxPortal, ctxHerb and nearHouse. Setting dataAt to 0 forces a refresh on the next
 * Update. Every reducer call is wrapped in try/catch, and its exceptions are discarded.
 */
using System.Collections.Generic;
using Custode.Network;
using SpacetimeDB.Types;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Custode.UI
{
    /// <summary>
    /// Case, portali/arene, raccolta, pesca, lettere, colossi del mondo,
    /// tecniche di classe e clima.
    /// </summary>
    public class WorldHud : MonoBehaviour
    {
        /// <summary>
        /// Set by the fishing cast in Act. FishingUntil is compared with scaled Time.time, not
        /// unscaled time. Being public static, both values are reachable without a reference to
        /// this component.
        /// </summary>
        public static float FishingUntil;
        public static Vector3 FishingAt;

        /// <summary>
        /// The house-close check comes before the HudKit.Typing guard, so it runs even when that
        /// guard would skip the key handling. A null nearHouse means the last refresh found no
        /// house in range, so walking away closes the panel.
        /// </summary>
        void Update()
        {
            NetworkManager nm = HudKit.Net;
            if (nm == null || CharacterCreation.IsOpen) return;
            // Throttle example: at unscaledTime 10.0 with dataAt at 9.9, Refresh runs and dataAt
            // becomes 10.3, so the tables are scanned at most about three times a second.
            if (Time.unscaledTime >= dataAt) { dataAt = Time.unscaledTime + 0.3f; Refresh(nm); }
            Keyboard k = Keyboard.current;
            if (k == null) return;
            if (houseOpen)
            {
                if (nearHouse == null || k.escapeKey.wasPressedThisFrame) CloseHouse();
            }
            if (HudKit.Typing()) return;
            if (k.digit7Key.wasPressedThisFrame) Use(nm, 0);
            if (k.digit8Key.wasPressedThisFrame) Use(nm, 1);
            if (k.zKey.wasPressedThisFrame) Act(nm);
        }

        // ----- dati del frame

        float dataAt;
        string hint = "";
        int ctxKind;          // 0 niente, 1 esci portale, 2 entra portale, 3 casa, 4 erba, 5 acque
        uint ctxPortal;
        ulong ctxHerb;
        /// <summary>
        /// Chosen in Refresh by the AbilityDef keys "k" and "o" followed by the class id. Either
        /// can stay null, and then its slot shows "-" and its key does nothing.
        /// </summary>
        AbilityDef defenseAbility, classArtAbility;
        int defenseRank = 1;
        /// <summary>
        /// Index 0 is the defense slot and index 1 is the class art. readyAt holds the unscaled
        /// time at which the slot can fire again. cdLen holds the full cooldown, which Slot uses to
        /// size the shading.
        /// </summary>
        readonly float[] readyAt = new float[2];
        readonly float[] cdLen = new float[2];
        string weatherLine = "", bossLine = "";
        /// <summary>
        /// A negative value means no living enemy matched the boss, and OnGUI then draws no health
        /// bar.
        /// </summary>
        float bossFrac = -1f;
        int unread;
        /// <summary>
        /// Maps item keys to display names for N, which falls back to the raw key.
        /// </summary>
        readonly Dictionary<string, string> names = new Dictionary<string, string>();

        /// <summary>
        /// The context fields are cleared first, so a target the player has left stops showing. The
        /// checks run in priority order: portal exit, portal entry, house, herb, then fishing
        /// water. Each later check runs only while ctxKind is still 0.
        /// </summary>
        void Refresh(NetworkManager nm)
        {
            Transform pl = HudKit.Player;
            ctxKind = 0; hint = ""; nearHouse = null;

            // The names cache is filled only while it is empty. An empty ItemDef table is
            // therefore retried on the next refresh, but items added after the first fill are
            // never picked up.
            if (names.Count == 0) foreach (ItemDef d in nm.Conn.Db.ItemDef.Iter()) names[d.Key] = d.Name;

            if (pl != null)
            {
                // Distances use only the x and z plane, so height difference is ignored.
                Vector2 p = new Vector2(pl.position.x, pl.position.z);
                // Being within 45 units of any portal's arena coordinates offers the exit. This
                // test wins over every other action.
                foreach (Portal po in nm.Conn.Db.Portal.Iter())
                    if ((new Vector2(po.ArenaX, po.ArenaZ) - p).magnitude < 45f)
                    { ctxKind = 1; hint = "Z: esci dal portale (" + po.Name + (po.State == 3 ? ", conquistato" : "") + ")"; break; }
                // Entry is offered only for portals in state 1 or 2 within 7 units. Rank is capped
                // at 5 before it indexes the difficulty and minimum-level tables.
                if (ctxKind == 0)
                    foreach (Portal po in nm.Conn.Db.Portal.Iter())
                        if (po.State == 1 || po.State == 2)
                            if ((new Vector2(po.X, po.Z) - p).magnitude < 7f)
                            {
                                ctxKind = 2; ctxPortal = po.Id;
                                hint = "Z: entra nel " + po.Name + "  (difficolta' " + WorldTables.Diff[Mathf.Min(5, (int)po.Rank)]
                                    + ", livello " + po.Level + ", dal livello " + WorldTables.RankMin[Mathf.Min(5, (int)po.Rank)] + ")";
                                break;
                            }
                // Rent is shown as Rent / 100 with integer division, so a Rent of 1250 reads as
                // 12.
                if (ctxKind == 0)
                    foreach (House h in nm.Conn.Db.House.Iter())
                        if ((new Vector2(h.X, h.Z) - p).magnitude < 9f)
                        {
                            ctxKind = 3; nearHouse = h;
                            bool mine = h.HasOwner && h.Owner.Equals(nm.LocalIdentity);
                            hint = mine ? "Z: entra in casa (" + h.Name + ")"
                                : (h.HasOwner ? h.Name : "Z: casa in affitto a " + WorldTables.Cities[Mathf.Min(3, (int)h.City)]
                                    + " - " + (h.Rent / 100).ToString() + " monete d'oro a settimana");
                            break;
                        }
                // Herb nodes with Amount 0 are skipped, so an exhausted node offers nothing.
                if (ctxKind == 0)
                    foreach (HerbNode hn in nm.Conn.Db.HerbNode.Iter())
                        if (hn.Amount > 0 && (new Vector2(hn.X, hn.Z) - p).magnitude < 3.5f)
                        { ctxKind = 4; ctxHerb = hn.Id; hint = "Z: raccogli " + N(hn.Herb); break; }
                // The fishing hint appears whether or not the player owns a rod. Only the wording
                // changes.
                if (ctxKind == 0 && WorldTables.FishZone(p.x, p.y) >= 0)
                {
                    ctxKind = 5;
                    hint = WorldTables.Count(nm, "canna_pesca") > 0 ? "Z: pesca" : "Qui si pesca: serve una canna da pesca (emporio o Mastro pescatore)";
                }
            }

            // The abilities are reset before the scan. If several rows match a key, the last one
            // iterated wins. defenseRank stays 1 when no "def" skill row exists for the local
            // player.
            defenseAbility = null; classArtAbility = null; defenseRank = 1;
            PlayerCharacter me = WorldTables.Me(nm);
            if (me != null)
            {
                foreach (AbilityDef a in nm.Conn.Db.AbilityDef.Iter())
                {
                    if (a.Key == "k" + me.ClassId) defenseAbility = a;
                    else if (a.Key == "o" + me.ClassId) classArtAbility = a;
                }
                foreach (PlayerSkill ps in nm.Conn.Db.PlayerSkill.Iter())
                    if (ps.Player.Equals(nm.LocalIdentity) && ps.Key == "def") defenseRank = ps.Rank;
            }

            weatherLine = "";
            // The weather index is clamped to 0..5. A weather with an empty effect text leaves the
            // line blank. With several rows, the last one that has an effect text wins.
            foreach (WorldTime wt in nm.Conn.Db.WorldTime.Iter())
            {
                int w = Mathf.Clamp((int)wt.Weather, 0, 5);
                if (WorldTables.WeatherFx[w].Length > 0) weatherLine = WorldTables.WeatherNames[w] + ": " + WorldTables.WeatherFx[w];
            }

            bossLine = ""; bossFrac = -1f;
            // For a living boss, its health fraction comes from the enemy row with the same id.
            // Max(1, MaxHp) keeps the division away from zero, so Hp 300 of 1200 gives 0.25. The
            // distance is truncated to whole metres. With several bosses, the last row written
            // sets the banner.
            foreach (WorldBoss wb in nm.Conn.Db.WorldBoss.Iter())
            {
                if (wb.Alive)
                {
                    foreach (Enemy e in nm.Conn.Db.Enemy.Iter())
                        if (e.Id == wb.EnemyId && !e.Dead) bossFrac = (float)e.Hp / Mathf.Max(1, e.MaxHp);
                    string dist = pl != null
                        ? " - " + ((int)new Vector2(wb.X - pl.position.x, wb.Z - pl.position.z).magnitude) + " m a "
                          + WorldTables.Dir(wb.X - pl.position.x, wb.Z - pl.position.z)
                        : "";
                    bossLine = "COLOSSO: " + wb.Name + " presso " + wb.Place + dist;
                }
                else if (wb.Warned)
                    bossLine = "Tra poco " + wb.Name + " si risveglia presso " + wb.Place;
            }

            unread = 0;
            foreach (Letter l in nm.Conn.Db.Letter.Iter())
                if (l.Player.Equals(nm.LocalIdentity) && !l.Read) unread++;

            // The house lists are rebuilt only while the panel is open, and equipped items are
            // left out of the backpack.
            if (houseOpen)
            {
                inv.Clear(); chest.Clear();
                foreach (InventoryItem it in nm.Conn.Db.InventoryItem.Iter())
                    if (it.Owner.Equals(nm.LocalIdentity) && !it.Equipped) inv.Add(it);
                if (nearHouse != null)
                    foreach (HouseItem hi in nm.Conn.Db.HouseItem.Iter())
                        if (hi.HouseId == nearHouse.Id) chest.Add(hi);
            }
        }

        string N(string k) { return names.TryGetValue(k, out string n) ? n : k; }

        /// <summary>
        /// The cooldown is tracked only on the client. If the reducer call throws, the method
        /// returns before any cooldown starts. The defense cooldown is Cd / 10, cut by 6% per rank
        /// above 1. Cd 300 at rank 3 gives 30 × 0.88 = 26.4. The class-art cooldown is a fixed 2,
        /// and neither cooldown goes below 1.
        /// </summary>
        void Use(NetworkManager nm, int i)
        {
            AbilityDef def = i == 0 ? defenseAbility : classArtAbility;
            if (def == null || Time.unscaledTime < readyAt[i]) return;
            try { if (i == 0) nm.Conn.Reducers.UseDefense(); else nm.Conn.Reducers.UseClassArt(AbilityBar.PvpTarget ?? ""); }
            catch { return; }
            float basecd = def.Cd / 10f * (i == 0 ? (100 - 6 * (defenseRank - 1)) / 100f : 1f);
            cdLen[i] = Mathf.Max(1f, i == 0 ? basecd : 2f);
            readyAt[i] = Time.unscaledTime + cdLen[i];
        }

        /// <summary>
        /// The action taken is whatever the last Refresh stored, so it may be up to 0.3 seconds
        /// old.
        /// </summary>
        void Act(NetworkManager nm)
        {
            try
            {
                switch (ctxKind)
                {
                    case 1: nm.Conn.Reducers.LeavePortal(); break;
                    case 2: nm.Conn.Reducers.EnterPortal(ctxPortal); break;
                    case 3:
                        // Z toggles the panel and passes the new state to WorldTables.Lock.
                        // Zeroing dataAt makes the next Update fill the backpack and chest lists.
                        // The rename buffer is copied from the house each time.
                        houseOpen = !houseOpen; leaveAsk = false; WorldTables.Lock(houseOpen); dataAt = 0;
                        if (nearHouse != null) houseName = nearHouse.Name;
                        break;
                    case 4: nm.Conn.Reducers.GatherHerb(ctxHerb); break;
                    case 5:
                        // The rod is checked again here because the fishing hint is shown even
                        // without one.
                        if (WorldTables.Count(nm, "canna_pesca") == 0) return;
                        nm.Conn.Reducers.FishCast();
                        Transform pl = HudKit.Player;
                        // The float marker is placed 4 units in front of the player and the
                        // waiting text lasts 4 seconds of scaled time.
                        if (pl != null) { FishingUntil = Time.time + 4f; FishingAt = pl.position + pl.forward * 4f; }
                        break;
                }
            }
            catch { }
        }

        // ----- casa

        bool houseOpen, leaveAsk;
        /// <summary>
        /// Reassigned on every Refresh, and null when no house is within 9 units.
        /// </summary>
        House nearHouse;
        string houseName = "";
        readonly List<InventoryItem> inv = new List<InventoryItem>();
        readonly List<HouseItem> chest = new List<HouseItem>();
        Vector2 packScroll, chestScroll;

        /// <summary>
        /// leaveAsk is not cleared here. Act clears it whenever the panel is toggled.
        /// </summary>
        void CloseHouse() { houseOpen = false; WorldTables.Lock(false); }

        // ----- disegno

        void OnGUI()
        {
            NetworkManager nm = HudKit.Net;
            // The slots are placed right of screen centre, at a larger offset for rune mages. The
            // second slot sits 78 units further right. The context hint is hidden while the house
            // panel covers the screen.
            if (nm == null || CharacterCreation.IsOpen || AbilityBar.ClassId < 0) return;
            GUI.depth = 5;
            float u = HudKit.U, sw = Screen.width, sh = Screen.height;
            float s = 58f * u, y = sh - 30f * u - 80f * u;
            float dx = AbilityBar.IsRuneMage ? 243f * 2f * u : 306f * u;
            Slot(0, sw * 0.5f + dx, y, s, "7");
            Slot(1, sw * 0.5f + dx + 78f * u, y, s, "8");
            if (hint.Length > 0 && !houseOpen)
                HudKit.Text(new Rect(0, sh * 0.62f, sw, 26f * u), hint, 17, HudKit.Gold, TextAnchor.MiddleCenter);
            if (Time.time < FishingUntil)
                HudKit.Text(new Rect(0, sh * 0.58f, sw, 26f * u), "Peschi... aspetta che il galleggiante vada giu'", 16, new Color(0.7f, 0.9f, 1f), TextAnchor.MiddleCenter);
            if (weatherLine.Length > 0)
                HudKit.Text(new Rect(16f * u, 172f * u, 700f * u, 20f * u), weatherLine, 13, new Color(0.75f, 0.85f, 1f), TextAnchor.MiddleLeft);
            if (unread > 0)
                HudKit.Text(new Rect(16f * u, 194f * u, 500f * u, 20f * u), "Hai " + unread + (unread == 1 ? " lettera" : " lettere") + " da leggere (Y, Lettere)", 13, HudKit.Gold, TextAnchor.MiddleLeft);
            if (bossLine.Length > 0)
            {
                Rect br = new Rect(sw * 0.5f - 300f * u, 132f * u, 600f * u, 26f * u);
                HudKit.Box(br, new Color(0.25f, 0.05f, 0.02f, 0.8f));
                HudKit.Frame(br, new Color(1f, 0.45f, 0.2f), 1.5f * u);
                HudKit.Text(br, bossLine, 14, Color.white, TextAnchor.MiddleCenter);
                // The red fill is bossFrac of the bar's width, so 0.25 fills a quarter.
                if (bossFrac >= 0)
                {
                    Rect bb = new Rect(br.x, br.yMax + 2f * u, br.width, 8f * u);
                    HudKit.Box(bb, new Color(0, 0, 0, 0.7f));
                    HudKit.Box(new Rect(bb.x, bb.y, bb.width * bossFrac, bb.height), new Color(0.9f, 0.2f, 0.1f));
                }
            }
            // Drawn last so the panel goes over the rest of this HUD.
            if (houseOpen && nearHouse != null) HousePanel(nm, u);
        }

        /// <summary>
        /// Besides drawing the slot, an invisible button over it calls Use, so a click and keys 7
        /// and 8 share the same cooldown path.
        /// </summary>
        void Slot(int i, float x, float y, float s, string key)
        {
            float u = HudKit.U;
            AbilityDef def = i == 0 ? defenseAbility : classArtAbility;
            Rect r = new Rect(x, y, s, s);
            HudKit.Box(r, new Color(0.06f, 0.08f, 0.1f, 0.85f));
            HudKit.Frame(r, i == 0 ? new Color(0.45f, 0.75f, 1f) : new Color(0.55f, 0.9f, 0.55f), 1.5f * u);
            HudKit.Text(new Rect(r.x + 3f * u, r.y + 1f * u, 20f * u, 16f * u), key, 12, HudKit.Gold, TextAnchor.UpperLeft);
            if (def == null) { HudKit.Text(r, "-", 18, Color.gray, TextAnchor.MiddleCenter); return; }
            // Names longer than 9 characters are cut to fit the slot.
            string shortName = def.Name.Length > 9 ? def.Name.Substring(0, 9) : def.Name;
            HudKit.Text(new Rect(r.x, r.y + 4f * u, r.width, r.height - 8f * u), shortName, 11, Color.white, TextAnchor.MiddleCenter);
            if (i == 0) HudKit.Text(new Rect(r.x, r.yMax - 16f * u, r.width - 3f * u, 15f * u), "G" + defenseRank, 10, new Color(0.8f, 0.9f, 1f), TextAnchor.LowerRight);

            float left = readyAt[i] - Time.unscaledTime;
            if (left > 0f && cdLen[i] > 0f)
            {
                // The shading covers the bottom fraction f of the slot, and f shrinks as time
                // passes. With 6 of 20 seconds left, f is 0.3, the lower 30% is dark and the label
                // reads 6. CeilToInt shows 5.2 as 6.
                float f = Mathf.Clamp01(left / cdLen[i]);
                HudKit.Box(new Rect(r.x, r.y + r.height * (1f - f), r.width, r.height * f), new Color(0, 0, 0, 0.65f));
                HudKit.Text(r, Mathf.CeilToInt(left).ToString(), 18, Color.white, TextAnchor.MiddleCenter);
            }

            NetworkManager nm = HudKit.Net;
            if (GUI.Button(r, GUIContent.none, GUIStyle.none) && nm != null) Use(nm, i);
            // Res 0, 1 and 2 name mana, vigore and furia. Other values give no resource word. The
            // tooltip sits above the slot, and its x is clamped so it stays within the screen's
            // right edge.
            if (r.Contains(Event.current.mousePosition))
            {
                string resn = def.Res == 0 ? "mana" : def.Res == 1 ? "vigore" : def.Res == 2 ? "furia" : "";
                string txt = def.Name + (i == 0 ? "  (grado " + defenseRank + "/5, si perfeziona con Y)" : "  (fuori dal combattimento)")
                    + "\n" + def.Text + (def.Cost > 0 ? "\nCosto: " + def.Cost + " " + resn : "") + "\nRicarica: " + WorldTables.Span(def.Cd);
                GUIStyle sty = HudKit.Label(13, HudKit.Parchment, TextAnchor.UpperLeft);
                sty.wordWrap = true;
                float tw = 320f * u;
                float th = sty.CalcHeight(new GUIContent(txt), tw - 16f * u) + 12f * u;
                Rect tr = new Rect(Mathf.Min(r.x, Screen.width - tw - 8f), r.y - th - 8f * u, tw, th);
                HudKit.Box(tr, new Color(0.05f, 0.04f, 0.06f, 0.92f));
                HudKit.Frame(tr, HudKit.Gold, 1f);
                GUI.Label(new Rect(tr.x + 8f * u, tr.y + 6f * u, tw - 16f * u, th), txt, sty);
                sty.wordWrap = false;
            }
        }

        /// <summary>
        /// The panel shows one of three states. An unowned house shows the rent offer, another
        /// player's house shows only its owner, and the player's own house shows the management
        /// controls. Its size is clamped to the screen less 30 pixels.
        /// </summary>
        void HousePanel(NetworkManager nm, float u)
        {
            GUI.depth = 2;
            House h = nearHouse;
            bool mine = h.HasOwner && h.Owner.Equals(nm.LocalIdentity);
            float W = Mathf.Min(Screen.width - 30f, 820f * u), H = Mathf.Min(Screen.height - 30f, 600f * u);
            Rect r = new Rect((Screen.width - W) * 0.5f, (Screen.height - H) * 0.5f, W, H);
            HudKit.Box(r, new Color(0.09f, 0.07f, 0.05f, 0.97f));
            HudKit.Frame(r, HudKit.Gold, 2f * u);
            string city = WorldTables.Cities[Mathf.Min(3, (int)h.City)];
            HudKit.Text(new Rect(r.x, r.y + 8f * u, W, 32f * u), h.HasOwner ? h.Name : "Casa in affitto a " + city, 24, HudKit.Gold, TextAnchor.MiddleCenter);
            // Returning right after CloseHouse stops the rest of the panel from being drawn this
            // frame.
            if (GUI.Button(new Rect(r.xMax - 120f * u, r.y + 12f * u, 100f * u, 28f * u), "Chiudi (Z)")) { CloseHouse(); return; }

            GUIStyle body = HudKit.Label(14, HudKit.Parchment, TextAnchor.MiddleLeft), bodyW = new GUIStyle(HudKit.Label(14, HudKit.Parchment, TextAnchor.UpperLeft)) { wordWrap = true };

            if (!h.HasOwner)
            {
                GUI.Label(new Rect(r.x + 24f * u, r.y + 60f * u, W - 48f * u, 120f * u),
                    "Affitto: " + WorldTables.Gold(h.Rent) + " a settimana (dal livello 10, mai da Sospetto in citta').\n"
                    + "La casa e' il tuo punto di ritorno quando cadi, ha un forziere da 40 oggetti e un letto che ti fa riposare due ore (+10% esperienza). "
                    + "Il Notaio puo' prelevare l'affitto dalla tua banca ogni settimana; se non paghi per tre giorni la casa torna libera e le tue cose finiscono in banca.", bodyW);
                if (GUI.Button(new Rect(r.x + 24f * u, r.y + 200f * u, 260f * u, 34f * u), "Affitta per una settimana"))
                    try { nm.Conn.Reducers.RentHouse(h.Id); } catch { }
                return;
            }
            if (!mine)
            {
                GUI.Label(new Rect(r.x + 24f * u, r.y + 60f * u, W - 48f * u, 40f * u), "Questa casa e' di " + h.OwnerName + ".", bodyW);
                return;
            }

            ulong now = WorldTables.Now(nm);
            // An expired rent shows a warning instead of a negative span.
            string paid = h.PaidUntil > now ? "pagata ancora per " + WorldTables.Span(h.PaidUntil - now) : "AFFITTO SCADUTO: paga entro tre giorni";
            GUI.Label(new Rect(r.x + 24f * u, r.y + 48f * u, W - 48f * u, 22f * u),
                "Affitto " + WorldTables.Gold(h.Rent) + " a settimana - " + paid, body);
            float bx = r.x + 24f * u, by = r.y + 76f * u;
            if (GUI.Button(new Rect(bx, by, 150f * u, 28f * u), "Paga 1 settimana")) try { nm.Conn.Reducers.PayRent(1); } catch { }
            if (GUI.Button(new Rect(bx + 160f * u, by, 150f * u, 28f * u), "Paga 4 settimane")) try { nm.Conn.Reducers.PayRent(4); } catch { }
            // GUI.Toggle returns the stored server value unless it was clicked, so the reducer is
            // sent only on an actual click.
            bool ap = GUI.Toggle(new Rect(bx + 320f * u, by + 4f * u, 230f * u, 24f * u), h.AutoPay, " paga dalla banca");
            if (ap != h.AutoPay) try { nm.Conn.Reducers.SetHouseAutoPay(ap); } catch { }
            if (GUI.Button(new Rect(bx + 560f * u, by, 180f * u, 28f * u), "Dormi nel tuo letto")) try { nm.Conn.Reducers.HouseRest(); } catch { }

            by += 34f * u;
            // The text field accepts at most 32 characters.
            houseName = GUI.TextField(new Rect(bx, by, 300f * u, 26f * u), houseName ?? "", 32);
            if (GUI.Button(new Rect(bx + 310f * u, by, 140f * u, 26f * u), "Rinomina")) try { nm.Conn.Reducers.RenameHouse(houseName); } catch { }
            // Leaving takes two clicks: the first arms leaveAsk and the second calls the reducer.
            // The panel closes whether or not that call succeeds.
            if (GUI.Button(new Rect(bx + 560f * u, by, 180f * u, 26f * u), leaveAsk ? "Sicuro? Clicca ancora" : "Lascia la casa"))
            {
                if (leaveAsk) { try { nm.Conn.Reducers.LeaveHouse(); } catch { } CloseHouse(); return; }
                leaveAsk = true;
            }

            // due colonne: zaino e forziere
            float colW = (W - 60f * u) * 0.5f, top = by + 40f * u;
            GUILayout.BeginArea(new Rect(r.x + 20f * u, top, colW, r.yMax - top - 16f * u));
            GUILayout.Label("ZAINO", HudKit.Label(16, HudKit.Gold, TextAnchor.UpperLeft));
            packScroll = GUILayout.BeginScrollView(packScroll);
            foreach (InventoryItem it in inv)
            {
                GUILayout.BeginHorizontal();
                GUILayout.Label(N(it.Key) + (it.Qty > 1 ? " x" + it.Qty : ""), body, GUILayout.Width(colW - 120f * u));
                // After a store or take, dataAt is zeroed so the lists reload on the next Update
                // rather than up to 0.3 seconds later.
                if (GUILayout.Button("Metti", GUILayout.Width(90f * u))) { try { nm.Conn.Reducers.HouseStore(it.Id, 0); } catch { } dataAt = 0; }
                GUILayout.EndHorizontal();
            }
            GUILayout.EndScrollView();
            GUILayout.EndArea();
            GUILayout.BeginArea(new Rect(r.x + 40f * u + colW, top, colW, r.yMax - top - 16f * u));
            // The 40-item limit is only displayed here. Nothing in this method blocks storing
            // more.
            GUILayout.Label("FORZIERE DI CASA (" + chest.Count + "/40)", HudKit.Label(16, HudKit.Gold, TextAnchor.UpperLeft));
            chestScroll = GUILayout.BeginScrollView(chestScroll);
            foreach (HouseItem it in chest)
            {
                GUILayout.BeginHorizontal();
                GUILayout.Label(N(it.Key) + (it.Qty > 1 ? " x" + it.Qty : ""), body, GUILayout.Width(colW - 120f * u));
                if (GUILayout.Button("Prendi", GUILayout.Width(90f * u))) { try { nm.Conn.Reducers.HouseTake(it.Id); } catch { } dataAt = 0; }
                GUILayout.EndHorizontal();
            }
            GUILayout.EndScrollView();
            GUILayout.EndArea();
        }
    }
}
