/*
 * Covers core behaviour outside the combat flow. It tests Health's faction filter, clamping,
 * single death and revival, and the device identity kept in a preferences file. It also covers
 * server enemy and player rows mirrored as scene objects, movement sending positions, the music
 * toggle and the cap on world name plates. Static state is reset around the tests that change it:
 * Headless.Reset around the Health test, and a finally that restores WorldText.MaxPlates.
 */
using System.IO;
using Custode.Art;
using Custode.Combat;
using Custode.Network;
using UnityEngine;
using Xunit;

namespace Custode.Tests
{
    public class CoreTests
    {
        const string Other = "bbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbb";

        [Fact]
        public void HealthTakesOtherFactionsHitsHealsDiesOnceAndRevives()
        {
            Headless.Reset();
            var player = new GameObject("Giocatore").AddComponent<Health>();
            var ally = new GameObject("Alleato").AddComponent<Health>();
            var wolf = new GameObject("Lupo").AddComponent<Health>();
            wolf.Faction = Faction.Nemico;
            int hits = 0, deaths = 0;
            player.Damaged += _ => hits++;
            player.Died += () => deaths++;

            // The ally keeps the default faction, so its hit is refused and TakeDamage returns
            // false. Only the wolf, set to Nemico, can hurt the player.
            Assert.False(player.TakeDamage(new DamageInfo(30f, ally.gameObject)));
            Assert.True(player.TakeDamage(new DamageInfo(30f, wolf.gameObject)));
            // From 100, 30 damage leaves 70. Healing 50 then returns 30, the amount actually
            // restored, because health stops at the maximum.
            Assert.Equal(70f, player.Current);
            Assert.Equal(30f, player.Heal(50f));
            // 150 damage kills. A dead Health refuses further hits and heals for 0, so only two
            // hits and one death are counted.
            Assert.True(player.TakeDamage(new DamageInfo(150f, wolf.gameObject)));
            Assert.True(player.IsDead);
            Assert.False(player.TakeDamage(new DamageInfo(10f, wolf.gameObject)));
            Assert.Equal(0f, player.Heal(10f));
            Assert.Equal((2, 1), (hits, deaths));

            // Revive(1f) brings health back to the full 100.
            player.Revive(1f);
            Assert.Equal(100f, player.Current);
            Headless.Reset();
        }

        [Fact]
        public void TheDeviceKeepsItsIdentityAcrossARestartAndANewCharacterGetsAnother()
        {
            // All three games share this one file, which is where the identity is kept between
            // runs.
            var prefs = Path.GetTempFileName();
            string first;
            using (var game = new Game(prefs: prefs)) first = game.Me;
            using (var game = new Game(prefs: prefs))
            {
                Assert.Equal(first, game.Me);
                // Switching to a new character changes the identity once the new subscription is
                // in place. The third game then starts with that identity instead of the first.
                game.Net.SwitchCharacter("");
                game.Until(() => game.Net.IsSubscribed && game.Me != first);
            }
            using (var game = new Game(prefs: prefs)) Assert.NotEqual(first, game.Me);
        }

