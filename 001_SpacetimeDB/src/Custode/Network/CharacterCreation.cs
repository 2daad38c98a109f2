/*
 * Runs an eight-step character creation wizard drawn with IMGUI while the local identity is
 * connected and subscribed, has passed the login screen and has no PlayerCharacter row; once the
 * row exists, it draws a small level and XP panel instead. Update decides each frame whether the
 * wizard is open, and toggles the player's movement and combat scripts when that changes. OnGUI
 * draws the current step, Next validates it and advances, and Send passes every choice to the
 * server through three reducer calls. The wizard then waits for the row to appear, and shows an
 * error if six seconds pass without it. When the row appears, Update greets the player once,
 * announces level-ups and scales the player model to the stored height.
 */
using System;
using SpacetimeDB.Types;
using Custode.UI;
using Custode.Player;
using UnityEngine;

namespace Custode.Network
{
    public class CharacterCreation : MonoBehaviour
    {
        /// <summary>
        /// Static so other scripts can read it; only Update assigns it, and only when the open
        /// condition changes.
        /// </summary>
        public static bool IsOpen { get; private set; }

        /// <summary>
        /// DrawCreation maps values 0 to 6 to their steps and any other value to the name step;
        /// Next increments it, and the back button decrements it.
        /// </summary>
        int step = 0;            // 0 soglia, 1 gente, 2 volto, 3 caratteristiche, 4 prove, 5 vocazione, 6 origine, 7 nome
        /// <summary>
        /// race and cls index Races and Classes; suggested indexes GroupNames; bonusA and bonusB
        /// are stat indices that RaceMod reads only for race 0 (bonusA) and race 3 (both). Their
        /// defaults differ, so a half-elf starts with a valid pair.
        /// </summary>
        int race = 0, cls = 0, suggested = 0, origin = 0, bonusA = 0, bonusB = 1;
        /// <summary>
        /// Appearance picks are indices into the matching name arrays; bodyFemale and beardPick are
        /// 0 or 1 and are sent as booleans.
        /// </summary>
        int face = 0, hair = 1, hairColor = 1, skin = 1, eyes = 0, build = 2,
            voice = 1, marking = 0, cloth = 0, patron = 0, bodyFemale = 0, beardPick = 0;
        /// <summary>
        /// Uniform scale factor chosen on the slider in StepLook, which is limited to 0.9 to 1.1.
        /// </summary>
        float height = 1.0f;
        /// <summary>
        /// Base stat values in Stats order, before race modifiers; they add up to 75 (3×13 + 3×12),
        /// so the wizard opens with the whole budget already spent.
        /// </summary>
        readonly int[] stats = { 13, 13, 13, 12, 12, 12 };
        /// <summary>
        /// One answer index per trial; -1 means unanswered, which SelectionGrid shows as no
        /// selection and Next rejects.
        /// </summary>
        readonly int[] answers = { -1, -1, -1, -1 };
        /// <summary>
        /// error also carries non-error status text, such as the waiting message set by Send.
        /// </summary>
        string charName = "", oath = "", error = "";
        /// <summary>
        /// sentAt is the Time.time of the last Send, or -1 when no request is pending; it drives
        /// the six-second timeout and hides the back and send buttons. lastHeight starts at -1 so
        /// the first ApplyLook always applies a scale.
        /// </summary>
        float sentAt = -1f, lastHeight = -1f;
        /// <summary>
        /// 0 means no level has been seen yet, so the first level read from the row is not
        /// announced as a level-up.
        /// </summary>
        uint lastLevel = 0;
        /// <summary>
        /// Makes the welcome check run only once for the lifetime of this component.
        /// </summary>
        bool welcomed = false;
        Transform playerRoot;

