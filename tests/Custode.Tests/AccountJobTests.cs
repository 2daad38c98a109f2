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
        static readonly byte[] Key = Enumerable.Range(1, 32).Select(i => (byte)i).ToArray();

        static string Hex(byte[] b) => Convert.ToHexString(b).ToLowerInvariant();
        static string Sha(string s) => Hex(SHA256.HashData(Encoding.UTF8.GetBytes(s)));
        static string IdOf(string token) => Sha(token);
        static string WrapKey(string pass) =>
            Hex(Rfc2898DeriveBytes.Pbkdf2(pass, Encoding.UTF8.GetBytes("custode-wrap|" + Email), 20000, HashAlgorithmName.SHA256, 32));

        /// <summary>The account key as the server keeps it: XOR-ed with the hash of the password's wrap key.</summary>
        static string Wrap(string pass) =>
            Hex(Key.Zip(SHA256.HashData(Encoding.UTF8.GetBytes(WrapKey(pass) + "|wrap")), (a, b) => (byte)(a ^ b)).ToArray());

        static string Seal(string token)
        {
            using var aes = Aes.Create();
            aes.Key = Key;
            return Convert.ToBase64String(aes.IV.Concat(aes.EncryptCbc(Encoding.UTF8.GetBytes(token), aes.IV)).ToArray());
        }

        static string Open(string blob)
        {
            var all = Convert.FromBase64String(blob);
            using var aes = Aes.Create();
            aes.Key = Key;
            return Encoding.UTF8.GetString(aes.DecryptCbc(all[16..], all[..16]));
        }

        static string Arg(string call, string name) => call.Split(name + "=\"")[1].Split('"')[0];

        static string Link(ulong id, string character, string token) =>
            $"insert char_link {{\"id\": {id}, \"aid\": \"{Sha("custode-aid|" + Email)[..32]}\", \"character\": \"{character}\", \"blob\": \"{Seal(token)}\", \"created\": {id}}}";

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
            game.Call("login_account");
            foreach (var link in links) game.Server.Command(link);
            game.Server.Command($"insert account_wrap {{\"aid\": \"{Sha("custode-aid|" + Email)[..32]}\", \"wrap\": \"{Wrap(Pass)}\"}}");
            OpenSession(game);
            game.Until(() => game.Screen.Contains("scegli il personaggio"));
        }

        static void OpenSession(Game game) =>
            game.Server.Command($"insert login_session {{\"player\": \"me\", \"aid\": \"{Sha("custode-aid|" + Email)[..32]}\", \"display\": \"{Email}\"}}");

        [Fact]
        public void ResetAForgottenPasswordWithTheEmailedCode()
        {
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
            game.Type(game.Server.Log.Last(l => l.StartsWith("code " + Email + " ")).Split(' ')[2]);
            game.Click("Conferma");
            var call = game.Call("reset_password");
            Assert.StartsWith($"reset_password(email=\"{Email}\", auth=\"{Sha($"custode-auth|{Email}|nuova-segreta")}\", wrap_key_hex=\"{WrapKey("nuova-segreta")}\", ticket=\"", call);
            Assert.DoesNotContain("ticket=\"\"", call);
        }

        [Fact]
        public void PickACharacterOfTheAccount()
        {
            using var game = new Game();
            var device = game.Me;
            Character(game, IdOf("tok-bea"), "Bea", "Elfo", "Mago", 7);
            LogIn(game, Link(1, IdOf("tok-bea"), "tok-bea"), Link(2, IdOf("tok-ciro"), "tok-ciro"));
            Assert.Contains("[Button ?  -  da creare]", game.Screen);
            game.Click("Bea  -  Elfo, Mago, livello 7");
            game.Until(() => game.Net.IsSubscribed && game.Me == IdOf("tok-bea"));
            Assert.Equal($"login_account(email=\"{Email}\", auth=\"{Sha($"custode-auth|{Email}|{Pass}")}\") from {IdOf("tok-bea")}", game.Call("login_account"));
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
            Assert.Equal(game.Net.CurrentToken, Open(Arg(game.Call("bind_character"), "blob")));
            Assert.True(LoginScreen.Done);
        }

        [Fact]
        public void StartANewCharacterSlotUpToEight()
        {
            using var game = new Game();
            var device = game.Me;
            Character(game, "me", "Anna", "Umano", "Guerriero", 3);
            LogIn(game, new[] { Link(1, "me", game.Net.CurrentToken) }
                .Concat(Enumerable.Range(2, 7).Select(i => Link((ulong)i, IdOf("tok" + i), "tok" + i))).ToArray());
            Assert.Contains("[Button Nuovo personaggio] (disabled)", game.Screen);
            game.Server.Command("delete char_link {\"id\": 8}");
            game.Until(() => Headless.Screen.Contains("[Button Nuovo personaggio]"));
            game.Click("Nuovo personaggio");
            game.Until(() => game.Net.IsSubscribed && game.Me != device);
            game.Call("login_account");
            OpenSession(game);
            Assert.Equal(game.Net.CurrentToken, Open(Arg(game.Call("bind_character"), "blob")));
            game.Until(() => LoginScreen.Done && CharacterCreation.IsOpen);
        }

        [Fact]
        public void PointTheClientAtAnotherServer()
        {
            using var game = new Game(loggedIn: true);
            game.Enter();
            var gone = game.Server.Url;
            game.Server.StopAsync().GetAwaiter().GetResult();
            game.Until(() => !game.Net.IsConnected);
            Assert.Contains("[Button Server...]", game.Screen);
            game.Frames(8 * 60 + 2);
            Assert.Contains("Non riesco a collegarmi. Indirizzo del server:", game.Screen);
            game.Click("Chiudi");
            game.Click("Server...");
            Assert.Contains($"[field: {gone}]", game.Screen);
            using var other = new GameServer().Start("http://127.0.0.1:0");
            game.Click("field 1");
            game.Type(other.Url);
            game.Click("Collegati");
            game.Until(() => game.Net.IsSubscribed);
            Assert.Contains("connected " + game.Me, other.Log);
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
            Headless.Press("escape");
            game.Frames(2);
            Assert.Equal(1, PlayerPrefs.GetInt("custode_intro_vista", 0));
            Assert.Contains("Il mondo si risveglia", game.Screen);
            game.Enter();
            game.Call("request_welcome");
            game.Server.Command("insert welcome_note {\"player\": \"me\", \"episode\": 3, \"pending\": true}");
            game.Frames(5);
            game.Server.Command("update welcome_note {\"player\": \"me\", \"episode\": 3, \"title\": \"La Prima Torre\", \"text\": \"Sei tornato, Anna.\"}");
            game.Until(() => game.Screen.Contains("EPISODIO 3"));
            Assert.Contains("La Prima Torre", game.Screen);
            Assert.Contains("Sei tornato, Anna.", game.Screen);
        }
    }
}
