/*
 * Walks the player through world activities: tower floors, threshold portals, herbs, fishing,
 * houses, mounts, mining, inns, death, jail and stun, the minimap, the clock, zone notices, the
 * guide, touch controls and the camera. Each test moves the player with PlaceAt, presses keys and
 * inserts, updates or deletes server rows. Each then checks the prompt that appears on screen and
 * the exact reducer call that is logged. Several tests first prove that an action is refused while
 * a required row is missing, then insert the row and repeat the action. Timed behaviour is checked
 * by counting frames on either side of the expected change.
 */
using System.Linq;
using Custode.CameraSystem;
using Custode.Network;
using Custode.Player;
using UnityEngine;
using Xunit;

namespace Custode.Tests
{
    public class WorldJobTests
    {
        /// <summary>
        /// Sets the player on the ground plane at (x, 0, z) without walking, so prompts that depend
        /// on distance can be raised at once.
        /// </summary>
        static void PlaceAt(float x, float z) => Game.Player.position = new Vector3(x, 0f, z);

        [Fact]
        public void ClimbTheTowerOnlyOneFloorPastTheHighest()
        {
            using var game = new Game(loggedIn: true);
            game.Enter();
            var portal = Object.FindFirstObjectByType<TowerPortal>();
            // Standing one metre along x from the portal raises its prompt.
            PlaceAt(portal.transform.position.x + 1f, portal.transform.position.z);
            game.Until(() => game.Screen.Contains("Sali al piano 2 - supera prima il piano precedente"));
            Headless.Press("e");
            game.Frames(10);
            // Without a player_tower row, E must not send enter_floor. Ten frames give the key
            // press time to be handled before the log is checked.
            Assert.DoesNotContain(game.Server.Log, l => l.StartsWith("enter_floor"));

            // With highest_floor 1, the floor offered is 2, one past the highest.
            game.Server.Command("insert player_tower {\"player\": \"me\", \"highest_floor\": 1}");
            game.Until(() => game.Screen.Contains("Premi E: Sali al piano 2"));
            Headless.Press("e");
            Assert.Equal($"enter_floor(floor=2) from {game.Me}", game.Call("enter_floor"));
        }

        [Fact]
        public void EnterAThresholdPortalAndLeaveItsArena()
        {
            using var game = new Game(loggedIn: true);
            game.Enter();
            game.Server.Command("insert portal {\"id\": 4, \"rank\": 2, \"level\": 12, \"x\": 100, \"z\": 0, \"arena_x\": 1000, \"arena_z\": 450, \"state\": 1, \"name\": \"Varco del Lupo\"}");
            // The portal is at x 100, z 0, so standing at x 103 puts the player 3 m from it.
            PlaceAt(103f, 0f);
            game.Until(() => game.Screen.Contains("Z: entra nel Varco del Lupo"));
            Headless.Press("z");
            // The portal id 4 is sent as the slot argument.
            Assert.Equal($"enter_portal(slot=4) from {game.Me}", game.Call("enter_portal"));

            // The server puts the player in the arena; an echo of its own earlier move does not pull it back.
            static string Row(string x, string y, string z) =>
                $"update player {{\"identity\": \"me\", \"name\": \"Anna\", \"online\": true, \"hp\": 100, \"max_hp\": 100, \"x\": {x}, \"y\": {y}, \"z\": {z}}}";
            // Row builds a full player row with the position as raw text, so the values copied
            // from a logged call are sent back unchanged.
            game.Server.Command(Row("1000", "0", "450"));
            game.Until(() => game.Screen.Contains("Z: esci dal portale (Varco del Lupo)"));
            // Being within 0.1 m of (1000, 0, 450) confirms that the server's row moved the local
            // player into the arena.
            Assert.True(Vector3.Distance(new Vector3(1000f, 0f, 450f), Game.Player.position) < 0.1f);
            game.Hold("w", 60);
            // Arg takes the text after "name=" up to the next comma. For example, for "x=1000.2,
            // y=0", Arg(call, "x") gives "1000.2".
            static string Arg(string call, string name) => call.Split(name + "=")[1].Split(',')[0];
            string echo = null;
            // The first move_player whose z starts with 451 is a position the client reported
            // while walking forward from z 450. It is kept as the stale value to replay.
            game.Until(() => (echo = game.Server.Log.FirstOrDefault(l => l.StartsWith("move_player(") && Arg(l, "z").StartsWith("451"))) != null);
            game.Until(() => Game.Player.position.z > 453f);
            // Once the player is past z 453, that older 451 position is sent back as a server row.
            // After 30 frames the player must still be past 453.
            game.Server.Command(Row(Arg(echo, "x"), Arg(echo, "y"), Arg(echo, "z")));
            game.Frames(30);
            Assert.True(Game.Player.position.z > 453f);
            Headless.Press("z");
            // Inside the arena, Z now offers leaving, which sends leave_portal with no arguments.
            Assert.Equal($"leave_portal() from {game.Me}", game.Call("leave_portal"));
        }

