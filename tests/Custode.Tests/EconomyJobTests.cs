using Custode.Player;
using UnityEngine;
using Xunit;

namespace Custode.Tests
{
    public class EconomyJobTests
    {
        static void Near(float x, float z) =>
            Object.FindFirstObjectByType<PlayerMovement>().transform.position = new Vector3(x, 0f, z + 1.5f);

        static void Npc(Game game, string id, int shopType, float x = 20f, float z = 20f) =>
            game.Server.Command("insert npc_profile {\"id\": \"" + id + "\", \"name\": \"Gaspare\", \"title\": \"bottegaio\", \"shop_type\": " + shopType + ", \"generosity\": 3, \"x\": " + x + ", \"z\": " + z + "}");

        [Fact]
        public void BuySellAndRepairAtTheSmith()
        {
            using var game = new Game(loggedIn: true);
            game.Enter();
            Npc(game, "gaspare", 2);
            game.Server.Command("insert item_def {\"key\": \"pugnale\", \"name\": \"Pugnale\", \"kind\": 0, \"dice_sides\": 4, \"speed_ticks\": 10, \"max_durability\": 40, \"price\": 200}");
            game.Server.Command("insert inventory_item {\"id\": 5, \"owner\": \"me\", \"key\": \"pugnale\", \"qty\": 1, \"durability\": 10}");
            game.Server.Command("insert wallet {\"player\": \"me\", \"copper\": 1234}");
            Near(20f, 20f);
            game.Until(() => GameObject.Find("Abitante_gaspare") != null);
            game.Frames(30);
            Headless.Press("b");
            game.Until(() => game.Screen.Contains("Fabbro di Gaspare"));
            Assert.Contains("Le tue monete: 12 co 3 ca 4 cr", game.Screen);
            game.Click("Compra");
            Assert.Equal($"buy_item(npc_id=\"gaspare\", item_key=\"pugnale\", qty=1) from {game.Me}", game.Call("buy_item"));
            game.Click("Vendi 0 co 8 ca 0 cr");
            Assert.Equal($"sell_item(npc_id=\"gaspare\", inv_id=5, qty=1) from {game.Me}", game.Call("sell_item"));
            game.Click("Ripara");
            Assert.Equal($"repair_item(npc_id=\"gaspare\", inv_id=5) from {game.Me}", game.Call("repair_item"));
        }
        [Fact]
        public void ANewCharacterClaimsTheStarterKitOnce()
        {
            using var game = new Game(loggedIn: true);
            game.Enter();
            Assert.Equal($"claim_starter_kit() from {game.Me}", game.Call("claim_starter_kit"));
            game.Frames(60);
            Assert.Single(game.Server.Log, l => l.StartsWith("claim_starter_kit("));
        }

        [Fact]
        public void InventoryShowsCoinsArmourAndWeaponAndEquipsUnequipsAndUses()
        {
            using var game = new Game(loggedIn: true);
            game.Enter();
            game.Server.Command("insert wallet {\"player\": \"me\", \"copper\": 250}");
            game.Server.Command("insert item_def {\"key\": \"spada_corta\", \"name\": \"Spada corta\", \"kind\": 0, \"dice_sides\": 6, \"speed_ticks\": 12, \"max_durability\": 50}");
            game.Server.Command("insert item_def {\"key\": \"cuoio\", \"name\": \"Cuoio\", \"kind\": 1, \"armor_ac\": 2, \"max_durability\": 50}");
            game.Server.Command("insert item_def {\"key\": \"pozione_minore\", \"name\": \"Pozione minore\", \"kind\": 3, \"heal\": 10}");
            game.Server.Command("insert inventory_item {\"id\": 1, \"owner\": \"me\", \"key\": \"spada_corta\", \"qty\": 1, \"durability\": 50, \"equipped\": true}");
            game.Server.Command("insert inventory_item {\"id\": 2, \"owner\": \"me\", \"key\": \"cuoio\", \"qty\": 1, \"durability\": 50}");
            game.Server.Command("insert inventory_item {\"id\": 3, \"owner\": \"me\", \"key\": \"pozione_minore\", \"qty\": 2}");
            Headless.Press("i");
            game.Until(() => game.Screen.Contains("Pozione minore x2"));
            Assert.Contains("Arma: Spada corta (d6, 1.2 s)", game.Screen);
            game.Click("Togli");
            Assert.Equal($"unequip_item(inv_id=1) from {game.Me}", game.Call("unequip_item"));
            game.Click("Indossa");
            Assert.Equal($"equip_item(inv_id=2) from {game.Me}", game.Call("equip_item"));
            game.Click("Usa");
            Assert.Equal($"use_item(inv_id=3) from {game.Me}", game.Call("use_item"));

            game.Server.Command("update inventory_item {\"id\": 2, \"owner\": \"me\", \"key\": \"cuoio\", \"qty\": 1, \"durability\": 50, \"equipped\": true}");
            game.Until(() => game.Screen.Contains("Classe Armatura: 7"));
            Assert.Contains("Monete: 2 co 5 ca 0 cr", game.Screen);
        }
    }
}