        // ----- testi in italiano -----
        static readonly string[] Races =
        {
            "Umano", "Elfo alto", "Elfo delle colline", "Mezzelfo", "Kalingar",
            "Nano", "Mezzuomo", "Uomo del Daruk", "Gnomo", "Nato dalla Nebbia"
        };
        /// <summary>
        /// Parallel to Races and indexed by race; the modifiers quoted in each entry are the ones
        /// RaceMod applies.
        /// </summary>
        static readonly string[] RaceInfo =
        {
            "La gente piu' diffusa del regno, da Kermas alle pianure. +1 a una caratteristica a scelta. Stirpe: +5% esperienza, imparano ogni mestiere.",
            "Custodi dell'Accademia e delle biblioteche antiche. +1 Intelligenza, -1 Costituzione. Stirpe: +10% potere magico, +5% mana, vedono al buio.",
            "Gente dei boschi di Bulin e del nord. +2 Destrezza, -1 Forza. Stirpe: +5% danno, passo silenzioso e vista notturna.",
            "Figli di due mondi. +1 a due caratteristiche diverse. Stirpe: -5% sui prezzi, benvenuti in ogni locanda, di casa in nessuna.",
            "Guerrieri liberi delle praterie. +2 Forza, -1 Carisma. Stirpe: +10% danno in mischia, resistono al freddo.",
            "Nani del Gheridorn, maestri della pietra e del ferro. +2 Costituzione, -1 Carisma. Stirpe: +1 Classe Armatura, +5% vita, vedono al buio.",
            "Mezzuomini della contea di Bulin, piccoli e svelti. +2 Destrezza, -1 Forza. Stirpe: +1 Classe Armatura, colpi alle spalle per qualsiasi classe.",
            "Figli del deserto del Daruk, carovanieri e guerrieri. +1 Forza, +1 Costituzione, -1 Intelligenza. Stirpe: +10% vita, resistono al caldo.",
            "Gnomi delle Rune, piccoli inventori di incanti. +2 Intelligenza, -1 Forza. Stirpe: +15% mana, +10% potere magico.",
            "Anime che il Custode ha trovato gia' segnate dalla Soglia. +1 Saggezza, +1 Carisma, -1 Costituzione. Stirpe: +10% danno di notte. Nessuno sa da dove vengano."
        };
        /// <summary>
        /// Names shown in the class grid; the index is sent as the class byte and matches ClassInfo
        /// and GroupOf.
        /// </summary>
        static readonly string[] Classes =
        {
            "Guerriero", "Kalingar", "Paladino del Grifone", "Ramingo", "Mago delle Rune",
            "Incantatore Silenzioso", "Sacerdote", "Custode delle Radici", "Lama del Falco", "Cantastorie"
        };
        /// <summary>
        /// Parallel to Classes and indexed by cls.
        /// </summary>
        static readonly string[] ClassInfo =
        {
            "Maestro di ogni arma e armatura. Dado vita d10. Regge la prima linea.",
            "Furia delle praterie: colpi ampi, poca armatura, grande resistenza. Dado vita d10.",
            "Cavaliere sacro: armatura pesante, cure e giuramenti. Dado vita d10.",
            "Arco, tracce e natura selvaggia; letale a distanza. Dado vita d10.",
            "Incide le rune degli elementi: il potere piu' grande, il corpo piu' fragile. Dado vita d4.",
            "Magia senza parole, illusioni e ammaliamenti. Dado vita d4.",
            "Le preghiere di Morgan curano, proteggono e respingono i non morti. Dado vita d8.",
            "Druido delle foreste: forme animali, piante, tempeste. Dado vita d8.",
            "Furtivita', serrature, colpi alle spalle. Sale di livello piu' in fretta. Dado vita d6.",
            "Musica e storie che danno coraggio ai compagni e confondono i nemici. Dado vita d6."
        };
        /// <summary>
        /// Maps each class index to one of four groups: 0 combat, 1 arcane, 2 divine, 3 rogue.
        /// DrawSheet uses it to pick the XP curve, and it agrees with FirstOfGroup.
        /// </summary>
        static readonly int[] GroupOf = { 0, 0, 0, 0, 1, 1, 2, 2, 3, 3 }; // guer,arcano,div,furfante
        /// <summary>
        /// First class index of each group; Next preselects it as cls after the trials.
        /// </summary>
        static readonly int[] FirstOfGroup = { 0, 4, 6, 8 };
        /// <summary>
        /// Indexed by suggested, for the advice sentence in StepClass.
        /// </summary>
        static readonly string[] GroupNames = { "un Combattente", "un Arcano", "un Divino", "un Furfante" };
        /// <summary>
        /// Parallel to OriginInfo and indexed by origin, which is sent as a byte.
        /// </summary>
        static readonly string[] Origins =
        {
            "Orfano di Kermas", "Figlio del fabbro", "Novizio di Monte Alter", "Carovaniere del Daruk",
            "Nobile decaduto", "Cacciatore del Dalmar", "Marinaio del delta"
        };
        static readonly string[] OriginInfo =
        {
            "Cresciuto nei vicoli del Porto Vecchio. Conosci le Chiaviche e chi ci vive.",
            "La forgia del Borgo dei Fabbri e' casa tua. Riparare le armi ti costa meno.",
            "Hai pregato tra le nuvole del monastero. I monaci ti riconoscono come uno di loro.",
            "Le dune e le oasi non hanno segreti per te. Il caldo ti pesa meno.",
            "Il tuo nome conta ancora qualcosa al Colle del Palazzo, il tuo patrimonio no.",
            "Hai inseguito lupi e giganti tra i ghiacci. Le tracce parlano con te.",
            "Sei cresciuto tra reti e contrabbando alla foce del Tornin. Il mare ti chiama."
        };
        /// <summary>
        /// Order fixes the stat indices 0 to 5 used by RaceMod, the stats array, the reducer
        /// arguments and SpendStatPoint; each name has at least three letters, which Substring(0,
        /// 3) needs.
        /// </summary>
        static readonly string[] Stats = { "Forza", "Destrezza", "Costituzione", "Intelligenza", "Saggezza", "Carisma" };
        static readonly string[] HairStyles = { "Rasati", "Corti", "Coda alta", "Trecce Kalingar", "Lunghi sciolti", "Nodo elfico", "Cresta", "Da monaco", "Ricci", "Treccia singola" };
        static readonly string[] HairColors = { "Nero", "Castano", "Rame", "Biondo", "Grigio", "Bianco", "Rosso", "Blu notte" };
        static readonly string[] Skins = { "Chiara", "Rosata", "Olivastra", "Ambrata", "Bruna", "Scura" };
        static readonly string[] Faces = { "Ovale", "Squadrato", "Affilato", "Tondo", "Spigoloso", "Nobile" };
        static readonly string[] Eyes = { "Castani", "Neri", "Verdi", "Azzurri", "Grigi", "Ambra", "Viola", "Diversi" };
        static readonly string[] Builds = { "Minuta", "Snella", "Atletica", "Robusta", "Massiccia" };
        static readonly string[] Voices = { "Calda", "Profonda", "Chiara", "Roca", "Sussurrata", "Squillante" };
        static readonly string[] Markings = { "Nessuno", "Cicatrice", "Tatuaggio tribale", "Runa incisa", "Lentiggini", "Pittura di guerra", "Voglia di nascita", "Orecchini" };
        static readonly string[] Cloths = { "Grezzo", "Rosso Kermas", "Blu del Tornin", "Verde di Bulin", "Nero", "Sabbia del Daruk", "Bianco", "Porpora" };
        static readonly string[] Patrons = { "Nessuno", "Morgan, il Sole", "Seris, la Luna Bianca", "Kaur, la Luna Rossa", "Arya, Custode dei Cammini", "Tornin, il Fiume", "Le Radici Antiche", "Il Fabbro delle Stelle" };
        /// <summary>
        /// Four scenarios shown by StepTrials, one per entry in answers.
        /// </summary>
        static readonly string[] Trials =
        {
            "Un ladro affamato ruba il pane al mercato di Kermas e corre verso di te.",
            "Il ponte di Myandir crolla: dall'altra parte un bambino grida aiuto.",
            "Un Cavaliere Nero sconfitto getta la spada e chiede pieta'.",
            "Nelle Chiaviche trovi un libro proibito che sussurra il tuo nome."
        };
        /// <summary>
        /// In each row, the position of an answer is the group it counts toward in Next: 0 combat,
        /// 1 arcane, 2 divine, 3 rogue.
        /// </summary>
        static readonly string[][] Answers =
        {
            new[] { "Lo fermo con la forza", "Lo blocco con un incantesimo", "Gli offro il mio pane", "Lo lascio andare e lo seguo" },
            new[] { "Corro e reggo il ponte", "Studio il ponte e trovo il punto giusto", "Prego e salvo il bambino", "Salto da una trave all'altra" },
            new[] { "Lo porto alla Guardia", "Lo interrogo sui segreti delle Torri", "Curo le sue ferite", "Gli prendo la spada e lo lascio andare" },
            new[] { "Lo brucio senza aprirlo", "Lo apro e lo leggo", "Lo porto al Tempio", "Lo vendo a chi paga di piu'" }
        };
        /// <summary>
        /// Index 1 means female; sent as bodyFemale == 1.
        /// </summary>
        static readonly string[] BodyTypes = { "Uomo", "Donna" };
        static readonly string[] BeardTypes = { "Senza barba", "Con la barba" };

