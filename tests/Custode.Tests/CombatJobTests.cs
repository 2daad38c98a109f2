/*
 * Drives the game headlessly through combat and interaction scenarios. Each test builds a Game,
 * seeds server tables with text commands, and presses keys or clicks through Headless. It then
 * waits with Until or Frames and checks either the reducer call logged by the server or the screen
 * text. Targeting state lives in static fields, so Start clears it before each logged-in test. The
 * two offline tests instead use the scene's own local enemy and the player's local health.
 */
using System.Linq;
using Custode.Combat;
using Custode.Player;
using Custode.UI;
using UnityEngine;
using Xunit;

namespace Custode.Tests
{
    public class CombatJobTests
    {
        /// <summary>
        /// Identities for rows that belong to other players, as opposed to the "me" owner used for
        /// the local player's rows.
        /// </summary>
        const string Other = "bbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbb";
        const string Another = "cccccccccccccccccccccccccccccccccccccccccccccccccccccccccccccccc";

        static Transform Player => Game.Player;

        /// <summary>A point <paramref name="ahead"/> metres in front of the player, where the camera looks.</summary>
        static Vector3 Ahead(float ahead)
        {
            // Zeroing y before normalising keeps the point on the ground plane at exactly the
            // given horizontal distance, however the camera is pitched.
            var f = Camera.main.transform.forward;
            f.y = 0f;
            return Player.position + f.normalized * ahead;
        }

        /// <summary>A game with a character, and no target left over from an earlier game in this process.</summary>
        static Game Start()
        {
            // These statics survive from earlier tests in the same process. Clearing them before
            // the Game exists keeps the first Tab and the PvP target from starting on a stale
            // selection.
            TargetFrame.Target = null;
            TargetFrame.TargetId = 0;
            AbilityBar.PvpTarget = "";
            var game = new Game(loggedIn: true);
            game.Enter();
            return game;
        }

        /// <summary>
        /// Invariant culture keeps the decimal separator a dot in the JSON whatever the machine's
        /// locale.
        /// </summary>
        static string F(float v) => v.ToString(System.Globalization.CultureInfo.InvariantCulture);

        /// <summary>
        /// Doubled braces are literal braces in the interpolated string. max_hp is fixed at 20, so
        /// any smaller hp shows as a wounded enemy.
        /// </summary>
        static string EnemyRow(int id, string name, Vector3 at, int hp = 20) =>
            $"{{\"id\": {id}, \"name\": \"{name}\", \"x\": {F(at.x)}, \"z\": {F(at.z)}, \"hp\": {hp}, \"max_hp\": 20}}";

        [Fact]
        public void TheAttackButtonHitsTheEnemyInFront()
        {
            using var game = Start();
            game.Server.Command("insert enemy " + EnemyRow(7, "Lupo", Ahead(1.5f)));
            // Wait until the row has spawned its scene object, named after the enemy id, before
            // pressing anything.
            game.Until(() => GameObject.Find("NemicoServer_7") != null);
            Headless.Hold("mouse1");   // the right button orbits the camera: no attack
            Headless.Press("mouse0");
            // Thirty frames with the right button held and a left press must produce no
            // attack_enemy call at all.
            game.Frames(30);
            Assert.DoesNotContain(game.Server.Log, l => l.StartsWith("attack_enemy"));
            Headless.Release("mouse1");
            // Two frames after the release let the input settle, so the next press counts as a
            // plain left click.
            game.Frames(2);
            Headless.Press("mouse0");
            Assert.Equal($"attack_enemy(enemy_id=7) from {game.Me}", game.Call("attack_enemy"));

            // The second half uses the scene's local enemy, found by name, moved in front so the
            // hit lands on its local Health.
            var wolf = GameObject.Find("Lupo").GetComponent<Health>();
            wolf.transform.position = Ahead(1.5f);
            game.Frames(60);
            Headless.Press("mouse0");
            game.Until(() => wolf.Current < wolf.Max);
            // The damage taken must be exactly one of these two amounts.
            Assert.Contains(wolf.Max - wolf.Current, new[] { 12f, 24f });
        }

