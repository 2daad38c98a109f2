/*
 * Drives the client's sky and lighting from the server's WorldTime row, and hosts a Game Master
 * test panel. DayNightCycle's Boot creates one GameObject that carries every world, art, audio and
 * UI component, including both classes here. Each frame DayNightCycle reads the current WorldTime
 * and snapshots the scene's brightest directional light, ambient and fog once. It then scales them
 * from those baselines by time of day and weather, and draws a date line at the top of the screen.
 * GmPanel, toggled with F12, lets an identity listed in the GameMaster table call the server's Gm
 * reducers, while other players only see a code prompt.
 */
using System.Collections.Generic;
using UnityEngine;
using Custode.World;

namespace Custode.Network
{
    /// <summary>Il Respiro del Mondo: muove il sole secondo il tempo del server, tinge cielo e nebbia, e mostra data, ora, stagione e tempo meteorologico in cima allo schermo, discreta nello stile del mondo.</summary>
    public class DayNightCycle : MonoBehaviour
    {
        /// <summary>
        /// Thirteen month names indexed by WorldTime.Month; the clock clamps the index, so a value
        /// past the end shows the last name.
        /// </summary>
        static readonly string[] Months = { "Germoglio", "Pioggia", "Fioritura", "Messe", "Sole Alto", "Fuoco", "Vendemmia", "Nebbia", "Foglie", "Brina", "Gelo", "Lunga Notte", "Giorni del Custode" };
        static readonly string[] Seasons = { "Llyandir (primavera)", "Solenne (estate)", "Ruggine (autunno)", "Coolindar (inverno)" };
        static readonly string[] WeatherNames = { "Sereno", "Nuvoloso", "Pioggia", "Nebbia", "Neve", "Temporale" };
        /// <summary>
        /// Light multiplier per weather index, in the same order as WeatherNames: index 5 scales
        /// the sun by 0.35. Update clamps the weather into this array's range, so both arrays must
        /// keep the same length and order.
        /// </summary>
        static readonly float[] WeatherLight = { 1.0f, 0.7f, 0.5f, 0.6f, 0.75f, 0.35f };
        /// <summary>
        /// The brightest directional light found by Capture; it stays null if there is none, and
        /// then only ambient and fog are changed.
        /// </summary>
        Light sun;
        /// <summary>
        /// Set by Capture so the baseline is read once; later frames scale from these stored
        /// values, not from what the previous frame already changed.
        /// </summary>
        bool captured;
        /// <summary>
        /// Baselines filled by Capture; the initialisers matter only until then, and the sun's pair
        /// is overwritten only when a sun is found.
        /// </summary>
        float baseSun = 1f;
        Color baseSunColor = Color.white;
        float baseAmbient = 1f;
        Color baseAmbientColor = Color.gray;
        float baseFogDensity, baseFogEnd;
        Color baseFogColor = Color.gray;
        // I minuti arrivano per innesti discreti (uno al minuto): tra l'uno e l'altro il tempo scorre piano, così il cielo non scatta.
        ulong lastTotal;
        /// <summary>
        /// Time.time when lastTotal last changed; Update adds up to one extra minute, reached five
        /// seconds after this moment.
        /// </summary>
        float receivedAt;
        /// <summary>
        /// Time.time at which the current lightning flash ends; it also gates the next flash, which
        /// may start only two seconds after this.
        /// </summary>
        float flashUntil;
        /// <summary>
        /// Built lazily in OnGUI, because GUI.skin can only be read there.
        /// </summary>
        GUIStyle clockStyle;

