/*
 * Drives the player's in-game journal: a fixed guided route of first steps, a top-right tracker of
 * quests in progress, and a four-tab book opened with J. Update loads this player's saved route
 * position from PlayerPrefs once a network connection exists. It then re-reads the local player's
 * quests, inventory, arts, wallet and current festival from the database every half second. It
 * advances the route by distance or by counted kills, and points a light column and an edge arrow
 * at the current target. OnGUI draws the banner, tracker, arrow and book from that cached state.
 * The book's buttons call server reducers and reset the refresh timer, so the results show on the
 * next frame.
 */
using System.Collections.Generic;
using SpacetimeDB.Types;
using UnityEngine;
using UnityEngine.Rendering;

namespace Custode.UI
{
    // Diario del Risvegliato, in italiano: rotta guidata per i primi
    // passi (colonna di luce e freccia verso il prossimo punto),
    // tracker delle imprese in corso in alto a destra, un libro consultabile con
    // tutte le imprese disponibili e quelle fatte. Le imprese e le arti arrivano dal database e si possono
    // aggiungere senza cambiare programma.
    public class Diario : MonoBehaviour
    {
        /// <summary>
        /// Recomputed on every Update and exposed statically together with TargetPos; false
        /// whenever the player or the saved route is not yet loaded.
        /// </summary>
        public static bool HasTarget;
        public static Vector3 TargetPos;

        /// <summary>
        /// One guided-route step: either reach Pos within Radius, or reach a kill count, optionally
        /// restricted to KillRadius around Pos. Place decides whether Pos is shown as a target.
        /// </summary>
        class Step
        {
            public string Title, Text, Find;
            public Vector3 Pos;
            public float Radius, KillRadius;
            public int Kills;
            public bool Place;
        }
        /// <summary>
        /// Builds a reach-a-place step; Place is always true, so the beam and arrow point at it.
        /// </summary>
        static Step Go(string title, string text, float x, float z, float radius)
        {
            return new Step { Title = title, Text = text, Pos = new Vector3(x, 0, z), Radius = radius, Place = true };
        }
        /// <summary>
        /// Builds a kill step; an area of 0 counts kills anywhere, and place false hides the target
        /// (as in the second hunt, which has no location).
        /// </summary>
        static Step Hunt(string title, string text, int kills, float x, float z, float area, bool place)
        {
            return new Step { Title = title, Text = text, Kills = kills, Pos = new Vector3(x, 0, z), KillRadius = area, Place = place };
        }
        static readonly Step[] Steps =
        {
            Go("Il Risveglio", "Raggiungi il pozzo nella piazza di Kermas.", 0, 3f, 5f),
            Go("Un tetto per la notte", "Raggiungi la locanda dell'Unicorno Nero: li' si dorme (L) e si raccolgono voci.", 5.5f, -6f, 4f),
            Go("La voce del Palazzo", "Sali al Colle del Palazzo e guarda la citta' dall'alto.", 0, 21f, 6f),
            Go("Oltre le mura", "Raggiungi la Porta Sud. Di notte non passarla da solo.", 0, -68f, 8f),
            Hunt("I lupi dei prati", "Sconfiggi 3 creature nei Prati dei lupi.", 3, -100f, -100f, 75f, true),
            Hunt("Mani esperte", "Sconfiggi altre 8 creature, dove vuoi.", 8, 0, 0, 0, false),
            Go("Il porto", "Raggiungi la Taverna del porto.", 63f, -24f, 6f),
            Go("La Prima Torre", "Raggiungi il Portone della Prima Torre.", 0, 133f, 9f),
        };

        /// <summary>
        /// index is the current route step (equal to Steps.Length once the route is done), kills
        /// the kills counted for that step, and tab the open book tab.
        /// </summary>
        int index, kills, tab;
        bool loaded, open;
        /// <summary>
        /// Placeholder until Update replaces it with a per-identity key; Save is only reached after
        /// that replacement.
        /// </summary>
        string key = "diario";
        string banner = "";
        /// <summary>
        /// bannerUntil ends the banner, pollAt throttles kill polling to 0.25 s, and dataAt
        /// throttles Refresh to 0.5 s; setting dataAt to 0 forces a refresh on the next frame.
        /// </summary>
        float bannerUntil, pollAt, dataAt;
        Vector2 scroll;
        GameObject beam;
        static readonly string[] Tabs = { "Guida", "Imprese", "Arti", "Cronache" };

