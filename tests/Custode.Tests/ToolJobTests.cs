/*
 * Drives the game headlessly through its tool screens: the command guide, the options, the
 * frame-rate line, the position probe, the combat HUD and the game-master panels. Each test
 * presses keys, clicks labelled buttons, types into fields and injects server rows, then checks
 * the visible screen text, the saved prefs and the exact reducer calls that were recorded. Each
 * test builds its own logged-in Game, disposes it with using, and calls Enter before any input.
 * Call returns the logged text of a reducer, which is compared with the form name(args) from Me.
 */
using System.IO;
using Custode.Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Custode.Tests
{
    public class ToolJobTests
    {
        /// <summary>
        /// Shortcut to the player transform, for tests that need to move the player directly or
        /// read its position after an action.
        /// </summary>
        static Transform Player => Game.Player;

        /// <summary>The text the uGUI combat HUD shows at this path under its canvas.</summary>
        static string Hud(string path) => GameObject.Find("HUDCanvas").transform.Find(path).GetComponent<Text>().text;

        [Fact]
        public void HOpensTheCommandGuideAndHOrEscOrItsButtonCloseIt()
        {
            // The using declaration disposes the game at the end of the method, so each test
            // starts from a new Game and shares no screen state with the others.
            using var game = new Game(loggedIn: true);
            game.Enter();
            Headless.Press("h");
            game.Until(() => game.Screen.Contains("Guida ai comandi"));
            Assert.Contains("Combattere:  tasto sinistro attacca  |  1-4 sceglie la runa  |  Q Dardo  |  F Onda", game.Screen);
            // The first close path is the on-screen button. The guide is then reopened so that the
            // Escape path can be checked on its own.
            game.Click("Chiudi (H)");
            game.Until(() => !game.Screen.Contains("Guida ai comandi"));
            Headless.Press("h");
            game.Until(() => game.Screen.Contains("Guida ai comandi"));
            Headless.Press("escape");
            game.Until(() => !game.Screen.Contains("Guida ai comandi"));
        }

        [Fact]
        public void TheOptionsAreAppliedSavedAndShownAgainAfterARestart()
        {
            // Both Game instances share one temp prefs file. The second block can only show the
            // chosen options if the first block wrote them there.
            var prefs = Path.GetTempFileName();
            using (var game = new Game(loggedIn: true, prefs: prefs))
            {
                game.Enter();
                Headless.Press("o");
                game.Until(() => game.Screen.Contains("Opzioni"));
                game.Click("Low");
                game.Click("4x");
                game.Click("Senza limite");
                Assert.Contains("Volume generale: 100%", game.Screen);
                // Slider index 3 is set to 0.4, and Slide must report success. After the restart
                // it is expected as 40%, that is 0.4 × 100, and the saved opt_vol must read back
                // as exactly 0.4f.
                Assert.True(Headless.Slide(3, 0.4f));
                game.Frames(1);
                game.Click("Applica e salva");
                Assert.Equal(0.4f, PlayerPrefs.GetFloat("opt_vol", 1f));
                // Low is expected as quality level 1 and "Senza limite" as targetFrameRate -1.
                // Both are checked together as one tuple right after saving.
                Assert.Equal((1, -1), (QualitySettings.GetQualityLevel(), Application.targetFrameRate));
                game.Click("Chiudi (O)");
                game.Until(() => !game.Screen.Contains("Applica e salva"));
            }
            using (var game = new Game(loggedIn: true, prefs: prefs))
            {
                game.Enter();
                Headless.Press("o");
                game.Until(() => game.Screen.Contains("Opzioni"));
                // The "(o)" prefix marks the chosen entry in each group, so these lines confirm
                // that every pick survived the restart.
                Assert.Contains("(o) Low", game.Screen);
                Assert.Contains("(o) 4x", game.Screen);
                Assert.Contains("(o) Senza limite", game.Screen);
                Assert.Contains("Volume generale: 40%", game.Screen);
            }
        }

        [Fact]
        public void F3ShowsTheFrameRateAndF10CyclesTheQuality()
        {
            using var game = new Game(loggedIn: true);
            game.Enter();
            Headless.Press("f3");
            // The line appears at High. F10 must step it to Very High, and a second F3 hides the
            // whole line again.
            game.Until(() => game.Screen.Contains("60 FPS  |  qualita': High  |  Headless"));
            Headless.Press("f10");
            game.Until(() => game.Screen.Contains("qualita': Very High"));
            Headless.Press("f3");
            game.Until(() => !game.Screen.Contains(" FPS  |  qualita'"));
        }

        [Fact]
        public void F8ShowsWhereThePlayerStandsAndWhatIsNearby()
        {
            using var game = new Game(loggedIn: true);
            game.Enter();
            // Enemy 7 stands at x 3, z 5, and the player is placed half a metre away at z 4.5, so
            // the probe lists the enemy's object under nearby things.
            game.Server.Command("insert enemy {\"id\": 7, \"name\": \"Lupo\", \"x\": 3, \"z\": 5, \"hp\": 20, \"max_hp\": 20}");
            game.Until(() => GameObject.Find("NemicoServer_7") != null);
            Player.position = new Vector3(3f, 0f, 4.5f);
            Headless.Press("f8");
            game.Until(() => game.Screen.Contains("F8 - sonda\nPosizione: 3.0  "));
            Assert.Contains("Sotto i piedi: Terreno  (quota ", game.Screen);
            Assert.Contains("Vicino: NemicoServer_7  (senza grafica)", game.Screen);
            game.Frames(2);
            Headless.Press("f8");
            game.Until(() => !game.Screen.Contains("F8 - sonda"));
        }

        [Fact]
        public void TheCombatHudShowsHealthManaTheRuneAndMessages()
        {
            using var game = new Game(loggedIn: true);
            game.Enter();
            // Health 60 of 120 and mana 10 of 80 must reach the two bar texts as "current / max".
            game.Server.Command("update player {\"identity\": \"me\", \"name\": \"Anna\", \"online\": true, \"hp\": 60, \"max_hp\": 120}");
            game.Server.Command("insert player_mana {\"player\": \"me\", \"mana\": 10, \"max_mana\": 80}");
            game.Until(() => Hud("Pannello/Vita/Testo") == "60 / 120" && Hud("Pannello/Mana/Testo") == "10 / 80");
            // With only 10 of 80 mana, both spell timers are expected to read MP.
            Assert.Equal(("MP", "MP"), (Hud("Pannello/Dardo/Timer"), Hud("Pannello/Onda/Timer")));
            // Key 3 picks a rune whose name then shows in both spell labels and in the message
            // line.
            Headless.Press("3");
            game.Until(() => Hud("Pannello/Dardo/Nome") == "Dardo Luce" && Hud("Pannello/Onda/Nome") == "Onda Luce");
            Assert.Equal("Runa del Luce", Hud("Messaggio"));
        }

        [Fact]
        public void TheGmPanelAsksForTheCodeThenGivesGoldSetsTheHourAndTravels()
        {
            using var game = new Game(loggedIn: true);
            game.Enter();
            Headless.Press("f12");
            game.Until(() => game.Screen.Contains("Questo potere appartiene solo al Custode del mondo"));
            Assert.DoesNotContain("[Button Oggetti]", game.Screen);
            // Without a game_master row, F12 offers only the code field. The typed code reaches
            // gm_redeem unquoted, as a number.
            game.Click("field 1");
            game.Type("123456");
            game.Click("Conferma");
            Assert.Equal($"gm_redeem(code=123456) from {game.Me}", game.Call("gm_redeem"));

            // Inserting the game_master row for "me" unlocks the full panel while it is still
            // open.
            game.Server.Command("insert game_master {\"player\": \"me\", \"name\": \"Anna\"}");
            game.Until(() => game.Screen.Contains("+1000 corone"));
            game.Click("+1000 corone");
            Assert.Equal($"gm_gold(crowns=1000) from {game.Me}", game.Call("gm_gold"));
            game.Click("Mondo");
            game.Click("Tramonto");
            // The Tramonto preset is expected to send hour 19.
            Assert.Equal($"gm_set_hour(hour=19) from {game.Me}", game.Call("gm_set_hour"));
            game.Click("Viaggio");
            game.Click("Vai a: Borgomarino");
            // Travel is checked on the local transform right after the click: x 85 and z -55, with
            // no server call asserted.
            Assert.Equal((85f, -55f), (Player.position.x, Player.position.z));
            game.Click("Chiudi (F12)");
            game.Until(() => !game.Screen.Contains("Il Potere del Custode"));
        }

        [Fact]
        public void TheGmForgesSummonsAndDismissesCreatures()
        {
            using var game = new Game(loggedIn: true);
            game.Enter();
            Headless.Press("f11");
            // Five frames after F11, with no game_master row, the forge must still be absent.
            game.Frames(5);
            Assert.DoesNotContain("Forgia delle Creature", game.Screen);

            game.Server.Command("insert game_master {\"player\": \"me\", \"name\": \"Anna\"}");
            game.Server.Command("insert creature_def {\"key\": \"f1\", \"name\": \"Melma Antica\", \"base\": \"melma\", \"level\": 9}");
            // After the game_master and creature_def rows are sent, 150 frames pass before F11 is
            // pressed again.
            game.Frames(150);
            Headless.Press("f11");
            game.Until(() => game.Screen.Contains("Forgia delle Creature") && game.Screen.Contains("Melma Antica  -  Nessuno, liv. 9, Normale"));
            game.Click("Yeti");
            game.Click("Gelo");
            game.Click("Elite");
            game.Click("Resta nel mondo");
            game.Click("Forgia ed evoca");
            // Yeti plus Gelo builds the name "Yeti del Gelo". Gelo is sent as element 2, Elite as
            // rank 2, and "Resta nel mondo" as permanent. No level is clicked, so level 20 comes
            // from the form as it stands.
            Assert.Equal($"gm_forge(name=\"Yeti del Gelo\", base_key=\"yeti\", element=2, level=20, rank=2, permanent=True) from {game.Me}", game.Call("gm_forge"));
            game.Click("Evoca");
            // Evoca summons f1, the only creature_def inserted, with the level and rank picked
            // above.
            Assert.Equal($"gm_forge_summon(key=\"f1\", level=20, rank=2) from {game.Me}", game.Call("gm_forge_summon"));
            game.Click("Congeda le evocate");
            Assert.Equal($"gm_clear_summons() from {game.Me}", game.Call("gm_clear_summons"));
        }
    }
}
