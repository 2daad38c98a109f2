// Stand-in for the SpacetimeDB C# client SDK: the connection. One WebSocket to the server; every message received
// is queued by the socket's thread and applied (cache, callbacks) on the thread that calls FrameTick.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using SpacetimeDB.ClientApi;

namespace SpacetimeDB
{
    public interface IEventContext { }
    public interface IReducerEventContext { }
    public interface ISubscriptionEventContext { }
    public interface IProcedureEventContext { }
    public interface IRemoteDbContext { }
    public interface IErrorContext
    {
        Exception Event { get; }
    }
    public interface IDbContext<TTables, TReducers, TSubBuilder, TProcedures> { }

    public abstract record Event<R>;
    /// <summary>
    /// The SDK's ReducerEvent also carries the timestamp, the caller's identity and connection id,
    /// and a status rather than a bool; this stub keeps only the reducer, a commit flag and the
    /// error text.
    /// </summary>
    public sealed record ReducerEvent<R>(R Reducer, bool Committed, string? ErrorMessage);
    public sealed record ProcedureEvent;

    public interface IDbConnection
    {
        void InternalCallReducer(IReducerArgs args);
        void InternalSubscribe(ISubscriptionHandle handle, string[] querySqls);
    }

    public interface ISubscriptionHandle
    {
        void Applied(ISubscriptionEventContext context);
        void Failed(IErrorContext context, Exception error);
    }

    /// <summary>
    /// The SDK's subscription handle also offers Unsubscribe and its active and ended state; this
    /// stub's handle only registers itself and relays the applied and error callbacks.
    /// </summary>
    public abstract class SubscriptionHandleBase<TSubCtx, TErrCtx> : ISubscriptionHandle
    {
        readonly Action<TSubCtx>? onApplied;
        readonly Action<TErrCtx, Exception>? onError;

        protected SubscriptionHandleBase(IDbConnection conn, Action<TSubCtx>? onApplied, Action<TErrCtx, Exception>? onError, string[] querySqls)
        {
            this.onApplied = onApplied;
            this.onError = onError;
            conn.InternalSubscribe(this, querySqls);
        }

        public void Applied(ISubscriptionEventContext context) => onApplied?.Invoke((TSubCtx)context);
        public void Failed(IErrorContext context, Exception error) => onError?.Invoke((TErrCtx)context, error);
    }

    public abstract class RemoteBase
    {
        protected readonly IDbConnection conn;
        protected RemoteBase(IDbConnection conn) => this.conn = conn;
    }

    public sealed class DbConnectionBuilder<TConn> where TConn : IDbConnection, new()
    {
        string uri = "", module = "", token = "";
        Action<TConn, Identity, string>? onConnect;
        Action<Exception>? onConnectError;
        Action<TConn, Exception?>? onDisconnect;

        public DbConnectionBuilder<TConn> WithUri(string uri) { this.uri = uri; return this; }
        public DbConnectionBuilder<TConn> WithModuleName(string module) { this.module = module; return this; }
        public DbConnectionBuilder<TConn> WithToken(string? token) { this.token = token ?? ""; return this; }
        public DbConnectionBuilder<TConn> OnConnect(Action<TConn, Identity, string> callback) { onConnect += callback; return this; }
        public DbConnectionBuilder<TConn> OnConnectError(Action<Exception> callback) { onConnectError += callback; return this; }
        public DbConnectionBuilder<TConn> OnDisconnect(Action<TConn, Exception?> callback) { onDisconnect += callback; return this; }

        /// <summary>
        /// The SDK's Build throws when no URI or module name was set; this stub accepts the empty
        /// defaults, and the resulting bad address reaches the caller only through the
        /// connect-error callback on a later FrameTick.
        /// </summary>
        public TConn Build()
        {
            var conn = new TConn();
            ((IConnectable)conn).Connect(uri, module, token,
                (c, id, t) => onConnect?.Invoke((TConn)c, id, t), e => onConnectError?.Invoke(e), (c, e) => onDisconnect?.Invoke((TConn)c, e));
            return conn;
        }
    }

    interface IConnectable
    {
        void Connect(string uri, string module, string token, Action<object, Identity, string> onConnect,
            Action<Exception> onConnectError, Action<object, Exception?> onDisconnect);
    }