        /// <summary>
        /// Total XP at which a level begins, for class group g. Levels up to 1 need 0. Each group
        /// has a base (0: 2000, 1: 2500, 2: 1800, any other: 1500), and through level 12 the need
        /// doubles every 1.6 levels, so group 0 needs 2000 at level 2. Above 12 it grows from the
        /// gap between levels 11 and 12 times lv(1 + lv/10): for group 0, level 12 is about 152,200
        /// and level 11 about 98,700, so level 13 is about 152,200 + 1.1 × 53,500, near 211,100.
        /// </summary>
        public static ulong XpForLevel(int g, uint level)
        {
            if (level <= 1) return 0;
            double baseXp = g == 0 ? 2000 : g == 1 ? 2500 : g == 2 ? 1800 : 1500;
            if (level <= 12) return (ulong)Math.Round(baseXp * Math.Pow(2, (level - 2) / 1.6));
            // Same formula as the branch above at level 12 (exponent 10/1.6) and level 11 (9/1.6),
            // so the curve is continuous at level 12.
            double at12 = Math.Round(baseXp * Math.Pow(2, 6.25));
            double at11 = Math.Round(baseXp * Math.Pow(2, 5.625));
            double lv = level - 12;
            return (ulong)Math.Round(at12 + (at12 - at11) * lv * (1 + lv / 10.0));
        }