        /// <summary>
        /// Unity calls this once, after the first scene has loaded at startup, without any
        /// component in the scene.
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
        static void Boot()
        {
            if (FindFirstObjectByType<NetworkManager>() == null) return;
            // If a DayNightCycle already exists it returns before creating anything, so a scene
            // that places one by hand gets none of the other components either.
            if (FindFirstObjectByType<DayNightCycle>() != null) return;
            // One host object for the whole living world; each component's Awake runs during its
            // AddComponent call, so in the order listed.
            var go = new GameObject("MondoVivo");
            go.AddComponent<DayNightCycle>();
            go.AddComponent<Custode.Network.CharacterCreation>();
            go.AddComponent<Custode.Network.TownLife>();
            go.AddComponent<Custode.Network.ServerSettings>();
            go.AddComponent<Custode.Network.CraftingUI>();
            go.AddComponent<Custode.Art.ToonWorld>();
            go.AddComponent<Custode.UI.HelpOverlay>();
            go.AddComponent<Custode.Art.GrassField>();
            go.AddComponent<Custode.Art.Birds>();
            go.AddComponent<Custode.Art.GroundSnap>();
            go.AddComponent<Custode.Art.Wardrobe>();
            go.AddComponent<Custode.Art.StyleGrade>();
            go.AddComponent<Custode.Network.CharacterPreview>();
            go.AddComponent<Custode.Network.Mirror>();
            go.AddComponent<Custode.Network.GmPanel>();
            go.AddComponent<Custode.Audio.MusicDirector>();
            go.AddComponent<Custode.Art.Townsfolk>();
            go.AddComponent<Custode.Art.WeatherFX>();
            go.AddComponent<Custode.Art.CastWatcher>();
            go.AddComponent<Custode.Art.WorldText>();
            go.AddComponent<Custode.Art.WorldFX>();
            go.AddComponent<Custode.UI.TargetFrame>();
            go.AddComponent<Custode.UI.Minimap>();
            go.AddComponent<Custode.UI.Diario>();
            go.AddComponent<Custode.Art.CreatureWatcher>();
            go.AddComponent<Custode.UI.ForgeWindow>();
            go.AddComponent<Custode.UI.SoundFX>();
            go.AddComponent<Custode.UI.SpellFX>();
            go.AddComponent<Custode.UI.QuestMarkers>();
            go.AddComponent<Custode.UI.CharacterSheet>();
            go.AddComponent<Custode.UI.OptionsWindow>();
            go.AddComponent<Custode.UI.ChatPanel>();
            go.AddComponent<Custode.UI.TradeWindow>();
            go.AddComponent<Custode.Art.Mounts>();
            go.AddComponent<Custode.Art.NightAndScale>();
            go.AddComponent<Custode.UI.CraftWindow>();
            go.AddComponent<Custode.UI.AbilityBar>();
            go.AddComponent<Custode.UI.SkillsWindow>();
            go.AddComponent<Custode.UI.BankWindow>();
            go.AddComponent<Custode.UI.LegendForge>();
            go.AddComponent<Custode.Art.WorldMarks>();
            go.AddComponent<Custode.UI.WorldHud>();
            go.AddComponent<Custode.UI.CamminoWindow>();
            go.AddComponent<Custode.Art.WorldObjects>();
            go.AddComponent<Custode.UI.OverheadBars>();
            go.AddComponent<Custode.Art.MonsterAura>();
            go.AddComponent<Custode.UI.WorldEcho>();
            go.AddComponent<Custode.UI.DebugProbe>();
            go.AddComponent<Custode.Controls.TouchControls>();
        }

        /// <summary>Il tempo di Terra Antica: ora del giorno, data, stagione e tempo meteorologico, per chi lavora sul mondo (tipi generati dal server).</summary>
        public static SpacetimeDB.Types.WorldTime Current()
        {
            // Returns null without a manager, without a connection or while disconnected; every
            // caller in this file checks for null and skips its frame.
            var nm = NetworkManager.Instance;
            if (nm == null || nm.Conn == null || !nm.IsConnected) return null;
            // Returns the first row the table yields, and an empty table falls through to null.
            foreach (var wt in nm.Conn.Db.WorldTime.Iter()) return wt;
            return null;
        }

        /// <summary>
        /// Snapshots the lighting baseline on the first frame that has a WorldTime, so all later
        /// scaling is relative to the scene as authored. It runs only once, so lights or render
        /// settings changed afterwards are not read again.
        /// </summary>
        void Capture()
        {
            if (captured) return;
            // Cerchiamo il sole: la luce direzionale più luminosa tra quelle della scena.
            Light best = null;
            // FindObjectsSortMode.None skips sorting because the loop picks the maximum itself; on
            // a tie the first light found is kept.
            foreach (var l in FindObjectsByType<Light>(FindObjectsSortMode.None))
            {
                if (l.type != LightType.Directional) continue;
                if (best == null || l.intensity > best.intensity) best = l;
            }
            sun = best;
            // Without a sun, baseSun and baseSunColor keep their initialisers, but they are read
            // only while sun is non-null.
            if (sun != null) { baseSun = sun.intensity; baseSunColor = sun.color; }
            baseAmbient = RenderSettings.ambientIntensity;
            baseAmbientColor = RenderSettings.ambientLight;
            baseFogDensity = RenderSettings.fogDensity;
            baseFogEnd = RenderSettings.fogEndDistance;
            baseFogColor = RenderSettings.fogColor;
            captured = true;
        }