        [Fact]
        public void GatherAnHerb()
        {
            using var game = new Game(loggedIn: true);
            game.Enter();
            // The item_def gives the herb key salvia its display name, which the prompt shows.
            game.Server.Command("insert item_def {\"key\": \"salvia\", \"name\": \"Salvia\"}");
            game.Server.Command("insert herb_node {\"id\": 9, \"x\": 20, \"z\": 20, \"herb\": \"salvia\", \"amount\": 2}");
            // The point (21, 21) is about 1.4 m from the node at (20, 20).
            PlaceAt(21f, 21f);
            game.Until(() => game.Screen.Contains("Z: raccogli Salvia"));
            Headless.Press("z");
            Assert.Equal($"gather_herb(node_id=9) from {game.Me}", game.Call("gather_herb"));
        }

        [Fact]
        public void GoFishingWithARod()
        {
            using var game = new Game(loggedIn: true);
            game.Enter();
            // At (101, -100) the fishing prompt asks for a rod, and pressing Z there must not send
            // fish_cast.
            PlaceAt(101f, -100f);
            game.Until(() => game.Screen.Contains("serve una canna da pesca"));
            Headless.Press("z");
            game.Frames(10);
            Assert.DoesNotContain(game.Server.Log, l => l.StartsWith("fish_cast"));

            // An inventory_item with key canna_pesca owned by "me" turns the hint into the cast
            // prompt.
            game.Server.Command("insert inventory_item {\"id\": 1, \"owner\": \"me\", \"key\": \"canna_pesca\", \"qty\": 1}");
            game.Until(() => game.Screen.Contains("Z: pesca"));
            Headless.Press("z");
            Assert.Equal($"fish_cast() from {game.Me}", game.Call("fish_cast"));
            game.Until(() => game.Screen.Contains("Peschi... aspetta che il galleggiante vada giu'"));
        }

        [Fact]
        public void RentAndUseAHouse()
        {
            using var game = new Game(loggedIn: true);
            game.Enter();
            // The shared house fields are reused so that the later update describes the same plot
            // 3, with the owner fields added.
            const string house = "\"id\": 3, \"city\": 1, \"x\": 40, \"z\": 40, \"rent\": 500";
            game.Server.Command("insert house {" + house + "}");
            PlaceAt(42f, 40f);
            game.Until(() => game.Screen.Contains("Z: casa in affitto"));
            Headless.Press("z");
            // Z opens the rental dialog, and its rent button sends plot 3.
            game.Until(() => game.Screen.Contains("[Button Affitta per una settimana]"));
            game.Click("Affitta per una settimana");
            Assert.Equal($"rent_house(plot=3) from {game.Me}", game.Call("rent_house"));

            game.Server.Command("update house {" + house + ", \"has_owner\": true, \"owner\": \"me\", \"name\": \"Casa Anna\"}");
            game.Server.Command("insert inventory_item {\"id\": 5, \"owner\": \"me\", \"key\": \"pozione\", \"qty\": 2}");
            game.Server.Command("insert house_item {\"id\": 6, \"house_id\": 3, \"key\": \"spada\", \"qty\": 1}");
            // The owned house, a potion in the inventory and a sword stored in house 3 must bring
            // up both storage buttons.
            game.Until(() => game.Screen.Contains("[Button Metti]") && game.Screen.Contains("[Button Prendi]"));
            game.Click("Paga 4 settimane");
            Assert.Equal($"pay_rent(weeks=4) from {game.Me}", game.Call("pay_rent"));
            game.Click("paga dalla banca");
            Assert.Equal($"set_house_auto_pay(on=True) from {game.Me}", game.Call("set_house_auto_pay"));
            game.Click("Dormi nel tuo letto");
            Assert.Equal($"house_rest() from {game.Me}", game.Call("house_rest"));
            game.Click("field 1");
            game.Type("Villa");
            game.Click("Rinomina");
            Assert.Equal($"rename_house(name=\"Villa\") from {game.Me}", game.Call("rename_house"));
            game.Click("Metti");
            // Metti stores inventory row 5 with qty 0, and Prendi takes house item 6 by its id.
            Assert.Equal($"house_store(inv_id=5, qty=0) from {game.Me}", game.Call("house_store"));
            game.Click("Prendi");
            Assert.Equal($"house_take(item_id=6) from {game.Me}", game.Call("house_take"));
            game.Click("Lascia la casa");
            // Leaving needs a second click on the confirmation label before leave_house is sent.
            game.Click("Sicuro? Clicca ancora");
            Assert.Equal($"leave_house() from {game.Me}", game.Call("leave_house"));
        }

