using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Custode.UI;
using UnityEngine;
using Xunit;

namespace Custode.Tests
{
    public class JobTests
    {
        static string Sha(string s) => Convert(SHA256.HashData(Encoding.UTF8.GetBytes(s)));
        static string Convert(byte[] b) => System.Convert.ToHexString(b).ToLowerInvariant();

        [Fact]
        public void LogInSendsTheEmailAndThePasswordsHash()
        {
            using var game = new Game();
            Assert.Contains("[Button Entra]", game.Screen);
            Headless.Type("Anna@Kalendur.it");
            Headless.Press("tab");
            Headless.Type("segreta123");
            game.Click("Entra");
            Assert.Equal($"login_account(email=\"anna@kalendur.it\", auth=\"{Sha("custode-auth|anna@kalendur.it|segreta123")}\") from {game.Me}",
                game.Call("login_account"));
        }

        [Fact]
        public void ATooShortPasswordIsRefusedWithoutACall()
        {
            using var game = new Game();
            Headless.Type("anna@kalendur.it");
            Headless.Press("tab");
            Headless.Type("corta");
            game.Click("Entra");
            game.Frames(5);
            Assert.Contains("La password deve avere almeno 8 caratteri.", game.Screen);
            Assert.DoesNotContain(game.Server.Log, l => l.StartsWith("login_account"));
        }
    }
}