        [Fact]
        public void TabCyclesTheEnemiesInReachAndTheFrameShowsTheTarget()
        {
            using var game = Start();
            // Enemies stand at 5, 12 and 40 metres. The 40-metre one is out of Tab reach, so the
            // cycle runs 7, 8, then back to 7.
            game.Server.Command("insert enemy " + EnemyRow(7, "Lupo", Ahead(5f), hp: 15));
            game.Server.Command("insert enemy " + EnemyRow(8, "Orso", Ahead(12f)));
            game.Server.Command("insert enemy " + EnemyRow(9, "Drago", Ahead(40f)));
            game.Server.Command("insert monster_info {\"enemy_id\": 7, \"level\": 3, \"rank\": 1}");
            game.Server.Command("insert monster_info {\"enemy_id\": 8, \"level\": 30, \"rank\": 3}");
            // Waiting for the farthest enemy's object means all three exist, so its absence from
            // the cycle comes from distance alone.
            game.Until(() => GameObject.Find("NemicoServer_9") != null);
            Headless.Press("tab");
            // Enemy 7 has level 3 and 15 of 20 hp, so the frame must show its level line and "15 /
            // 20".
            game.Until(() => game.Screen.Contains("Liv. 3  Veterano") && game.Screen.Contains("15 / 20"));
            Assert.Equal(7UL, TargetFrame.TargetId);
            // Two frames between presses make each Tab register as a separate press.
            game.Frames(2);
            Headless.Press("tab");
            // Enemy 8's level 30 is shown as "??" rather than as a number.
            game.Until(() => game.Screen.Contains("Liv. ??  Capo"));
            Assert.Equal(8UL, TargetFrame.TargetId);
            game.Frames(2);
            Headless.Press("tab");
            game.Until(() => TargetFrame.TargetId == 7UL);
        }

        [Fact]
        public void TheRuneMageCastsBoltsFusionsAndWavesAndLightsABrazier()
        {
            using var game = Start();
            // Changing the character row to class_id 4 puts the ability bar in rune-mage mode,
            // awaited through IsRuneMage.
            game.Server.Command("update player_character {\"player\": \"me\", \"race\": \"Umano\", \"class\": \"Mago delle Rune\", \"class_id\": 4, \"level\": 1, \"height\": 1}");
            game.Until(() => AbilityBar.IsRuneMage);
            game.Server.Command("insert enemy " + EnemyRow(7, "Lupo", Ahead(5f)));
            game.Until(() => GameObject.Find("NemicoServer_7") != null);
            // Pressing 2 and then q, with 120 frames between them, sends element=1 against enemy
            // 7.
            Headless.Press("2");
            game.Frames(120);
            Headless.Press("q");
            Assert.Equal($"cast_spell(form=0, element=1, target_enemy=7) from {game.Me}", game.Call("cast_spell"));
            // Selecting 1 and then 3 before q sends a fusion of elements 0 and 2.
            Headless.Press("1");
            game.Frames(10);
            Headless.Press("3");
            game.Frames(80);
            Headless.Press("q");
            Assert.Equal($"cast_fusion(a=0, b=2, target_enemy=7) from {game.Me}", game.Call("cast_fusion"));
            // f sends a form-1 spell with element 2 and no enemy target (0).
            Headless.Press("f");
            game.Until(() => game.Server.Log.Contains($"cast_spell(form=1, element=2, target_enemy=0) from {game.Me}"));

            // The enemy is removed first, and q is then expected to produce ignite_brazier instead
            // of a spell.
            game.Server.Command("delete enemy {\"id\": 7}");
            game.Until(() => GameObject.Find("NemicoServer_7") == null);
            var brazier = Object.FindFirstObjectByType<Custode.Network.BrazierView>().transform.position;
            // Subtracting the four-metre forward offset from the brazier's position places the
            // player so that Ahead(4) falls on the brazier.
            Player.position = brazier - (Ahead(4f) - Player.position);
            game.Frames(80);
            Headless.Press("q");
            Assert.Equal($"ignite_brazier(brazier=0, element=2) from {game.Me}", game.Call("ignite_brazier"));
        }

