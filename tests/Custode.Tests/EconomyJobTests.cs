/*
 * Exercises shops, inventory, bank, auctions, trade, city reputation, pets, crafting, professions,
 * the legend forge and arts through the headless game. Each test seeds rows with server commands,
 * places the player near the relevant NPCs with Game.Near, and opens a window by key. It then
 * clicks buttons by their text and checks the resulting reducer call exactly with Call, or only
 * its presence with Sent. Many assertions also fix how coins are shown: 100 copper to a co and 10
 * to a ca, with cr as the remainder, so 1234 reads 12 co 3 ca 4 cr.
 */
using System.Linq;
using Custode.Player;
using UnityEngine;
using Xunit;

namespace Custode.Tests
{
    public class EconomyJobTests
    {
        /// <summary>
        /// Identity for rows that belong to a player other than "me".
        /// </summary>
        const string Other = "bbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbbb";

        /// <summary>
        /// Builds an npc_profile row with a fixed name, title and generosity. shop_type varies per
        /// test (2 for the smith, 10 for the banker), and x, z default to 20, 20.
        /// </summary>
        static void Npc(Game game, string id, int shopType, float x = 20f, float z = 20f) =>
            game.Server.Command("insert npc_profile {\"id\": \"" + id + "\", \"name\": \"Gaspare\", \"title\": \"bottegaio\", \"shop_type\": " + shopType + ", \"generosity\": 3, \"x\": " + x + ", \"z\": " + z + "}");

        /// <summary>Clicks the second button with this text (the first is taken by Click).</summary>
        static void Second(Game game, string text)
        {
            // k counts every clickable line (button, checkbox or radio) up to and including the
            // second button with this text. That count is the index passed to ClickIndex.
            int k = 0, seen = 0;
            foreach (var line in Headless.Screen)
            {
                if (line.StartsWith("[Button") || line.StartsWith("[x] ") || line.StartsWith("[ ] ") || line.StartsWith("(o) ") || line.StartsWith("( ) ")) k++;
                // Only a line equal to the whole button text counts, so a longer label that merely
                // starts with the text is skipped.
                if (line == "[Button " + text + "]" && ++seen == 2) break;
            }
            // With fewer than two matches, the && skips ClickIndex and the assertion fails with
            // the whole screen. The extra frame lets a successful click take effect.
            Assert.True(seen == 2 && Headless.ClickIndex(k), "no second " + text + "; screen:\n" + game.Screen);
            game.Frames(1);
        }