        /// <summary>
        /// Last seen Dead flag per enemy id, used to detect the alive-to-dead transition exactly
        /// once per death.
        /// </summary>
        readonly Dictionary<ulong, bool> deadState = new Dictionary<ulong, bool>();
        /// <summary>
        /// Ids of passive monsters; it only grows, because Poll adds to it and never removes from
        /// it.
        /// </summary>
        readonly HashSet<ulong> passive = new HashSet<ulong>();
        Texture2D dot;

        // Imprese e arti: tutto dal database
        readonly List<QuestDef> defs = new List<QuestDef>();
        /// <summary>
        /// Local player's quest rows by quest key; together with defs and the other collections
        /// below, it is cleared and rebuilt on every Refresh.
        /// </summary>
        readonly Dictionary<string, QuestState> states = new Dictionary<string, QuestState>();
        /// <summary>
        /// Total unequipped quantity per item key, summed over all of the player's inventory rows
        /// for that key.
        /// </summary>
        readonly Dictionary<string, uint> items = new Dictionary<string, uint>();
        readonly Dictionary<string, string> itemNames = new Dictionary<string, string>();
        readonly List<ArtDef> arts = new List<ArtDef>();
        readonly Dictionary<string, PlayerArt> myArts = new Dictionary<string, PlayerArt>();
        /// <summary>
        /// doneStory counts completed story quests (Tier 0); festa is the current festival season,
        /// 0 meaning none.
        /// </summary>
        int myLevel, festa, doneStory;
        ulong copper;
        string festaName = "";
        static readonly string[] Effects = { "potenza", "eco", "sete", "furia" };
        static readonly string[] ArtKinds = { "Magia", "Arma", "Magia e arma" };

        /// <summary>
        /// Only takes effect once Refresh has set instance, so calls made before the first refresh
        /// do nothing.
        /// </summary>
        public static void OpenQuests()
        {
            if (instance != null) instance.tab = 1;
        }
        static Diario instance;

        // Segnale per i personaggi: lo stato delle imprese di ciascuno di loro
        // (2 = impresa da consegnare, 1 = ne ha una da darti, nessuna voce = niente).
        public static readonly Dictionary<string, int> GiverState = new Dictionary<string, int>();
        /// <summary>
        /// Matched as lowercase substrings of each quest's Giver, so a giver name containing "oste"
        /// lights up the "oste" key.
        /// </summary>
        public static readonly string[] GiverKeys = { "oste", "capitan", "pastor", "pescator", "alchimist",
                                                      "guardia", "contadin", "sacerdot", "cacciat", "aster", "custode" };

        /// <summary>
        /// Texture used for the edge-arrow marker.
        /// </summary>
        void Start() { dot = HudKit.Dot(16); }

        /// <summary>
        /// Persists route progress so that a restart resumes the same step with the same kill
        /// count.
        /// </summary>
        void Save()
        {
            PlayerPrefs.SetInt(key, index);
            PlayerPrefs.SetInt(key + "_k", kills);
            PlayerPrefs.Save();
        }

