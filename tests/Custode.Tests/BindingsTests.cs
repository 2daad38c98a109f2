/*
 * Checks the generated SpacetimeDB bindings at the byte level. Reducer arguments must be written
 * field by field in declaration order. Raw row bytes applied as table updates must be decoded and
 * kept in the client cache by primary key.
 */
using System;
using System.IO;
using System.Linq;
using SpacetimeDB;
using SpacetimeDB.ClientApi;
using SpacetimeDB.Types;
using Xunit;

namespace Custode.Tests
{
    public class BindingsTests
    {
        static Identity Id(byte b) => new Identity(Enumerable.Repeat(b, 32).ToArray());

        static byte[] Bytes(Action<BinaryWriter> write)
        {
            var stream = new MemoryStream();
            using (var writer = new BinaryWriter(stream)) write(writer);
            return stream.ToArray();
        }

        [Fact]
        public void ReducerArgumentsGoOnTheWireInFieldOrder()
        {
            var bytes = Bytes(w => new Reducer.SendChat.BSATN().Write(w, new Reducer.SendChat(3, "ciao")));
            // The expected bytes give the layout: the first argument as one byte (3), then the
            // string as a four-byte little-endian length (4) followed by its characters.
            Assert.Equal(new byte[] { 3, 4, 0, 0, 0, (byte)'c', (byte)'i', (byte)'a', (byte)'o' }, bytes);

            var move = Bytes(w => new Reducer.MovePlayer.BSATN().Write(w, new Reducer.MovePlayer(1f, 2f, 3f, 90f, 4f)));
            var back = new Reducer.MovePlayer.BSATN().Read(new BinaryReader(new MemoryStream(move)));
            Assert.Equal(new Reducer.MovePlayer(1f, 2f, 3f, 90f, 4f), back);
        }

        [Fact]
        public void RowsInColsOrderDecodeAndUpdateTheCacheByPrimaryKey()
        {
            var wallet = new DbConnection().Db.Wallet;
            // A wallet row is the 32-byte identity followed by the copper amount as an eight-byte
            // integer.
            byte[] Row(byte who, ulong copper) => Bytes(w => { w.Write(Enumerable.Repeat(who, 32).ToArray()); w.Write(copper); });
            wallet.Apply(new TableUpdate { Inserts = { Row(1, 50), Row(2, 7) } });
            // A delete and an insert for the same key act as an update, so only player 1 with 80
            // copper is left.
            wallet.Apply(new TableUpdate { Deletes = { Row(1, 50) }, Inserts = { Row(1, 80) } });
            wallet.Apply(new TableUpdate { Deletes = { Row(2, 7) } });

            var row = Assert.Single(wallet.Iter());
            Assert.Equal(Id(1), row.Player);
            Assert.Equal(80UL, row.Copper);
        }
    }
}