        /// <summary>
        /// Each frame: read WorldTime, ensure the baseline, turn the game clock into a sun angle
        /// and a 0..1 day factor, then set the sun, ambient light, cloud shader value and fog from
        /// these and the weather.
        /// </summary>
        void Update()
        {
            var wt = Current();
            if (wt == null) return;
            Capture();
            // A new game minute restarts receivedAt, which resets the in-between interpolation to
            // zero.
            if (wt.TotalMinutes != lastTotal) { lastTotal = wt.TotalMinutes; receivedAt = Time.time; }
            // Tra un messaggio e l'altro l'orologio scorre dolcemente (fino a un minuto), così l'alba è una curva, non uno scatto.
            float minuteOfDay = wt.Hour * 60f + wt.Minute + Mathf.Min(1f, (Time.time - receivedAt) / 5f);
            // 06:00 alba (0°), mezzogiorno alto (90°), 18:00 tramonto (180°), poi notte fino alla nuova alba.
            float elevation = ((minuteOfDay / 60f - 6f) / 12f) * 180f;
            // Worked: 12:00 gives elevation 90, sine 1, day 1; 09:00 gives 45, day ≈ 0.71; 21:00
            // gives 225 and midnight −90, both clamped to 0. So day is above zero only between
            // 06:00 and 18:00.
            float day = Mathf.Clamp01(Mathf.Sin(elevation * Mathf.Deg2Rad));
            // The server value is clamped into 0..5, so an unknown weather uses the last entry's
            // light (0.35) instead of throwing.
            int wIdx = Mathf.Clamp((int)wt.Weather, 0, WeatherLight.Length - 1);
            float wl = WeatherLight[wIdx];
            // Global cloud amount for shaders: 0.45 for rain, 0.55 for storm, 0.4 for snow, 0.25
            // for clouds, 0 for clear, 0.3 for any other value. The clamped index is compared with
            // the Weather enum, so the enum's numbers must match WorldTime.Weather.
            Shader.SetGlobalFloat("_CustodeCloudCover", wIdx == (int)Weather.Pioggia ? 0.45f : wIdx == (int)Weather.Temporale ? 0.55f : wIdx == (int)Weather.Neve ? 0.4f : wIdx == (int)Weather.Nuvole ? 0.25f : wIdx == (int)Weather.Sereno ? 0f : 0.3f);
            // Temporale: a tratti un lampo secco, come in Terra Antica.
            if (wt.Weather == (int)Weather.Temporale && Time.time > flashUntil + 2f && Random.value < 0.004f) flashUntil = Time.time + 0.12f;
            // A flash starts only in a storm, once the last one ended over 2 s ago, with a 0.4%
            // chance per frame, and lasts 0.12 s.
            bool flash = Time.time < flashUntil;
            if (sun != null)
            {
                if (day > 0.001f)
                {
                    // Clamping the pitch to 3..177 keeps the light a few degrees above the horizon
                    // at dawn and dusk; yaw 160 fixes the direction the sun crosses.
                    sun.transform.rotation = Quaternion.Euler(Mathf.Clamp(elevation, 3f, 177f), 160f, 0f);
                    // Alba e tramonto arrossati, mezzogiorno caldo e pieno.
                    sun.color = Color.Lerp(new Color(1.0f, 0.55f, 0.30f), baseSunColor, Mathf.Clamp01(day * 1.6f));
                    // Worked: day 1 under a clear sky gives baseSun; day 0.5 in rain gives baseSun
                    // × 0.6 × 0.5 = 0.3 × baseSun. The 0.2 floor keeps dawn from going black.
                    sun.intensity = baseSun * Mathf.Lerp(0.2f, 1.0f, day) * wl;
                }
                else
                {
                    // Notte: il “sole” diventa una luna fioca, più serena se Seris è piena.
                    bool fullSeris = wt.SerisPhase == 14;
                    // At night the light stays at a fixed angle with a cool blue tint instead of
                    // following the elevation below the horizon.
                    sun.transform.rotation = Quaternion.Euler(45f, 200f, 0f);
                    sun.color = new Color(0.55f, 0.65f, 1.0f);
                    // 0.38 × baseSun with Seris full (phase 14), otherwise 0.26, then scaled by
                    // weather: a full Seris in a storm gives 0.38 × 0.35 ≈ 0.13.
                    sun.intensity = baseSun * (fullSeris ? 0.38f : 0.26f) * wl;
                }
                // A flash overrides every case above, weather included; the first frame past
                // flashUntil restores the normal value.
                if (flash) sun.intensity = baseSun * 2.5f;
            }
            // Day maps into 0.5..1 and weather counts at half strength. Worked: midnight in a
            // storm gives 0.5 × Lerp(1, 0.35, 0.5) = 0.5 × 0.675 ≈ 0.34; clear noon gives 1.
            float lightFactor = Mathf.Lerp(0.5f, 1f, day) * Mathf.Lerp(1f, wl, 0.5f);
            // Skybox ambient is driven by intensity and the other modes by colour, so only the
            // setting the current mode uses is touched.
            if (RenderSettings.ambientMode == UnityEngine.Rendering.AmbientMode.Skybox)
                RenderSettings.ambientIntensity = baseAmbient * lightFactor;
            else
                RenderSettings.ambientLight = baseAmbientColor * lightFactor;
            // Fog is adjusted only when the scene already has it enabled; this code never turns it
            // on.
            if (RenderSettings.fog)
            {
                // Multiplier of 3.5 for fog, 1.8 for rain or storm, 2.2 for snow, 1 otherwise;
                // night adds ×1.3, so a foggy night reaches 4.55.
                float w = wt.Weather == (int)Weather.Nebbia ? 3.5f : wt.Weather == (int)Weather.Pioggia || wt.Weather == (int)Weather.Temporale ? 1.8f : wt.Weather == (int)Weather.Neve ? 2.2f : 1f;
                if (day < 0.05f) w *= 1.3f; // la notte respira di più
                // Linear fog thickens by dividing the end distance, exponential fog by multiplying
                // the density. Both lerp from the current value by Time.deltaTime, closing part of
                // the gap each frame, so weather changes ease in instead of jumping.
                if (RenderSettings.fogMode == FogMode.Linear)
                    RenderSettings.fogEndDistance = Mathf.Lerp(RenderSettings.fogEndDistance, baseFogEnd / w, Time.deltaTime);
                else
                    RenderSettings.fogDensity = Mathf.Lerp(RenderSettings.fogDensity, baseFogDensity * w, Time.deltaTime);
                // The blend factor never drops below 0.2, so the darkest fog colour is 0.35 + 0.65
                // × 0.2 = 0.48 of the baseline.
                RenderSettings.fogColor = Color.Lerp(baseFogColor * 0.35f, baseFogColor, Mathf.Max(day, 0.2f));
            }
        }

