// Stand-in for the SpacetimeDB C# client SDK: the protocol messages, one BSATN message per binary WebSocket frame.
// The server sends ServerMessage (002_SpacetimeDBClientApi/src/ServerMessage.cs); these are its variants, with only
// the fields the stand-ins use, and the client's own messages.
using System.Collections.Generic;

namespace SpacetimeDB.ClientApi
{
    public sealed class InitialConnection
    {
        public Identity Identity;
        public ConnectionId ConnectionId;
        public string Token;
    }

    /// <summary>Rows inserted into and deleted from one table, each row BSATN-encoded.</summary>
    public sealed class TableUpdate
    {
        public string TableName;
        public List<byte[]> Inserts = new();
        public List<byte[]> Deletes = new();
    }

    public sealed class SubscribeApplied
    {
        public uint RequestId;
        public List<TableUpdate> Tables = new();
    }

    public sealed class UnsubscribeApplied { }

    public sealed class SubscriptionError
    {
        public uint RequestId;
        public string Error;
    }

    public sealed class TransactionUpdate
    {
        public List<TableUpdate> Tables = new();
    }

    public sealed class OneOffQueryResult { }

    /// <summary>The outcome of one reducer call, sent to its caller.</summary>
    public sealed class ReducerResult
    {
        public uint RequestId;
        public string ReducerName;
        public byte[] Args;
        public bool Committed;
        public string Error;
    }

    public sealed class ProcedureResult { }

    public sealed class Subscribe
    {
        public uint RequestId;
        public List<string> QueryStrings = new();
    }

    public sealed class CallReducer
    {
        public uint RequestId;
        public string Reducer;
        public byte[] Args;
    }

    public sealed record ClientMessage : TaggedEnum<(Subscribe Subscribe, CallReducer CallReducer)>;
}