        [Fact]
        public void MountAHorseThatRunsFasterAndDismount()
        {
            using var game = new Game(loggedIn: true);
            game.Enter();
            Headless.Press("v");
            // V asks for mount kind 1. The test then inserts the player_mount row and waits until
            // the client table holds it.
            game.Sent("set_mount(kind=1)");
            game.Server.Command("insert player_mount {\"player\": \"me\", \"kind\": 1}");
            game.Until(() => game.Net.Conn.Db.PlayerMount.Iter().Any());
            // After 30 settling frames, the first 60 frames of holding W are not measured; only
            // the next 60 are.
            game.Frames(30);
            var player = Object.FindFirstObjectByType<PlayerMovement>().transform;
            Headless.Hold("w");
            game.Frames(60);
            var from = player.position;
            game.Frames(60);
            Headless.Release("w");
            // The distance covered in those 60 frames must lie between 1.7 × 5.335 ≈ 9.07 and 1.9
            // × 5.335 ≈ 10.14.
            Assert.InRange(Vector3.Distance(from, player.position), 1.7f * 5.335f, 1.9f * 5.335f);
            Headless.Press("q");
            game.Sent("set_mount(kind=0)");

            // With the mount row gone and the character at level 30, the next V is expected to ask
            // for kind 2 instead of 1.
            game.Server.Command("delete player_mount {\"player\": \"me\"}");
            game.Server.Command("update player_character {\"player\": \"me\", \"race\": \"Umano\", \"class\": \"Guerriero\", \"level\": 30, \"height\": 1}");
            game.Until(() => Custode.UI.HudKit.PlayerLevel() == 30 && !game.Net.Conn.Db.PlayerMount.Iter().Any());
            game.Frames(30);
            Headless.Press("v");
            game.Sent("set_mount(kind=2)");
        }

        [Fact]
        public void MineOre()
        {
            using var game = new Game(loggedIn: true);
            game.Enter();
            game.Server.Command("insert mining_node {\"id\": 11, \"x\": -20, \"z\": 15, \"ore\": \"rame_grezzo\", \"amount\": 3}");
            // The node object Vena_11 must exist before the player is placed one metre off it in
            // both x and z.
            game.Until(() => GameObject.Find("Vena_11") != null);
            PlaceAt(-21f, 16f);
            // The prompt mentions a pickaxe, yet with no such item inserted, E still sends
            // mine_node.
            game.Until(() => game.Screen.Contains("E: estrai il minerale (serve un piccone)"));
            Headless.Press("e");
            Assert.Equal($"mine_node(node_id=11) from {game.Me}", game.Call("mine_node"));
        }

        [Fact]
        public void RestAtAnInn()
        {
            using var game = new Game(loggedIn: true);
            game.Enter();
            // An npc_profile with shop_type 5 at (12, -12) must create Abitante_oste. Standing 1 m
            // away along z offers sleeping on L.
            game.Server.Command("insert npc_profile {\"id\": \"oste\", \"name\": \"Bruno\", \"job\": \"oste\", \"shop_type\": 5, \"x\": 12, \"z\": -12}");
            game.Until(() => GameObject.Find("Abitante_oste") != null);
            PlaceAt(12f, -11f);
            game.Until(() => game.Screen.Contains("L: dormi (5 ca)"));
            Headless.Press("l");
            // The npc id "oste" is passed as a quoted string.
            Assert.Equal($"rest_at_inn(npc_id=\"oste\") from {game.Me}", game.Call("rest_at_inn"));
        }