        /// <summary>
        /// Draws the one-line clock and calendar; hidden while character creation is open and when
        /// there is no WorldTime.
        /// </summary>
        void OnGUI()
        {
            if (CharacterCreation.IsOpen) return;
            var wt = Current();
            if (wt == null) return;
            // Created on the first OnGUI call that gets this far, then reused.
            if (clockStyle == null) { clockStyle = new GUIStyle(GUI.skin.label) { fontSize = 15, alignment = TextAnchor.MiddleCenter }; clockStyle.normal.textColor = new Color(0.95f, 0.90f, 0.75f); }
            // When both moons are full (Seris phase 14 and Kaur phase 6) the double-night text
            // wins; otherwise whichever moon is full is named, or nothing.
            string lunar = wt.SerisPhase == 14 && wt.KaurPhase == 6 ? "  |  NOTTE DOPPIA" : wt.SerisPhase == 14 ? "  |  Seris piena" : wt.KaurPhase == 6 ? "  |  Kaur piena" : "";
            // The clamp turns any out-of-range month into the first or last name instead of an
            // index error; season and weather below are clamped the same way to 0..3 and 0..5.
            string month = Months[Mathf.Clamp((int)wt.Month, 0, Months.Length - 1)];
            // Hour and minute are padded to two digits, so 7 and 5 print as 07:05.
            string line = $"{wt.Hour:00}:{wt.Minute:00}  |  {wt.Day} {month}, anno {wt.Year}  |  {Seasons[Mathf.Clamp((int)wt.Season, 0, 3)]}  |  {WeatherNames[Mathf.Clamp((int)wt.Weather, 0, 5)]}{lunar}";
            // A fixed 760-pixel label centred on the screen's midpoint, 6 pixels from the top,
            // with the text centred by the style.
            GUI.Label(new Rect(Screen.width / 2f - 380f, 6f, 760f, 24f), line, clockStyle);
        }
    }