        /// <summary>
        /// Returns the local player's row by a linear scan of the client cache, or null when not
        /// connected or subscribed, or when no row matches LocalIdentity.
        /// </summary>
        static PlayerCharacter Mine()
        {
            NetworkManager nm = NetworkManager.Instance;
            if (nm == null || nm.Conn == null || !nm.IsConnected || !nm.IsSubscribed) return null;
            foreach (PlayerCharacter c in nm.Conn.Db.PlayerCharacter.Iter())
                if (c.Player.Equals(nm.LocalIdentity)) return c;
            return null;
        }

        /// <summary>
        /// Checked every frame. The wizard is open exactly while the connection is live, login is
        /// done and no row exists, so it closes by itself on the frame the server's row arrives.
        /// </summary>
        void Update()
        {
            NetworkManager nm = NetworkManager.Instance;
            bool connected = nm != null && nm.Conn != null && nm.IsConnected && nm.IsSubscribed;
            PlayerCharacter me = connected ? Mine() : null;
            bool shouldOpen = connected && me == null && LoginScreen.Done;
            // Acts only on the frame the condition changes, so the reset below runs once per
            // opening and does not wipe choices every frame.
            if (shouldOpen != IsOpen)
            {
                IsOpen = shouldOpen;
                SetControls(!IsOpen);
                if (IsOpen)
                {
                    step = 0;
                    error = "";
                    sentAt = -1f;
                    // Restores the name saved by Send, so a retry after a failed creation keeps
                    // it.
                    if (string.IsNullOrEmpty(charName)) charName = PlayerPrefs.GetString("custode_nome", "");
                    // A stored name starting with "Viandante" is dropped, so the field starts
                    // empty.
                    if (charName.StartsWith("Viandante")) charName = "";
                }
            }
            if (IsOpen)
            {
                // Applied on every frame the wizard is open, not only when it opens.
                Cursor.lockState = CursorLockMode.None;
                Cursor.visible = true;
                // No row has appeared six seconds after Send. Clearing sentAt brings back the back
                // and send buttons, so the player can correct the entry and try again.
                if (sentAt > 0 && Time.time > sentAt + 6f)
                {
                    sentAt = -1f;
                    error = "Il Custode non ha accettato: controlla nome e punti e riprova.";
                }
            }
            if (me != null)
            {
                // The welcome is spoken only when the row appears while a request is pending; a
                // row that was already there, or one that arrives after the timeout cleared
                // sentAt, is marked welcomed silently.
                if (!welcomed)
                {
                    welcomed = true;
                    if (sentAt > 0) NetworkManager.Say("Benvenuto a Kalendur, " + me.Race + " " + me.Class + ". Il Custode ricordera' il tuo giuramento.");
                    sentAt = -1f;
                }
                // lastLevel > 0 skips the first frame the row is seen; after that, any rise in
                // Level is announced once, because lastLevel is updated right after.
                if (lastLevel > 0 && me.Level > lastLevel)
                    NetworkManager.Say("Sei salito al livello " + me.Level + "!" + (me.StatPoints > 0 ? " Hai punti caratteristica da spendere." : ""));
                lastLevel = me.Level;
                ApplyLook(me);
            }
        }

        /// <summary>
        /// Finds the first PlayerMovement, caches its transform for ApplyLook, and sets enabled on
        /// PlayerMovement, MeleeAttack and RuneCaster components found under it by type name. With
        /// no PlayerMovement in the scene it returns without toggling anything.
        /// </summary>
        void SetControls(bool on)
        {
            PlayerMovement pm = FindFirstObjectByType<PlayerMovement>();
            if (pm == null) return;
            playerRoot = pm.transform;
            foreach (MonoBehaviour mb in pm.GetComponentsInChildren<MonoBehaviour>())
            {
                string n = mb.GetType().Name;
                if (n == "PlayerMovement" || n == "MeleeAttack" || n == "RuneCaster") mb.enabled = on;
            }
        }

        /// <summary>
        /// Runs every frame that the row exists but does work only when Height changes. The scale
        /// is clamped to the same 0.9 to 1.1 range as the creation slider.
        /// </summary>
        void ApplyLook(PlayerCharacter me)
        {
            if (Mathf.Approximately(me.Height, lastHeight)) return;
            lastHeight = me.Height;
            if (playerRoot == null)
            {
                PlayerMovement pm = FindFirstObjectByType<PlayerMovement>();
                if (pm != null) playerRoot = pm.transform;
            }
            if (playerRoot != null) playerRoot.localScale = Vector3.one * Mathf.Clamp(me.Height, 0.9f, 1.1f);
        }