        [Fact]
        public void BuySellAndRepairAtTheSmith()
        {
            using var game = new Game(loggedIn: true);
            game.Enter();
            Npc(game, "gaspare", 2);
            game.Server.Command("insert item_def {\"key\": \"pugnale\", \"name\": \"Pugnale\", \"kind\": 0, \"dice_sides\": 4, \"speed_ticks\": 10, \"max_durability\": 40, \"price\": 200}");
            game.Server.Command("insert inventory_item {\"id\": 5, \"owner\": \"me\", \"key\": \"pugnale\", \"qty\": 1, \"durability\": 10}");
            game.Server.Command("update player_character {\"player\": \"me\", \"race\": \"Umano\", \"class\": \"Guerriero\", \"level\": 1, \"height\": 1, \"cha\": 16}");
            game.Server.Command("insert wallet {\"player\": \"me\", \"copper\": 1234}");
            // The player is placed next to the NPC's default spot at 20, 20.
            Game.Near(20f, 20f);
            game.Until(() => GameObject.Find("Abitante_gaspare") != null);
            game.Frames(30);
            Headless.Press("b");
            // The wallet's 1234 copper reads 12 co 3 ca 4 cr. The sell button carries the price
            // offered for the dagger at 10 of 40 durability.
            game.Until(() => game.Screen.Contains("Le tue monete: 12 co 3 ca 4 cr") && game.Screen.Contains("[Button Vendi 0 co 8 ca 0 cr]"));
            Assert.Contains("Fabbro di Gaspare", game.Screen);
            // The item's 4-sided die and 10 speed ticks show as d4 and 1.0 s. Its list price of
            // 200 appears as 1 co 8 ca 8 cr (188 copper) for this character.
            Assert.Contains("Pugnale  (d4, 1.0 s)\n1 co 8 ca 8 cr\n[Button Compra]", game.Screen);
            game.Click("Compra");
            // Each button must send its exact reducer call, naming the NPC and, for selling and
            // repairing, inventory row 5.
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
            // Entering with a fresh character sends claim_starter_kit unprompted; 60 more frames
            // must not add a second call.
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
            // Waiting for the potion line with its quantity means all three inventory rows have
            // arrived.
            game.Until(() => game.Screen.Contains("Pozione minore x2"));
            // The sword's 12 speed ticks show as 1.2 s.
            Assert.Contains("Arma: Spada corta (d6, 1.2 s)", game.Screen);
            // Togli acts on the equipped sword (row 1), Indossa on the unequipped leather (row 2)
            // and Usa on the potion (row 3).
            game.Click("Togli");
            Assert.Equal($"unequip_item(inv_id=1) from {game.Me}", game.Call("unequip_item"));
            game.Click("Indossa");
            Assert.Equal($"equip_item(inv_id=2) from {game.Me}", game.Call("equip_item"));
            game.Click("Usa");
            Assert.Equal($"use_item(inv_id=3) from {game.Me}", game.Call("use_item"));

            game.Server.Command("update inventory_item {\"id\": 2, \"owner\": \"me\", \"key\": \"cuoio\", \"qty\": 1, \"durability\": 50, \"equipped\": true}");
            // After the server marks the leather as equipped, armour class reads 7 with its
            // armor_ac of 2, and 250 copper reads 2 co 5 ca 0 cr.
            game.Until(() => game.Screen.Contains("Classe Armatura: 7"));
            Assert.Contains("Monete: 2 co 5 ca 0 cr", game.Screen);
        }

        [Fact]
        public void BankCoinsItemsAndSlotsAtTheBanker()
        {
            using var game = new Game(loggedIn: true);
            game.Enter();
            Npc(game, "banchiere", 10);
            game.Server.Command("insert item_def {\"key\": \"corda\", \"name\": \"Corda\", \"kind\": 4, \"price\": 10}");
            game.Server.Command("insert inventory_item {\"id\": 4, \"owner\": \"me\", \"key\": \"corda\", \"qty\": 2}");
            game.Server.Command("insert bank_item {\"id\": 9, \"player\": \"me\", \"key\": \"corda\", \"qty\": 1}");
            game.Server.Command("insert bank_account {\"player\": \"me\", \"copper\": 1500, \"slots\": 40}");
            game.Server.Command("insert wallet {\"player\": \"me\", \"copper\": 250}");
            // The banker, shop type 10, stands at 20, 25.
            Game.Near(20f, 25f);
            game.Until(() => game.Screen.Contains("U: Banca e Casa d'Aste da Gaspare"));
            Headless.Press("u");
            // At the starting level the bank stays closed; raising the character row to level 10
            // opens it.
            game.Until(() => game.Screen.Contains("La banca apre i suoi forzieri dal livello 10."));
            game.Server.Command("update player_character {\"player\": \"me\", \"race\": \"Umano\", \"class\": \"Guerriero\", \"level\": 10, \"height\": 1}");
            // The 1500 banked copper reads 15 co 0 ca 0 cr, and the single bank row takes 1 of the
            // 40 slots.
            game.Until(() => game.Screen.Contains("In banca: 15 co 0 ca 0 cr   Con te: 2 co 5 ca 0 cr   Spazi: 1/40   Tassa settimanale: 0 co 0 ca 5 cr"));
            game.Click("field 1");
            // The amount field counts co: typing 3 sends amount=300. Ritira reuses the same field
            // for the withdrawal.
            game.Type("3");
            game.Click("Deposita");
            Assert.Equal($"bank_coins(amount=300, deposit=True) from {game.Me}", game.Call("bank_coins"));
            game.Click("Ritira");
            game.Sent("bank_coins(amount=300, deposit=False)");
            game.Click("Compra 20 spazi");
            Assert.Equal($"bank_buy_slots() from {game.Me}", game.Call("bank_buy_slots"));
            // The item section repeats the Deposita and Ritira labels of the coin section, so
            // Second clicks its copies. These deposit inventory row 4 and withdraw bank row 9.
            Second(game, "Deposita");
            Assert.Equal($"bank_deposit(inv_id=4, qty=0) from {game.Me}", game.Call("bank_deposit"));
            Second(game, "Ritira");
            Assert.Equal($"bank_withdraw(bank_id=9) from {game.Me}", game.Call("bank_withdraw"));
        }

