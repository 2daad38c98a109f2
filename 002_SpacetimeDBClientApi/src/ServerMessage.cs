#nullable enable

using System;
using SpacetimeDB;
using SpacetimeDB.BSATN;

namespace SpacetimeDB.ClientApi
{
    [SpacetimeDB.Type]
    public partial record ServerMessage : SpacetimeDB.TaggedEnum<(
        InitialConnection InitialConnection,
        SubscribeApplied SubscribeApplied,
        UnsubscribeApplied UnsubscribeApplied,
        SubscriptionError SubscriptionError,
        TransactionUpdate TransactionUpdate,
        OneOffQueryResult OneOffQueryResult,
        ReducerResult ReducerResult,
        ProcedureResult ProcedureResult
    )>;
}