        /// <summary>
        /// Race modifier for stat i, returned as a small signed number. For example, race 7 gives
        /// +1 to stats 0 and 2 and -1 to stat 3. The default case covers race 9 and any higher
        /// value. For race 3 with equal bonusA and bonusB it would return +2, which Next prevents.
        /// </summary>
        int RaceMod(int i)
        {
            switch (race)
            {
                case 0: return i == bonusA ? 1 : 0;
                case 1: if (i == 3) return 1; if (i == 2) return -1; return 0;
                case 2: if (i == 1) return 2; if (i == 0) return -1; return 0;
                case 3: return (i == bonusA ? 1 : 0) + (i == bonusB ? 1 : 0);
                case 4: if (i == 5) return -1; if (i == 0) return 2; return 0;
                case 5: if (i == 5) return -1; if (i == 2) return 2; return 0;
                case 6: if (i == 1) return 2; if (i == 0) return -1; return 0;
                case 7: if (i == 3) return -1; if (i == 0 || i == 2) return 1; return 0;
                case 8: if (i == 3) return 2; if (i == 0) return -1; return 0;
                default: if (i == 4 || i == 5) return 1; if (i == 2) return -1; return 0;
            }
        }

        /// <summary>
        /// Sum of the base values only, without race modifiers; StepStats and Next compare it with
        /// the budget of 75.
        /// </summary>
        int Spent()
        {
            int s = 0;
            foreach (int v in stats) s += v;
            return s;
        }

        /// <summary>
        /// Built once, on the first OnGUI, because they copy GUI.skin.label, which must be read
        /// from OnGUI; they therefore inherit from CustodeSkin, set just before.
        /// </summary>
        GUIStyle titleStyle, textStyle, smallStyle;
        void Styles()
        {
            if (titleStyle != null) return;
            titleStyle = new GUIStyle(GUI.skin.label) { fontSize = 26, fontStyle = FontStyle.Bold, wordWrap = true };
            titleStyle.normal.textColor = new Color(0.95f, 0.85f, 0.6f);
            textStyle = new GUIStyle(GUI.skin.label) { fontSize = 17, wordWrap = true };
            textStyle.normal.textColor = new Color(0.92f, 0.92f, 0.95f);
            smallStyle = new GUIStyle(GUI.skin.label) { fontSize = 14, wordWrap = true };
            smallStyle.normal.textColor = new Color(0.78f, 0.84f, 0.95f);
        }

        void OnGUI()
        {
            GUI.skin = CustodeSkin.Skin;
            Styles();
            // anteprima 3D del personaggio durante la creazione
            CharacterPreview.Feed(IsOpen && step >= 1, race, cls, hair, hairColor, skin, eyes, build, marking, cloth, bodyFemale == 1, beardPick == 1, height);
            if (IsOpen) DrawCreation(); else DrawSheet();
        }

        Vector2 scroll;

        /// <summary>
        /// Dims the whole screen, then centres a panel of at most 880×620, keeping 20 pixels of
        /// margin on small screens. The scroll position is shared by all steps and reset whenever
        /// the step changes.
        /// </summary>
        void DrawCreation()
        {
            GUI.color = new Color(0.02f, 0.02f, 0.05f, 0.92f);
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Texture2D.whiteTexture); GUI.color = Color.white;
            float w = Mathf.Min(880f, Screen.width - 40f), h = Mathf.Min(620f, Screen.height - 40f);
            GUILayout.BeginArea(new Rect((Screen.width - w) / 2f, (Screen.height - h) / 2f, w, h), GUI.skin.box);
            GUILayout.Label("Il Risveglio  -  passo " + (step + 1) + " di 8", smallStyle);
            scroll = GUILayout.BeginScrollView(scroll);
            switch (step)
            {
                case 0: StepThreshold(); break;
                case 1: StepRace(); break;
                case 2: StepLook(); break;
                case 3: StepStats(); break;
                case 4: StepTrials(); break;
                case 5: StepClass(); break;
                case 6: StepOrigin(); break;
                default: StepName(); break;
            }
            GUILayout.EndScrollView();
            if (!string.IsNullOrEmpty(error)) GUILayout.Label(error, smallStyle);
            GUILayout.BeginHorizontal();
            // Hidden while a request is pending, so the player cannot leave the name step before
            // the result or the timeout.
            if (step > 0 && sentAt < 0 && GUILayout.Button("Indietro", GUILayout.Height(38f), GUILayout.Width(170f)))
            { step--; error = ""; scroll = Vector2.zero; }
            GUILayout.FlexibleSpace();
            if (step < 7 && GUILayout.Button("Avanti", GUILayout.Height(38f), GUILayout.Width(170f))) Next();
            // Only on the last step, and only while no request is pending, so one click sends one
            // set of reducer calls.
            if (step == 7 && sentAt < 0 && GUILayout.Button("Entra a Kalendur", GUILayout.Height(38f), GUILayout.Width(230f))) Send();
            GUILayout.EndHorizontal();
            GUILayout.EndArea();
        }