        // Legge dal database: livello, imprese, magazzino, arti, borsa e feste.
        void Refresh(Custode.Network.NetworkManager nm)
        {
            // Rebuilds the whole cache from the client-side tables; the guided route and the UI
            // read only these copies.
            myLevel = HudKit.PlayerLevel();
            defs.Clear(); states.Clear(); items.Clear(); arts.Clear(); myArts.Clear();
            foreach (QuestDef q in nm.Conn.Db.QuestDef.Iter()) defs.Add(q);
            // Ordering by Num fixes the order of the tracker, the book lists and the choice of
            // which active quest becomes the target.
            defs.Sort((a, b) => a.Num.CompareTo(b.Num));

            doneStory = 0;
            foreach (QuestState s in nm.Conn.Db.QuestState.Iter())
            {
                if (!s.Player.Equals(nm.LocalIdentity)) continue;
                // Keyed by quest key, so if several rows share a key for this player, the last one
                // iterated wins.
                states[s.Key] = s;
            }
            foreach (QuestDef q in defs)
                if (q.Tier == 0 && states.TryGetValue(q.Key, out QuestState st) && st.Completed > 0) doneStory++;

            foreach (InventoryItem it in nm.Conn.Db.InventoryItem.Iter())
            {
                // Equipped items are skipped, so they neither count toward fetch quests nor toward
                // art materials.
                if (!it.Owner.Equals(nm.LocalIdentity) || it.Equipped) continue;
                items.TryGetValue(it.Key, out uint c);
                items[it.Key] = c + it.Qty;
            }
            // I nomi degli oggetti cambiano solo nel database, non durante la partita:
            // una volta presi bastano, per non scorrere tutti gli oggetti a ogni mezzo secondo.
            if (itemNames.Count == 0)
                foreach (ItemDef d in nm.Conn.Db.ItemDef.Iter()) itemNames[d.Key] = d.Name;

            foreach (ArtDef a in nm.Conn.Db.ArtDef.Iter()) arts.Add(a);
            arts.Sort((a, b) => a.MinLevel.CompareTo(b.MinLevel));
            foreach (PlayerArt pa in nm.Conn.Db.PlayerArt.Iter())
                if (pa.Player.Equals(nm.LocalIdentity)) myArts[pa.Key] = pa;

            copper = 0;
            foreach (Wallet w in nm.Conn.Db.Wallet.Iter())
                if (w.Player.Equals(nm.LocalIdentity)) copper = w.Copper;

            festa = 0; festaName = "";
            // If several rows exist, the last one iterated sets the season and name.
            foreach (Festa f in nm.Conn.Db.Festa.Iter()) { festa = f.Season; festaName = f.Name; }

            // Registering the instance here lets the static OpenQuests reach the live component.
            instance = this;
            GiverState.Clear();
            // For each giver key, stores the strongest signal among its quests: 2 (an active quest
            // ready to turn in) beats 1 (a quest available to accept). The "*" entry holds the
            // maximum over all quests, whatever the giver.
            foreach (QuestDef q in defs)
            {
                int mine = 0;
                // A ready active quest yields 2; an active but unfinished quest fails Available
                // and yields 0, so it adds no signal.
                if (states.TryGetValue(q.Key, out QuestState s) && s.Active
                    && ProgressOf(q, s) >= q.Count) mine = 2;
                else if (Available(q)) mine = 1;
                if (mine == 0) continue;
                // A null Giver becomes empty and matches no key, but it can still raise the "*"
                // entry.
                string g = (q.Giver ?? "").ToLowerInvariant();
                foreach (string k in GiverKeys)
                {
                    if (!g.Contains(k)) continue;
                    GiverState.TryGetValue(k, out int old);
                    if (mine > old) GiverState[k] = mine;
                }
                GiverState.TryGetValue("*", out int any);
                if (mine > any) GiverState["*"] = mine;
            }
        }

        uint Have(string k) { return items.TryGetValue(k, out uint c) ? c : 0; }
        string ItemName(string k) { return itemNames.TryGetValue(k, out string n) ? n : k; }

        /// <summary>
        /// Kind 1 quests measure progress from the current inventory, capped at Count (for example,
        /// 7 held of 5 needed reports 5), so dropping items lowers the progress. Other kinds use
        /// the server's Progress.
        /// </summary>
        uint ProgressOf(QuestDef q, QuestState s)
        {
            if (q.Kind == 1) return System.Math.Min(Have(q.Target), q.Count);
            return s.Progress;
        }

        // Si accetta se il livello basta, la storia e' al punto giusto ed e' il tempo giusto.
        bool Available(QuestDef q)
        {
            // Checks run in order: level, season (0 means any time), not already active, not
            // completed unless Repeatable, then the Prev quest must have been completed at least
            // once.
            if (myLevel < q.MinLevel) return false;
            if (q.Season != 0 && q.Season != festa) return false;
            if (states.TryGetValue(q.Key, out QuestState s))
            {
                if (s.Active) return false;
                if (s.Completed > 0 && !q.Repeatable) return false;
            }
            if (!string.IsNullOrEmpty(q.Prev))
            {
                if (!states.TryGetValue(q.Prev, out QuestState p) || p.Completed == 0) return false;
            }
            return true;
        }

