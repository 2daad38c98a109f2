/*
 * Checks the in-game social and world panels against rows the server inserts, updates or deletes:
 * quest journal, notice board, portals and world bosses, letters, party, villager and Aster
 * dialogue, quest markers and chronicle news. Every test logs in, gives the device a character
 * with Game.Enter and inserts table rows with Server.Command. It then either waits for screen text
 * or scene objects, or opens a panel with a key and a click and asserts the reducer call logged
 * from this client. Rows for "me" are the local player's. Say and Mark are shared helpers for chat
 * commands and overhead quest marks.
 */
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
            // J opens the journal and the Imprese tab lists quest definitions. The definition is
            // inserted after Enter, so the list updates live.
            game.Server.Command("insert quest_def {\"key\": \"lupi\", \"num\": 1, \"giver\": \"Oste\", \"title\": \"Lupi alle porte\", \"text\": \"Sconfiggi 3 lupi.\", \"count\": 3, \"level\": 1}");
            Headless.Press("j");
            game.Frames(5);
            game.Click("Imprese");
            game.Until(() => game.Screen.Contains("Lupi alle porte"));
            game.Click("Accetta");
            Assert.Equal($"quest_accept(key=\"lupi\") from {game.Me}", game.Call("quest_accept"));

            // Progress 1 of count 3 shows as "[1/3]". An active state row hides Accetta and leaves
            // Consegna disabled until progress reaches count.
            game.Server.Command("insert quest_state {\"id\": 1, \"player\": \"me\", \"key\": \"lupi\", \"progress\": 1, \"active\": true}");
            game.Until(() => game.Screen.Contains("Sconfiggi 3 lupi.   [1/3]"));
            Assert.Contains("[Button Consegna] (disabled)", game.Screen);
            Assert.DoesNotContain("[Button Accetta]", game.Screen);
            // Raising progress to the count (3 of 3) is what enables Consegna.
            game.Server.Command("update quest_state {\"id\": 1, \"player\": \"me\", \"key\": \"lupi\", \"progress\": 3, \"active\": true}");
            game.Until(() => game.Screen.Contains("[3/3]"));
            game.Click("Consegna");
            Assert.Equal($"quest_turn_in(key=\"lupi\") from {game.Me}", game.Call("quest_turn_in"));
            // The state row is untouched after turn-in, so the quest is still active and Abbandona
            // is still offered.
            game.Click("Abbandona");
            Assert.Equal($"quest_abandon(key=\"lupi\") from {game.Me}", game.Call("quest_abandon"));
        }

        [Fact]
        public void NoticeBoardTasksAreAcceptedAndTurnedIn()
        {
            using var game = new Game(loggedIn: true);
            game.Enter();
            // Y opens the panel with the Bacheca tab. The screen is expected to show the title
            // with its level and the heading BORGOMARINO for this row.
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
            // Once the row carries completed, the board marks the task as "compiuto".
            game.Server.Command("update quest_state {\"id\": 1, \"player\": \"me\", \"key\": \"b_legna\", \"completed\": 1}");
            game.Until(() => game.Screen.Contains("compiuto"));
        }

        [Fact]
        public void PortalsAndWorldBossesAreListed()
        {
            using var game = new Game(loggedIn: true);
            game.Enter();
            // The player is put at the origin, so the stated distances come straight from the
            // rows. Portal z 100 gives "100 m a nord"; boss x -50 gives "50 m a ovest".
            Object.FindFirstObjectByType<Custode.Player.PlayerMovement>().transform.position = Vector3.zero;
            // Times count from this tick. The expected texts fit ten ticks per second with minutes
            // rounded down: 4300 - 1000 = 3300 ticks, 330 s, "5 min"; 13300 gives 12300 ticks, "20
            // min"; 73300 gives 72300 ticks, "2 h 0 min".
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
            // Once the boss row is alive, the "next" line gives way to the awake line with the
            // same place and distance.
            game.Server.Command("update world_boss {\"id\": 1, \"x\": -50, \"name\": \"Gorm\", \"place\": \"la Palude\", \"alive\": true}");
            game.Until(() => game.Screen.Contains("Gorm e' sveglio presso la Palude (50 m a ovest)!"));
        }

        [Fact]
        public void LettersAreReadAndThrownAway()
        {
            using var game = new Game(loggedIn: true);
            game.Enter();
            // One unread and one read letter make the notice count 1. Opening the tab sends
            // read_letters; the server's update to read then removes the count and the notice.
            game.Server.Command("insert letter {\"id\": 1, \"player\": \"me\", \"from\": \"Il Banchiere\", \"text\": \"Il tuo conto e' in rosso.\"}");
            game.Server.Command("insert letter {\"id\": 2, \"player\": \"me\", \"from\": \"Bettina\", \"text\": \"Grazie del pane.\", \"read\": true}");
            game.Until(() => game.Screen.Contains("Hai 1 lettera da leggere (Y, Lettere)"));
            Headless.Press("y");
            game.Frames(5);
            game.Click("Lettere (1)");
            Assert.Equal($"read_letters() from {game.Me}", game.Call("read_letters"));
            Assert.Contains("[nuova] Da: Il Banchiere", game.Screen);

            game.Server.Command("update letter {\"id\": 1, \"player\": \"me\", \"from\": \"Il Banchiere\", \"text\": \"Il tuo conto e' in rosso.\", \"read\": true}");
            // The trailing newline checks the tab label has lost its "(1)" count.
            game.Until(() => game.Screen.Contains("[x] Lettere\n") && !game.Screen.Contains("da leggere"));
            game.Click("Butta quelle lette");
            Assert.Equal($"clear_letters() from {game.Me}", game.Call("clear_letters"));
            // After the update both letters are read. The single Butta click is expected to delete
            // the one with id 2.
            game.Click("Butta");
            Assert.Equal($"delete_letter(id=2) from {game.Me}", game.Call("delete_letter"));
        }

        /// <summary>
        /// A 64-hex-digit identity for the second player, distinct from the local "me", used in
        /// party rows and messages.
        /// </summary>
        const string Bruno = "00000000000000000000000000000000000000000000000000000000000000b2";

        /// <summary>Opens the chat (T), types a line and sends it (Enter).</summary>
        static void Say(Game game, string text)
        {
            // The frames after each step let the chat field open, take the text and send it before
            // the caller checks the log.
            Headless.Press("t");
            game.Frames(2);
            game.Type(text);
            game.Frames(2);
            Headless.Press("enter");
            game.Frames(2);
        }

        [Fact]
        public void PartyInviteAcceptTalkKickAndLeave()
        {
            using var game = new Game(loggedIn: true);
            game.Enter();
            // Chat slash commands become party reducers: /invita sends party_invite_name, /caccia
            // party_kick, /esci party_leave.
            Say(game, "/invita Bruno");
            Assert.Equal($"party_invite_name(name=\"Bruno\") from {game.Me}", game.Call("party_invite_name"));

            // An invite row addressed to "me" shows the G prompt. G accepts it with a party_accept
            // call.
            game.Server.Command($"insert party_invite {{\"id\": 1, \"from\": \"{Bruno}\", \"to\": \"me\", \"from_name\": \"Bruno\", \"party_id\": 7}}");
            game.Until(() => game.Screen.Contains("Bruno ti invita nel gruppo: G per accettare"));
            Headless.Press("g");
            Assert.Equal($"party_accept() from {game.Me}", game.Call("party_accept"));

            // Deleting the invite clears the prompt. The party rows put both players in party 7,
            // and the other player's dead flag shows as "(a terra)".
            game.Server.Command("delete party_invite {\"id\": 1}");
            game.Server.Command($"insert player {{\"identity\": \"{Bruno}\", \"name\": \"Bruno\", \"online\": true, \"hp\": 0, \"max_hp\": 100, \"dead\": true}}");
            game.Server.Command($"insert party_member {{\"player\": \"{Bruno}\", \"party_id\": 7, \"leader\": true}}");
            game.Server.Command("insert party_member {\"player\": \"me\", \"party_id\": 7}");
            game.Until(() => game.Screen.Contains("Bruno  (a terra)"));
            Assert.DoesNotContain("ti invita", game.Screen);

            // "/g " sends the rest of the line on channel 1, the party channel.
            Say(game, "/g ci sei?");
            Assert.Equal($"send_chat(channel=1, text=\"ci sei?\") from {game.Me}", game.Call("send_chat"));
            game.Server.Command($"insert chat_message {{\"id\": 1, \"from\": \"{Bruno}\", \"name\": \"Bruno\", \"channel\": 1, \"party_id\": 7, \"text\": \"arrivo\"}}");
            // A channel 1 message for party 8 must not show, since the local player is in party 7:
            // party chat is filtered by party_id.
            game.Server.Command($"insert chat_message {{\"id\": 2, \"name\": \"Carla\", \"channel\": 1, \"party_id\": 8, \"text\": \"segreto\"}}");
            game.Until(() => game.Screen.Contains("[gruppo] Bruno: arrivo"));
            Assert.DoesNotContain("segreto", game.Screen);

            Say(game, "/caccia Bruno");
            Assert.Equal($"party_kick(name=\"Bruno\") from {game.Me}", game.Call("party_kick"));
            Say(game, "/esci");
            Assert.Equal($"party_leave() from {game.Me}", game.Call("party_leave"));
        }

        [Fact]
        public void TalkToAVillager()
        {
            using var game = new Game(loggedIn: true);
            game.Enter();
            // A profile row spawns a GameObject named "Abitante_" plus its id. The player then
            // stands 1 m from it to get the E prompt.
            game.Server.Command("insert npc_profile {\"id\": \"berto\", \"name\": \"Berto\", \"title\": \"Oste\", \"x\": 20, \"z\": 20}");
            game.Until(() => GameObject.Find("Abitante_berto") != null);
            Object.FindFirstObjectByType<Custode.Player.PlayerMovement>().transform.position = new Vector3(21f, 0f, 20f);
            game.Until(() => game.Screen.Contains("E: parla con Berto"));
            Headless.Press("e");
            game.Frames(3);
            game.Type("hai una stanza?");
            Headless.Press("enter");
            Assert.Equal($"talk_to_npc(npc=\"berto\", text=\"hai una stanza?\") from {game.Me}", game.Call("talk_to_npc"));
            // Player movement stays off while the dialogue is open and comes back after Escape.
            Assert.False(Object.FindFirstObjectByType<Custode.Player.PlayerMovement>().enabled);

            // While the row is pending, the dialogue shows the thinking line. Updating it without
            // pending and inserting a from_npc reply replaces that line with the answer.
            game.Server.Command("insert npc_message {\"id\": 1, \"player\": \"me\", \"npc\": \"berto\", \"text\": \"hai una stanza?\", \"pending\": true}");
            game.Until(() => game.Screen.Contains("Tu: hai una stanza?") && game.Screen.Contains("Berto ci pensa..."));
            game.Server.Command("update npc_message {\"id\": 1, \"player\": \"me\", \"npc\": \"berto\", \"text\": \"hai una stanza?\"}");
            game.Server.Command("insert npc_message {\"id\": 2, \"player\": \"me\", \"npc\": \"berto\", \"from_npc\": true, \"text\": \"Cinque ca la notte.\"}");
            game.Until(() => game.Screen.Contains("Berto: Cinque ca la notte.") && !game.Screen.Contains("ci pensa"));
            Headless.Press("escape");
            game.Until(() => !game.Screen.Contains("Berto  -  Oste"));
            Assert.True(Object.FindFirstObjectByType<Custode.Player.PlayerMovement>().enabled);
        }

        [Fact]
        public void TalkToAster()
        {
            using var game = new Game(loggedIn: true);
            game.Enter();
            // Aster needs no profile row; (-4, 0, 4) is close enough for the prompt. Both movement
            // and the camera orbit input are turned off while talking.
            Object.FindFirstObjectByType<Custode.Player.PlayerMovement>().transform.position = new Vector3(-4f, 0f, 4f);
            game.Until(() => game.Screen.Contains("Premi E per parlare con Aster"));
            Headless.Press("e");
            game.Frames(3);
            Assert.Contains("Aster  -  Alto Maestro, il Custode", game.Screen);
            Assert.False(Object.FindFirstObjectByType<Custode.Player.PlayerMovement>().enabled);
            Assert.False(Object.FindFirstObjectByType<Custode.CameraSystem.CameraOrbitInput>().enabled);
            game.Type("chi sei?");
            Headless.Press("enter");
            Assert.Equal($"talk_to_npc(npc=\"aster\", text=\"chi sei?\") from {game.Me}", game.Call("talk_to_npc"));

            game.Server.Command("insert npc_message {\"id\": 1, \"player\": \"me\", \"npc\": \"aster\", \"text\": \"chi sei?\", \"pending\": true}");
            game.Until(() => game.Screen.Contains("Tu: chi sei?") && game.Screen.Contains("Aster riflette..."));
            game.Server.Command("update npc_message {\"id\": 1, \"player\": \"me\", \"npc\": \"aster\", \"text\": \"chi sei?\"}");
            game.Server.Command("insert npc_message {\"id\": 2, \"player\": \"me\", \"npc\": \"aster\", \"from_npc\": true, \"text\": \"Il Custode.\"}");
            game.Until(() => game.Screen.Contains("Aster: Il Custode.") && !game.Screen.Contains("riflette"));
            Headless.Press("escape");
            game.Until(() => !game.Screen.Contains("Alto Maestro"));
            Assert.True(Object.FindFirstObjectByType<Custode.Player.PlayerMovement>().enabled);
        }

        /// <summary>
        /// Returns the text of the SegnoImpresa child under the named object, or null when the
        /// object or that child is absent.
        /// </summary>
        static string Mark(string owner) => GameObject.Find(owner)?.transform.Find("SegnoImpresa")?.GetComponent<TextMesh>().text;

        [Fact]
        public void QuestGiversAndTheBoardAreMarked()
        {
            using var game = new Game(loggedIn: true);
            game.Enter();
            game.Server.Command("insert npc_profile {\"id\": \"berto\", \"name\": \"Berto\", \"title\": \"Oste\", \"x\": 20, \"z\": 20}");
            game.Server.Command("insert npc_profile {\"id\": \"nina\", \"name\": \"Nina\", \"title\": \"Fornaia\", \"x\": 25, \"z\": 20}");
            // The giver string is the berto profile's name and title, so only that villager gets
            // "!", not nina. The board gets "!" too.
            game.Server.Command("insert quest_def {\"key\": \"lupi\", \"num\": 1, \"giver\": \"Berto l'Oste\", \"title\": \"Lupi alle porte\", \"count\": 3}");
            game.Until(() => Mark("Abitante_berto") == "!" && Mark("BachecaImprese") == "!");
            Assert.Null(Mark("Abitante_nina"));
            // Progress at the count (3 of 3) turns both marks from "!" to "?".
            game.Server.Command("insert quest_state {\"id\": 1, \"player\": \"me\", \"key\": \"lupi\", \"progress\": 3, \"active\": true}");
            game.Until(() => Mark("Abitante_berto") == "?" && Mark("BachecaImprese") == "?");

            // Standing by the board at (4, 0, 5) shows its J prompt. J then opens the journal on
            // the Imprese tab.
            Object.FindFirstObjectByType<Custode.Player.PlayerMovement>().transform.position = new Vector3(4f, 0f, 5f);
            game.Until(() => game.Screen.Contains("J  -  imprese di la Bacheca delle Imprese"));
            Headless.Press("j");
            game.Frames(3);
            Assert.Contains("[x] Imprese", game.Screen);
            Assert.Contains("Lupi alle porte", game.Screen);
        }

        [Fact]
        public void WorldNewsShowsNewChronicleEntries()
        {
            using var game = new Game(loggedIn: true);
            // An entry present before Enter is old news. 120 frames pass without the banner, and
            // only the later entry brings it up.
            game.Server.Command("insert chronicle_entry {\"id\": 1, \"text\": \"Kalendur fu fondata.\"}");
            game.Enter();
            game.Frames(120);
            Assert.DoesNotContain("ECO DELLE CRONACHE", game.Screen);
            game.Server.Command("insert chronicle_entry {\"id\": 2, \"text\": \"Anna ha abbattuto il Colosso.\"}");
            game.Until(() => game.Screen.Contains("ECO DELLE CRONACHE") && game.Screen.Contains("Anna ha abbattuto il Colosso."));

            Headless.Press("j");
            game.Frames(3);
            game.Click("Cronache");
            // The Cronache tab lists entries newest first, one per line.
            game.Until(() => game.Screen.Contains("- Anna ha abbattuto il Colosso.\n- Kalendur fu fondata."));
        }
    }
}