        [Fact]
        public void AuctionHouseListsBuysAndWithdrawsLotsCheapestFirst()
        {
            using var game = new Game(loggedIn: true);
            game.Enter();
            Npc(game, "banchiere", 10);
            game.Server.Command("insert item_def {\"key\": \"corda\", \"name\": \"Corda\", \"kind\": 4, \"price\": 10}");
            game.Server.Command("insert item_def {\"key\": \"torcia\", \"name\": \"Torcia\", \"kind\": 4, \"price\": 5}");
            game.Server.Command("insert inventory_item {\"id\": 4, \"owner\": \"me\", \"key\": \"corda\", \"qty\": 1}");
            // One lot from another player at 900 and one of the player's own at 400.
            game.Server.Command("insert auction_lot {\"id\": 1, \"seller\": \"" + Other + "\", \"seller_name\": \"Bruno\", \"key\": \"torcia\", \"qty\": 1, \"price\": 900}");
            game.Server.Command("insert auction_lot {\"id\": 2, \"seller\": \"me\", \"seller_name\": \"Anna\", \"key\": \"corda\", \"qty\": 3, \"price\": 400}");
            Game.Near(20f, 25f);
            game.Until(() => game.Screen.Contains("U: Banca e Casa d'Aste"));
            Headless.Press("u");
            game.Frames(2);
            game.Click("Casa d'Aste");
            game.Until(() => game.Screen.Contains("Corda x3 - 4 co 0 ca 0 cr - Anna"));
            Assert.Contains("Commissione 5% alla vendita.", game.Screen);
            var lines = game.Screen.Split('\n').ToList();
            // Lots are listed by price, so the 400 lot must come before the 900 lot.
            Assert.True(lines.IndexOf("Corda x3 - 4 co 0 ca 0 cr - Anna") < lines.IndexOf("Torcia - 9 co 0 ca 0 cr - Bruno"), game.Screen);
            game.Click("field 1");
            // The price field counts co, so typing 12 lists inventory row 4 at price=1200.
            game.Type("12");
            game.Click("All'asta");
            Assert.Equal($"auction_list(inv_id=4, qty=0, price=1200) from {game.Me}", game.Call("auction_list"));
            // The other player's lot offers Compra and the player's own lot offers Ritira, so
            // these reach lots 1 and 2.
            game.Click("Compra");
            Assert.Equal($"auction_buy(lot_id=1) from {game.Me}", game.Call("auction_buy"));
            game.Click("Ritira");
            Assert.Equal($"auction_cancel(lot_id=2) from {game.Me}", game.Call("auction_cancel"));
        }