        void Update()
        {
            var nm = HudKit.Net;
            if (!loaded && nm != null)
            {
                string me = nm.LocalIdentity.ToString();
                // Uses the last 16 characters of the identity string, so each identity keeps its
                // own route progress on a shared device.
                key = "diario_" + (me.Length > 16 ? me.Substring(me.Length - 16) : me);
                index = PlayerPrefs.GetInt(key, 0);
                kills = PlayerPrefs.GetInt(key + "_k", 0);
                loaded = true;
            }
            // Refresh runs before the J toggle and the route checks, so the tracker and target use
            // data at most half a second old.
            if (nm != null && Time.time >= dataAt) { dataAt = Time.time + 0.5f; Refresh(nm); }
            // J: il Diario del Risvegliato.
            if (HudKit.Pressed(UnityEngine.InputSystem.Key.J))
                open = !open;

            Transform player = HudKit.Player;
            // Reset every frame so that, when no step or quest supplies a target, the beam and
            // arrow disappear.
            HasTarget = false;
            if (!loaded || player == null) { ShowBeam(false, Vector3.zero); return; }

            // Rotta dei primi passi (finche' non e' compiuta del tutto).
            if (index < Steps.Length)
            {
                Step st = Steps[index];
                // Hunt steps created with place false leave HasTarget false, but TargetPos is
                // still written.
                HasTarget = st.Place;
                TargetPos = st.Pos;
                if (st.Kills > 0)
                {
                    if (Time.time >= pollAt) { pollAt = Time.time + 0.25f; Poll(nm, player, st); }
                    // Checked every frame even though kills only change inside the 0.25 s poll.
                    if (kills >= st.Kills) Advance(player);
                }
                else
                {
                    // Compares horizontal distance only; for example, standing at (3, 5, 3) with
                    // the well step at (0, 0, 3) gives 3 m, which is within the 5 m radius.
                    Vector3 d = player.position - st.Pos; d.y = 0;
                    if (d.magnitude <= st.Radius) Advance(player);
                }
            }
            else
            {
                // Poi si segue l'impresa in corso con la posizione piu' utile.
                foreach (QuestDef q in defs)
                {
                    if (!states.TryGetValue(q.Key, out QuestState s) || !s.Active) continue;
                    if (q.X == 0 && q.Z == 0) continue;
                    if (ProgressOf(q, s) >= q.Count) continue;
                    HasTarget = true;
                    TargetPos = new Vector3(q.X, 0, q.Z);
                    break;
                }
            }

            Vector3 dd = player.position - TargetPos; dd.y = 0;
            // The column shows only when the target is over 10 m away, the same cutoff EdgeArrow
            // uses.
            ShowBeam(HasTarget && dd.magnitude > 10f, TargetPos);
        }

        // Le uccisioni si leggono dallo stato del mondo (per non togliere colpi a nessuno).
        void Poll(Custode.Network.NetworkManager nm, Transform p, Step s)
        {
            if (nm == null) return;
            // Refreshes the passive set before checking deaths, so a passive monster's death is
            // never counted.
            foreach (MonsterInfo mi in nm.Conn.Db.MonsterInfo.Iter())
                if (mi.Passive) passive.Add(mi.EnemyId);

            foreach (Enemy e in nm.Conn.Db.Enemy.Iter())
            {
                bool known = deadState.TryGetValue(e.Id, out bool was);
                deadState[e.Id] = e.Dead;
                // A kill counts only on a transition from alive to dead for an enemy seen before;
                // an enemy first seen already dead, or still dead, is ignored.
                if (!known || was || !e.Dead) continue;
                if (passive.Contains(e.Id)) continue;
                // Requires the death to be within 25 m of the player (625 = 25 squared) on the
                // ground plane.
                if ((new Vector3(e.X, p.position.y, e.Z) - p.position).sqrMagnitude > 625f) continue;
                if (s.KillRadius > 0)
                {
                    var a = new Vector3(e.X, 0, e.Z); var b = new Vector3(s.Pos.x, 0, s.Pos.z);
                    // For the wolf-meadow step, KillRadius 75 gives a limit of 5625, so only
                    // deaths within 75 m of (-100, -100) count.
                    if ((a - b).sqrMagnitude > s.KillRadius * s.KillRadius) continue;
                }
                // Saves after each kill so that the count survives a restart.
                kills++; Save();
            }
        }

        void Advance(Transform p)
        {
            banner = "Guida compiuta: " + Steps[index].Title;
            bannerUntil = Time.time + 4f;
            ImpactFX.Burst(p.position + Vector3.up * 1.2f, HudKit.Gold, 50, true);
            SoundFX.Chime();
            // The kill count resets for the next step; from the final step the index reaches
            // Steps.Length, which ends the route.
            index++; kills = 0;
            Save();
            if (index >= Steps.Length)
            {
                banner = "Apri il Diario (J): ti aspettano le imprese";
                bannerUntil = Time.time + 5f;
            }
        }

