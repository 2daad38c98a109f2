using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Custode.Server;
using SpacetimeDB;
using SpacetimeDB.Types;
using Xunit;

namespace Custode.Tests
{
    public class ConnectionTests
    {
        static void Until(DbConnection conn, Func<bool> done)
        {
            var clock = Stopwatch.StartNew();
            while (!done())
            {
                Assert.True(clock.Elapsed < TimeSpan.FromSeconds(10), "timed out");
                conn.FrameTick();
                Thread.Sleep(5);
            }
        }

        [Fact]
        public void ClientSeesSeededRowsCallsReducersAndReceivesChanges()
        {
            var seed = Path.GetTempFileName();
            File.WriteAllText(seed, "{\"wallet\": [{\"player\": \"" + new string('a', 64) + "\", \"copper\": 12}]}");
            using var server = new GameServer().Start("http://127.0.0.1:0", seed);

            Identity? me = null;
            string token = null;
            bool applied = false;
            var conn = DbConnection.Builder().WithUri(server.Url).WithModuleName("custode")
                .OnConnect((c, id, t) => { me = id; token = t; c.SubscriptionBuilder().OnApplied(_ => applied = true).SubscribeToAllTables(); })
                .Build();
            Until(conn, () => applied);
            Assert.Equal(12UL, Assert.Single(conn.Db.Wallet.Iter()).Copper);

            conn.Reducers.SendChat(0, "ciao");
            Until(conn, () => server.Log.Contains($"send_chat(channel=0, text=\"ciao\") from {me}"));

            server.Command("insert wallet {\"player\": \"me\", \"copper\": 99}");
            Until(conn, () => conn.Db.Wallet.Iter().Any(w => w.Player.Equals(me.Value) && w.Copper == 99));
            conn.Disconnect();

            // A returning token keeps its identity.
            Identity? again = null;
            var second = DbConnection.Builder().WithUri(server.Url).WithModuleName("custode").WithToken(token)
                .OnConnect((c, id, t) => again = id).Build();
            Until(second, () => again != null);
            Assert.Equal(me, again);
            second.Disconnect();
        }
    }
}