        [Fact]
        public void TradeOffersAreAcceptedRefusedAndWithdrawn()
        {
            using var game = new Game(loggedIn: true);
            game.Enter();
            game.Server.Command("insert item_def {\"key\": \"corda\", \"name\": \"Corda\", \"kind\": 4, \"price\": 10}");
            // Offer 1 comes to the player at 250 copper, shown as 2 corone. Offer 2 goes out from
            // the player with no price and shows as "in dono".
            game.Server.Command("insert trade_offer {\"id\": 1, \"from\": \"" + Other + "\", \"to\": \"me\", \"from_name\": \"Bruno\", \"item_key\": \"corda\", \"qty\": 2, \"price\": 250}");
            game.Server.Command("insert trade_offer {\"id\": 2, \"from\": \"me\", \"to\": \"" + Other + "\", \"from_name\": \"Anna\", \"item_key\": \"corda\", \"qty\": 1}");
            Headless.Press("h");
            game.Until(() => game.Screen.Contains("Corda  in dono"));
            Assert.Contains("Bruno: Corda x2  per 2 corone", game.Screen);
            game.Click("Accetta");
            Assert.Equal($"trade_answer(offer_id=1, accept=True) from {game.Me}", game.Call("trade_answer"));
            // Refusing sends accept=False for the same incoming offer. Ritira withdraws the
            // player's own offer 2 through the same reducer.
            game.Click("Rifiuta");
            game.Sent("trade_answer(offer_id=1, accept=False)");
            game.Click("Ritira");
            game.Sent("trade_answer(offer_id=2, accept=False)");

            game.Server.Command("insert inventory_item {\"id\": 4, \"owner\": \"me\", \"key\": \"corda\", \"qty\": 2}");
            // The recipient's name and a price of 3 go into the two fields before the item is
            // chosen; the price is sent as 300.
            game.Click("field 1");
            game.Type("Bruno");
            game.Click("field 2");
            game.Type("3");
            // c opens the window holding the item, and a shift left-click on it makes the offer.
            // qty=2 is the whole stack of inventory row 4.
            Headless.Press("c");
            game.Until(() => Headless.Screen.Contains("Co"));
            Assert.True(Headless.Point("Co"));
            Headless.Hold("leftShift");
            Headless.Press("mouse0");
            game.Frames(1);
            Headless.Release("leftShift");
            Assert.Equal($"trade_offer_item(to_name=\"Bruno\", inv_id=4, qty=2, price=300) from {game.Me}", game.Call("trade_offer_item"));
        }

        [Fact]
        public void CityReputationStewardShopDonationsAndInsurance()
        {
            using var game = new Game(loggedIn: true);
            game.Enter();
            // Both NPCs stand two metres either side of the origin, where Near places the player.
            Npc(game, "intendente", 11, 2f, 0f);
            Npc(game, "banchiere", 10, -2f, 0f);
            game.Server.Command("insert city_rep {\"id\": 1, \"player\": \"me\", \"city\": 0, \"points\": 1000}");
            game.Server.Command("insert wallet {\"player\": \"me\", \"copper\": 6000}");
            Game.Near(0f, 0f);
            Headless.Press("y");
            game.Frames(2);
            game.Click("Citta'");
            // The reachable reputation item is enabled, while the one that needs Venerato is
            // disabled.
            game.Until(() => game.Screen.Contains("serve Onorato\n[Button Compra]\n"));
            Assert.Contains("Onorato  (1250 / 3000) - prezzi -6%, oggetti dell'Intendente", game.Screen);
            Assert.Contains("serve Venerato\n[Button Compra] (disabled)", game.Screen);
            game.Click("Compra");
            Assert.Equal($"buy_rep_item(key=\"stendardo_kermas\") from {game.Me}", game.Call("buy_rep_item"));
            game.Click("field 1");
            // Typing 7 donates 700 copper.
            game.Type("7");
            game.Click("Dona");
            Assert.Equal($"donate_city(copper=700) from {game.Me}", game.Call("donate_city"));
            game.Click("Assicurati per una settimana");
            Assert.Equal($"buy_insurance() from {game.Me}", game.Call("buy_insurance"));

            // A tick no other test sends: the game keeps the last clock it saw, and when, in static fields.
            game.Server.Command("insert server_clock {\"id\": 0, \"tick\": 2000}");
            game.Server.Command("insert player_extra {\"player\": \"me\", \"insured_until\": 38300}");
            // insured_until lies 36300 ticks past the clock. At the 10 ticks per second seen in
            // the speed display, that is 3630 s, shown as 1 h 0 min.
            game.Until(() => game.Screen.Contains("Sei assicurato ancora per 1 h 0 min"));
        }