        void ShowBeam(bool on, Vector3 at)
        {
            // Created lazily on the first frame it is needed, without a collider so it does not
            // block movement; the material is copied so that changing it leaves the loaded asset
            // untouched.
            if (on && beam == null)
            {
                beam = GameObject.CreatePrimitive(PrimitiveType.Cylinder);
                beam.name = "MetaImpresa";
                Object.Destroy(beam.GetComponent<Collider>());
                Material src = Resources.Load<Material>("Art/Volto");
                if (src != null)
                {
                    var m = new Material(src); m.name = "Meta";   // apposita per questo elemento
                    m.SetTexture("_BaseMap", Texture2D.whiteTexture);
                    m.SetColor("_BaseColor", new Color(1f, 0.82f, 0.4f)); m.SetFloat("_Glow", 1f);
                    beam.GetComponent<Renderer>().sharedMaterial = m;
                }
                beam.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.Off;
            }
            // If the beam was never needed, nothing has been created and there is nothing to hide.
            if (beam == null) return;
            beam.SetActive(on);
            if (!on) return;
            // Colonna di luce alta sul punto, che si vede da lontano.
            float w = 0.28f + 0.06f * Mathf.Sin(Time.time * 3f);
            beam.transform.position = at + Vector3.up * 20f;
            beam.transform.localScale = new Vector3(w, 20f, w);
        }

        // ------------------------------------------------------------- rendering
        void OnGUI()
        {
            GUI.depth = 6;
            float u = HudKit.U;

            // Alpha stays at 1 until the last 0.8 s, then fades linearly; with 0.4 s left it is
            // 0.5.
            if (Time.time < bannerUntil)
            {
                float a = Mathf.Clamp01((bannerUntil - Time.time) / 0.8f);
                Color c = HudKit.Gold; c.a = a;
                HudKit.Text(new Rect(0, Screen.height * 0.22f, Screen.width, 50 * u), banner, 32, c, TextAnchor.MiddleCenter);
            }
            // The banner can show before loading, but the tracker, arrow and book wait until the
            // route progress is known.
            if (!loaded) return;
            Tracker(u);
            EdgeArrow(u);
            if (open) Book(u);
        }

        // Freccia sul bordo dello schermo verso il punto indicato: cosi' non ci si perde mai.
        void EdgeArrow(float u)
        {
            var cam = Camera.main; Transform player = HudKit.Player;
            if (!HasTarget || cam == null || player == null) return;
            Vector3 d = TargetPos - player.position; d.y = 0;
            float dist = d.magnitude;
            if (dist < 10f) return;                          // ci siamo quasi: niente freccia
            // Aims 3 m above the point; a negative z means the point is behind the camera.
            Vector3 sp = cam.WorldToScreenPoint(TargetPos + Vector3.up * 3f);
            bool behind = sp.z < 0;
            Vector2 p = new Vector2(sp.x, Screen.height - sp.y);
            // Mirrors the projected point through the screen centre when behind, so that the edge
            // direction is not inverted.
            if (behind) p = new Vector2(Screen.width - p.x, Screen.height - p.y);
            float margin = 40 * u;
            bool on = !behind && p.x > margin && p.x < Screen.width - margin
                                && p.y > margin && p.y < Screen.height - margin;
            // Altrimenti si porta sul bordo, nella direzione del punto.
            Vector2 c = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
            if (!on)
            {
                // Pushes the marker from the centre to the edge inset by margin, using the nearer
                // of the horizontal and vertical limits. For example, on a 1920x1080 screen with
                // margin 40 and dir (1, 0), tx = 920 and ty is infinite, giving (1880, 540).
                Vector2 dir = (p - c).normalized;
                float tx = dir.x != 0 ? (Screen.width * 0.5f - margin) / Mathf.Abs(dir.x) : float.MaxValue;
                float ty = dir.y != 0 ? (Screen.height * 0.5f - margin) / Mathf.Abs(dir.y) : float.MaxValue;
                p = c + dir * Mathf.Min(tx, ty);
            }
            // The marker is drawn larger when clamped to the edge than when the point is on
            // screen.
            float s = (on ? 16 : 20) * u;
            Color prev = GUI.color; GUI.color = HudKit.Gold;
            GUI.DrawTexture(new Rect(p.x - s * 0.5f, p.y - s * 0.5f, s, s), dot);
            GUI.color = prev;
            HudKit.Text(new Rect(p.x - 60 * u, p.y + s * 0.5f, 120 * u, 20 * u),
                Mathf.RoundToInt(d.magnitude) + " m", 14, HudKit.Gold, TextAnchor.UpperCenter);
        }