    /// <summary>Pannello di prova del Custode: F12 lo apre. Senza autorizzazione chiede il codice segreto; i Custodi lo aprono e basta, e possono dare oggetti, evocare creature, cambiare ora e meteo e viaggiare.</summary>
    public class GmPanel : MonoBehaviour
    {
        /// <summary>
        /// Toolbar captions; OnGUI's switch maps tabs 0..4 by index and sends any other value, here
        /// tab 5, to the travel list.
        /// </summary>
        static readonly string[] Tabs = { "Oggetti", "Bestiario", "Mondo", "Personaggio", "Maschere", "Viaggio" };
        /// <summary>
        /// Labels for ItemDef.Kind; kinds past the end show the last label.
        /// </summary>
        static readonly string[] Kinds = { "Arma", "Armatura", "Scudo", "Consumabile", "Materiale", "Attrezzo", "Abito", "Altro" };
        /// <summary>
        /// Server species keys parallel to SpeciesNames: index j of one must name index j of the
        /// other, and SpeciesNames must be at least as long, since the button loop reads names by
        /// the keys' indices.
        /// </summary>
        static readonly string[] SpeciesKeys = { "lupo", "cinghiale", "cervo", "lepre", "granchio", "pecora", "sanguisuga", "contrabbandiere", "uomo_rana", "folletto", "spaventapasseri", "predone", "cavaliere_nero", "ombra", "cavaliere_soglia", "primo_re", "drago", "scheletro", "pipistrello", "melma", "demone", "orco", "yeti", "re_fungo", "spettro", "imp", "puglin", "lupo_nevi" };
        static readonly string[] SpeciesNames = { "Lupo Grigio", "Cinghiale Zannarossa", "Cervo", "Lepre", "Granchio Corazza", "Pecora", "Sanguisuga Gigante", "Contrabbandiere", "Uomo-rana Sciamano", "Folletto Mangiasemi", "Spaventapasseri Desto", "Predone Ombroso", "Cavaliere Nero", "Ombra della Torre", "Cavaliere della Soglia", "Il Primo Re", "Drago", "Scheletro", "Pipistrello Vampiro", "Melma", "Demone", "Orco", "Yeti", "Re dei Funghi", "Spettro", "Imp", "Puglin", "Lupo delle Nevi" };
        static readonly string[] Ranks = { "Normale", "Veterano", "Elite", "Capo", "Leggendario" };
        static readonly string[] Weathers = { "Sereno", "Nuvoloso", "Pioggia", "Nebbia", "Neve", "Temporale" };
        static readonly string[] Places = { "Piazza di Kermas", "Unicorno Nero", "Porta Sud", "Prati dei lupi", "Colle del Palazzo", "Portone della Prima Torre", "Taverna del porto", "Borgomarino", "Pietralta", "Borgo di Vallechiara", "Nido di Brace" };
        /// <summary>
        /// One position per entry of Places. Teleport finds the height by raycast, and without
        /// ground it uses y + 1.
        /// </summary>
        static readonly Vector3[] PlacePos = { new Vector3(0, 0, 3), new Vector3(5.5f, 0, -6), new Vector3(0, 0, -68), new Vector3(-100, 0, -100), new Vector3(0, 0, 21), new Vector3(0, 0, 133), new Vector3(63, 0, -24), new Vector3(85, 0, -55), new Vector3(-60, 0, 112), new Vector3(-95, 0, 50), new Vector3(160, 0, 160) };
        /// <summary>
        /// Panel visibility, toggled by F12; closing by key or button relocks the cursor.
        /// </summary>
        bool open;
        int tab;
        Vector2 scroll;
        string codeText = "";
        /// <summary>
        /// rank is the Ranks toolbar index; level (1..150) and myLevel (1..100) are slider floats
        /// truncated to whole numbers when shown or sent.
        /// </summary>
        int rank; float level = 20f, myLevel = 10f;
        /// <summary>
        /// Sorted local copies of the ItemDef and NpcProfile tables, so OnGUI draws them in a
        /// stable order.
        /// </summary>
        readonly List<SpacetimeDB.Types.ItemDef> defs = new List<SpacetimeDB.Types.ItemDef>();
        readonly List<SpacetimeDB.Types.NpcProfile> masks = new List<SpacetimeDB.Types.NpcProfile>();
        /// <summary>
        /// Time.time after which Update may rebuild the lists; it starts at 0, so the first open
        /// refreshes at once.
        /// </summary>
        float listAt;