    public abstract class DbConnectionBase<TConn, TTables, TReducer> : IDbConnection, IConnectable
        where TConn : DbConnectionBase<TConn, TTables, TReducer>, new()
        where TTables : RemoteTablesBase
    {
        static readonly Dictionary<string, Type> reducerTypes = typeof(TReducer).GetNestedTypes()
            .Where(t => typeof(TReducer).IsAssignableFrom(t) && typeof(IReducerArgs).IsAssignableFrom(t))
            .ToDictionary(t => ((IReducerArgs)Activator.CreateInstance(t)!).ReducerName);

        readonly ConcurrentQueue<Action> received = new();
        readonly Channel<byte[]> outgoing = Channel.CreateUnbounded<byte[]>();
        readonly Dictionary<uint, ISubscriptionHandle> subscriptions = new();
        readonly ClientWebSocket socket = new();
        uint nextRequestId;
        Action<object, Identity, string>? onConnect;
        Action<object, Exception?>? onDisconnect;

        public abstract TTables Db { get; }
        public bool IsActive { get; private set; }
        public Identity? Identity { get; private set; }
        public ConnectionId ConnectionId { get; private set; }

        public static DbConnectionBuilder<TConn> Builder() => new();

        protected abstract IEventContext ToEventContext(Event<TReducer> Event);
        protected abstract IReducerEventContext ToReducerEventContext(ReducerEvent<TReducer> reducerEvent);
        protected abstract ISubscriptionEventContext MakeSubscriptionEventContext();
        protected abstract IErrorContext ToErrorContext(Exception exception);
        protected abstract IProcedureEventContext ToProcedureEventContext(ProcedureEvent procedureEvent);
        protected abstract bool Dispatch(IReducerEventContext context, TReducer reducer);

        void IConnectable.Connect(string uri, string module, string token, Action<object, Identity, string> onConnect,
            Action<Exception> onConnectError, Action<object, Exception?> onDisconnect)
        {
            this.onConnect = onConnect;
            this.onDisconnect = onDisconnect;
            if (token != "") socket.Options.SetRequestHeader("Authorization", "Bearer " + token);
            _ = Task.Run(async () =>
            {
                try
                {
                    // A malformed address fails as an unreachable server does: through the connect-error callback.
                    var target = new UriBuilder(uri.TrimEnd('/') + $"/v1/database/{module}/subscribe");
                    target.Scheme = target.Scheme == "https" ? "wss" : "ws";
                    await socket.ConnectAsync(target.Uri, CancellationToken.None);
                }
                catch (Exception e)
                {
                    received.Enqueue(() => onConnectError(e));
                    return;
                }
                _ = Task.Run(SendLoop);
                await ReceiveLoop();
            });
        }

        async Task SendLoop()
        {
            try
            {
                await foreach (var message in outgoing.Reader.ReadAllAsync())
                    await socket.SendAsync(message, WebSocketMessageType.Binary, true, CancellationToken.None);
            }
            catch (Exception) { }
        }

        async Task ReceiveLoop()
        {
            var buffer = new byte[64 * 1024];
            var message = new MemoryStream();
            try
            {
                while (true)
                {
                    var result = await socket.ReceiveAsync(buffer, CancellationToken.None);
                    if (result.MessageType == WebSocketMessageType.Close)
                    {
                        try { await socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None); } catch (Exception) { }
                        var reason = socket.CloseStatusDescription;
                        Closed(string.IsNullOrEmpty(reason) ? null : new Exception(reason));
                        return;
                    }
                    message.Write(buffer, 0, result.Count);
                    if (!result.EndOfMessage) continue;
                    var bytes = message.ToArray();
                    message.SetLength(0);
                    received.Enqueue(() => Handle(BSATN.Codec.Decode<ServerMessage>(bytes)));
                }
            }
            catch (Exception e)
            {
                Closed(e);
            }
        }

        void Closed(Exception? reason)
        {
            outgoing.Writer.TryComplete();
            received.Enqueue(() =>
            {
                if (!IsActive && Identity == null && reason == null) return;
                IsActive = false;
                onDisconnect?.Invoke(this, reason);
            });
        }

        /// <summary>Applies what the server sent since the last call and runs the callbacks, on this thread.</summary>
        public void FrameTick()
        {
            while (received.TryDequeue(out var action)) action();
        }

        public void Disconnect()
        {
            IsActive = false;
            outgoing.Writer.TryComplete();
            try
            {
                socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None).Wait(1000);
            }
            catch (Exception) { socket.Abort(); }
        }

        /// <summary>
        /// Unlike the SDK, this stub ignores UnsubscribeApplied, OneOffQueryResult and
        /// ProcedureResult, and skips a ReducerResult whose reducer name it does not know.
        /// </summary>
        void Handle(ServerMessage message)
        {
            switch (message.Variant)
            {
                case InitialConnection ic:
                    Identity = ic.Identity;
                    ConnectionId = ic.ConnectionId;
                    IsActive = true;
                    onConnect?.Invoke(this, ic.Identity, ic.Token);
                    break;
                case SubscribeApplied applied:
                    Apply(applied.Tables);
                    if (subscriptions.TryGetValue(applied.RequestId, out var handle)) handle.Applied(MakeSubscriptionEventContext());
                    break;
                case SubscriptionError error:
                    if (subscriptions.TryGetValue(error.RequestId, out var failed))
                    {
                        var e = new Exception(error.Error);
                        failed.Failed(ToErrorContext(e), e);
                    }
                    break;
                case TransactionUpdate update:
                    Apply(update.Tables);
                    break;
                case ReducerResult result:
                    if (!reducerTypes.TryGetValue(result.ReducerName, out var type)) break;
                    var reducer = (TReducer)BSATN.Codec.Decode(type, result.Args);
                    Dispatch(ToReducerEventContext(new ReducerEvent<TReducer>(reducer, result.Committed, result.Committed ? null : result.Error)), reducer);
                    break;
            }
        }

        void Apply(List<TableUpdate> updates)
        {
            foreach (var update in updates)
                Db.Tables.FirstOrDefault(t => t.RemoteTableName == update.TableName)?.Apply(update);
        }

        void Send(object variant) => outgoing.Writer.TryWrite(BSATN.Codec.Encode(ClientMessage.Of<ClientMessage>(variant)));

        public void InternalCallReducer(IReducerArgs args) =>
            Send(new CallReducer { RequestId = ++nextRequestId, Reducer = args.ReducerName, Args = BSATN.Codec.Encode(args) });

        public void InternalSubscribe(ISubscriptionHandle handle, string[] querySqls)
        {
            subscriptions[++nextRequestId] = handle;
            Send(new Subscribe { RequestId = nextRequestId, QueryStrings = querySqls.ToList() });
        }
    }
}