        [Fact]
        public void ClassAbilitiesTheRaceGiftAndTheLegendGiftGoToTheServer()
        {
            using var game = Start();
            // Three ability definitions with 100-tick cooldowns. Together with the legend-gift row
            // they put the three names the wait checks for on the bar.
            game.Server.Command("insert ability_def {\"key\": \"c0_0\", \"name\": \"Fendente\", \"cd\": 100}");
            game.Server.Command("insert ability_def {\"key\": \"d0\", \"name\": \"Tenacia\", \"cd\": 100}");
            game.Server.Command("insert ability_def {\"key\": \"L1\", \"name\": \"Eco\", \"cd\": 100}");
            game.Server.Command("insert player_growth {\"player\": \"me\", \"legend\": true, \"legend_gift\": 1}");
            game.Server.Command("insert enemy " + EnemyRow(7, "Lupo", Ahead(5f)));
            game.Until(() => game.Screen.Contains("Fendente") && game.Screen.Contains("Tenacia") && game.Screen.Contains("Eco"));
            Headless.Press("tab");
            game.Until(() => TargetFrame.TargetId == 7UL);
            Headless.Press("1");
            // Key 1 uses slot 0 against the tabbed enemy, with an empty player target.
            Assert.Equal($"use_ability(slot=0, target_enemy=7, target_player=\"\") from {game.Me}", game.Call("use_ability"));
            // The 100-tick cooldown then shows as 10 on the bar.
            game.Until(() => game.Screen.Contains("10"));
            // Keys 5 and 6 send slots 4 and 5; only the slot prefix of each call is checked.
            Headless.Press("5");
            game.Until(() => game.Server.Log.Any(l => l.StartsWith("use_ability(slot=4,")));
            Headless.Press("6");
            game.Until(() => game.Server.Log.Any(l => l.StartsWith("use_ability(slot=5,")));
        }

        [Fact]
        public void SevenUsesTheDefenceSkillAndEightTheClassArt()
        {
            using var game = Start();
            game.Server.Command("insert ability_def {\"key\": \"k0\", \"name\": \"Guardia\", \"cd\": 300}");
            game.Server.Command("insert ability_def {\"key\": \"o0\", \"name\": \"Baluardo\", \"cd\": 300}");
            game.Until(() => game.Screen.Contains("Guardia") && game.Screen.Contains("Baluardo"));
            Headless.Press("7");
            Assert.Equal($"use_defense() from {game.Me}", game.Call("use_defense"));
            // The defence skill's 300-tick cooldown shows as 30.
            game.Until(() => game.Screen.Contains("30"));
            Headless.Press("8");
            Assert.Equal($"use_class_art(target=\"\") from {game.Me}", game.Call("use_class_art"));
        }

        [Fact]
        public void ShiftTabTargetsAnotherPlayerAndAClickAttacksThem()
        {
            using var game = Start();
            var near = Ahead(4f);
            var far = Ahead(10f);
            // Two remote players, at 4 and 10 metres ahead.
            game.Server.Command($"insert player {{\"identity\": \"{Other}\", \"name\": \"Bruno\", \"online\": true, \"x\": {F(near.x)}, \"z\": {F(near.z)}}}");
            game.Server.Command($"insert player {{\"identity\": \"{Another}\", \"name\": \"Carla\", \"online\": true, \"x\": {F(far.x)}, \"z\": {F(far.z)}}}");
            game.Until(() => GameObject.Find("GiocatoreRemoto_Bruno") != null && GameObject.Find("GiocatoreRemoto_Carla") != null);
            Headless.Hold("leftShift");
            // With shift held, the first Tab picks the nearer player and the second moves to the
            // farther one.
            Headless.Press("tab");
            game.Until(() => game.Screen.Contains("Giocatore: Bruno   (Esc per lasciare)"));
            game.Frames(2);
            Headless.Press("tab");
            game.Until(() => game.Screen.Contains("Giocatore: Carla"));
            Headless.Release("leftShift");
            // Once shift is released, a left click attacks the targeted player by name.
            Headless.Press("mouse0");
            Assert.Equal($"attack_player(name=\"Carla\") from {game.Me}", game.Call("attack_player"));
            // Escape drops the player target and its frame line.
            Headless.Press("escape");
            game.Until(() => !game.Screen.Contains("Giocatore: Carla"));
        }

        [Fact]
        public void DuelsAreChallengedAcceptedAndRefusedFromTheChat()
        {
            using var game = Start();
            foreach (var (line, call) in new[] { ("/duello Bruno", "duel_challenge(name=\"Bruno\")"),
                         ("/accetta", "duel_answer(accept=True)"), ("/rifiuta", "duel_answer(accept=False)") })
            {
                // For each chat line: t opens the chat, the line is typed, enter sends it, and the
                // matching reducer call is awaited in the log.
                Headless.Press("t");
                game.Frames(2);
                game.Type(line);
                game.Frames(2);
                Headless.Press("enter");
                game.Until(() => game.Server.Log.Contains($"{call} from {game.Me}"));
            }
        }

