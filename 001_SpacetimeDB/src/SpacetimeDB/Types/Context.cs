/*
 * Five sealed context classes give callbacks a view of one DbConnection, and each one also carries
 * the payload for its kind of callback. Every property and method reads through to the wrapped
 * connection each time it is used, so values such as IsActive and Identity show the connection's
 * current state, not its state when the context was built. The contexts differ only in their Event
 * field: a general event, a reducer event, an exception, a procedure event, or none for
 * subscriptions. Their constructors are internal, so code outside this assembly can receive these
 * contexts but cannot create them.
 */
#nullable enable

using System;

namespace SpacetimeDB.Types
{
    public sealed class EventContext
        : IEventContext,
            IRemoteDbContext,
            IDbContext<RemoteTables, RemoteReducers, SubscriptionBuilder, RemoteProcedures>
    {
        /// <summary>
        /// The only state shared with the connection; every forwarding member below goes through
        /// this reference.
        /// </summary>
        private readonly DbConnection conn;
        /// <summary>
        /// Set once in the constructor and readonly, so a handler sees the event that caused this
        /// callback for as long as it keeps the context.
        /// </summary>
        public readonly Event<Reducer> Event;

        public RemoteTables Db => conn.Db;
        public RemoteReducers Reducers => conn.Reducers;
        public RemoteProcedures Procedures => conn.Procedures;
        public bool IsActive => conn.IsActive;

        public void Disconnect()
        {
            conn.Disconnect();
        }

        public SubscriptionBuilder SubscriptionBuilder() => conn.SubscriptionBuilder();

        /// <summary>
        /// Nullable because it returns whatever the connection holds, which may be null.
        /// </summary>
        public Identity? Identity => conn.Identity;
        public ConnectionId ConnectionId => conn.ConnectionId;

        /// <summary>
        /// The context keeps no handler list of its own: add and remove go to the internal event on
        /// conn.Reducers. Handlers attached through any context land there, and removing one needs
        /// the same delegate instance.
        /// </summary>
        public event Action<ReducerEventContext, Exception>? OnUnhandledReducerError
        {
            add => Reducers.InternalOnUnhandledReducerError += value;
            remove => Reducers.InternalOnUnhandledReducerError -= value;
        }

        /// <summary>
        /// The tuple assignment sets both readonly fields together; the parameter name matches the
        /// field, so this.Event must be qualified.
        /// </summary>
        internal EventContext(DbConnection conn, Event<Reducer> Event) =>
            (this.conn, this.Event) = (conn, Event);
    }

    public sealed class ReducerEventContext
        : IReducerEventContext,
            IRemoteDbContext,
            IDbContext<RemoteTables, RemoteReducers, SubscriptionBuilder, RemoteProcedures>
    {
        private readonly DbConnection conn;
        public readonly ReducerEvent<Reducer> Event;

        public RemoteTables Db => conn.Db;
        public RemoteReducers Reducers => conn.Reducers;
        public RemoteProcedures Procedures => conn.Procedures;
        public bool IsActive => conn.IsActive;

        public void Disconnect()
        {
            conn.Disconnect();
        }

        public SubscriptionBuilder SubscriptionBuilder() => conn.SubscriptionBuilder();

        public Identity? Identity => conn.Identity;
        public ConnectionId ConnectionId => conn.ConnectionId;

        public event Action<ReducerEventContext, Exception>? OnUnhandledReducerError
        {
            add => Reducers.InternalOnUnhandledReducerError += value;
            remove => Reducers.InternalOnUnhandledReducerError -= value;
        }

        /// <summary>
        /// The reducer event is kept as a ReducerEvent&lt;Reducer&gt;, a separate type from the
        /// Event&lt;Reducer&gt; held by EventContext.
        /// </summary>
        internal ReducerEventContext(DbConnection conn, ReducerEvent<Reducer> reducerEvent) =>
            (this.conn, this.Event) = (conn, reducerEvent);
    }