        [Fact]
        public void AdoptNameCallAndRestAPet()
        {
            using var game = new Game(loggedIn: true);
            game.Enter();
            Npc(game, "allevatrice", 12, 0f, 0f);
            game.Server.Command("insert wallet {\"player\": \"me\", \"copper\": 3000}");
            // A wolf cub in the inventory adds its own adoption button next to the plain Adotta.
            game.Server.Command("insert inventory_item {\"id\": 6, \"owner\": \"me\", \"key\": \"cucciolo_lupo\", \"qty\": 1}");
            Game.Near(0f, 0f);
            Headless.Press("y");
            game.Frames(2);
            game.Click("Compagno");
            game.Until(() => game.Screen.Contains("[Button Adotta il cucciolo di lupo") && game.Screen.Contains("del cane.\n[Button Adotta]\n"));
            Assert.Contains("DA GASPARE (prende il posto del compagno attuale)", game.Screen);
            // Click matches the plain Adotta button, which sends kind 0. The longer wolf-cub
            // button sends adopt_wolf_cub.
            game.Click("Adotta");
            Assert.Equal($"adopt_pet(kind=0) from {game.Me}", game.Call("adopt_pet"));
            game.Click("Adotta il cucciolo di lupo");
            Assert.Equal($"adopt_wolf_cub() from {game.Me}", game.Call("adopt_wolf_cub"));

            game.Server.Command("insert player_pet {\"player\": \"me\", \"kind\": 0, \"name\": \"Fido\", \"level\": 3, \"xp\": 50}");
            // Once a pet row exists, the panel shows its kind, level and experience and offers to
            // call it out.
            game.Until(() => game.Screen.Contains("Fido - Cane da caccia, livello 3/10  (esperienza 50/180)"));
            game.Click("Chiamalo con te");
            Assert.Equal($"pet_out(on=True) from {game.Me}", game.Call("pet_out"));
            game.Click("field 1");
            game.Type("Argo");
            game.Click("Dagli questo nome");
            Assert.Equal($"rename_pet(name=\"Argo\") from {game.Me}", game.Call("rename_pet"));
            // When the server marks the pet as out, the button changes to one that sends
            // pet_out(on=False).
            game.Server.Command("update player_pet {\"player\": \"me\", \"kind\": 0, \"name\": \"Argo\", \"level\": 3, \"xp\": 50, \"out\": true}");
            game.Until(() => game.Screen.Contains("[Button Mandalo a riposare]"));
            game.Click("Mandalo a riposare");
            game.Sent("pet_out(on=False)");
        }

        [Fact]
        public void ForgeAtTheSmithWithThreeStrikesOrLetItBe()
        {
            using var game = new Game(loggedIn: true);
            game.Enter();
            // This smith row has no generosity and stands at 4, 0.
            game.Server.Command("insert npc_profile {\"id\": \"fabbro\", \"name\": \"Bruno\", \"title\": \"fabbro\", \"shop_type\": 2, \"x\": 4, \"z\": 0}");
            game.Server.Command("insert item_def {\"key\": \"lingotto_ferro\", \"name\": \"Lingotto di ferro\", \"kind\": 4}");
            game.Server.Command("insert item_def {\"key\": \"pugnale\", \"name\": \"Pugnale\", \"kind\": 0}");
            game.Server.Command("insert inventory_item {\"id\": 3, \"owner\": \"me\", \"key\": \"lingotto_ferro\", \"qty\": 1}");
            Game.Near(0f, 0f);
            Headless.Press("k");
            game.Frames(2);
            game.Click("Mestieri");
            // The recipe line shows the ingots held; with 1 of the 1 needed, Forgia is enabled.
            game.Until(() => game.Screen.Contains("Pugnale  <-  1 x Lingotto di ferro (hai 1)\n[Button Forgia]\n"));
            Assert.Contains("Forgia del fabbro: scegli cosa forgiare", game.Screen);
            game.Click("Forgia");
            game.Until(() => game.Screen.Contains("Forgia: Pugnale"));
            game.Click("Lascia stare");
            // Lascia stare closes the forge panel.
            Assert.DoesNotContain("Forgia: Pugnale", game.Screen);

            // Reopening starts the strikes at 0/3. Enter and the Colpisci! button each count as
            // one strike, and the third strike sends forge_item.
            Headless.Press("k");
            game.Frames(2);
            game.Click("Forgia");
            game.Until(() => game.Screen.Contains("(0/3)"));
            Headless.Press("enter");
            game.Until(() => game.Screen.Contains("(1/3)"));
            game.Click("Colpisci!");
            game.Until(() => game.Screen.Contains("(2/3)"));
            Headless.Press("enter");
            var call = game.Call("forge_item");
            // The quality can be any integer from 0 to 100, so the pattern accepts the whole range
            // instead of one value.
            Assert.Matches($"^forge_item\\(npc_id=\"fabbro\", recipe=1, quality=([0-9]|[1-9][0-9]|100)\\) from {game.Me}$", call);
            Assert.DoesNotContain("Forgia: Pugnale", game.Screen);
        }