        void StepThreshold()
        {
            GUILayout.Label("La Soglia del Sogno", titleStyle);
            GUILayout.Space(10);
            GUILayout.Label("Non hai ancora un corpo. Intorno a te solo nebbia, fuori dal tempo.", textStyle);
            GUILayout.Label("Una voce antica, il Custode, ricorda ogni anima prima che entri a Kalendur. Le voci delle genti del regno ti chiamano: segui quella che senti tua.", textStyle);
            GUILayout.Space(10);
            GUILayout.Label("Quello che sceglierai ora restera' per sempre: la tua gente, la tua vocazione, il tuo passato. Il volto potrai ritoccarlo una volta al mese tornando alla Soglia.", smallStyle);
        }
        /// <summary>
        /// The stat pickers appear only for races 0 and 3; bonusA and bonusB keep their values when
        /// another race is chosen, but RaceMod ignores them then.
        /// </summary>
        void StepRace()
        {
            GUILayout.Label("Il ricordo della tua gente", titleStyle);
            race = GUILayout.SelectionGrid(race, Races, 5, GUILayout.Height(92f));
            GUILayout.Space(8);
            GUILayout.Label(RaceInfo[race], textStyle);
            if (race == 0 || race == 3)
            {
                GUILayout.Space(8);
                GUILayout.Label((race == 0 ? "Caratteristica che riceve +1:" : "Prima caratteristica con +1:"), smallStyle);
                bonusA = GUILayout.SelectionGrid(bonusA, Stats, 6, GUILayout.Height(32f));
                if (race == 3)
                {
                    GUILayout.Label("Seconda caratteristica con +1 (diversa):", smallStyle);
                    bonusB = GUILayout.SelectionGrid(bonusB, Stats, 6, GUILayout.Height(32f));
                }
            }
        }
        /// <summary>
        /// Height shows as a percentage, so 1.05 reads 105%. Face and voice are not passed to the
        /// preview but are sent by Send.
        /// </summary>
        void StepLook()
        {
            GUILayout.Label("Il volto nell'acqua", titleStyle);
            GUILayout.Label("Altezza: " + Mathf.RoundToInt(height * 100) + "%", smallStyle);
            height = GUILayout.HorizontalSlider(height, 0.9f, 1.1f);
            GUILayout.Space(14);
            GUILayout.Label("Acconciatura", smallStyle); hair = GUILayout.SelectionGrid(hair, HairStyles, 5, GUILayout.Height(60f));
            GUILayout.Label("Colore dei capelli", smallStyle); hairColor = GUILayout.SelectionGrid(hairColor, HairColors, 4, GUILayout.Height(56f));
            GUILayout.Label("Pelle", smallStyle); skin = GUILayout.SelectionGrid(skin, Skins, 6, GUILayout.Height(30f));
            GUILayout.Label("Volto", smallStyle); face = GUILayout.SelectionGrid(face, Faces, 6, GUILayout.Height(30f));
            GUILayout.Space(6);
            GUILayout.Label("Corpo", smallStyle); bodyFemale = GUILayout.SelectionGrid(bodyFemale, BodyTypes, 2, GUILayout.Height(30f));
            GUILayout.Label("Barba", smallStyle); beardPick = GUILayout.SelectionGrid(beardPick, BeardTypes, 2, GUILayout.Height(30f));
            GUILayout.Label("Occhi", smallStyle); eyes = GUILayout.SelectionGrid(eyes, Eyes, 4, GUILayout.Height(56f));
            GUILayout.Label("Corporatura", smallStyle); build = GUILayout.SelectionGrid(build, Builds, 5, GUILayout.Height(30f));
            GUILayout.Label("Voce", smallStyle); voice = GUILayout.SelectionGrid(voice, Voices, 3, GUILayout.Height(56f));
            GUILayout.Label("Segni sulla pelle", smallStyle); marking = GUILayout.SelectionGrid(marking, Markings, 4, GUILayout.Height(56f));
            GUILayout.Label("Colore degli abiti", smallStyle); cloth = GUILayout.SelectionGrid(cloth, Cloths, 4, GUILayout.Height(56f));
            GUILayout.Label("Le scelte vengono salvate sul server: i modelli completi arrivano con la parte grafica.", smallStyle);
        }
        /// <summary>
        /// Points left are 75 minus the current sum, so the count stays 0 while the starting values
        /// are unchanged and any point taken from one stat must be given to another.
        /// </summary>
        void StepStats()
        {
            GUILayout.Label("Le sei caratteristiche", titleStyle);
            int pts = 75 - Spent();
            GUILayout.Label("Punti da distribuire: " + pts + "   (ogni valore da 8 a 17, poi il bonus della tua gente)", textStyle);
            GUILayout.Space(8);
            for (int i = 0; i < 6; i++)
            {
                GUILayout.BeginHorizontal();
                GUILayout.Label(Stats[i], textStyle, GUILayout.Width(170f));
                // The button call comes first in the condition, so the button is drawn every
                // frame; only the click is then checked against the minimum of 8.
                if (GUILayout.Button("-", GUILayout.Width(40f), GUILayout.Height(30f)) && stats[i] > 8) stats[i]--;
                GUILayout.Label(stats[i].ToString(), textStyle, GUILayout.Width(40f));
                // Raising a stat needs it to be under 17 and the total under 75, so the budget can
                // never be exceeded.
                if (GUILayout.Button("+", GUILayout.Width(40f), GUILayout.Height(30f)) && stats[i] < 17 && Spent() < 75) stats[i]++;
                int mod = RaceMod(i);
                int tot = stats[i] + mod;
                // The modifier is floor((total - 10) / 2): a total of 15 shows +2 and 9 shows -1,
                // and the plus sign appears only when the total is at least 10.
                GUILayout.Label("=  " + tot + (mod != 0 ? "   (gente " + (mod > 0 ? "+" : "") + mod + ")" : "") + "   modificatore " + ((tot - 10) >= 0 ? "+" : "") + Mathf.FloorToInt((tot - 10) / 2f), smallStyle);
                GUILayout.EndHorizontal();
            }
        }
        void StepTrials()
        {
            GUILayout.Label("Le quattro prove del Custode", titleStyle);
            GUILayout.Label("Non esistono risposte giuste. Il Custode ascolta chi sei.", smallStyle);
            for (int q = 0; q < 4; q++)
            {
                GUILayout.Space(8);
                GUILayout.Label(Trials[q], textStyle);
                answers[q] = GUILayout.SelectionGrid(answers[q], Answers[q], 2, GUILayout.Height(58f));
            }
        }
        /// <summary>
        /// suggested and the preselected cls come from Next on the trials step; any class can still
        /// be chosen.
        /// </summary>
        void StepClass()
        {
            GUILayout.Label("La tua vocazione", titleStyle);
            GUILayout.Label("Il Custode vede in te " + GroupNames[suggested] + ". Puoi seguire il suo consiglio o scegliere liberamente.", textStyle);
            GUILayout.Space(6);
            cls = GUILayout.SelectionGrid(cls, Classes, 2, GUILayout.Height(170f));
            GUILayout.Space(6);
            GUILayout.Label(ClassInfo[cls], textStyle);
        }
        void StepOrigin()
        {
            GUILayout.Label("Da dove vieni", titleStyle);
            origin = GUILayout.SelectionGrid(origin, Origins, 2, GUILayout.Height(130f));
            GUILayout.Space(6);
            GUILayout.Label(OriginInfo[origin], textStyle);
            GUILayout.Label("Tutte le anime si risvegliano a Kermas, e nessuno sa ancora perche'. La tua origine decide in quale angolo della citta' apri gli occhi, con un oggetto, un contatto e una prima missione.", smallStyle);
            GUILayout.Space(10);
            GUILayout.Label("Il tuo patrono: a chi rivolgi le preghiere", textStyle);
            patron = GUILayout.SelectionGrid(patron, Patrons, 2, GUILayout.Height(120f));
            GUILayout.Label("Al Risveglio il Custode ti dara' anche un segno del destino: nessuno lo sceglie.", smallStyle);
        }
        /// <summary>
        /// TextField stops typing at 16 characters, but Send still trims the name and checks the 3
        /// to 16 range.
        /// </summary>
        void StepName()
        {
            GUILayout.Label("Il nome e il giuramento", titleStyle);
            GUILayout.Label("Il tuo nome (da 3 a 16 caratteri)", smallStyle);
            charName = GUILayout.TextField(charName ?? "", 16, GUILayout.Height(32f));
            GUILayout.Space(8);
            GUILayout.Label("Il tuo giuramento: una frase che il mondo ricordera'", smallStyle);
            oath = GUILayout.TextArea(oath ?? "", 140, GUILayout.Height(70f));
            GUILayout.Space(10);
            GUILayout.Label(Races[race] + "  -  " + Classes[cls] + "  -  " + Origins[origin] + "  -  patrono: " + Patrons[patron], textStyle);
            string tot = "";
            // Summary of final values, each base value plus RaceMod, using three-letter
            // abbreviations.
            for (int s = 0; s < 6; s++) tot += Stats[s].Substring(0, 3) + " " + (stats[s] + RaceMod(s)) + "   ";
            GUILayout.Label(tot, smallStyle);
        }