    public sealed class ErrorContext
        : IErrorContext,
            IRemoteDbContext,
            IDbContext<RemoteTables, RemoteReducers, SubscriptionBuilder, RemoteProcedures>
    {
        private readonly DbConnection conn;
        public readonly System.Exception Event;
        /// <summary>
        /// The explicit interface member returns the same exception as the public field, so it
        /// reads the same whether the context is typed as ErrorContext or as IErrorContext.
        /// </summary>
        Exception IErrorContext.Event => Event;

        public RemoteTables Db => conn.Db;
        public RemoteReducers Reducers => conn.Reducers;
        public RemoteProcedures Procedures => conn.Procedures;
        public bool IsActive => conn.IsActive;

        public void Disconnect()
        {
            conn.Disconnect();
        }

        public SubscriptionBuilder SubscriptionBuilder() => conn.SubscriptionBuilder();

        public Identity? Identity => conn.Identity;
        public ConnectionId ConnectionId => conn.ConnectionId;

        public event Action<ReducerEventContext, Exception>? OnUnhandledReducerError
        {
            add => Reducers.InternalOnUnhandledReducerError += value;
            remove => Reducers.InternalOnUnhandledReducerError -= value;
        }

        internal ErrorContext(DbConnection conn, System.Exception error) =>
            (this.conn, this.Event) = (conn, error);
    }

    public sealed class SubscriptionEventContext
        : ISubscriptionEventContext,
            IRemoteDbContext,
            IDbContext<RemoteTables, RemoteReducers, SubscriptionBuilder, RemoteProcedures>
    {
        private readonly DbConnection conn;

        public RemoteTables Db => conn.Db;
        public RemoteReducers Reducers => conn.Reducers;
        public RemoteProcedures Procedures => conn.Procedures;
        public bool IsActive => conn.IsActive;

        public void Disconnect()
        {
            conn.Disconnect();
        }

        public SubscriptionBuilder SubscriptionBuilder() => conn.SubscriptionBuilder();

        public Identity? Identity => conn.Identity;
        public ConnectionId ConnectionId => conn.ConnectionId;

        public event Action<ReducerEventContext, Exception>? OnUnhandledReducerError
        {
            add => Reducers.InternalOnUnhandledReducerError += value;
            remove => Reducers.InternalOnUnhandledReducerError -= value;
        }

        /// <summary>
        /// This context carries no event payload, so the constructor needs only the connection.
        /// </summary>
        internal SubscriptionEventContext(DbConnection conn) => this.conn = conn;
    }

    public sealed class ProcedureEventContext
        : IProcedureEventContext,
            IRemoteDbContext,
            IDbContext<RemoteTables, RemoteReducers, SubscriptionBuilder, RemoteProcedures>
    {
        private readonly DbConnection conn;
        public readonly ProcedureEvent Event;

        public RemoteTables Db => conn.Db;
        public RemoteReducers Reducers => conn.Reducers;
        public RemoteProcedures Procedures => conn.Procedures;
        public bool IsActive => conn.IsActive;

        public void Disconnect()
        {
            conn.Disconnect();
        }

        public SubscriptionBuilder SubscriptionBuilder() => conn.SubscriptionBuilder();

        public Identity? Identity => conn.Identity;
        public ConnectionId ConnectionId => conn.ConnectionId;

        public event Action<ReducerEventContext, Exception>? OnUnhandledReducerError
        {
            add => Reducers.InternalOnUnhandledReducerError += value;
            remove => Reducers.InternalOnUnhandledReducerError -= value;
        }

        /// <summary>
        /// Stores the procedure's result event next to the connection, in the same way as the other
        /// contexts.
        /// </summary>
        internal ProcedureEventContext(DbConnection conn, ProcedureEvent Event) =>
            (this.conn, this.Event) = (conn, Event);
    }
}