        [Fact]
        public void ServerEnemiesAndOtherPlayersFollowTheirRows()
        {
            using var game = new Game(loggedIn: true);
            game.Server.Command("insert enemy {\"id\": 7, \"name\": \"Lupo\", \"x\": 3, \"z\": 4, \"hp\": 10, \"max_hp\": 20}");
            game.Server.Command("insert player {\"identity\": \"" + Other + "\", \"name\": \"Bruno\", \"online\": true, \"x\": 1, \"z\": 2}");
            game.Until(() => GameObject.Find("NemicoServer_7") != null && GameObject.Find("GiocatoreRemoto_Bruno") != null);
            var enemy = GameObject.Find("NemicoServer_7");
            // The row's x and z become the object's position, and hp and max_hp its Health.
            Assert.Equal((3f, 4f), (enemy.transform.position.x, enemy.transform.position.z));
            Assert.Equal((10f, 20f), (enemy.GetComponent<Health>().Current, enemy.GetComponent<Health>().Max));

            Headless.Press("tab");
            game.Until(() => Custode.UI.TargetFrame.TargetId == 7);
            // RequestAttack sends attack_enemy with the row's id.
            enemy.GetComponent<ServerEnemy>().RequestAttack();
            Assert.Equal($"attack_enemy(enemy_id=7) from {game.Me}", game.Call("attack_enemy"));

            // A row update moves the object and marks it dead. Deleting the enemy and setting the
            // player offline then remove both objects and clear the target.
            game.Server.Command("update enemy {\"id\": 7, \"name\": \"Lupo\", \"x\": 6, \"z\": 4, \"hp\": 0, \"max_hp\": 20, \"dead\": true}");
            game.Until(() => enemy.transform.position.x == 6f && enemy.GetComponent<Health>().IsDead);
            game.Server.Command("delete enemy {\"id\": 7}");
            game.Server.Command("update player {\"identity\": \"" + Other + "\", \"name\": \"Bruno\", \"online\": false}");
            game.Until(() => GameObject.Find("NemicoServer_7") == null && GameObject.Find("GiocatoreRemoto_Bruno") == null);
            game.Until(() => Custode.UI.TargetFrame.TargetId == 0);
        }

        [Fact]
        public void MovingThePlayerSendsItsPosition()
        {
            using var game = new Game(loggedIn: true);
            game.Enter();
            // W, A, S and D walk forward, left, back and right of the camera, which looks along +z.
            foreach (var (key, dx, dz) in new[] { ("w", 0, 1), ("a", -1, 0), ("s", 0, -1), ("d", 1, 0) })
            {
                var from = Game.Player.position;
                // Each key is held for 30 frames. The displacement projected onto the expected
                // direction must exceed one metre, and the move_player call must not carry speed
                // 0.
                game.Hold(key, 30);
                var step = Game.Player.position - from;
                Assert.True(step.x * dx + step.z * dz > 1f, key + " walked to " + Game.Player.position);
                Assert.DoesNotContain("speed=0)", game.Call("move_player"));
            }
        }

        [Fact]
        public void F7TurnsTheMusicOffAndOn()
        {
            using var game = new Game(loggedIn: true);
            var music = GameObject.Find("Musica").GetComponent<AudioSource>();
            game.Until(() => music.clip != null && music.volume > 0f, 30);
            // F7 must mute the music and keep it at 0 for 120 frames; a second F7 brings it back.
            Headless.Press("f7");
            game.Until(() => music.volume == 0f);
            game.Frames(120);
            Assert.Equal(0f, music.volume);
            Headless.Press("f7");
            game.Until(() => music.volume > 0f, 30);
        }

        [Fact]
        public void WorldTextShowsOnlyTheNearestNames()
        {
            using var game = new Game(loggedIn: true);
            // With the cap at 2, three names are placed at 0.5, 1 and 1.5 m to the side and 1 m
            // ahead, so the farthest gets no plate. The finally restores 7 because the field is
            // static.
            WorldText.MaxPlates = 2;
            try
            {
                var player = Object.FindFirstObjectByType<Custode.Player.PlayerMovement>().transform.position;
                string[] names = { "Primo", "Secondo", "Terzo" };
                for (int i = 0; i < names.Length; i++)
                    new GameObject("Paesano_" + names[i]).transform.position = player + new Vector3(0.5f * (i + 1), 0f, 1f);
                game.Until(() => game.Screen.Contains("Primo") && game.Screen.Contains("Secondo"));
                // Thirty extra frames give the third plate a chance to appear before asserting
                // that it did not.
                game.Frames(30);
                Assert.DoesNotContain("Terzo", game.Screen);
            }
            finally { WorldText.MaxPlates = 7; }
        }
    }
}
