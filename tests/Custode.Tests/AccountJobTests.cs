/*
 * Drives the game headless through the account, login and character flows. The server is played by
 * inserting and updating its table rows with game.Server.Command, and each test checks the calls
 * the client makes through game.Call or the server log. The static helpers rebuild on the test
 * side what the server would hold for one fixed account: its aid, the password-derived wrap key,
 * the account key wrapped by XOR, and AES-sealed character tokens. Each test owns its Game through
 * a using block, and most start with loggedIn: true. The login tests go through LogIn instead.
 * Assertions match rendered screen text, so changing a caption or label breaks them.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Custode.Network;
using Custode.Server;
using Custode.UI;
using UnityEngine;
using Xunit;

namespace Custode.Tests
{
    public class AccountJobTests
    {
        const string Email = "anna@kalendur.it", Pass = "segreta123";
        /// <summary>
        /// The account key is the bytes 1 to 32, so it is a 32-byte AES-256 key. Seal and Open use
        /// it to build and read char_link blobs, and Wrap hides it for the account_wrap row.
        /// </summary>
        static readonly byte[] Key = Enumerable.Range(1, 32).Select(i => (byte)i).ToArray();

        static string IdOf(string token) => Game.Sha(token);
        /// <summary>
        /// The account id is the first 32 characters of Game.Sha over "custode-aid|" plus the
        /// email. Link, LogIn and OpenSession put it in every row so they all belong to the same
        /// account.
        /// </summary>
        static readonly string Aid = Game.Sha("custode-aid|" + Email)[..32];
        /// <summary>
        /// PBKDF2 with SHA-256, 20000 iterations and the email-based salt gives 32 bytes as hex.
        /// The reset test expects the client to send exactly this value as wrap_key_hex, so both
        /// sides must derive it the same way.
        /// </summary>
        static string WrapKey(string pass) =>
            Game.Hex(Rfc2898DeriveBytes.Pbkdf2(pass, Encoding.UTF8.GetBytes("custode-wrap|" + Email), 20000, HashAlgorithmName.SHA256, 32));

        /// <summary>The account key as the server keeps it: XOR-ed with the hash of the password's wrap key.</summary>
        static string Wrap(string pass) =>
            Game.Hex(Key.Zip(SHA256.HashData(Encoding.UTF8.GetBytes(WrapKey(pass) + "|wrap")), (a, b) => (byte)(a ^ b)).ToArray());

        /// <summary>
        /// A fresh random IV is made for each call and written as the first 16 bytes ahead of the
        /// CBC ciphertext, then the whole is Base64-encoded. Open relies on this layout.
        /// </summary>
        static string Seal(string token)
        {
            using var aes = Aes.Create();
            aes.Key = Key;
            return Convert.ToBase64String(aes.IV.Concat(aes.EncryptCbc(Encoding.UTF8.GetBytes(token), aes.IV)).ToArray());
        }

        /// <summary>
        /// This is the inverse of Seal: bytes 0 to 15 are the IV and the rest is ciphertext. A blob
        /// decrypts here only if it was sealed with Key.
        /// </summary>
        static string Open(string blob)
        {
            var all = Convert.FromBase64String(blob);
            using var aes = Aes.Create();
            aes.Key = Key;
            return Encoding.UTF8.GetString(aes.DecryptCbc(all[16..], all[..16]));
        }

        /// <summary>
        /// This pulls a quoted argument out of a logged call. For example, for
        /// bind_character(blob="xyz") with name "blob", it splits on blob=", takes the second part,
        /// and cuts at the next quote to give xyz. It throws if the argument is missing, and the
        /// value must contain no quote.
        /// </summary>
        static string Arg(string call, string name) => call.Split(name + "=\"")[1].Split('"')[0];

        /// <summary>
        /// This builds a char_link row that ties one character identity to the account and carries
        /// its token sealed with Key. The id is reused as the created value, so links are ordered
        /// by the id passed in.
        /// </summary>
        static string Link(ulong id, string character, string token) =>
            $"insert char_link {{\"id\": {id}, \"aid\": \"{Aid}\", \"character\": \"{character}\", \"blob\": \"{Seal(token)}\", \"created\": {id}}}";

        /// <summary>
        /// Both rows are needed for a character to be described. A link whose identity has no such
        /// rows shows as "?  -  da creare" in PickACharacterOfTheAccount.
        /// </summary>
        static void Character(Game game, string who, string name, string race, string cls, int level)
        {
            game.Server.Command($"insert player {{\"identity\": \"{who}\", \"name\": \"{name}\"}}");
            game.Server.Command($"insert player_character {{\"player\": \"{who}\", \"race\": \"{race}\", \"class\": \"{cls}\", \"level\": {level}, \"height\": 1}}");
        }

        /// <summary>Logs in, and answers as the server does: a session for this identity and the wrapped account key.</summary>
        static void LogIn(Game game, params string[] links)
        {
            game.Type(Email);
            Headless.Press("tab");
            game.Type(Pass);
            game.Click("Entra");
            // Nothing is answered until login_account has been sent. Then the links, the wrap and
            // finally the session are inserted, so the session row lands after everything the
            // chooser reads.
            game.Call("login_account");
            foreach (var link in links) game.Server.Command(link);
            game.Server.Command($"insert account_wrap {{\"aid\": \"{Aid}\", \"wrap\": \"{Wrap(Pass)}\"}}");
            OpenSession(game);
            // LogIn returns only once the character chooser is on screen, so callers can assert on
            // it right away.
            game.Until(() => game.Screen.Contains("scegli il personaggio"));
        }

        static void OpenSession(Game game) =>
            game.Server.Command($"insert login_session {{\"player\": \"me\", \"aid\": \"{Aid}\", \"display\": \"{Email}\"}}");

        [Fact]
        public void ResetAForgottenPasswordWithTheEmailedCode()
        {
            // This checks the reset flow: new password entered twice, an emailed code, then
            // reset_password with a non-empty ticket.
            using var game = new Game();
            game.Click("Password dimenticata");
            Assert.Contains("Nuova password", game.Screen);
            game.Type(Email);
            Headless.Press("tab");
            game.Type("nuova-segreta");
            Headless.Press("tab");
            game.Type("nuova-segreta");
            game.Click("Mandami il codice");
            game.Until(() => game.Screen.Contains("[Button Conferma]"));
            game.Click("field 1");
            // The server logs a line of the form "code <email> <code>". Splitting on spaces gives
            // the code at index 2, which holds because the email has no spaces.
            game.Type(game.Server.Log.Last(l => l.StartsWith("code " + Email + " ")).Split(' ')[2]);
            game.Click("Conferma");
            var call = game.Call("reset_password");
            // The auth value is Game.Sha over "custode-auth|email|password". The new password must
            // appear both here and in the wrap key, or a later login could not unwrap the account
            // key.
            Assert.StartsWith($"reset_password(email=\"{Email}\", auth=\"{Game.Sha($"custode-auth|{Email}|nuova-segreta")}\", wrap_key_hex=\"{WrapKey("nuova-segreta")}\", ticket=\"", call);
            Assert.DoesNotContain("ticket=\"\"", call);
        }

        [Fact]
        public void PickACharacterOfTheAccount()
        {
            using var game = new Game();
            var device = game.Me;
            Character(game, IdOf("tok-bea"), "Bea", "Elfo", "Mago", 7);
            // There are two links but only tok-bea has player rows, so Bea is listed with her
            // details and tok-ciro shows as a slot still to be created.
            LogIn(game, Link(1, IdOf("tok-bea"), "tok-bea"), Link(2, IdOf("tok-ciro"), "tok-ciro"));
            Assert.Contains("[Button ?  -  da creare]", game.Screen);
            game.Click("Bea  -  Elfo, Mago, livello 7");
            game.Until(() => game.Net.IsSubscribed && game.Me == IdOf("tok-bea"));
            // Picking Bea switches the identity to IdOf("tok-bea"), and login_account is sent
            // again from that identity.
            Assert.Equal($"login_account(email=\"{Email}\", auth=\"{Game.Sha($"custode-auth|{Email}|{Pass}")}\") from {IdOf("tok-bea")}", game.Call("login_account"));
            // LoginScreen stays not done until a session row arrives for the new identity, which
            // OpenSession supplies next.
            Assert.False(LoginScreen.Done);
            OpenSession(game);
            game.Until(() => LoginScreen.Done);
            Assert.NotEqual(device, game.Me);
        }

        [Fact]
        public void LinkThisDevicesCharacterToTheAccount()
        {
            using var game = new Game();
            Character(game, "me", "Anna", "Umano", "Guerriero", 3);
            LogIn(game);
            Assert.Contains("Su questo dispositivo c'e' gia' Anna (Umano, Guerriero, livello 3).", game.Screen);
            game.Click("Collega Anna al tuo account ed entra");
            // The blob sent in bind_character opens with Key to the current token. The client
            // could only have sealed it this way after unwrapping account_wrap with the typed
            // password.
            Assert.Equal(game.Net.CurrentToken, Open(Arg(game.Call("bind_character"), "blob")));
            Assert.True(LoginScreen.Done);
        }

        [Fact]
        public void StartANewCharacterSlotUpToEight()
        {
            using var game = new Game();
            var device = game.Me;
            Character(game, "me", "Anna", "Umano", "Guerriero", 3);
            // The device's own character takes link 1 and identities 2 to 8 fill the rest, making
            // eight links. With eight, "Nuovo personaggio" is disabled.
            LogIn(game, new[] { Link(1, "me", game.Net.CurrentToken) }
                .Concat(Enumerable.Range(2, 7).Select(i => Link((ulong)i, IdOf("tok" + i), "tok" + i))).ToArray());
            Assert.Contains("[Button Nuovo personaggio] (disabled)", game.Screen);
            // Deleting link 8 leaves seven, and the test then waits for the button to show
            // enabled.
            game.Server.Command("delete char_link {\"id\": 8}");
            game.Until(() => Headless.Screen.Contains("[Button Nuovo personaggio]"));
            game.Click("Nuovo personaggio");
            // A new slot gets a new identity, different from the device identity captured before
            // login. The test waits until it is subscribed under that identity.
            game.Until(() => game.Net.IsSubscribed && game.Me != device);
            game.Call("login_account");
            OpenSession(game);
            Assert.Equal(game.Net.CurrentToken, Open(Arg(game.Call("bind_character"), "blob")));
            game.Until(() => LoginScreen.Done && CharacterCreation.IsOpen);
            // While the wizard is open the player stays put.
            game.Hold("w", 30);
            // Holding w for 30 frames leaves z at 0 to two decimals, and no move_player reaches
            // the server.
            Assert.Equal(0f, Game.Player.position.z, 2);
            Assert.DoesNotContain(game.Server.Log, l => l.StartsWith("move_player"));
        }

        [Fact]
        public void PointTheClientAtAnotherServer()
        {
            using var game = new Game(loggedIn: true);
            game.Enter();
            var gone = game.Server.Url;
            // Disposing the server drops the connection; the test waits for the disconnect before
            // checking the "Server..." button.
            game.Server.Dispose();
            game.Until(() => !game.Net.IsConnected);
            Assert.Contains("[Button Server...]", game.Screen);
            game.Frames(8 * 60 + 2);
            Assert.Contains("Non riesco a collegarmi. Indirizzo del server:", game.Screen);
            game.Click("Chiudi");
            game.Click("Server...");
            Assert.Contains($"[field: {gone}]", game.Screen);
            // An empty address is a connection that fails: nothing throws and the overlay comes back.
            game.Click("field 1");
            Headless.Press("backspace");
            game.Frames(1);
            game.Click("Collegati");
            // Clicking "Collegati" with an empty field closes the dialog instead of keeping it
            // open.
            Assert.DoesNotContain("[Button Collegati]", game.Screen);
            game.Frames(8 * 60 + 2);
            Assert.Contains("Non riesco a collegarmi. Indirizzo del server:", game.Screen);
            Assert.Contains("[field: ]", game.Screen);
            // Port 0 lets the system pick a free port, and other.Url is then used as the address
            // typed into the field.
            using var other = new GameServer().Start("http://127.0.0.1:0");
            game.Click("field 1");
            game.Type(other.Url);
            game.Click("Collegati");
            game.Until(() => game.Net.IsSubscribed);
            Assert.Contains("connected " + game.Me, other.Log);
            // A successful connection stores the new address under NetworkManager.ServerKey, where
            // a later start can read it from PlayerPrefs.
            Assert.Equal(other.Url, PlayerPrefs.GetString(NetworkManager.ServerKey, ""));
            Assert.DoesNotContain("Server...", game.Screen);
        }

        [Fact]
        public void TheIntroTheLoadingScreenAndTheWelcomeBackEpisode()
        {
            using var game = new Game(loggedIn: true);
            Assert.Contains("Prima del tempo, Kalendur sognava.", game.Screen);
            Headless.Press("space");
            game.Frames(2);
            Assert.Contains("Poi la Soglia si apri', e il sogno comincio' a sanguinare nel mondo.", game.Screen);
            // Escape skips the rest of the intro. Value 1 stored under custode_intro_vista marks
            // it as seen.
            Headless.Press("escape");
            game.Frames(2);
            Assert.Equal(1, PlayerPrefs.GetInt("custode_intro_vista", 0));
            Assert.Contains("Il mondo si risveglia", game.Screen);
            game.Enter();
            game.Call("request_welcome");
            // The welcome note first arrives pending with no title. Only the later update carrying
            // title and text puts the episode on screen.
            game.Server.Command("insert welcome_note {\"player\": \"me\", \"episode\": 3, \"pending\": true}");
            game.Frames(5);
            game.Server.Command("update welcome_note {\"player\": \"me\", \"episode\": 3, \"title\": \"La Prima Torre\", \"text\": \"Sei tornato, Anna.\"}");
            game.Until(() => game.Screen.Contains("EPISODIO 3"));
            Assert.Contains("La Prima Torre", game.Screen);
            Assert.Contains("Sei tornato, Anna.", game.Screen);
        }

        /// <summary>
        /// This updates the human warrior of "me" to the given level. The optional more text is
        /// spliced in before the closing brace, so it must begin with a comma. For example, Pc(2,
        /// ", \"xp\": 250") yields ...\"height\": 1, \"xp\": 250}.
        /// </summary>
        static string Pc(int level, string more = "") =>
            $"update player_character {{\"player\": \"me\", \"race\": \"Umano\", \"class\": \"Guerriero\", \"level\": {level}, \"height\": 1{more}}}";

        [Fact]
        public void SeeTheLevelAndXpAndSpendAStatPoint()
        {
            using var game = new Game(loggedIn: true);
            game.Enter();
            game.Until(() => game.Screen.Contains("Umano  -  Guerriero  |  Livello 1"));
            Assert.DoesNotContain("[Button +For]", game.Screen);
            string said = null;
            Action<string> heard = m => said = m;
            // Announce is a static event. The handler is removed right after the level-up is seen,
            // so it cannot catch messages from later tests.
            NetworkManager.Announce += heard;
            game.Server.Command(Pc(2, ", \"xp\": 250, \"xp_next\": 600, \"stat_points\": 2"));
            game.Until(() => game.Screen.Contains("Umano  -  Guerriero  |  Livello 2"));
            NetworkManager.Announce -= heard;
            Assert.Equal("Sei salito al livello 2! Hai punti caratteristica da spendere.", said);
            Assert.Contains("XP 250 / 600", game.Screen);
            Assert.Contains("Punti caratteristica da spendere: 2", game.Screen);
            // The "+Des" button sends stat index 1.
            game.Click("+Des");
            Assert.Equal($"spend_stat_point(stat=1) from {game.Me}", game.Call("spend_stat_point"));
        }

        [Fact]
        public void ACharacterWithNoLookGetsTheDefaultExtrasOnce()
        {
            using var game = new Game(loggedIn: true);
            game.Enter();
            Assert.Equal($"set_look_extras(eye=0, build=2, voice=0, marking=0, cloth=0, patron=0) from {game.Me}", game.Call("set_look_extras"));
            // After 120 more frames there is still exactly one set_look_extras call, so the
            // defaults are not sent again while the look rows stay the same.
            game.Frames(120);
            Assert.Single(game.Server.Log, l => l.StartsWith("set_look_extras("));
        }

        [Fact]
        public void ChooseAClassPathAtLevel25And50()
        {
            using var game = new Game(loggedIn: true);
            game.Enter();
            // Level 50 with class_id 4 should open the first two path choices while level 75 stays
            // closed.
            game.Server.Command(Pc(50, ", \"class_id\": 4"));
            game.Until(() => game.Screen.Contains("Livello 50"));
            Headless.Press("k");
            game.Frames(2);
            game.Click("Sentieri");
            Assert.Contains("Livello 75:  si aprira' piu' avanti", game.Screen);
            game.Click("Sentiero del Velo");
            Assert.Equal($"choose_path(slot=0, index=1) from {game.Me}", game.Call("choose_path"));
            // Once the server records path_25, the 25 slot shows the chosen path and the 50 slot
            // still asks for a choice.
            game.Server.Command("insert player_path {\"player\": \"me\", \"path_25\": \"Sentiero del Velo\"}");
            game.Until(() => game.Screen.Contains("Livello 25:  Sentiero del Velo"));
            Assert.Contains("Livello 50: scegli", game.Screen);
        }

        static void Npc(Game game, string id, string name, int shopType) =>
            game.Server.Command($"insert npc_profile {{\"id\": \"{id}\", \"name\": \"{name}\", \"shop_type\": {shopType}, \"x\": 20, \"z\": 20}}");

        [Fact]
        public void TheMirrorOpensByItselfOnceThenOnF6AndSetsTheStyle()
        {
            using var game = new Game(loggedIn: true);
            // The mirror opens as soon as the player and character rows appear, with no Enter call
            // first.
            game.Server.Command("insert player {\"identity\": \"me\", \"name\": \"Anna\", \"hp\": 100, \"max_hp\": 100}");
            game.Server.Command("insert player_character {\"player\": \"me\", \"race\": \"Umano\", \"class\": \"Guerriero\", \"level\": 1, \"height\": 1}");
            game.Until(() => game.Screen.Contains("Lo Specchio del Custode"));
            game.Click("Chiudi");
            Assert.DoesNotContain("Lo Specchio del Custode", game.Screen);
            Headless.Press("f6");
            game.Frames(2);
            game.Click("Donna");
            game.Click("Con la barba");
            game.Click("Alzato");
            game.Click("Conferma");
            Assert.Equal($"set_style(female=True, beard=True, hood_up=True, outfit=0) from {game.Me}", game.Call("set_style"));
            Assert.DoesNotContain("Lo Specchio del Custode", game.Screen);
        }

        [Fact]
        public void AHaircutAtTheBarber()
        {
            using var game = new Game(loggedIn: true);
            game.Enter();
            Npc(game, "rino", "Rino", 7);
            // Npc always places the NPC at x 20, z 20, so Game.Near uses the same spot to bring
            // the player within reach.
            Game.Near(20f, 20f);
            game.Until(() => GameObject.Find("Abitante_rino") != null);
            // Thirty frames pass after the NPC object appears before b is pressed, so the barber
            // prompt is tested with the player settled near it.
            game.Frames(30);
            Headless.Press("b");
            game.Until(() => game.Screen.Contains("Il barbiere Rino"));
            game.Click("Trecce Kalingar");
            game.Click("Rame");
            game.Click("Taglia e sistema (2 ca)");
            Assert.Equal($"change_look(npc_id=\"rino\", hair_style=3, hair_color=2) from {game.Me}", game.Call("change_look"));
        }

        [Fact]
        public void RaiseAbilitiesRethinkThePathChooseTheLegendGiftATitleAndAnAura()
        {
            using var game = new Game(loggedIn: true);
            game.Enter();
            game.Server.Command(Pc(20));
            // Two class abilities and three legend gifts are defined. The gift clicked later,
            // "Dono 1", is sent as gift=1.
            for (int i = 0; i < 2; i++)
                game.Server.Command($"insert ability_def {{\"key\": \"c0_{i}\", \"name\": \"Colpo {i}\", \"text\": \"Un colpo.\"}}");
            for (int i = 0; i < 3; i++)
                game.Server.Command($"insert ability_def {{\"key\": \"L{i}\", \"name\": \"Dono {i}\", \"text\": \"Leggenda.\"}}");
            game.Server.Command("insert player_skill {\"id\": 1, \"player\": \"me\", \"key\": \"a0\", \"rank\": 3}");
            game.Server.Command("insert player_flair {\"player\": \"me\", \"titles\": 4, \"auras\": 2}");
            game.Server.Command("insert player_growth {\"player\": \"me\", \"legend\": true, \"legend_gift\": 3, \"resets\": 1}");
            Npc(game, "ugo", "Frate Ugo", 8);
            Game.Near(20f, 20f);
            Headless.Press("n");
            game.Until(() => game.Screen.Contains("Ripensa il cammino da Frate Ugo (20 monete d'oro)"));
            Assert.Contains("punti abilita' liberi: 20 (su 22)  -  grado massimo ora: 3", game.Screen);
            Assert.Contains("[Button Dal livello 35] (disabled)", game.Screen);
            game.Click("Perfeziona");
            Assert.Equal($"raise_skill(key=\"a1\") from {game.Me}", game.Call("raise_skill"));
            game.Click("Ripensa il cammino da Frate Ugo (20 monete d'oro)");
            Assert.Equal($"reset_skills(npc_id=\"ugo\") from {game.Me}", game.Call("reset_skills"));
            game.Click("Dono e Leggenda");
            game.Click("Dono 1 - Leggenda.");
            Assert.Equal($"choose_legend_gift(gift=1) from {game.Me}", game.Call("choose_legend_gift"));
            game.Click("Aspetto e onore");
            // Choosing a title sends set_flair with only title set. Choosing an aura afterwards
            // sends a call with title back at 0 and aura set.
            game.Click("Ammazzadraghi");
            Assert.Equal($"set_flair(title=2, aura=0, emblem=0) from {game.Me}", game.Call("set_flair"));
            game.Click("Brace");
            game.Until(() => game.Server.Log.Contains($"set_flair(title=0, aura=1, emblem=0) from {game.Me}"));
        }

        [Fact]
        public void ChooseATalentRethinkThemAndRaiseTheDefence()
        {
            using var game = new Game(loggedIn: true);
            game.Enter();
            game.Server.Command(Pc(30));
            Npc(game, "ugo", "Frate Ugo", 8);
            game.Server.Command("insert talent_def {\"key\": \"t_muro\", \"tier\": 0, \"pick\": 0, \"name\": \"Muro\", \"text\": \"+2 CA\"}");
            game.Server.Command("insert talent_def {\"key\": \"t_ira\", \"tier\": 0, \"pick\": 1, \"name\": \"Ira\", \"text\": \"+2 danni\"}");
            game.Server.Command("insert talent_def {\"key\": \"t_eco\", \"tier\": 2, \"pick\": 0, \"name\": \"Eco\", \"text\": \"+1 eco\"}");
            game.Server.Command("insert ability_def {\"key\": \"k0\", \"name\": \"Parata\", \"text\": \"Para un colpo.\", \"cd\": 300}");
            Game.Near(20f, 20f);
            Headless.Press("y");
            game.Until(() => game.Screen.Contains("DIFESA (tasto 7): Parata   grado 1/5"));
            Assert.Contains("Grado 3 - dal livello 60  (bloccato)", game.Screen);
            Assert.Contains("[Button Ripensa i talenti (5 monete d'oro)] (disabled)", game.Screen);
            // A talent button's caption is its name and text joined by a newline, and the click
            // must match that exactly.
            game.Click("Ira\n+2 danni");
            Assert.Equal($"choose_talent(key=\"t_ira\") from {game.Me}", game.Call("choose_talent"));
            // Only after the server inserts player_talent does the button carry the "[scelto]"
            // mark, so the mark follows server state and not the click.
            game.Server.Command("insert player_talent {\"id\": 1, \"player\": \"me\", \"tier\": 0, \"key\": \"t_ira\"}");
            game.Until(() => game.Screen.Contains("[Button [scelto] Ira"));
            game.Click("Ripensa i talenti (5 monete d'oro)");
            Assert.Equal($"reset_talents() from {game.Me}", game.Call("reset_talents"));
            game.Click("Perfeziona (33 punti)");
            Assert.Equal($"raise_skill(key=\"def\") from {game.Me}", game.Call("raise_skill"));
        }

        [Fact]
        public void TheBookOfDeedsAndTheBattleLog()
        {
            using var game = new Game(loggedIn: true);
            game.Enter();
            game.Server.Command("insert gesta_done {\"id\": 1, \"player\": \"me\", \"key\": \"g_kill1\"}");
            game.Server.Command("insert player_extra {\"player\": \"me\", \"gesta_points\": 5}");
            // The clock tick is 1234 and the log entry was at tick 400. The screen shows that
            // entry as "1 min fa".
            game.Server.Command("insert server_clock {\"id\": 0, \"tick\": 1234}");
            game.Server.Command("insert combat_log {\"id\": 1, \"player\": \"me\", \"text\": \"Hai colpito il Lupo per 7.\", \"tick\": 400}");
            Headless.Press("y");
            game.Frames(2);
            game.Click("Gesta");
            game.Until(() => game.Screen.Contains("IL LIBRO DELLE GESTA - 1/32 gesta, 5 punti"));
            Assert.Contains("[fatto] Primo sangue (5)", game.Screen);
            Assert.Contains("[ ] Cento lame (10)", game.Screen);
            game.Click("Battaglia");
            game.Until(() => game.Screen.Contains("1 min fa: Hai colpito il Lupo per 7."));
        }

        [Fact]
        public void TheCharacterSheetAndBackpackUseEquipUnequipAndOfferItems()
        {
            using var game = new Game(loggedIn: true);
            game.Enter();
            game.Server.Command(Pc(3, ", \"str\": 15, \"dex\": 9, \"xp\": 40, \"xp_next\": 90"));
            game.Server.Command("insert item_def {\"key\": \"pugnale\", \"name\": \"Pugnale\", \"kind\": 0, \"dice_count\": 1, \"dice_sides\": 4, \"max_durability\": 40, \"price\": 99}");
            game.Server.Command("insert item_def {\"key\": \"pozione\", \"name\": \"Pozione\", \"kind\": 3, \"heal\": 20, \"price\": 10}");
            game.Server.Command("insert inventory_item {\"id\": 5, \"owner\": \"me\", \"key\": \"pugnale\", \"qty\": 1, \"durability\": 10}");
            game.Server.Command("insert inventory_item {\"id\": 6, \"owner\": \"me\", \"key\": \"pozione\", \"qty\": 2}");
            game.Server.Command("insert wallet {\"player\": \"me\", \"copper\": 1234}");
            game.Server.Command("insert art_def {\"key\": \"a_tempra\", \"name\": \"Tempra\"}");
            game.Server.Command("insert player_art {\"id\": 1, \"player\": \"me\", \"key\": \"a_tempra\", \"rank\": 2, \"equipped\": true}");
            Headless.Press("c");
            game.Until(() => Headless.Screen.Contains("Tempra 2"));
            // The 1234 copper in the wallet must show as 12 corone 3 argento 4 rame. Strength 15
            // shows +2 and dexterity 9 shows -1, and "x2" is the potion stack.
            foreach (var shown in new[] { "Umano - Guerriero", "Livello 3", "40 / 90 esperienza", "12 corone  3 argento  4 rame", "Forza:  15  (+2)", "Destrezza:  9  (-1)", "niente", "Tempra 2", "x2" })
                Assert.Contains(shown, game.Screen);
            // Pointing at the dagger must succeed, and one frame passes before its tooltip line is
            // checked.
            Assert.True(Headless.Point("Pu"));
            game.Frames(1);
            Assert.Contains("Pugnale  -  Arma, Non comune  -  danno 1d4  -  usura 10/40", game.Screen);
            // Left click on a worn-out-free item equips it and right click on the equipped item
            // unequips it. Left click on the potion uses it.
            Headless.Press("mouse0");
            Assert.Equal($"equip_item(inv_id=5) from {game.Me}", game.Call("equip_item"));
            // The equipped slot follows the server row, so "Arma: Pugnale" appears only after the
            // update with equipped true.
            game.Server.Command("update inventory_item {\"id\": 5, \"owner\": \"me\", \"key\": \"pugnale\", \"qty\": 1, \"durability\": 10, \"equipped\": true}");
            game.Until(() => game.Screen.Contains("Arma: Pugnale"));
            Headless.Press("mouse1");
            Assert.Equal($"unequip_item(inv_id=5) from {game.Me}", game.Call("unequip_item"));
            Assert.True(Headless.Point("Po"));
            Headless.Press("mouse0");
            Assert.Equal($"use_item(inv_id=6) from {game.Me}", game.Call("use_item"));

            Headless.Press("h");
            game.Frames(2);
            game.Click("field 1");
            game.Type("Bea");
            // Shift held with a left click on the potion offers the whole stack of 2 at price 0 to
            // the name typed in the trade field. Shift is released only after a frame has passed.
            Headless.Hold("leftShift");
            Headless.Press("mouse0");
            game.Frames(1);
            Headless.Release("leftShift");
            Assert.Equal($"trade_offer_item(to_name=\"Bea\", inv_id=6, qty=2, price=0) from {game.Me}", game.Call("trade_offer_item"));
        }
    }
}