        [Fact]
        public void RespawnAfterDeath()
        {
            using var game = new Game(loggedIn: true);
            game.Enter();
            var player = Object.FindFirstObjectByType<PlayerMovement>();
            PlaceAt(20f, 20f);
            // hp 0 with dead true must show "Sei caduto" as a TextMesh in the world and turn
            // PlayerMovement off.
            game.Server.Command("update player {\"identity\": \"me\", \"name\": \"Anna\", \"online\": true, \"hp\": 0, \"max_hp\": 100, \"dead\": true}");
            game.Until(() => Object.FindObjectsByType<TextMesh>(FindObjectsSortMode.None).Any(t => t.text == "Sei caduto"));
            Assert.False(player.enabled);
            // No respawn request may be sent within 150 frames, but one must be sent by 220. After
            // it, movement is back on, the player is within 1 m of the origin even though it was
            // placed at (20, 20), and health equals the max_hp of 100.
            game.Frames(150);
            Assert.DoesNotContain(game.Server.Log, l => l.StartsWith("request_respawn"));
            game.Frames(70);
            Assert.Equal($"request_respawn() from {game.Me}", game.Call("request_respawn"));
            Assert.True(player.enabled);
            Assert.True(Vector3.Distance(Vector3.zero, player.transform.position) < 1f);
            Assert.Equal(100f, player.GetComponent<Custode.Combat.Health>().Current);
        }

        [Fact]
        public void BeJailedThenStunned()
        {
            using var game = new Game(loggedIn: true);
            game.Enter();
            var player = Object.FindFirstObjectByType<PlayerMovement>();
            // A jail row for "me" disables movement and shows the jail banner with a release
            // countdown.
            game.Server.Command("insert jail {\"player\": \"me\", \"name\": \"Anna\", \"until\": 900, \"last_tick\": 300, \"count\": 1}");
            game.Until(() => game.Screen.Contains("PRIGIONE DELLA ROCCA"));
            game.Until(() => game.Screen.Contains("Liberazione tra 0:59  -  puoi solo parlare"));
            Assert.False(player.enabled);
            // Deleting the jail row must lift both the movement lock and the banner.
            game.Server.Command("delete jail {\"player\": \"me\"}");
            game.Until(() => player.enabled && !game.Screen.Contains("PRIGIONE DELLA ROCCA"));

            // player_effect kind 6 disables movement. After its row is deleted, the lock still
            // holds 80 frames later and ends within 140.
            game.Server.Command("insert player_effect {\"id\": 1, \"player\": \"me\", \"kind\": 6}");
            game.Until(() => !player.enabled);
            game.Server.Command("delete player_effect {\"id\": 1}");
            game.Until(() => !game.Net.Conn.Db.PlayerEffect.Iter().Any());
            game.Frames(80);
            Assert.False(player.enabled);
            game.Frames(60);
            Assert.True(player.enabled);
        }

        [Fact]
        public void MinimapZoomsNamesTheZoneAndMOpensTheWorldMap()
        {
            using var game = new Game(loggedIn: true);
            game.Enter();
            // At start, the zone name and the zoom buttons are on screen. The + button sets the
            // map camera's orthographic size to 34, and two - presses end 16 higher, at 50.
            game.Until(() => game.Screen.Contains("Piazza di Kermas") && game.Screen.Contains("[Button +]"));
            var map = GameObject.Find("CameraMappa").GetComponent<Camera>();
            game.Click("+");
            game.Frames(3);
            Assert.Equal(34f, map.orthographicSize);
            game.Click("-");
            game.Click("-");
            game.Frames(3);
            Assert.Equal(50f, map.orthographicSize);
            // At (-98, -97) the minimap must name a different zone.
            PlaceAt(-98f, -97f);
            game.Until(() => game.Screen.Contains("Prati dei lupi"));

            // M toggles the world map, which also lists the tower gate. Two frames pass between
            // opening and closing it.
            Headless.Press("m");
            game.Until(() => game.Screen.Contains("Mappa di Kalendur"));
            Assert.Contains("Portone della Prima Torre", game.Screen);
            game.Frames(2);
            Headless.Press("m");
            game.Until(() => !game.Screen.Contains("Mappa di Kalendur"));
        }

