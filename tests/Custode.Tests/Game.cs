using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Custode.Example;
using Custode.Network;
using Custode.Server;
using Custode.UI;
using UnityEngine;
using Xunit;

namespace Custode.Tests
{
    /// <summary>The example's scene against the server stand-in in-process, driven frame by frame.</summary>
    public sealed class Game : IDisposable
    {
        public readonly GameServer Server;
        readonly string dir = Directory.CreateTempSubdirectory("custode").FullName;
        // The engine stand-in writes the game's exceptions to stderr: a job that throws fails its test.
        readonly StringWriter errors = new StringWriter();
        readonly TextWriter stderr = Console.Error;

        public Game(string seedJson = "{}", bool loggedIn = false, string prefs = null)
        {
            Console.SetError(errors);
            File.WriteAllText(Path.Combine(dir, "seed.json"), seedJson);
            Server = new GameServer().Start("http://127.0.0.1:0", Path.Combine(dir, "seed.json"));
            Headless.Reset();
            Headless.PrefsPath = prefs ?? Path.Combine(dir, "prefs");
            LoginScreen.Done = loggedIn;
            Scene.Build(Server.Url);
            Headless.Boot(typeof(NetworkManager).Assembly);
            Until(() => Net.IsSubscribed);
        }

        public NetworkManager Net => NetworkManager.Instance;
        public string Me => Net.LocalIdentity.ToString();
        public string Screen => Headless.ScreenText;

        public void Until(Func<bool> done, double seconds = 10)
        {
            var clock = Stopwatch.StartNew();
            while (!done())
            {
                Assert.True(clock.Elapsed.TotalSeconds < seconds, "timed out; screen:\n" + Headless.ScreenText);
                Headless.Frame();
                Thread.Sleep(1);
            }
        }

        public void Frames(int n) => Headless.Frames(n);

        /// <summary>Holds a key down for this many frames, then lets it go.</summary>
        public void Hold(string key, int frames)
        {
            Headless.Hold(key);
            Headless.Frames(frames);
            Headless.Release(key);
        }

        public static string Hex(byte[] b) => Convert.ToHexString(b).ToLowerInvariant();
        public static string Sha(string s) => Hex(System.Security.Cryptography.SHA256.HashData(System.Text.Encoding.UTF8.GetBytes(s)));

        public static Transform Player => UnityEngine.Object.FindFirstObjectByType<Custode.Player.PlayerMovement>().transform;

        /// <summary>Puts the player 1.5 m north of a point: within reach of whoever stands there.</summary>
        public static void Near(float x, float z) => Player.position = new Vector3(x, 0f, z + 1.5f);

        /// <summary>Waits for this reducer call, with these arguments, from this client.</summary>
        public void Sent(string call) => Until(() => Server.Log.Contains(call + " from " + Me));

        /// <summary>Waits for the server to log a reducer call from this client, and returns it.</summary>
        public string Call(string reducer)
        {
            string line = null;
            Until(() => (line = Server.Log.LastOrDefault(l => l.StartsWith(reducer + "(") && l.EndsWith(" from " + Me))) != null);
            return line;
        }

        public void Type(string text)
        {
            Headless.Type(text);
            Headless.Frame();
        }

        public void Click(string button)
        {
            Assert.True(Headless.Click(button), "no button " + button + "; screen:\n" + Headless.ScreenText);
            Headless.Frame();
        }

        /// <summary>
        /// Gives this device a character, as the server does once it is created: the creation screen closes and the
        /// player moves.
        /// </summary>
        public void Enter()
        {
            Server.Command("insert player {\"identity\": \"me\", \"name\": \"Anna\", \"online\": true, \"hp\": 100, \"max_hp\": 100}");
            Server.Command("insert player_character {\"player\": \"me\", \"race\": \"Umano\", \"class\": \"Guerriero\", \"level\": 1, \"height\": 1}");
            Server.Command("insert player_style {\"player\": \"me\"}");
            Until(() => !CharacterCreation.IsOpen && HudKit.Net != null);
        }

        public void Dispose()
        {
            Headless.Reset();
            Server.Dispose();
            Console.SetError(stderr);
            Assert.DoesNotContain("[Unity]", errors.ToString());
        }
    }
}