        void Tracker(float u)
        {
            float width = (Application.isMobilePlatform ? 170f : 210f) * u;
            float right = Screen.width - 308 * u;
            // The panel's vertical position is offset by the same width computed for the platform
            // above.
            float top = 18 * u + width + 34 * u;
            var lines = new List<string>();
            string head;
            if (index < Steps.Length)
            {
                Step s = Steps[index];
                head = "GUIDA - " + s.Title;
                // Kill steps show a count like (2/3); place steps show the distance, which Dist
                // leaves empty when the step has no target.
                lines.Add(s.Text + (s.Kills > 0 ? "  (" + kills + "/" + s.Kills + ")" : "  " + Dist()));
            }
            else
            {
                head = "IMPRESE IN CORSO";
                foreach (QuestDef q in defs)
                {
                    if (!states.TryGetValue(q.Key, out QuestState s) || !s.Active) continue;
                    uint got = ProgressOf(q, s);
                    lines.Add(q.Title + "  " + (got >= q.Count ? "- consegna (J)" : got + "/" + q.Count));
                    // Lists at most four quests, in Num order.
                    if (lines.Count >= 4) break;
                }
                if (lines.Count == 0) lines.Add("Nessuna: apri il Diario (J) e scegline una.");
            }
            // Height grows by 22 units per line so that the box fits the text drawn below.
            float h = (34 + lines.Count * 22) * u;
            HudKit.Box(new Rect(right, top, 290 * u, h), new Color(0.05f, 0.04f, 0.03f, 0.55f));
            HudKit.Text(new Rect(right + 10 * u, top + 6 * u, 270 * u, 20 * u), head, 14, HudKit.Gold, TextAnchor.UpperLeft);
            for (int i = 0; i < lines.Count; i++)
                HudKit.Text(new Rect(right + 10 * u, top + (28 + i * 22) * u, 270 * u, 20 * u), lines[i], 13, HudKit.Parchment, TextAnchor.UpperLeft);
            if (festa > 0)
                HudKit.Text(new Rect(right, top + h + 4 * u, 290 * u, 20 * u), "Festa in corso: " + festaName, 14,
                    new Color(1, 0.6f, 0.9f), TextAnchor.UpperCenter);
        }

        string Dist()
        {
            Transform p = HudKit.Player;
            if (p == null || !HasTarget) return "";
            Vector3 d = TargetPos - p.position; d.y = 0;
            return "(" + Mathf.RoundToInt(d.magnitude) + " m)";
        }

        void Book(float u)
        {
            // Capped at 760x640 units and never closer than 20 pixels to each screen edge.
            float w = Mathf.Min(Screen.width - 40, 760 * u), h = Mathf.Min(Screen.height - 40, 640 * u);
            Rect r = new Rect((Screen.width - w) * 0.5f, (Screen.height - h) * 0.5f, w, h);
            HudKit.Box(r, new Color(0.12f, 0.09f, 0.06f, 0.95f));
            HudKit.Frame(r, HudKit.Gold, 2 * u);
            HudKit.Text(new Rect(r.x, r.y + 8 * u, w, 34 * u), "Diario del Risvegliato", 26, HudKit.Gold, TextAnchor.MiddleCenter);
            for (int i = 0; i < Tabs.Length; i++)
            {
                bool on = GUI.Toggle(new Rect(r.x + 20 * u + i * 150 * u, r.y + 48 * u, 140 * u, 30 * u),
                    tab == i, Tabs[i], GUI.skin.button);
                // The toggle acts like a tab button: switching tabs also resets the scroll to the
                // top.
                if (on && tab != i) { tab = i; scroll = Vector2.zero; }
            }
            if (GUI.Button(new Rect(r.xMax - 120 * u, r.y + 48 * u, 100 * u, 30 * u), "Chiudi (J)")) open = false;

            GUILayout.BeginArea(new Rect(r.x + 16 * u, r.y + 90 * u, w - 32 * u, h - 106 * u));
            scroll = GUILayout.BeginScrollView(scroll);
            var title = HudKit.Label(18, HudKit.Gold, TextAnchor.UpperLeft);
            var text = new GUIStyle(HudKit.Label(15, HudKit.Parchment, TextAnchor.UpperLeft)) { wordWrap = true };
            var small = new GUIStyle(HudKit.Label(13, new Color(0.8f, 0.72f, 0.55f), TextAnchor.UpperLeft)) { wordWrap = true };
            if (tab == 0) GuideTab(title, text, small);
            else if (tab == 1) QuestTab(title, text, small, u);
            else if (tab == 2) ArtTab(title, text, small, u);
            else ChronicleTab(title, text, small);
            GUILayout.EndScrollView();
            GUILayout.EndArea();
        }