        [Fact]
        public void TheClockShowsTheServersTimeAndWeather()
        {
            using var game = new Game(loggedIn: true);
            game.Enter();
            // The first row has no weather field and is expected to show as Sereno. The second row
            // sets weather 4 and both phases, and the line then also carries NOTTE DOPPIA.
            game.Server.Command("insert world_time {\"id\": 0, \"year\": 2, \"month\": 3, \"day\": 12, \"hour\": 13, \"minute\": 5, \"season\": 1}");
            game.Until(() => game.Screen.Contains("13:05  |  12 Messe, anno 2  |  Solenne (estate)  |  Sereno"));
            var sun = GameObject.Find("Sole").GetComponent<Light>();
            game.Frames(5);
            // The sun's intensity is sampled 5 frames after the 13:05 row, and it must drop below
            // half of that value at 23:40.
            float noon = sun.intensity;
            game.Server.Command("update world_time {\"id\": 0, \"year\": 2, \"month\": 3, \"day\": 12, \"hour\": 23, \"minute\": 40, \"season\": 1, \"weather\": 4, \"seris_phase\": 14, \"kaur_phase\": 6}");
            game.Until(() => game.Screen.Contains("23:40  |  12 Messe, anno 2  |  Solenne (estate)  |  Neve  |  NOTTE DOPPIA"));
            game.Frames(5);
            Assert.True(sun.intensity < noon / 2f);
        }

        [Fact]
        public void ZoneWeatherLetterAndColossusNotices()
        {
            using var game = new Game(loggedIn: true);
            game.Enter();
            game.Until(() => game.Screen.Contains("Zona franca: Kermas"));
            // Moving to (160, 150) must produce the entry notice of the contested zone.
            PlaceAt(160f, 150f);
            game.Until(() => game.Screen.Contains("Entri: Terre Contese: PvP libero"));
            // A world_time row with weather 2 brings that weather's effect summary onto the
            // screen.
            game.Server.Command("insert world_time {\"id\": 0, \"hour\": 12, \"weather\": 2}");
            game.Until(() => game.Screen.Contains("Pioggia: Fuoco -20%, archi -10%, pesca abbondante, erbe che ricrescono prima"));
            game.Server.Command("insert letter {\"id\": 1, \"player\": \"me\", \"from\": \"Bruno\", \"text\": \"ciao\"}");
            game.Until(() => game.Screen.Contains("Hai 1 lettera da leggere (Y, Lettere)"));

            // A warned boss row gives an advance notice. Once enemy 50 exists and the row says
            // alive, the notice adds distance and direction: with the boss at z 190 and the player
            // at z 150 on the same x, it reads 40 m to the north.
            game.Server.Command("insert world_boss {\"id\": 1, \"enemy_id\": 50, \"warned\": true, \"x\": 160, \"z\": 190, \"name\": \"Golem\", \"place\": \"Nido di Brace\"}");
            game.Until(() => game.Screen.Contains("Tra poco Golem si risveglia presso Nido di Brace"));
            game.Server.Command("insert enemy {\"id\": 50, \"name\": \"Golem\", \"x\": 160, \"z\": 190, \"hp\": 500, \"max_hp\": 1000}");
            game.Server.Command("update world_boss {\"id\": 1, \"enemy_id\": 50, \"alive\": true, \"x\": 160, \"z\": 190, \"name\": \"Golem\", \"place\": \"Nido di Brace\"}");
            game.Until(() => game.Screen.Contains("COLOSSO: Golem presso Nido di Brace - 40 m a nord"));
        }