        [Fact]
        public void CookBrewAndTailorNearTheirStations()
        {
            using var game = new Game(loggedIn: true);
            game.Enter();
            // Two NPCs of shop types 5 and 4 stand either side of the origin; no NPC for the third
            // craft is placed.
            Npc(game, "oste", 5, 2f, 0f);
            Npc(game, "alchimista", 4, -2f, 0f);
            game.Server.Command("insert item_def {\"key\": \"carne\", \"name\": \"Carne\", \"kind\": 4}");
            game.Server.Command("insert item_def {\"key\": \"stufato\", \"name\": \"Stufato\", \"kind\": 3}");
            // One recipe per craft 0, 1 and 2. Only craft 1 has a skill row (12); the others show
            // 1.
            game.Server.Command("insert recipe_def {\"key\": \"stufato\", \"craft\": 0, \"item\": \"stufato\", \"qty\": 2, \"a\": \"carne\", \"qa\": 2, \"min_skill\": 1}");
            game.Server.Command("insert recipe_def {\"key\": \"pozione\", \"craft\": 1, \"item\": \"pozione_minore\", \"qty\": 1, \"a\": \"erba\", \"qa\": 1, \"min_skill\": 10}");
            game.Server.Command("insert recipe_def {\"key\": \"tunica\", \"craft\": 2, \"item\": \"tunica_lino\", \"qty\": 1, \"a\": \"lino\", \"qa\": 1, \"min_skill\": 1}");
            game.Server.Command("insert inventory_item {\"id\": 3, \"owner\": \"me\", \"key\": \"carne\", \"qty\": 3}");
            game.Server.Command("insert inventory_item {\"id\": 4, \"owner\": \"me\", \"key\": \"erba\", \"qty\": 1}");
            game.Server.Command("insert inventory_item {\"id\": 5, \"owner\": \"me\", \"key\": \"lino\", \"qty\": 1}");
            game.Server.Command("insert player_craft {\"id\": 1, \"player\": \"me\", \"craft\": 1, \"skill\": 12}");
            Game.Near(0f, 0f);
            Headless.Press("p");
            game.Until(() => game.Screen.Contains("[x] Cucina 1") && game.Screen.Contains("[ ] Alchimia 12"));
            // "Carne 3/2" compares the 3 held with the 2 the recipe needs.
            Assert.Contains("Stufato x2   (abilita' 1)\nCarne 3/2\n[Button Prepara]\n", game.Screen);
            Assert.Contains("Sei nel posto giusto per lavorare.", game.Screen);
            game.Click("Prepara");
            Assert.Equal($"craft_recipe(key=\"stufato\") from {game.Me}", game.Call("craft_recipe"));
            game.Click("Alchimia 12");
            // The potion's min skill of 10 is within the 12 held. Its output key shows raw because
            // no item_def names it.
            game.Until(() => game.Screen.Contains("pozione_minore   (abilita' 10)\nerba 1/1\n[Button Prepara]\n"));
            game.Click("Prepara");
            game.Sent("craft_recipe(key=\"pozione\")");
            game.Click("Sartoria 1");
            // With no matching station nearby, the third craft's recipe stays disabled.
            game.Until(() => game.Screen.Contains("Per lavorare devi essere vicino a un sarto"));
            Assert.Contains("[Button Prepara] (disabled)", game.Screen);
            game.Click("Chiudi (P)");
            Assert.DoesNotContain("Sartoria", game.Screen);
        }