        void GuideTab(GUIStyle title, GUIStyle text, GUIStyle small)
        {
            GUILayout.Label("I primi passi a Kermas", title);
            for (int i = 0; i < Steps.Length; i++)
            {
                // Future steps are hidden as "? ? ?"; only the current step also shows its
                // instructions.
                GUILayout.Label((i < index ? "[compiuta]  " : i == index ? "[in corso]  " : "") + (i <= index ? Steps[i].Title : "? ? ?"),
                    i == index ? title : small);
                if (i == index) GUILayout.Label(Steps[i].Text, text);
            }
            GUILayout.Space(10);
            GUILayout.Label("Dopo la guida, la scheda Imprese raccoglie le 100 imprese della storia, le 50 Prove del Custode e le imprese delle feste. La scheda Arti ti permette di creare nuove capacita' per magie e armi.", small);
        }

        void QuestTab(GUIStyle title, GUIStyle text, GUIStyle small, float u)
        {
            var nm = HudKit.Net;
            GUILayout.Label("Imprese della storia compiute: " + doneStory + " / 100   -   Livello " + myLevel
                            + (festa > 0 ? "   -   Festa: " + festaName : ""), small);
            GUILayout.Space(6);
            GUILayout.Label("In corso", title);

            int shown = 0;
            foreach (QuestDef q in defs)
            {
                // Active quests show progress; Consegna stays disabled until the progress reaches
                // Count.
                if (!states.TryGetValue(q.Key, out QuestState s) || !s.Active) continue;
                shown++;
                uint got = ProgressOf(q, s);
                GUILayout.BeginVertical(GUI.skin.box);
                GUILayout.Label(Tag(q) + q.Title + "  (liv. " + q.Level + ")  -  " + q.Arc, title);
                GUILayout.Label(q.Text + "   [" + got + "/" + q.Count + "]", text);
                GUILayout.Label("Da: " + q.Giver + "   Ricompensa: esperienza, oro"
                    + (string.IsNullOrEmpty(q.RewardItem) ? "" : ", " + ItemName(q.RewardItem) + (q.RewardQty > 1 ? " x" + q.RewardQty : ""))
                    + (q.Tier >= 1 && q.Tier <= 5 ? ", Frammenti di Runa x" + q.Tier : ""), small);
                GUILayout.BeginHorizontal();
                GUI.enabled = got >= q.Count && nm != null;
                // Setting dataAt to 0 forces a Refresh on the next Update, so the reducer's result
                // shows without waiting half a second.
                if (GUILayout.Button("Consegna", GUILayout.Width(140 * u), GUILayout.Height(28 * u))) { nm.Conn.Reducers.QuestTurnIn(q.Key); dataAt = 0; }
                GUI.enabled = nm != null;
                if (GUILayout.Button("Abbandona", GUILayout.Width(140 * u), GUILayout.Height(28 * u))) { nm.Conn.Reducers.QuestAbandon(q.Key); dataAt = 0; }
                GUI.enabled = true;
                GUILayout.EndHorizontal();
                GUILayout.EndVertical();
            }
            if (shown == 0) GUILayout.Label("Nessuna impresa in corso.", small);

            GUILayout.Space(10);
            GUILayout.Label("Disponibili per te", title);
            int avail = 0;
            foreach (QuestDef q in defs)
            {
                if (!Available(q)) continue;
                avail++;
                // Shows at most 40 available quests; the counter still passes 0, so the empty
                // message is skipped.
                if (avail > 40) break;
                GUILayout.BeginVertical(GUI.skin.box);
                int d = (int)q.Level - myLevel;
                // Festival quests (Tier 9) use a fixed pink; others are coloured by their level
                // relative to the player's.
                Color c = q.Tier == 9 ? new Color(1f, 0.6f, 0.9f) : HudKit.LevelColor(d);
                var h = new GUIStyle(title); h.normal.textColor = c;
                GUILayout.Label(Tag(q) + q.Title + (q.Tier == 9 ? "" : "  (liv. " + q.Level + ")") + "  -  " + q.Arc, h);
                GUILayout.Label(q.Text, text);
                GUILayout.Label("Da: " + q.Giver + (string.IsNullOrEmpty(q.RewardItem) ? "" : "   Ricompensa: " + ItemName(q.RewardItem) + (q.RewardQty > 1 ? " x" + q.RewardQty : "")), small);
                GUI.enabled = nm != null;
                if (GUILayout.Button("Accetta", GUILayout.Width(140 * u), GUILayout.Height(28 * u))) { nm.Conn.Reducers.QuestAccept(q.Key); dataAt = 0; }
                GUI.enabled = true;
                GUILayout.EndVertical();
            }
            if (avail == 0) GUILayout.Label("Nessuna impresa nuova per ora: sali di livello o completa quelle in corso.", small);
        }