        [Fact]
        public void TheGuideLeadsTheFirstStepsAndCountsTheHunt()
        {
            using var game = new Game(loggedIn: true);
            game.Enter();
            game.Until(() => game.Screen.Contains("GUIDA - Un tetto per la notte"));
            // Each tuple is a point to stand on and the guide step title expected after reaching
            // it. The points are visited in order.
            foreach (var (x, z, next) in new[] { (5.5f, -6f, "La voce del Palazzo"), (0f, 21f, "Oltre le mura"), (0f, -68f, "I lupi dei prati") })
            {
                PlaceAt(x, z);
                game.Until(() => game.Screen.Contains("GUIDA - " + next));
            }
            Assert.Contains("Sconfiggi 3 creature nei Prati dei lupi.  (0/3)", game.Screen);
            PlaceAt(-100f, -100f);
            // Three enemies are spawned 5 m along x from the player. Each is later marked dead
            // with an update.
            for (int i = 1; i <= 3; i++)
                game.Server.Command("insert enemy {\"id\": " + i + ", \"x\": -95, \"z\": -100, \"hp\": 5, \"max_hp\": 5}");
            game.Until(() => GameObject.Find("NemicoServer_3") != null);
            // After the third enemy object exists, 30 frames pass before the deaths are sent.
            game.Frames(30);
            for (int i = 1; i <= 3; i++)
                game.Server.Command("update enemy {\"id\": " + i + ", \"x\": -95, \"z\": -100, \"max_hp\": 5, \"dead\": true}");
            game.Until(() => game.Screen.Contains("Guida compiuta: I lupi dei prati"));
            Assert.Contains("GUIDA - Mani esperte", game.Screen);
            // The value stored under "diario_" plus the last 16 characters of Me is expected to be
            // 5 once this step is complete.
            Assert.Equal(5, PlayerPrefs.GetInt("diario_" + game.Me.Substring(game.Me.Length - 16), 0));
        }

        [Fact]
        public void F9ShowsTheTouchControlsWhoseButtonsAndStickDriveThePlayer()
        {
            using var game = new Game(loggedIn: true);
            game.Enter();
            var player = Object.FindFirstObjectByType<PlayerMovement>();
            Headless.Press("f9");
            game.Until(() => game.Screen.Contains("| Attacco |") && game.Screen.Contains("Trascina qui per muoverti"));
            // Point aims the pointer at a labelled control and must find it. A click on Auto turns
            // auto-run on, and after 60 frames the player is more than 3 m from the origin.
            Assert.True(Headless.Point("Auto"));
            Headless.Press("mouse0");
            game.Frames(60);
            Assert.True(player.AutoRun);
            Assert.True(player.transform.position.magnitude > 3f);

            // S is pressed and the player is reset to the origin. Holding on the stick area then
            // leaves AutoRun off.
            Headless.Press("s");
            PlaceAt(0f, 0f);
            Assert.True(Headless.Point("Trascina qui per muoverti"));
            Headless.Hold("mouse0");
            game.Frames(2);
            Assert.False(player.AutoRun);
            // While the button is held, the pointer moves onto the zone label. Dragging the stick
            // this way must carry the player more than 3 m in 60 frames.
            Assert.True(Headless.Point("Zona franca: Kermas"));
            game.Frames(60);
            Headless.Release("mouse0");
            Assert.True(player.transform.position.magnitude > 3f);

            Headless.Press("f9");
            game.Until(() => !game.Screen.Contains("| Attacco |"));
        }

        [Fact]
        public void OrbitZoomAndFirstPerson()
        {
            using var game = new Game(loggedIn: true);
            game.Enter();
            Transform cam = Camera.main.transform, player = Object.FindFirstObjectByType<PlayerMovement>().transform;
            float Distance() => Vector3.Distance(cam.position, player.position);
            game.Frames(60);
            // Yaw is read after 60 frames. Moving the mouse 200 units with the right button held
            // must turn the camera 30 degrees, compared to one decimal place.
            float yaw = cam.eulerAngles.y;
            Headless.Hold("mouse1");
            Headless.MoveMouse(200f, 0f);
            game.Frames(2);
            Headless.Release("mouse1");
            Assert.Equal(30f, Mathf.DeltaAngle(yaw, cam.eulerAngles.y), 1);

            // The first scroll of 120 brings the camera to 2.8 m, and a second enters first person
            // at under 0.2 m. F4 leaves first person back at 2.8 m, and scrolling back by 120
            // gives 4.8 m.
            Headless.Scroll(120f);
            game.Frames(120);
            Assert.Equal(2.8f, Distance(), 1);
            Headless.Scroll(120f);
            game.Frames(120);
            Assert.True(CameraOrbitInput.FirstPerson && Distance() < 0.2f);
            Headless.Press("f4");
            game.Frames(120);
            Assert.False(CameraOrbitInput.FirstPerson);
            Assert.Equal(2.8f, Distance(), 1);
            Headless.Scroll(-120f);
            game.Frames(120);
            Assert.Equal(4.8f, Distance(), 1);
        }
    }
}
