/*
 * Drives the login, registration, character creation and chat screens through the Game fixture,
 * one fresh scene and in-process server per test. Each test types, presses keys and clicks as a
 * user would, then checks one of two things. Either it checks the exact reducer call the server
 * logged from this client, or it inserts rows with Server.Command as the server would and waits
 * for the headless screen text that follows. The account tests pin how credentials leave the
 * client: the email lowercased and the password only inside a SHA-256 hex digest.
 */
using System.Linq;
using Custode.UI;
using UnityEngine;
using Xunit;

namespace Custode.Tests
{
    public class JobTests
    {
        [Fact]
        public void LogInSendsTheEmailAndThePasswordsHash()
        {
            using var game = new Game();
            // Without loggedIn the game opens on the login screen, so its Entra button must
            // already be drawn before any typing.
            Assert.Contains("[Button Entra]", game.Screen);
            // The email is typed with a capital letter while the expected call has it lowercased,
            // so the test also checks lowercasing before both hashing and sending.
            game.Type("Anna@Kalendur.it");
            Headless.Press("tab");
            game.Type("segreta123");
            game.Click("Entra");
            // Matching the whole line shows the password is never sent as typed: auth is the
            // lowercase hex SHA-256 of "custode-auth|" + email + "|" + password.
            Assert.Equal($"login_account(email=\"anna@kalendur.it\", auth=\"{Game.Sha("custode-auth|anna@kalendur.it|segreta123")}\") from {game.Me}",
                game.Call("login_account"));
        }

        [Fact]
        public void ATooShortPasswordIsRefusedWithoutACall()
        {
            using var game = new Game();
            game.Type("anna@kalendur.it");
            Headless.Press("tab");
            game.Type("corta");
            game.Click("Entra");
            // "corta" has 5 characters, under the 8 the message asks for. The extra frames give a
            // wrongly sent call time to reach the log, so the negative check below means
            // something.
            game.Frames(5);
            Assert.Contains("La password deve avere almeno 8 caratteri.", game.Screen);
            Assert.DoesNotContain(game.Server.Log, l => l.StartsWith("login_account"));
        }

        [Fact]
        public void RegisterWithTheEmailedCode()
        {
            using var game = new Game();
            game.Click("Crea un account");
            game.Type("anna@kalendur.it");
            Headless.Press("tab");
            game.Type("segreta123");
            Headless.Press("tab");
            game.Type("segreta123");
            game.Click("Mandami il codice");
            string sent = null;
            // The server logs "code <email> <code>" when it issues a code. Splitting on spaces
            // puts the code at index 2.
            game.Until(() => (sent = game.Server.Log.LastOrDefault(l => l.StartsWith("code anna@kalendur.it "))) != null);
            game.Until(() => game.Screen.Contains("[Button Conferma]"));
            game.Click("field 1");
            // Types a code that surely differs from the one issued: 111111 if the issued one is
            // 000000, otherwise 000000.
            game.Type("000000" == sent.Split(' ')[2] ? "111111" : "000000");
            game.Click("Conferma");
            game.Until(() => game.Screen.Contains("Codice sbagliato o scaduto."));
            Assert.DoesNotContain(game.Server.Log, l => l.StartsWith("register_account"));

            game.Click("Indietro");
            game.Click("Mandami il codice");
            // Waiting for a second "code" line proves a fresh code was issued after going back.
            // Last then picks that one rather than the first.
            game.Until(() => game.Server.Log.Count(l => l.StartsWith("code anna@kalendur.it ")) == 2);
            game.Until(() => game.Screen.Contains("[Button Conferma]"));
            game.Click("field 1");
            game.Type(game.Server.Log.Last(l => l.StartsWith("code anna@kalendur.it ")).Split(' ')[2]);
            game.Click("Conferma");
            var call = game.Call("register_account");
            Assert.StartsWith($"register_account(email=\"anna@kalendur.it\", auth=\"{Game.Sha("custode-auth|anna@kalendur.it|segreta123")}\"", call);
            Assert.DoesNotContain("ticket=\"\"", call);
        }

        [Fact]
        public void CreateACharacter()
        {
            // loggedIn skips the login screen, and with no player_character row for this device
            // the creation screen opens.
            using var game = new Game(loggedIn: true);
            game.Until(() => Custode.Network.CharacterCreation.IsOpen);
            // These clicks must stay in step with the creation screens. The four answers and
            // default picks lead to the race, class and stats asserted below.
            for (int i = 0; i < 4; i++) game.Click("Avanti");
            foreach (var answer in new[] { "Lo fermo con la forza", "Corro e reggo il ponte", "Lo porto alla Guardia", "Lo brucio senza aprirlo" })
                game.Click(answer);
            for (int i = 0; i < 3; i++) game.Click("Avanti");
            game.Type("Anna");
            string said = null;
            System.Action<string> heard = m => said = m;
            // Announce is static, so the handler is attached before the click that triggers the
            // welcome and removed afterwards, or it would outlive this test.
            Custode.Network.NetworkManager.Announce += heard;
            game.Click("Entra a Kalendur");
            Assert.StartsWith("create_character(name=\"Anna\", race=0, cls=0, str=13, dex=13, con=13, intel=12, wis=12, cha=12,", game.Call("create_character"));
            // The creation screen closes only once a player_character row for the local player
            // arrives, so the test inserts it as the server would.
            game.Server.Command("insert player_character {\"player\": \"me\", \"race\": \"Umano\", \"class\": \"Guerriero\", \"level\": 1, \"height\": 1}");
            game.Until(() => !Custode.Network.CharacterCreation.IsOpen);
            Custode.Network.NetworkManager.Announce -= heard;
            Assert.Equal("Benvenuto a Kalendur, Umano Guerriero. Il Custode ricordera' il tuo giuramento.", said);
            game.Call("set_look_extras");
            game.Call("set_style");
            game.Hold("w", 30);
            Assert.True(Game.Player.position.z > 1f);
        }

        [Fact]
        public void ChatWithEveryone()
        {
            using var game = new Game(loggedIn: true);
            // The frames between pressing T, typing and pressing Enter let the chat field open and
            // take focus first. Without them, keystrokes are lost.
            Headless.Press("t");
            game.Frames(2);
            game.Type("ciao a tutti");
            game.Frames(2);
            Headless.Press("enter");
            Assert.Equal($"send_chat(channel=0, text=\"ciao a tutti\") from {game.Me}", game.Call("send_chat"));

            game.Server.Command("insert chat_message {\"id\": 1, \"channel\": 0, \"name\": \"Anna\", \"text\": \"ciao a tutti\"}");
            game.Until(() => game.Screen.Contains("Anna: ciao a tutti"));
        }
    }
}