        [Fact]
        public void ProfessionsChooseForgetSpecialiseBandagesAndSealedChests()
        {
            using var game = new Game(loggedIn: true);
            game.Enter();
            Npc(game, "maestro", 13, 2f, 0f);
            Npc(game, "fabbro", 2, -2f, 0f);
            // Profession 3 at 30 is primary and profession 12 is not, hence 1/2 primaries. The two
            // sealed chests appear in their own line.
            game.Server.Command("insert profession {\"id\": 1, \"player\": \"me\", \"prof\": 3, \"skill\": 30, \"primary\": true}");
            game.Server.Command("insert profession {\"id\": 2, \"player\": \"me\", \"prof\": 12, \"skill\": 30}");
            game.Server.Command("insert inventory_item {\"id\": 7, \"owner\": \"me\", \"key\": \"forziere_sigillato\", \"qty\": 2}");
            Game.Near(0f, 0f);
            Headless.Press("y");
            game.Frames(2);
            game.Click("Mestieri");
            game.Until(() => game.Screen.Contains("Erborista  30/100  [principale]") && game.Screen.Contains("Hai 2 forzieri sigillati"));
            Assert.Contains("MESTIERI PRINCIPALI (1/2)", game.Screen);
            game.Click("Scegli");
            // The first Scegli button sends prof=0.
            Assert.Equal($"choose_profession(prof=0) from {game.Me}", game.Call("choose_profession"));
            game.Click("Dimentica (20 co)");
            Assert.Equal($"forget_profession(prof=3) from {game.Me}", game.Call("forget_profession"));
            // At this skill one specialisation is disabled; the one clicked next sends choice=2
            // for profession 3 at level 0.
            Assert.Contains("[Button Raccolta lesta: +20% doppio] (disabled)", game.Screen);
            game.Click("Erbe rare: +10% fiori di luna");
            Assert.Equal($"choose_spec(prof=3, level=0, choice=2) from {game.Me}", game.Call("choose_spec"));
            game.Click("2 Bende spesse");
            // The thick bandages send tier 1; the runic tier is disabled.
            Assert.Equal($"craft_aid(tier=1) from {game.Me}", game.Call("craft_aid"));
            Assert.Contains("[Button 2 Bende runiche (60: 2 lane, 1 essenza)] (disabled)", game.Screen);
            // With the smith nearby, a chest can be opened there.
            game.Click("Fai aprire un forziere dal fabbro (5 co)");
            Assert.Equal($"open_chest_at_smith() from {game.Me}", game.Call("open_chest_at_smith"));
        }

        [Fact]
        public void LegendForgeAurasEmblemsAwakeningAndWeaponMarks()
        {
            using var game = new Game(loggedIn: true);
            game.Enter();
            // An NPC titled fabbro at 5, 0, without a shop type; the legend-forge prompt is
            // awaited near it.
            game.Server.Command("insert npc_profile {\"id\": \"pa_fabbro\", \"name\": \"Orso\", \"title\": \"fabbro\", \"x\": 5, \"z\": 0}");
            game.Server.Command("insert item_def {\"key\": \"spadone\", \"name\": \"Spadone\", \"kind\": 0, \"price\": 9000}");
            game.Server.Command("insert item_magic {\"key\": \"spadone\", \"rarity\": 3}");
            game.Server.Command("insert inventory_item {\"id\": 3, \"owner\": \"me\", \"key\": \"spadone\", \"qty\": 1}");
            game.Server.Command("insert inventory_item {\"id\": 4, \"owner\": \"me\", \"key\": \"spadone\", \"qty\": 1}");
            // Both rows are rarity-3 swords, but row 4 already has a personal name. Awakening is
            // therefore offered for row 3 and the weapon effect for row 4.
            game.Server.Command("insert personal_item {\"inv_id\": 4, \"name\": \"Furia\"}");
            Game.Near(0f, 0f);
            game.Until(() => game.Screen.Contains("X: Forgia delle Leggende"));
            Headless.Press("x");
            // Item rarities are re-read every 3 s of a clock that each test restarts.
            game.Until(() => game.Screen.Contains("[Button Risveglia: Spadone]"), 60);
            game.Click("Gelo (3 pellicce di yeti)");
            // The aura button sends what=2 and the emblem button what=18.
            Assert.Equal($"forge_unlock(what=2) from {game.Me}", game.Call("forge_unlock"));
            game.Click("Emblema 8");
            game.Sent("forge_unlock(what=18)");
            game.Click("field 1");
            // The name typed in field 1 travels with the awakening call.
            game.Type("Alba");
            game.Click("Risveglia: Spadone");
            Assert.Equal($"forge_awaken(inv_id=3, name=\"Alba\") from {game.Me}", game.Call("forge_awaken"));
            game.Click("Ombra (2 essenze)");
            Assert.Equal($"forge_weapon_fx(inv_id=4, fx=4) from {game.Me}", game.Call("forge_weapon_fx"));
            game.Click("Chiudi (X)");
            // After closing, the X prompt comes back.
            game.Until(() => game.Screen.Contains("X: Forgia delle Leggende"));
        }