        /// <summary>
        /// Each step's check runs before step++, so an invalid step never advances and its message
        /// stays until the next click.
        /// </summary>
        void Next()
        {
            error = "";
            if (step == 1 && race == 3 && bonusA == bonusB) { error = "Il mezzelfo sceglie due caratteristiche diverse."; return; }
            if (step == 3 && Spent() != 75) { error = "Devi distribuire esattamente 75 punti (ne restano " + (75 - Spent()) + ")."; return; }
            // Tallies one vote per answer into its group. Strict > keeps the earlier group on
            // ties: answers 0,1,1,0 score 2,2,0,0 and suggest group 0. cls is reset to that
            // group's first class each time this step is passed, so going back and forward again
            // replaces a manual class choice.
            if (step == 4)
            {
                int[] scores = new int[4];
                foreach (int a in answers) { if (a < 0) { error = "Rispondi a tutte e quattro le prove."; return; } scores[a]++; }
                int st = 0;
                for (int i = 1; i < 4; i++) if (scores[i] > scores[st]) st = i;
                suggested = st;
                cls = FirstOfGroup[st];
            }
            step++;
            scroll = Vector2.zero;
        }

        /// <summary>
        /// Sends the creation, then the extra look fields and the body style, in that order. Stats
        /// go as base values, with bonusA and bonusB passed separately; indices are cast to byte.
        /// The name is saved locally before sending, and sentAt starts the timeout in Update.
        /// </summary>
        void Send()
        {
            charName = (charName ?? "").Trim();
            if (charName.Length < 3 || charName.Length > 16) { error = "Il nome deve avere da 3 a 16 caratteri."; return; }
            NetworkManager nm = NetworkManager.Instance;
            if (nm == null || nm.Conn == null || !nm.IsConnected) { error = "Non sei connesso al server."; return; }
            PlayerPrefs.SetString("custode_nome", charName);
            nm.Conn.Reducers.CreateCharacter(charName, (byte)race, (byte)cls, (byte)stats[0], (byte)stats[1], (byte)stats[2],
                (byte)stats[3], (byte)stats[4], (byte)stats[5], (byte)bonusA, (byte)bonusB, (byte)origin, oath ?? "",
                (byte)hair, (byte)hairColor, (byte)skin, (byte)face, height);
            nm.Conn.Reducers.SetLookExtras((byte)eyes, (byte)build, (byte)voice, (byte)marking, (byte)cloth, (byte)patron);
            nm.Conn.Reducers.SetStyle(bodyFemale == 1, beardPick == 1, false, 0);
            sentAt = Time.time;
            error = "Il Custode ti sta ascoltando...";
        }

