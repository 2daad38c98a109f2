using System.Linq;
using UnityEngine;
using Xunit;

namespace Custode.Tests
{
    public class SocialJobTests
    {
        [Fact]
        public void QuestJournalAcceptsTurnsInAndAbandons()
        {
            using var game = new Game(loggedIn: true);
            game.Enter();
            game.Server.Command("insert quest_def {\"key\": \"lupi\", \"num\": 1, \"giver\": \"Oste\", \"title\": \"Lupi alle porte\", \"text\": \"Sconfiggi 3 lupi.\", \"count\": 3, \"level\": 1}");
            Headless.Press("j");
            game.Frames(5);
            game.Click("Imprese");
            game.Until(() => game.Screen.Contains("Lupi alle porte"));
            game.Click("Accetta");
            Assert.Equal($"quest_accept(key=\"lupi\") from {game.Me}", game.Call("quest_accept"));

            game.Server.Command("insert quest_state {\"id\": 1, \"player\": \"me\", \"key\": \"lupi\", \"progress\": 1, \"active\": true}");
            game.Until(() => game.Screen.Contains("Sconfiggi 3 lupi.   [1/3]"));
            Assert.Contains("[Button Consegna] (disabled)", game.Screen);
            Assert.DoesNotContain("[Button Accetta]", game.Screen);
            game.Server.Command("update quest_state {\"id\": 1, \"player\": \"me\", \"key\": \"lupi\", \"progress\": 3, \"active\": true}");
            game.Until(() => game.Screen.Contains("[3/3]"));
            game.Click("Consegna");
            Assert.Equal($"quest_turn_in(key=\"lupi\") from {game.Me}", game.Call("quest_turn_in"));
            game.Click("Abbandona");
            Assert.Equal($"quest_abandon(key=\"lupi\") from {game.Me}", game.Call("quest_abandon"));
        }

        [Fact]
        public void NoticeBoardTasksAreAcceptedAndTurnedIn()
        {
            using var game = new Game(loggedIn: true);
            game.Enter();
            game.Server.Command("insert quest_def {\"key\": \"b_legna\", \"num\": 9011, \"tier\": 8, \"title\": \"Legna per il porto\", \"text\": \"Porta 5 ceppi.\", \"count\": 5, \"level\": 3}");
            Headless.Press("y");
            game.Frames(5);
            game.Click("Bacheca");
            game.Until(() => game.Screen.Contains("Legna per il porto  (livello 3)"));
            Assert.Contains("BORGOMARINO", game.Screen);
            game.Click("Accetta");
            Assert.Equal($"quest_accept(key=\"b_legna\") from {game.Me}", game.Call("quest_accept"));

            game.Server.Command("insert quest_state {\"id\": 1, \"player\": \"me\", \"key\": \"b_legna\", \"progress\": 5, \"active\": true}");
            game.Until(() => game.Screen.Contains("5/5"));
            game.Click("Consegna");
            Assert.Equal($"quest_turn_in(key=\"b_legna\") from {game.Me}", game.Call("quest_turn_in"));
            game.Server.Command("update quest_state {\"id\": 1, \"player\": \"me\", \"key\": \"b_legna\", \"completed\": 1}");
            game.Until(() => game.Screen.Contains("compiuto"));
        }

        [Fact]
        public void PortalsAndWorldBossesAreListed()
        {
            using var game = new Game(loggedIn: true);
            game.Enter();
            Object.FindFirstObjectByType<Custode.Player.PlayerMovement>().transform.position = Vector3.zero;
            game.Server.Command("insert server_clock {\"id\": 0, \"tick\": 1000}");
            game.Server.Command("insert portal {\"id\": 1, \"rank\": 1, \"level\": 22, \"z\": 100, \"state\": 1, \"closes\": 4300, \"arena_x\": 500, \"name\": \"Soglia dei Pini\"}");
            game.Server.Command("insert portal {\"id\": 2, \"state\": 0, \"opens\": 13300}");
            game.Server.Command("insert world_boss {\"id\": 1, \"x\": -50, \"name\": \"Gorm\", \"place\": \"la Palude\", \"next_at\": 73300}");
            Headless.Press("y");
            game.Frames(5);
            game.Click("Portali");
            game.Until(() => game.Screen.Contains("Prossimo: Gorm presso la Palude (50 m a ovest) tra 2 h 0 min."));
            Assert.Contains("Soglia dei Pini - livello 22 (dal 20), difficolta' media - aperto, chiude tra 5 min - 100 m a nord", game.Screen);
            Assert.Contains("- Un portale si sta formando (tra 20 min).", game.Screen);
            game.Server.Command("update world_boss {\"id\": 1, \"x\": -50, \"name\": \"Gorm\", \"place\": \"la Palude\", \"alive\": true}");
            game.Until(() => game.Screen.Contains("Gorm e' sveglio presso la Palude (50 m a ovest)!"));
        }

        [Fact]
        public void LettersAreReadAndThrownAway()
        {
            using var game = new Game(loggedIn: true);
            game.Enter();
            game.Server.Command("insert letter {\"id\": 1, \"player\": \"me\", \"from\": \"Il Banchiere\", \"text\": \"Il tuo conto e' in rosso.\"}");
            game.Server.Command("insert letter {\"id\": 2, \"player\": \"me\", \"from\": \"Bettina\", \"text\": \"Grazie del pane.\", \"read\": true}");
            game.Until(() => game.Screen.Contains("Hai 1 lettera da leggere (Y, Lettere)"));
            Headless.Press("y");
            game.Frames(5);
            game.Click("Lettere (1)");
            Assert.Equal($"read_letters() from {game.Me}", game.Call("read_letters"));
            Assert.Contains("[nuova] Da: Il Banchiere", game.Screen);

            game.Server.Command("update letter {\"id\": 1, \"player\": \"me\", \"from\": \"Il Banchiere\", \"text\": \"Il tuo conto e' in rosso.\", \"read\": true}");
            game.Until(() => game.Screen.Contains("[x] Lettere\n") && !game.Screen.Contains("da leggere"));
            game.Click("Butta quelle lette");
            Assert.Equal($"clear_letters() from {game.Me}", game.Call("clear_letters"));
            game.Click("Butta");
            Assert.Equal($"delete_letter(id=2) from {game.Me}", game.Call("delete_letter"));
        }
    }
}