        [Fact]
        public void ArtsAreCreatedUpgradedAndToggled()
        {
            using var game = new Game(loggedIn: true);
            game.Enter();
            game.Server.Command("insert item_def {\"key\": \"osso\", \"name\": \"Osso antico\", \"kind\": 4}");
            game.Server.Command("insert art_def {\"key\": \"a_fiamma\", \"name\": \"Lama di fiamma\", \"text\": \"Fuoco sull'arma.\", \"min_level\": 10, \"mat_a\": \"osso\", \"qty_a\": 4, \"mat_b\": \"osso\", \"qty_b\": 1, \"copper\": 500}");
            game.Server.Command("insert art_def {\"key\": \"a_gelo\", \"name\": \"Passo di gelo\", \"text\": \"Freddo.\", \"min_level\": 20, \"mat_a\": \"osso\", \"qty_a\": 2, \"mat_b\": \"osso\", \"qty_b\": 1, \"copper\": 100}");
            game.Server.Command("insert player_art {\"id\": 1, \"player\": \"me\", \"key\": \"a_gelo\", \"rank\": 2, \"equipped\": true}");
            game.Server.Command("insert inventory_item {\"id\": 3, \"owner\": \"me\", \"key\": \"osso\", \"qty\": 5}");
            game.Server.Command("insert wallet {\"player\": \"me\", \"copper\": 250}");
            // j opens the window, and the Arti tab shows the arts.
            Headless.Press("j");
            game.Frames(2);
            game.Click("Arti");
            // One of three arts is active, and 250 copper reads as 2 corone.
            game.Until(() => game.Screen.Contains("Arti attive: 1 / 3   -   Oro: 2 corone"));
            // The unowned art's first grade needs its defined level 10, materials 4 and 1 (5 held
            // of each) and 500 copper, shown as 5 corone.
            Assert.Contains("Per il grado 1: livello 10, Osso antico 5/4, Osso antico 5/1, 5 corone", game.Screen);
            Assert.Contains("Passo di gelo  - grado 2  (attiva)", game.Screen);
            // For the owned art at grade 2, grade 3 triples its materials and coin: 2 becomes 6, 1
            // becomes 3 and 100 copper becomes 3 corone. The level needed is 30.
            Assert.Contains("Per il grado 3: livello 30, Osso antico 5/6, Osso antico 5/3, 3 corone", game.Screen);
            game.Click("Crea");
            Assert.Equal($"art_craft(key=\"a_fiamma\") from {game.Me}", game.Call("art_craft"));
            // Upgrading sends the same art_craft reducer as creating, with the owned art's key.
            game.Click("Migliora");
            game.Sent("art_craft(key=\"a_gelo\")");
            // The owned art is equipped, so its button reads Disattiva and sends on=False.
            game.Click("Disattiva");
            Assert.Equal($"art_equip(key=\"a_gelo\", on=False) from {game.Me}", game.Call("art_equip"));
        }
    }
}