        [Fact]
        public void XAtTheAltarCallsAHerald()
        {
            using var game = Start();
            // Moving the player to these coordinates brings up the altar prompt.
            Player.position = new Vector3(-140f, 0f, 170f);
            game.Until(() => game.Screen.Contains("X: chiama un Araldo della Soglia"));
            Headless.Press("x");
            game.Until(() => game.Screen.Contains("Altare del Custode"));
            // The herald chosen with this button is sent as herald=2.
            game.Click("Chiama: Araldo del Velo Strappato");
            Assert.Equal($"herald_challenge(herald=2) from {game.Me}", game.Call("herald_challenge"));
            game.Until(() => !game.Screen.Contains("Altare del Custode"));
        }

        [Fact]
        public void XLootsYourTomb()
        {
            using var game = Start();
            var at = Ahead(3f);
            // A tomb owned by another identity, three metres ahead, must show no loot prompt even
            // after 60 frames.
            game.Server.Command($"insert tomb {{\"id\": 5, \"owner\": \"{Other}\", \"x\": {F(at.x)}, \"z\": {F(at.z)}}}");
            game.Frames(60);
            Assert.DoesNotContain("X: riprendi cio' che e' nella tomba", game.Screen);
            // A tomb owned by "me" on the same spot brings up the prompt, and x loots tomb 6.
            game.Server.Command($"insert tomb {{\"id\": 6, \"owner\": \"me\", \"x\": {F(at.x)}, \"z\": {F(at.z)}}}");
            game.Until(() => game.Screen.Contains("X: riprendi cio' che e' nella tomba"));
            Headless.Press("x");
            Assert.Equal($"loot_tomb(tomb_id=6) from {game.Me}", game.Call("loot_tomb"));
        }

        [Fact]
        public void OfflineTheKeysOneToThreeShootADartBurnAroundAndHeal()
        {
            using var game = new Game();   // no character yet: the player's health is still local
            var me = Player.GetComponent<Health>();
            // "Lupo" here is the scene's local enemy, not a server row.
            var wolf = GameObject.Find("Lupo").GetComponent<Health>();
            wolf.transform.position = Ahead(3f);
            game.Frames(2);
            // Key 2 takes 28 from the enemy and key 1 another 22. The exact equalities check each
            // amount on its own.
            Headless.Press("2");
            game.Until(() => wolf.Current == wolf.Max - 28f);
            Headless.Press("1");
            game.Until(() => wolf.Current == wolf.Max - 28f - 22f);
            // The enemy fights back, so the player loses health. Key 3 must then raise it above
            // the recorded value.
            game.Until(() => me.Current < me.Max);
            float hurt = me.Current;
            Headless.Press("3");
            game.Until(() => me.Current > hurt);
        }

        [Fact]
        public void ALocalEnemyChasesAndHitsThePlayerAndComesBackEightSecondsAfterDying()
        {
            using var game = new Game();   // no character yet: the player's health is still local
            var me = Player.GetComponent<Health>();
            var wolf = GameObject.Find("Lupo").GetComponent<Health>();
            var home = new Vector3(-10f, 0f, -10f);   // where the scene puts it
            // Placed nine metres ahead, the enemy must close in, strike once for 8, and end up
            // within 2.2 m of the player.
            wolf.transform.position = Ahead(9f);
            game.Until(() => me.Current == me.Max - 8f);
            Assert.True((wolf.transform.position - Player.position).magnitude < 2.2f);

            // 1000 damage from the player kills it at once. It must come back between 8 and 8.1 s
            // later, at its home x and z with full health.
            wolf.TakeDamage(new DamageInfo(1000f, Player.gameObject));
            float died = Time.time;
            game.Until(() => !wolf.IsDead, 30);
            Assert.InRange(Time.time - died, 8f, 8.1f);
            Assert.Equal((home.x, home.z, wolf.Max), (wolf.transform.position.x, wolf.transform.position.z, wolf.Current));
        }
    }
}
