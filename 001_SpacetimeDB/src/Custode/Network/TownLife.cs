/*
 * Keeps a client-side view of the town's inhabitants and handles the player's dealings with them.
 * Every 0.3 seconds Update copies the item definitions and NPC profiles from the connected
 * database, creates or retargets one model per NPC, shows new personal events and asks once for
 * the starter kit. Every frame the models are eased toward their server positions, the nearest NPC
 * within reach is found and key presses open chat, a shop, the barber or the inventory, or start a
 * rest. OnGUI draws whichever panels are open. Purchases, sales, repairs, chat lines, look changes
 * and equipment changes all go out as reducer calls, and the panels only read back the rows the
 * server returns.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Custode.UI;
using SpacetimeDB.Types;

namespace Custode.Network
{
    // Vita di paese, lato giocatore: gli abitanti appaiono intorno a te e
    // camminano fra loro, puoi fermarti a parlare con loro, comprare nelle
    // botteghe, vendere e riparare l'equipaggiamento, riposarti alla locanda.
    public class TownLife : MonoBehaviour
    {
        /// <summary>
        /// Returns the manager only when it has a connection that is both connected and subscribed,
        /// and null otherwise. Update and OnGUI skip all their work on null, so no table is read
        /// before its rows have arrived.
        /// </summary>
        private static NetworkManager Net()
        {
            NetworkManager nm = NetworkManager.Instance;
            return nm != null && nm.Conn != null && nm.IsConnected && nm.IsSubscribed ? nm : null;
        }

        // Un abitante: il modello visivo che insegue il suo target.
        private class Visual
        {
            /// <summary>
            /// Root object of the spawned inhabitant. It can become null after the object is
            /// destroyed, so Sync spawns a new one, and Animate and FindNear skip it.
            /// </summary>
            public Transform root;
            public Animator anim;
            public TextMesh plate;
            /// <summary>
            /// Last position received from the server, on the ground plane with y = 0. Animate
            /// moves root toward it each frame.
            /// </summary>
            public Vector3 target;
            public float yaw;
            public float speed;
        }
        /// <summary>
        /// The three maps are keyed by NPC id or item key. Sync rebuilds defs from scratch on every
        /// pass, while entries in npcs and visuals are added or overwritten there.
        /// </summary>
        private readonly Dictionary<string, Visual> visuals = new Dictionary<string, Visual>();
        private readonly Dictionary<string, NpcProfile> npcs = new Dictionary<string, NpcProfile>();
        private readonly Dictionary<string, ItemDef> defs = new Dictionary<string, ItemDef>();

        private Transform player;
        /// <summary>
        /// Id of the nearest inhabitant within reach, or an empty string when there is none.
        /// FindNear recomputes it every frame.
        /// </summary>
        private string nearId = "";
        /// <summary>
        /// Time.time at which the next Sync and event poll may run.
        /// </summary>
        private float syncAt;

        // ---- Interazioni ----
        private bool chatOpen;
        private bool shopOpen;
        private bool invOpen;
        private bool barberOpen;
        /// <summary>
        /// Id of the NPC in the open chat. It stays fixed while the player walks, unlike nearId.
        /// </summary>
        private string chatId = "";
        private string chatText = "";
        /// <summary>
        /// Id of the NPC whose shop or barber panel is open. HandleKeys closes those panels as soon
        /// as nearId no longer matches it.
        /// </summary>
        private string shopId = "";
        /// <summary>
        /// Highest PlayerEvent id seen so far for any player. PollEvents only looks at rows above
        /// it.
        /// </summary>
        private ulong lastEventId;
        private bool eventsPrimed;
        /// <summary>
        /// Set after the first ClaimStarterKit call, so the request goes out at most once while
        /// this component lives.
        /// </summary>
        private bool kitRequested;
        private int hairPick;
        private int colorPick;
        /// <summary>
        /// Animator parameter ids, hashed once and reused by every inhabitant in Animate.
        /// </summary>
        private static readonly int SpeedId = Animator.StringToHash("Speed");
        private static readonly int GroundedId = Animator.StringToHash("Grounded");
        private static readonly int MotionSpeedId = Animator.StringToHash("MotionSpeed");
        private Vector2 shopScroll;
        private Vector2 invScroll;

        private GUIStyle titleStyle;
        private GUIStyle textStyle;
        private GUIStyle smallStyle;
        private GUIStyle richStyle;

        // Tipi di oggetto.
        private static class ItemKind
        {
            public const int Weapon = 0;
            public const int Armor = 1;
            public const int Shield = 2;
            public const int Consumable = 3;
            public const int Cosmetic = 6;
        }

        /// <summary>
        /// Ability modifier: half the distance from 10, rounded down. For example 15 gives
        /// floor(2.5) = 2, and 7 gives floor(-1.5) = -2.
        /// </summary>
        private static int Mod(int score)
        {
            return Mathf.FloorToInt((score - 10) / 2f);
        }

        private static string Coins(ulong c)
        {
            // Splits a copper total into three denominations of 100, 10 and 1. For example 1234
            // gives "12 co 3 ca 4 cr".
            return (c / 100UL) + " co " + (c / 10UL % 10UL) + " ca " + (c % 10UL) + " cr";
        }

        private ItemDef Def(string key)
        {
            ItemDef d;
            return defs.TryGetValue(key, out d) ? d : null;
        }

        /// <summary>
        /// Linear scan for the local player's character row. Returns null before the character
        /// exists.
        /// </summary>
        private PlayerCharacter Me(NetworkManager nm)
        {
            foreach (PlayerCharacter pc in nm.Conn.Db.PlayerCharacter.Iter())
                if (pc.Player.Equals(nm.LocalIdentity)) return pc;
            return null;
        }

        /// <summary>
        /// Returns 0 when the player has no wallet row. HasWallet exists so that case can be told
        /// apart from an empty purse.
        /// </summary>
        private ulong MyCopper(NetworkManager nm)
        {
            foreach (Wallet w in nm.Conn.Db.Wallet.Iter())
                if (w.Player.Equals(nm.LocalIdentity)) return w.Copper;
            return 0UL;
        }

        private bool HasWallet(NetworkManager nm)
        {
            foreach (Wallet w in nm.Conn.Db.Wallet.Iter())
                if (w.Player.Equals(nm.LocalIdentity)) return true;
            return false;
        }

        /// <summary>
        /// Order matters here. Data is synced before Animate runs so the models chase fresh
        /// targets, and while character creation is open the panels are closed and input is not
        /// read.
        /// </summary>
        private void Update()
        {
            NetworkManager nm = Net();
            if (nm == null) return;

            if (player == null)
            {
                // The local player is looked up lazily, because the movement component may appear
                // after this component does.
                Player.PlayerMovement pm = FindFirstObjectByType<Player.PlayerMovement>();
                if (pm != null) player = pm.transform;
            }

            if (Time.time >= syncAt)
            {
                // Throttles the table scans to about three per second. Animate still runs every
                // frame, so the models move smoothly between updates.
                syncAt = Time.time + 0.3f;
                Sync(nm);
                PollEvents(nm);
                // Il kit iniziale viene chiesto una volta al server: e' lui l'autorita'.
                if (!kitRequested && Me(nm) != null && !HasWallet(nm))
                {
                    kitRequested = true;
                    nm.Conn.Reducers.ClaimStarterKit();
                }
            }

            Animate();

            if (CharacterCreation.IsOpen)
            {
                CloseAll();
                return;
            }
            FindNear();
            HandleKeys(nm);
        }

        /// <summary>
        /// Runs on each throttled tick. defs is cleared and filled again, so removed item
        /// definitions disappear. Each NPC row updates its profile and hands its position, yaw and
        /// speed to its visual.
        /// </summary>
        private void Sync(NetworkManager nm)
        {
            defs.Clear();
            foreach (ItemDef d in nm.Conn.Db.ItemDef.Iter()) defs[d.Key] = d;

            foreach (NpcProfile n in nm.Conn.Db.NpcProfile.Iter())
            {
                npcs[n.Id] = n;
                Visual v;
                // Spawns a new model for an unseen id, and also for one whose root was destroyed.
                if (!visuals.TryGetValue(n.Id, out v) || v.root == null)
                {
                    v = Spawn(nm, n);
                    visuals[n.Id] = v;
                }
                v.target = new Vector3(n.X, 0f, n.Z);
                v.yaw = n.Yaw;
                v.speed = n.Speed;
            }
        }

        /// <summary>
        /// Builds one inhabitant: an empty root placed at the NPC's position and yaw, a child body
        /// cloned from the manager's remote model with the manager's avatar and animator, and a
        /// floating name plate.
        /// </summary>
        private Visual Spawn(NetworkManager nm, NpcProfile n)
        {
            Visual v = new Visual();
            GameObject go = new GameObject("Abitante_" + n.Id);
            go.transform.SetPositionAndRotation(new Vector3(n.X, 0f, n.Z), Quaternion.Euler(0f, n.Yaw, 0f));

            if (nm.RemoteModel != null)
            {
                GameObject body = Instantiate(nm.RemoteModel, go.transform);
                body.name = "Modello";
                body.transform.localPosition = Vector3.zero;
                body.transform.localRotation = Quaternion.identity;
                // If the cloned body has no Animator, one is added. An avatar and controller are
                // assigned only when the manager has them. Root motion is off because Animate
                // moves the root itself.
                Animator a = body.GetComponent<Animator>();
                if (a == null) a = body.AddComponent<Animator>();
                if (a.avatar == null && nm.RemoteAvatar != null) a.avatar = nm.RemoteAvatar;
                if (nm.RemoteAnimator != null) a.runtimeAnimatorController = nm.RemoteAnimator;
                a.applyRootMotion = false;
                body.AddComponent<Player.AnimationEventReceiver>();
                v.anim = a;

                // The hue comes from the id's hash, so the same NPC id gets the same hue in a
                // given runtime. Saturation 0.35 and value 0.75 keep the tints muted. One fixed id
                // gets a grey instead.
                float h = Mathf.Abs(n.Id.GetHashCode()) % 100 / 100f;
                Color c = n.Id == "elia" ? new Color(0.62f, 0.62f, 0.60f) : Color.HSVToRGB(h, 0.35f, 0.75f);
                foreach (Renderer r in body.GetComponentsInChildren<Renderer>())
                    Combat.VisualUtil.SetColor(r, c);
            }

            // Nome e mestiere, che guardano verso te.
            GameObject plate = new GameObject("Nome");
            plate.transform.SetParent(go.transform, false);
            // 2.15 m above the root, above the model's head.
            plate.transform.localPosition = new Vector3(0f, 2.15f, 0f);
            TextMesh tm = plate.AddComponent<TextMesh>();
            Font font = UIFactory.DefaultFont;
            tm.font = font;
            tm.text = n.Name + "\n" + n.Title;
            tm.fontSize = 44;
            tm.characterSize = 0.032f;
            tm.anchor = TextAnchor.LowerCenter;
            tm.alignment = TextAlignment.Center;
            // Shopkeepers, meaning any ShopType above 0, get a gold plate, and everyone else a
            // pale blue one.
            tm.color = n.ShopType > 0 ? new Color(0.95f, 0.85f, 0.55f) : new Color(0.85f, 0.88f, 0.95f);
            // A TextMesh only draws glyphs when its renderer uses the font's own material, so the
            // material is taken from the font.
            plate.GetComponent<MeshRenderer>().sharedMaterial = font.material;

            v.root = go.transform;
            v.plate = tm;
            v.target = go.transform.position;
            v.yaw = n.Yaw;
            return v;
        }

        /// <summary>
        /// Runs every frame for every inhabitant and moves each one toward the position last
        /// received from the server.
        /// </summary>
        private void Animate()
        {
            Camera cam = Camera.main;
            foreach (Visual v in visuals.Values)
            {
                if (v.root == null) continue;
                Vector3 d = v.target - v.root.position;
                d.y = 0f;
                // The model faces its walking direction only while it is more than 0.2 m from the
                // target, since sqrMagnitude 0.04 equals 0.2 squared. Closer than that it keeps
                // the server's yaw, so it does not spin on tiny offsets.
                if (d.sqrMagnitude > 0.04f) v.yaw = Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg;
                v.root.position = Vector3.MoveTowards(v.root.position, v.target,
                    Mathf.Max(2.5f, v.speed * 1.3f) * Time.deltaTime);
                v.root.rotation = Quaternion.Slerp(v.root.rotation, Quaternion.Euler(0f, v.yaw, 0f),
                    1f - Mathf.Exp(-6f * Time.deltaTime));
                if (v.anim != null && v.anim.isActiveAndEnabled)
                {
                    v.anim.SetFloat(SpeedId, v.speed);
                    v.anim.SetFloat(MotionSpeedId, 1f);
                    v.anim.SetBool(GroundedId, true);
                }
                if (cam != null && v.plate != null)
                    v.plate.transform.rotation = Quaternion.LookRotation(v.plate.transform.position - cam.transform.position);
                if (v.plate != null && player != null)
                    v.plate.gameObject.SetActive(Vector3.Distance(player.position, v.root.position) < 22f);
            }
        }

        private void FindNear()
        {
            nearId = "";
            if (player == null) return;
            // Reach is 3 m. Each closer inhabitant lowers best, so the nearest one inside that
            // range wins.
            float best = 3.0f;
            foreach (KeyValuePair<string, Visual> kv in visuals)
            {
                if (kv.Value.root == null) continue;
                float d = Vector3.Distance(player.position, kv.Value.root.position);
                if (d < best) { best = d; nearId = kv.Key; }
            }
        }

        /// <summary>
        /// True while a uGUI InputField elsewhere has focus, so typed letters are not treated as
        /// game shortcuts.
        /// </summary>
        private static bool TypingElsewhere()
        {
            EventSystem es = EventSystem.current;
            if (es == null || es.currentSelectedGameObject == null) return false;
            InputField f = es.currentSelectedGameObject.GetComponent<InputField>();
            return f != null && f.isFocused;
        }

        private void HandleKeys(NetworkManager nm)
        {
            // An open chat takes all input. Back closes it, Send sends the line, and no other
            // shortcut is read.
            if (chatOpen)
            {
                if (Controls.GameInput.Down(Controls.GameAct.Back)) SetChat(false);
                else if (Controls.GameInput.Down(Controls.GameAct.Send)) SendChat(nm);
                return;
            }

            if (TypingElsewhere()) return;

            if (Controls.GameInput.Down(Controls.GameAct.Back))
            {
                shopOpen = false;
                invOpen = false;
                barberOpen = false;
            }
            if (Controls.GameInput.Down(Controls.GameAct.Inventory)) invOpen = !invOpen;

            // The shop and barber panels close on their own once the player walks away from that
            // NPC, or toward another one.
            if (shopOpen && nearId != shopId) shopOpen = false;
            if (barberOpen && nearId != shopId) barberOpen = false;

            // The actions below need an inhabitant in reach whose profile is known.
            if (nearId.Length == 0 || !npcs.TryGetValue(nearId, out NpcProfile n)) return;

            // The else-if chain handles one action per frame, with talking taking priority over
            // the shop and the shop over resting.
            if (Controls.GameInput.Down(Controls.GameAct.Interact))
            {
                chatId = nearId;
                SetChat(true);
            }
            else if (Controls.GameInput.Down(Controls.GameAct.Shop) && n.ShopType > 0)
            {
                shopId = nearId;
                // ShopType 7, the "Barbiere" entry in ShopNames, opens the hair menu instead of
                // the goods list.
                if (n.ShopType == 7) barberOpen = !barberOpen;
                else shopOpen = !shopOpen;
            }
            else if (Controls.GameInput.Down(Controls.GameAct.Rest) && n.ShopType == 5)
            {
                nm.Conn.Reducers.RestAtInn(nearId);
            }
        }

        // Chi parla si ferma: niente di ostile nella piazza.
        private void SetChat(bool open)
        {
            // The typed text is cleared on both opening and closing.
            chatOpen = open;
            chatText = "";
            Player.PlayerMovement pm = FindFirstObjectByType<Player.PlayerMovement>();
            if (pm == null) return;
            // Components are matched by type name across the whole player hierarchy, so movement
            // and the three attack or casting components turn off while chat is open and back on
            // when it closes.
            foreach (MonoBehaviour mb in pm.GetComponentsInChildren<MonoBehaviour>())
            {
                string t = mb.GetType().Name;
                if (t == "PlayerMovement" || t == "MeleeAttack" || t == "RuneCaster" || t == "AbilityCaster")
                    mb.enabled = !open;
            }
        }

        /// <summary>
        /// Closes every panel. Chat goes through SetChat so the player's controls are enabled
        /// again.
        /// </summary>
        private void CloseAll()
        {
            if (chatOpen) SetChat(false);
            shopOpen = false;
            invOpen = false;
            barberOpen = false;
        }

        private void SendChat(NetworkManager nm)
        {
            // Blank lines and a missing chat target send nothing. The input field is cleared
            // either way.
            string text = (chatText ?? "").Trim();
            chatText = "";
            if (text.Length == 0 || chatId.Length == 0) return;
            nm.Conn.Reducers.TalkToNpc(chatId, text);
        }

        // Gli avvenimenti che ti riguardano, in una riga.
        private void PollEvents(NetworkManager nm)
        {
            // Runs on the throttled tick and shows each new event for the local player once,
            // joined on one line.
            List<PlayerEvent> news = new List<PlayerEvent>();
            ulong hi = lastEventId;
            foreach (PlayerEvent e in nm.Conn.Db.PlayerEvent.Iter())
            {
                if (e.Id <= lastEventId) continue;
                // hi also counts other players' events, so the watermark moves past every row
                // already scanned.
                if (e.Id > hi) hi = e.Id;
                if (e.Player.Equals(nm.LocalIdentity)) news.Add(e);
            }
            lastEventId = hi;

            // La prima passata non dice nulla: e' roba vecchia.
            if (!eventsPrimed) { eventsPrimed = true; return; }
            if (news.Count == 0) return;
            // Sorted by id so the messages appear in the order they were created.
            news.Sort(delegate (PlayerEvent a, PlayerEvent b) { return a.Id.CompareTo(b.Id); });
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (PlayerEvent e in news)
            {
                if (sb.Length > 0) sb.Append("   ");
                sb.Append(e.Text);
            }
            NetworkManager.Say(sb.ToString());
        }

        // ---------------- HUD ----------------

        private void Styles()
        {
            if (titleStyle != null) return;
            titleStyle = new GUIStyle(GUI.skin.label) { fontSize = 20, fontStyle = FontStyle.Bold, wordWrap = true };
            titleStyle.normal.textColor = new Color(0.95f, 0.85f, 0.6f);
            textStyle = new GUIStyle(GUI.skin.label) { fontSize = 15, wordWrap = true };
            textStyle.normal.textColor = new Color(0.92f, 0.92f, 0.95f);
            smallStyle = new GUIStyle(GUI.skin.label) { fontSize = 13, wordWrap = true };
            smallStyle.normal.textColor = new Color(0.78f, 0.84f, 0.95f);
            // A copy of textStyle that reads rich-text tags, used for the chat log.
            richStyle = new GUIStyle(textStyle) { richText = true };
        }

        private void OnGUI()
        {
            NetworkManager nm = Net();
            // Nothing is drawn while disconnected or while character creation is open.
            if (nm == null || CharacterCreation.IsOpen) return;

            GUI.skin = CustodeSkin.Skin;
            Styles();

            // Shows the keys available for the inhabitant in reach. The hint is hidden while
            // chatting.
            if (!chatOpen && nearId.Length > 0 && npcs.TryGetValue(nearId, out NpcProfile n))
            {
                string hint = "E: parla con " + n.Name;
                if (n.ShopType == 7) hint += "     B: acconciatura";
                else if (n.ShopType > 0) hint += "     B: bottega";
                if (n.ShopType == 5) hint += "     L: dormi (5 ca)";
                // Centred, 600 px wide, at 74% of the screen height.
                GUI.Label(new Rect(Screen.width / 2f - 300f, Screen.height * 0.74f, 600f, 26f), hint, titleStyle);
            }
            GUI.Label(new Rect(Screen.width - 230f, Screen.height - 30f, 220f, 24f), "I: inventario", smallStyle);

            // Each open panel is drawn on its own. The shop, barber and inventory panels can be
            // open at the same time.
            if (chatOpen) DrawChat(nm);
            if (shopOpen) DrawShop(nm);
            if (barberOpen) DrawBarber(nm);
            if (invOpen) DrawInventory(nm);
        }

        private static string Clean(string s)
        {
            // Replaces angle brackets with spaces, so message text cannot open or close rich-text
            // tags in richStyle.
            return (s ?? "").Replace("<", " ").Replace(">", " ");
        }

        private void DrawChat(NetworkManager nm)
        {
            // If the NPC's profile has gone, the chat closes and the player's controls come back
            // on.
            if (!npcs.TryGetValue(chatId, out NpcProfile n)) { SetChat(false); return; }

            float w = Mathf.Min(600f, Screen.width - 40f);
            float h = Mathf.Min(520f, Screen.height - 40f);
            GUILayout.BeginArea(new Rect(Screen.width - w - 30f, (Screen.height - h) / 2f, w, h), GUI.skin.box);
            GUILayout.Label(n.Name + "  -  " + n.Title, titleStyle);

            // Gli scambi con questo abitante, in ordine.
            List<NpcMessage> msgs = new List<NpcMessage>();
            foreach (NpcMessage m in nm.Conn.Db.NpcMessage.Iter())
                if (m.Npc == chatId && m.Player.Equals(nm.LocalIdentity)) msgs.Add(m);
            msgs.Sort(delegate (NpcMessage a, NpcMessage b) { return a.Id.CompareTo(b.Id); });

            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            if (msgs.Count == 0) sb.Append("<i>" + n.Name + " ti guarda, in attesa.</i>\n");
            bool typing = false;
            // Only the last four messages are shown. For example, with 10 messages i runs from 6
            // to 9.
            for (int i = Mathf.Max(0, msgs.Count - 4); i < msgs.Count; i++)
            {
                NpcMessage m = msgs[i];
                if (m.FromNpc) sb.Append("<b><color=#E8C88A>" + n.Name + ":</color></b> " + Clean(m.Text) + "\n\n");
                else
                {
                    sb.Append("<b>Tu:</b> " + Clean(m.Text) + "\n\n");
                    // A pending player line means no reply has arrived yet, so a waiting line is
                    // added under the log.
                    if (m.Pending) typing = true;
                }
            }
            if (typing) sb.Append("<i>" + n.Name + " ci pensa...</i>");

            GUILayout.Label(sb.ToString(), richStyle, GUILayout.ExpandHeight(true));

            GUI.SetNextControlName("chat");
            // Input is capped at 300 characters.
            chatText = GUILayout.TextField(chatText ?? "", 300, GUILayout.Height(30f));
            // Focus is forced every frame, so the player can type at once without clicking the
            // field.
            GUI.FocusControl("chat");
            GUILayout.Label("Invio per parlare, Esc per chiudere.", smallStyle);
            GUILayout.EndArea();
        }

        // --------- Negozio ---------

        // Stringa di stats per la lista merci / l'inventario.
        private string Stats(ItemDef d)
        {
            string text = StatsBase(d);
            string extra = ItemInfo.Tail(d.Key);
            // Joins the base stats and the extra text from ItemInfo with a comma, dropping
            // whichever part is empty.
            if (extra.Length > 0) return text.Length > 0 ? text + ", " + extra : extra;
            return text;
        }

        private string StatsBase(ItemDef d)
        {
            switch (d.Kind)
            {
                case ItemKind.Weapon:
                    // Weapon speed is stored in tenths of a second. For example, SpeedTicks 15
                    // with a d8 and bonus 1 reads "d8+1, 1.5 s".
                    return "d" + d.DiceSides + (d.DmgBonus > 0 ? "+" + d.DmgBonus : "") + ", " + (d.SpeedTicks / 10f).ToString("0.0") + " s";
                case ItemKind.Armor:
                case ItemKind.Shield:
                    return "+" + d.ArmorAc + " CA";
                case ItemKind.Consumable:
                    return (d.Heal > 0 ? "+" + d.Heal + " vita " : "") + (d.ManaGain > 0 ? "+" + d.ManaGain + " mana" : "");
                case ItemKind.Cosmetic:
                    return "abito";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Indexed by the NPC's ShopType. Entries 0, 7 and 10 are empty, and shop types past the
        /// end of this array list no goods.
        /// </summary>
        private static readonly string[][] ShopStock = new string[][]
        {
            new string[0],
            new[] { "pane_formaggio", "razione", "torcia", "corda", "coperta", "pozione_minore", "canna_pesca", "falcetto", "coltello_scuoio" },
            new[] { "pugnale", "spada_corta", "spada_lunga", "spadone", "ascia", "mazza", "martello", "lancia", "bastone", "scudo", "scudo_torre", "maglia", "scaglie", "bande", "piastre", "piccone" },
            new[] { "imbottita", "cuoio", "cuoio_borchiato", "stivali" },
            new[] { "pozione_minore", "pozione_cura", "antidoto", "pozione_mana_minore", "pozione_mana", "pozione_mana_superiore" },
            new[] { "stufato", "birra", "pane_formaggio", "razione" },
            new[] { "tunica_lino", "mantello", "cappuccio", "stivali", "abito_nobile" },
            new string[0], // il barbiere ha il suo menu a parte
            new[] { "pozione_minore", "acqua_santa" },
            new[] { "pergamena_fuoco", "pergamena_gelo", "pergamena_fulmine", "pergamena_cura", "pergamena_ritorno", "pozione_vigore", "elisir_forza", "bacchetta", "arco_corto", "arco_lungo", "stocco", "martello_tempio", "scimitarra_radici", "veste_accademia", "tonaca_tempio", "pelli_prateria", "mantello_elfico", "cappello_punta", "anello_protezione", "amuleto_mana" },
            new string[0],
        };

        /// <summary>
        /// Also indexed by ShopType. It has more entries than ShopStock, so some types have a name
        /// but no goods.
        /// </summary>
        private static readonly string[] ShopNames = new[]
        {
            "", "Emporio", "Fabbro", "Armaiolo di cuoio", "Alchimista", "Locanda",
            "Sarto", "Barbiere", "Tempio", "Mercante di Meraviglie", "Banca dei Custodi",
            "Intendente (Y, Citta')", "Allevatrice (Y, Compagno)", "Maestro delle Gilde (Y, Mestieri)", "Notaio delle Case"
        };

        private System.Collections.Generic.List<InventoryItem> MyItems(NetworkManager nm)
        {
            List<InventoryItem> list = new List<InventoryItem>();
            foreach (InventoryItem it in nm.Conn.Db.InventoryItem.Iter())
                if (it.Owner.Equals(nm.LocalIdentity)) list.Add(it);
            // Sorted by id so the rows keep a stable order from one frame to the next.
            list.Sort(delegate (InventoryItem a, InventoryItem b) { return a.Id.CompareTo(b.Id); });
            return list;
        }

        // Tariffa corrente con sconto/rincaro dell'abitante e parlantina del PG.
        private ulong Price(NetworkManager nm, NpcProfile n, uint basePrice)
        {
            int m = 100 + (3 - n.Generosity) * 5;
            PlayerCharacter me = Me(nm);
            if (me != null) m -= Mod(me.Cha) * 2;
            m = Mathf.Clamp(m, 70, 130);
            // Integer division rounds down. The floor of 1 keeps cheap goods from showing as free,
            // since a base of 1 at 96% would otherwise be 0.
            return System.Math.Max(1UL, basePrice * (ulong)m / 100UL);
        }

        private void DrawShop(NetworkManager nm)
        {
            if (!npcs.TryGetValue(shopId, out NpcProfile n)) { shopOpen = false; return; }

            float w = 620f;
            float h = 560f;
            GUILayout.BeginArea(new Rect(30f, (Screen.height - h) / 2f, w, h), GUI.skin.box);
            // The index is clamped so an out-of-range ShopType picks an end name instead of
            // throwing.
            GUILayout.Label(ShopNames[Mathf.Clamp((int)n.ShopType, 0, ShopNames.Length - 1)] + " di " + n.Name, titleStyle);
            GUILayout.Label("Le tue monete: " + Coins(MyCopper(nm)), textStyle);

            // ---- Merci ----
            shopScroll = GUILayout.BeginScrollView(shopScroll);
            if ((int)n.ShopType < ShopStock.Length)
            {
                foreach (string key in ShopStock[(int)n.ShopType])
                {
                    ItemDef d = Def(key);
                    // Stock keys with no loaded definition are skipped.
                    if (d == null) continue;
                    GUILayout.BeginHorizontal();
                    GUILayout.Label(d.Name + "  (" + Stats(d) + ")", textStyle, GUILayout.Width(330f));
                    GUILayout.Label(Coins(Price(nm, n, ItemInfo.Value(d.Key, d.Price))), smallStyle, GUILayout.Width(130f));
                    // Buys one unit. The server decides whether the purchase goes through.
                    if (GUILayout.Button("Compra", GUILayout.Width(90f))) nm.Conn.Reducers.BuyItem(shopId, key, 1);
                    GUILayout.EndHorizontal();
                }
            }

            GUILayout.Space(10f);
            GUILayout.Label("Vendi o ripara", titleStyle);
            foreach (InventoryItem it in MyItems(nm))
            {
                ItemDef d = Def(it.Key);
                if (d == null) continue;
                GUILayout.BeginHorizontal();
                string dur = d.MaxDurability > 0 ? "  " + it.Durability + "/" + d.MaxDurability : "";
                GUILayout.Label(d.Name + (it.Qty > 1 ? " x" + it.Qty : "") + dur + (it.Equipped ? "  [indossato]" : ""), textStyle, GUILayout.Width(330f));
                // Equipped items cannot be sold. The offer shown is 40% of the definition price,
                // with a minimum of 1. For example, a price of 25 shows 10 copper.
                if (!it.Equipped && GUILayout.Button("Vendi " + Coins(System.Math.Max(1UL, d.Price * 40UL / 100UL)), GUILayout.Width(150f)))
                    nm.Conn.Reducers.SellItem(shopId, it.Id, 1);
                // Repair is offered only at shop types 2 and 3, "Fabbro" and "Armaiolo di cuoio",
                // and only for worn items that have durability.
                if (n.ShopType == 2 || n.ShopType == 3)
                {
                    if (d.MaxDurability > 0 && it.Durability < d.MaxDurability && GUILayout.Button("Ripara", GUILayout.Width(80f)))
                        nm.Conn.Reducers.RepairItem(shopId, it.Id);
                }
                GUILayout.EndHorizontal();
            }
            GUILayout.EndScrollView();
            GUILayout.Label("B o Esc per chiudere.", smallStyle);
            GUILayout.EndArea();
        }

        // --------- Barbiere ---------

        private static readonly string[] HairStyles = new[]
        { "Rasati", "Corti", "Coda alta", "Trecce Kalingar", "Lunghi sciolti", "Nodo elfico", "Cresta", "Da monaco", "Ricci", "Treccia singola" };
        private static readonly string[] HairColors = new[]
        { "Nero", "Castano", "Rame", "Biondo", "Grigio", "Bianco", "Rosso", "Blu notte" };

        private void DrawBarber(NetworkManager nm)
        {
            if (!npcs.TryGetValue(shopId, out NpcProfile n)) { barberOpen = false; return; }

            float w = 560f;
            float h = 360f;
            GUILayout.BeginArea(new Rect(30f, (Screen.height - h) / 2f, w, h), GUI.skin.box);
            GUILayout.Label("Il barbiere " + n.Name, titleStyle);
            GUILayout.Label("Acconciatura", smallStyle);
            // The picks are indices into these two arrays. They are kept between visits and sent
            // as bytes.
            hairPick = GUILayout.SelectionGrid(hairPick, HairStyles, 5);
            GUILayout.Label("Colore", smallStyle);
            colorPick = GUILayout.SelectionGrid(colorPick, HairColors, 4);
            GUILayout.Space(8f);

            // Sends the chosen style and colour. The price in the button label is text only.
            if (GUILayout.Button("Taglia e sistema (2 ca)", GUILayout.Height(34f))) nm.Conn.Reducers.ChangeLook(shopId, (byte)hairPick, (byte)colorPick);
            GUILayout.Label("B o Esc per chiudere.", smallStyle);
            GUILayout.EndArea();
        }

        // --------- Inventario ---------

        private void DrawInventory(NetworkManager nm)
        {
            float w = 560f;
            float h = 540f;
            GUILayout.BeginArea(new Rect((Screen.width - w) / 2f, (Screen.height - h) / 2f, w, h), GUI.skin.box);
            GUILayout.Label("Inventario", titleStyle);

            // Il riepilogo del mio: il CA reale lo calcola il server.
            var items = MyItems(nm);
            // Armour class shown here is 10 plus the Dexterity modifier, plus each equipped armour
            // or shield item that still has durability.
            int ac = 10;
            PlayerCharacter me = Me(nm);
            if (me != null) ac += Mod(me.Dex);
            string weapon = "a mani nude (d3)";
            foreach (InventoryItem it in items)
            {
                ItemDef d = Def(it.Key);
                if (d == null || !it.Equipped || it.Durability <= 0) continue;
                if (d.Kind == ItemKind.Armor || d.Kind == ItemKind.Shield)
                    ac += Mathf.Max(0, d.ArmorAc + it.Enchant - (it.Durability * 4 < d.MaxDurability ? 1 : 0));
                // If more than one weapon is equipped, the last one in id order is shown.
                if (d.Kind == ItemKind.Weapon) weapon = d.Name + " (" + Stats(d) + ")";
            }
            GUILayout.Label("Monete: " + Coins(MyCopper(nm)) + "     Classe Armatura: " + ac, textStyle);
            GUILayout.Label("Arma: " + weapon, textStyle);

            // ---- Oggetti ----
            invScroll = GUILayout.BeginScrollView(invScroll);
            foreach (InventoryItem it in items)
            {
                ItemDef d = Def(it.Key);
                if (d == null) continue;
                GUILayout.BeginHorizontal();
                string dur = d.MaxDurability > 0 ? "  " + it.Durability + "/" + d.MaxDurability : "";
                GUILayout.Label((it.Equipped ? "[x] " : "[ ] ") + d.Name + (it.Enchant > 0 ? " +" + it.Enchant : "") + (it.Qty > 1 ? " x" + it.Qty : "") + dur, textStyle, GUILayout.Width(300f));
                // Weapons, armour, shields and cosmetics can be put on or taken off. Only
                // consumables have a use button.
                if (d.Kind == ItemKind.Weapon || d.Kind == ItemKind.Armor || d.Kind == ItemKind.Shield || d.Kind == ItemKind.Cosmetic)
                {
                    if (!it.Equipped && GUILayout.Button("Indossa", GUILayout.Width(100f))) nm.Conn.Reducers.EquipItem(it.Id);
                    if (it.Equipped && GUILayout.Button("Togli", GUILayout.Width(100f))) nm.Conn.Reducers.UnequipItem(it.Id);
                }
                if (d.Kind == ItemKind.Consumable && GUILayout.Button("Usa", GUILayout.Width(100f))) nm.Conn.Reducers.UseItem(it.Id);
                GUILayout.EndHorizontal();
            }
            GUILayout.EndScrollView();
            GUILayout.Label("I o Esc per chiudere.", smallStyle);
            GUILayout.EndArea();
        }
    }
}