        void ChronicleTab(GUIStyle title, GUIStyle text, GUIStyle small)
        {
            var nm = HudKit.Net;
            GUILayout.Label("Cronache di Kalendur", title);
            GUILayout.Label("Le gesta dei Risvegliati, come le racconta la Bacheca della piazza.", small);
            if (nm == null) return;
            var list = new List<ChronicleEntry>();
            foreach (ChronicleEntry e in nm.Conn.Db.ChronicleEntry.Iter()) list.Add(e);
            // Sorted by Id descending, so the highest Id is listed first.
            list.Sort((a, b) => b.Id.CompareTo(a.Id));
            if (list.Count == 0) GUILayout.Label("Ancora nessuna gesta da raccontare.", text);
            foreach (ChronicleEntry e in list) GUILayout.Label("- " + e.Text, text);
        }

        static string Tag(QuestDef q)
        {
            // Tiers 1-5 are trials (whose reward line also adds Tier rune fragments), Tier 9 is a
            // festival, and anything else gets no tag.
            if (q.Tier >= 1 && q.Tier <= 5) return "[Prova] ";
            if (q.Tier == 9) return "[Festa] ";
            return "";
        }

        void ArtTab(GUIStyle title, GUIStyle text, GUIStyle small, float u)
        {
            var nm = HudKit.Net;
            int equipped = 0;
            foreach (PlayerArt a in myArts.Values) if (a.Equipped) equipped++;
            // Copper is shown in crowns by integer division by 100, so 250 copper reads as 2.
            GUILayout.Label("Arti attive: " + equipped + " / 3   -   Oro: " + (copper / 100) + " corone   -   Frammenti di Runa: " + Have("frammento_runa"), small);
            GUILayout.Label("Le arti si creano con materiali dei mostri e oro, e si migliorano fino al grado 5. Ne tieni attive al massimo tre.", small);
            GUILayout.Space(6);
            foreach (ArtDef a in arts)
            {
                bool have = myArts.TryGetValue(a.Key, out PlayerArt pa);
                int rank = have ? pa.Rank : 0;
                int next = rank + 1;
                GUILayout.BeginVertical(GUI.skin.box);
                // Kind and Effect are clamped into the label arrays, so an out-of-range value
                // shows the nearest label instead of throwing.
                GUILayout.Label(a.Name + (have ? "  - grado " + rank + (pa.Equipped ? "  (attiva)" : "") : "") + "   [" + ArtKinds[Mathf.Clamp((int)a.Kind, 0, 2)] + ", " + Effects[Mathf.Clamp((int)a.Effect, 0, 3)] + "]", title);
                GUILayout.Label(a.Text, text);
                if (next <= 5)
                {
                    // Cost of the next rank scales linearly. For example, going from rank 2 to 3
                    // with MinLevel 10, QtyA 4 and Copper 500 needs level 20, 12 of MatA and 1500
                    // copper (15 crowns).
                    uint lvl = a.MinLevel + (uint)((next - 1) * 5);
                    uint qa = a.QtyA * (uint)next, qb = a.QtyB * (uint)next;
                    ulong cu = a.Copper * (ulong)next;
                    GUILayout.Label("Per il grado " + next + ": livello " + lvl + ", " + ItemName(a.MatA) + " " + Have(a.MatA) + "/" + qa
                        + ", " + ItemName(a.MatB) + " " + Have(a.MatB) + "/" + qb + ", " + (cu / 100) + " corone", small);
                }
                GUILayout.BeginHorizontal();
                // Disabled at rank 5; other requirements are only displayed here and are left to
                // the reducer.
                GUI.enabled = nm != null && next <= 5;
                if (GUILayout.Button(have ? "Migliora" : "Crea", GUILayout.Width(140 * u), GUILayout.Height(28 * u)))
                { nm.Conn.Reducers.ArtCraft(a.Key); dataAt = 0; }
                GUI.enabled = nm != null && have;
                // Activate/deactivate appears only for owned arts and sends the opposite of the
                // current Equipped flag.
                if (have && GUILayout.Button(pa.Equipped ? "Disattiva" : "Attiva", GUILayout.Width(140 * u), GUILayout.Height(28 * u)))
                { nm.Conn.Reducers.ArtEquip(a.Key, !pa.Equipped); dataAt = 0; }
                GUI.enabled = true;
                GUILayout.EndHorizontal();
                GUILayout.EndVertical();
            }
        }
    }
}