        /// <summary>Chi porta l'autorità di Custode: la sua identità è nella tabella GameMaster.</summary>
        static bool IsGm(NetworkManager nm)
        {
            // Linear scan of the table, done on every GUI event while the panel is open.
            foreach (var row in nm.Conn.Db.GameMaster.Iter()) if (row.Player.Equals(nm.LocalIdentity)) return true;
            return false;
        }

        void Update()
        {
            var kb = UnityEngine.InputSystem.Keyboard.current;
            // Only closing relocks the cursor here, since the next line frees it every frame while
            // the panel is open.
            if (kb != null && kb.f12Key.wasPressedThisFrame) { open = !open; if (!open) Cursor.lockState = CursorLockMode.Locked; }
            // Col pannello aperto lasciamo il cursore libero: il gioco lega il mouse, qui no.
            if (open) { Cursor.lockState = CursorLockMode.None; Cursor.visible = true; }
            var nm = NetworkManager.Instance;
            // Rebuilds only while open and subscribed, at most once per second, so the tables are
            // not copied and sorted every frame.
            if (open && nm != null && nm.Conn != null && nm.IsSubscribed && Time.time > listAt)
            {
                listAt = Time.time + 1f;
                defs.Clear();
                foreach (var d in nm.Conn.Db.ItemDef.Iter()) defs.Add(d);
                // Items are grouped by Kind, then by name with an ordinal comparison, which orders
                // by character codes, not culture rules.
                defs.Sort((a, b) => a.Kind != b.Kind ? a.Kind.CompareTo(b.Kind) : string.Compare(a.Name, b.Name, System.StringComparison.Ordinal));
                masks.Clear();
                foreach (var np in nm.Conn.Db.NpcProfile.Iter()) masks.Add(np);
                masks.Sort((a, b) => string.Compare(a.Name, b.Name, System.StringComparison.Ordinal));
            }
        }

        /// <summary>
        /// Moves the first PlayerMovement found to the horizontal point p; does nothing when none
        /// exists.
        /// </summary>
        static void Teleport(Vector3 p)
        {
            var pm = FindFirstObjectByType<Custode.Player.PlayerMovement>();
            if (pm == null) return;
            var cc = pm.GetComponent<CharacterController>();
            // Appoggiamo a terra leggendo il raggio dall'alto; senza terreno sotto si resta poco sopra il punto dato.
            float gy = Physics.Raycast(new Vector3(p.x, 60f, p.z), Vector3.down, out var hit, 200f, ~0, QueryTriggerInteraction.Ignore) ? hit.point.y + 0.15f : p.y + 1f;
            // Il CharacterController sovrascrive la posizione: lo spegniamo per il salto, così non ci ributta indietro.
            if (cc != null) cc.enabled = false;
            // The ray runs from height 60 down 200 units, so only surfaces between 60 and −140 can
            // be found.
            pm.transform.position = new Vector3(p.x, gy, p.z);
            if (cc != null) cc.enabled = true;
        }