        /// <summary>
        /// Drawn every frame that the wizard is closed, and only when the row exists. The bar fills
        /// by (Xp - level start) / (XpNext - level start): with a start of 2000, XpNext 4000 and Xp
        /// 3000 it is half full. It stays full when XpNext is not above the start or Xp is below
        /// it. A ClassId outside GroupOf falls back to group 0.
        /// </summary>
        void DrawSheet()
        {
            PlayerCharacter me = Mine();
            if (me == null) return;
            int g = me.ClassId < GroupOf.Length ? GroupOf[me.ClassId] : 0;
            ulong baseXp = XpForLevel(g, me.Level), nextXp = me.XpNext;
            float p = nextXp > baseXp && me.Xp >= baseXp ? (float)(me.Xp - baseXp) / (nextXp - baseXp) : 1f;
            Rect back = new Rect(12f, Screen.height - 150f, 400f, 66f);
            GUI.Box(back, GUIContent.none);
            GUI.Label(new Rect(back.x + 10f, back.y + 4f, back.width - 20f, 22f), me.Race + "  -  " + me.Class + "  |  Livello " + me.Level, smallStyle);
            Rect bar = new Rect(back.x + 10f, back.y + 30f, back.width - 20f, 10f);
            GUI.color = new Color(0.15f, 0.15f, 0.2f, 0.9f); GUI.DrawTexture(bar, Texture2D.whiteTexture);
            GUI.color = new Color(0.95f, 0.78f, 0.3f); GUI.DrawTexture(new Rect(bar.x, bar.y, bar.width * Mathf.Clamp01(p), bar.height), Texture2D.whiteTexture);
            GUI.color = Color.white;
            GUI.Label(new Rect(back.x + 10f, back.y + 42f, back.width - 20f, 22f), "XP " + me.Xp.ToString("N0") + " / " + nextXp.ToString("N0"), smallStyle);
            // Shows one button per stat above the panel while points remain; each click sends that
            // stat's index to SpendStatPoint, and the row's StatPoints decides whether the buttons
            // stay.
            if (me.StatPoints > 0)
            {
                GUI.Label(new Rect(back.x, back.y - 56f, 400f, 22f), "Punti caratteristica da spendere: " + me.StatPoints, smallStyle);
                for (int i = 0; i < 6; i++)
                {
                    if (GUI.Button(new Rect(back.x + i * 66f, back.y - 32f, 62f, 26f), "+" + Stats[i].Substring(0, 3)))
                        NetworkManager.Instance.Conn.Reducers.SpendStatPoint((byte)i);
                }
            }
        }
    }
}