        /// <summary>
        /// Draws only while open and subscribed; players who are not Game Masters get only the code
        /// prompt and a close button.
        /// </summary>
        void OnGUI()
        {
            if (!open) return;
            var nm = NetworkManager.Instance;
            if (nm == null || nm.Conn == null || !nm.IsSubscribed) return;
            // Swaps the global skin for this panel's draw calls; depth −8 draws it in front of GUI
            // at higher depth values.
            GUI.skin = Custode.UI.CustodeSkin.Skin;
            GUI.depth = -8;
            // At most 820 × 600, shrinking to leave 10 pixels of margin on small screens; w also
            // sizes the item labels below.
            float w = Mathf.Min(820f, Screen.width - 20f), hgt = Mathf.Min(600f, Screen.height - 20f);
            GUILayout.BeginArea(new Rect((Screen.width - w) / 2f, (Screen.height - hgt) / 2f, w, hgt), GUI.skin.box);
            GUILayout.Label("Il Potere del Custode");
            if (!IsGm(nm))
            {
                GUILayout.Label("Questo potere appartiene solo al Custode del mondo. Scrivi il codice che lo script ha salvato in C:\\Progetti\\Setup\\codice_custode.txt:");
                // Input is capped at six characters; unless it parses as an unsigned integer, the
                // button sends nothing.
                codeText = GUILayout.TextField(codeText, 6, GUILayout.Width(200), GUILayout.Height(34));
                if (GUILayout.Button("Conferma", GUILayout.Width(200), GUILayout.Height(36)) && uint.TryParse(codeText, out uint c)) nm.Conn.Reducers.GmRedeem(c);
                GUILayout.FlexibleSpace();
                if (GUILayout.Button("Chiudi (F12)", GUILayout.Height(34))) { open = false; Cursor.lockState = CursorLockMode.Locked; }
                // EndArea must match the BeginArea above before returning, or IMGUI reports
                // unbalanced layout groups.
                GUILayout.EndArea(); return;
            }
            // From here on the local identity is a Game Master; every button calls a server
            // reducer except Travel, which moves the player locally.
            tab = GUILayout.Toolbar(tab, Tabs, GUILayout.Height(34));
            GUILayout.Space(6);
            scroll = GUILayout.BeginScrollView(scroll);
            switch (tab)
            {
                case 0: // Oggetti
                    GUILayout.BeginHorizontal();
                    if (GUILayout.Button("Richiama tutti gli oggetti", GUILayout.Height(34))) nm.Conn.Reducers.GmGiveAll();
                    if (GUILayout.Button("+10 corone", GUILayout.Height(34))) nm.Conn.Reducers.GmGold(10);
                    if (GUILayout.Button("+1000 corone", GUILayout.Height(34))) nm.Conn.Reducers.GmGold(1000);
                    GUILayout.EndHorizontal();
                    foreach (var d in defs)
                    {
                        GUILayout.BeginHorizontal();
                        // Unknown kinds show the last label; the name column takes 60% of the
                        // panel width.
                        GUILayout.Label(Kinds[Mathf.Min(d.Kind, Kinds.Length - 1)] + "  -  " + d.Name, GUILayout.Width(w * 0.6f));
                        if (GUILayout.Button("+1", GUILayout.Width(60))) nm.Conn.Reducers.GmGiveItem(d.Key, 1);
                        if (GUILayout.Button("+5", GUILayout.Width(60))) nm.Conn.Reducers.GmGiveItem(d.Key, 5);
                        GUILayout.EndHorizontal();
                    }
                    break;
                case 1: // Bestiario
                    GUILayout.Label("Livello della creatura: " + (int)level + "  (i boss Capo e Leggendario valgono il doppio)");
                    level = GUILayout.HorizontalSlider(level, 1f, 150f);
                    GUILayout.Space(8);
                    rank = GUILayout.Toolbar(rank, Ranks, GUILayout.Height(30));
                    GUILayout.Space(8);
                    // Two species per row; the inner bound stops at the array end, so an odd count
                    // leaves one button in the last row.
                    for (int i = 0; i < SpeciesKeys.Length; i += 2)
                    {
                        GUILayout.BeginHorizontal();
                        // Sends the key, the truncated level and the rank index: slider 37.8 with
                        // Elite selected sends level 37 and rank 2.
                        for (int j = i; j < Mathf.Min(i + 2, SpeciesKeys.Length); j++)
                            if (GUILayout.Button("Evoca: " + SpeciesNames[j], GUILayout.Height(32))) nm.Conn.Reducers.GmSummonCreature(SpeciesKeys[j], (uint)level, (byte)rank);
                        GUILayout.EndHorizontal();
                    }
                    GUILayout.Space(8);
                    GUILayout.BeginHorizontal();
                    // Summon-all sends the level only; the selected rank is not passed.
                    if (GUILayout.Button("Evoca tutto il bestiario", GUILayout.Height(34))) nm.Conn.Reducers.GmSummonAll((uint)level);
                    if (GUILayout.Button("Rimuovi le creature evocate", GUILayout.Height(34))) nm.Conn.Reducers.GmClearSummons();
                    GUILayout.EndHorizontal();
                    break;
                case 2: // Mondo
                    GUILayout.Label("Ora del giorno");
                    GUILayout.BeginHorizontal();
                    // Fixed hours sent to the server. With DayNightCycle's formula, 19 gives (19 −
                    // 6) / 12 × 180 = 195°, below the horizon, so that preset already shows night
                    // lighting.
                    if (GUILayout.Button("Alba", GUILayout.Height(34))) nm.Conn.Reducers.GmSetHour(6);
                    if (GUILayout.Button("Mattino", GUILayout.Height(34))) nm.Conn.Reducers.GmSetHour(9);
                    if (GUILayout.Button("Mezzogiorno", GUILayout.Height(34))) nm.Conn.Reducers.GmSetHour(12);
                    if (GUILayout.Button("Tramonto", GUILayout.Height(34))) nm.Conn.Reducers.GmSetHour(19);
                    if (GUILayout.Button("Notte", GUILayout.Height(34))) nm.Conn.Reducers.GmSetHour(23);
                    GUILayout.EndHorizontal();
                    GUILayout.Space(8);
                    GUILayout.Label("Meteo (dura tre ore di gioco)");
                    GUILayout.BeginHorizontal();
                    // The button index is the weather number sent, so Weathers must keep the order
                    // of DayNightCycle's WeatherNames.
                    for (int i = 0; i < Weathers.Length; i++) if (GUILayout.Button(Weathers[i], GUILayout.Height(34))) nm.Conn.Reducers.GmSetWeather((byte)i);
                    GUILayout.EndHorizontal();
                    // 255 lies outside the 0..5 range of the buttons above and asks the server for
                    // natural weather.
                    if (GUILayout.Button("Meteo naturale", GUILayout.Height(34))) nm.Conn.Reducers.GmSetWeather(255);
                    break;
                case 3: // Personaggio
                    if (GUILayout.Button("Cura completa", GUILayout.Height(36))) nm.Conn.Reducers.GmHeal();
                    GUILayout.Space(8);
                    GUILayout.Label("Livello del personaggio: " + (int)myLevel);
                    myLevel = GUILayout.HorizontalSlider(myLevel, 1f, 100f);
                    // The level is truncated: 42.9 is sent as 42.
                    if (GUILayout.Button("Imposta livello", GUILayout.Height(34))) nm.Conn.Reducers.GmSetLevel((uint)myLevel);
                    GUILayout.Space(8);
                    GUILayout.Label("Aspetto: F6 apre lo Specchio del Custode.");
                    break;
                case 4: // Maschere
                    GUILayout.Label("Prendi l'aspetto e il nome di un personaggio per narrare la storia.");
                    // An empty id ends the disguise; "aster" is always offered, and the other
                    // masks come from the cached NpcProfile rows by Id.
                    if (GUILayout.Button("Torna te stesso", GUILayout.Height(34))) nm.Conn.Reducers.GmImpersonate("");
                    if (GUILayout.Button("Diventa: Aster, Alto Maestro", GUILayout.Height(32))) nm.Conn.Reducers.GmImpersonate("aster");
                    foreach (var np in masks)
                        if (GUILayout.Button("Diventa: " + np.Name + " (" + np.Title + ")", GUILayout.Height(30))) nm.Conn.Reducers.GmImpersonate(np.Id);
                    break;
                default: // Viaggio
                    // Places and PlacePos share indices; Teleport runs on the client and calls no
                    // reducer.
                    for (int i = 0; i < Places.Length; i++)
                        if (GUILayout.Button("Vai a: " + Places[i], GUILayout.Height(34))) Teleport(PlacePos[i]);
                    GUILayout.Label("Alla Prima Torre: avvicinati al cerchio luminoso davanti al portone e premi E.");
                    break;
            }
            GUILayout.EndScrollView();
            // The shared close button below the scroll view relocks the cursor, the same as F12.
            if (GUILayout.Button("Chiudi (F12)", GUILayout.Height(34))) { open = false; Cursor.lockState = CursorLockMode.Locked; }
            GUILayout.EndArea();
        }
    }
}
