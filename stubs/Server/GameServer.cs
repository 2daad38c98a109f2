// Game-server stand-in (no game rules): keeps the bindings' tables in memory, answers subscriptions with their rows,
// sends every change made from the console to the subscribers, logs reducer calls and answers them as committed, and
// stands in for the e-mail code service (the code is printed instead of mailed).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.WebSockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using SpacetimeDB;
using SpacetimeDB.BSATN;
using SpacetimeDB.ClientApi;
using SpacetimeDB.Types;

namespace Custode.Server
{
    public sealed class GameServer : IDisposable
    {
        static readonly Dictionary<string, Type> reducerTypes = typeof(Reducer).GetNestedTypes()
            .Where(t => typeof(Reducer).IsAssignableFrom(t) && typeof(IReducerArgs).IsAssignableFrom(t))
            .ToDictionary(t => ((IReducerArgs)Activator.CreateInstance(t)!).ReducerName);

        /// <summary>
        /// This stub matches only SELECT * FROM &lt;table&gt;, and any other query gets a
        /// SubscriptionError. The SpacetimeDB server also accepts subscription queries with WHERE
        /// filters.
        /// </summary>
        static readonly Regex selectAll = new(@"^\s*SELECT\s+\*\s+FROM\s+(\w+)\s*;?\s*$", RegexOptions.IgnoreCase);

        sealed class Table
        {
            public readonly IRemoteTableHandle Handle;
            public readonly Dictionary<object, object> Rows = new();
            public Table(IRemoteTableHandle handle) => Handle = handle;
        }

        readonly object gate = new();
        readonly Dictionary<string, Table> tables = new DbConnection().Db.Tables.ToDictionary(t => t.RemoteTableName, t => new Table(t));
        readonly List<Client> clients = new();
        readonly Dictionary<string, string> codes = new();
        readonly List<string> log = new();
        Identity? lastIdentity;
        WebApplication? app;
        bool stopped;

        /// <summary>Each line the stand-in prints (connections, reducer calls, e-mail codes, command results).</summary>
        public event Action<string>? Logged;

        public IReadOnlyList<string> Log { get { lock (log) return log.ToArray(); } }

        /// <summary>The address it listens on (with the actual port when started on port 0).</summary>
        public string Url { get; private set; } = "";

        /// <summary>Cancelled when the host is asked to stop (Ctrl+C).</summary>
        public CancellationToken Stopping => app!.Lifetime.ApplicationStopping;

        /// <summary>Loads the seed file (if any) and starts listening on url, e.g. http://127.0.0.1:0.</summary>
        public GameServer Start(string url, string? seedPath = null)
        {
            if (seedPath != null) Load(seedPath);
            var builder = WebApplication.CreateSlimBuilder();
            builder.Logging.ClearProviders();
            builder.WebHost.UseUrls(url);
            app = builder.Build();
            app.UseWebSockets();
            app.Map("/v1/database/{module}/subscribe", Serve);
            app.MapPost("/auth/code", SendCode);
            app.MapPost("/auth/verify", VerifyCode);
            app.StartAsync().GetAwaiter().GetResult();
            Url = app.Urls.First();
            Write($"listening on {Url}");
            return this;
        }

        public async Task StopAsync()
        {
            if (app == null || stopped) return;
            lock (gate)
            {
                stopped = true;
                foreach (var client in clients) client.Close();
            }
            using var timeout = new CancellationTokenSource(1000);
            await app.StopAsync(timeout.Token);
        }

        public void Dispose()
        {
            StopAsync().GetAwaiter().GetResult();
            ((IDisposable?)app)?.Dispose();
        }

        void Write(string line)
        {
            lock (log) log.Add(line);
            Logged?.Invoke(line);
        }

        // ---------- console commands ----------

        /// <summary>Runs one console command (insert|update|delete table {json row}); returns and logs its result.</summary>
        public string Command(string line)
        {
            var parts = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return "";
            string result;
            try { result = Run(parts[0], parts.Length > 1 ? parts[1] : "", parts.Length > 2 ? parts[2] : ""); }
            catch (Exception e) { result = "error: " + e.Message; }
            Write(result);
            return result;
        }

        string Run(string verb, string name, string json)
        {
            if (verb != "insert" && verb != "update" && verb != "delete")
                return $"error: unknown command {verb} (insert|update|delete <table> <json row>, quit)";
            if (json == "") return $"error: usage: {verb} <table> <json row>";
            if (!tables.TryGetValue(name, out var table)) return $"error: unknown table {name}";
            using var doc = JsonDocument.Parse(json);
            lock (gate)
            {
                var row = ParseRow(table, doc.RootElement, true);
                var key = table.Handle.KeyOf(row);
                table.Rows.TryGetValue(key, out var old);
                if (verb == "insert" && old != null) return $"error: {name} already has a row with key {key}";
                if (verb != "insert" && old == null) return $"error: {name} has no row with key {key}";
                if (verb == "delete") table.Rows.Remove(key);
                else table.Rows[key] = row;
                var update = new TableUpdate { TableName = name };
                if (old != null) update.Deletes.Add(Codec.Encode(old));
                if (verb != "delete") update.Inserts.Add(Codec.Encode(row));
                var message = new TransactionUpdate { Tables = { update } };
                foreach (var client in clients) if (client.Tables.Contains(name)) client.Send(message);
                return $"{verb.TrimEnd('e')}ed {name} {key}";
            }
        }

        // ---------- rows from JSON ----------

        void Load(string path)
        {
            using var doc = JsonDocument.Parse(File.ReadAllText(path));
            int count = 0;
            foreach (var entry in doc.RootElement.EnumerateObject())
            {
                if (!tables.TryGetValue(entry.Name, out var table)) throw new FormatException($"{path}: unknown table {entry.Name}");
                foreach (var json in entry.Value.EnumerateArray())
                {
                    var row = ParseRow(table, json, false);
                    if (!table.Rows.TryAdd(table.Handle.KeyOf(row), row))
                        throw new FormatException($"{path}: two rows of {entry.Name} with key {table.Handle.KeyOf(row)}");
                    count++;
                }
            }
            Write($"seed {path}: {count} rows");
        }

        /// <summary>The row's columns: its public fields in declaration order, named as their [DataMember].</summary>
        static IEnumerable<(string Name, FieldInfo Field)> Columns(Type type) =>
            Codec.Fields(type).Select(f => (f.GetCustomAttribute<DataMemberAttribute>()?.Name ?? f.Name, f));

        object ParseRow(Table table, JsonElement json, bool allowMe)
        {
            if (json.ValueKind != JsonValueKind.Object) throw new FormatException($"a row of {table.Handle.RemoteTableName} is a JSON object");
            var type = table.Handle.RowType;
            var row = RuntimeHelpers.GetUninitializedObject(type);
            type.GetConstructor(Type.EmptyTypes)?.Invoke(row, null);
            var columns = Columns(type).ToList();
            foreach (var (_, field) in columns)
                if (field.FieldType == typeof(string) && field.GetValue(row) == null) field.SetValue(row, "");
            foreach (var property in json.EnumerateObject())
            {
                var field = columns.FirstOrDefault(c => c.Name == property.Name).Field
                    ?? throw new FormatException($"{table.Handle.RemoteTableName} has no column {property.Name}");
                try { field.SetValue(row, Value(field.FieldType, property.Value, allowMe)); }
                catch (Exception e) { throw new FormatException($"column {property.Name}: {e.Message}"); }
            }
            return row;
        }

        object Value(Type type, JsonElement json, bool allowMe)
        {
            if (type == typeof(string)) return json.GetString() ?? "";
            if (type == typeof(bool)) return json.GetBoolean();
            if (type == typeof(byte)) return json.GetByte();
            if (type == typeof(int)) return json.GetInt32();
            if (type == typeof(uint)) return json.GetUInt32();
            if (type == typeof(long)) return json.GetInt64();
            if (type == typeof(ulong)) return json.GetUInt64();
            if (type == typeof(float)) return json.GetSingle();
            if (type != typeof(Identity)) throw new FormatException($"a {type.Name} can't be written in JSON here");
            var hex = json.GetString() ?? "";
            if (hex != "me") return new Identity(Convert.FromHexString(hex));
            if (!allowMe) throw new FormatException("\"me\" is for console commands only");
            return lastIdentity ?? throw new FormatException("no client has connected yet");
        }

        // ---------- the WebSocket protocol ----------

        sealed class Client
        {
            public readonly WebSocket Socket;
            public readonly Identity Identity;
            public readonly HashSet<string> Tables = new();
            readonly Channel<byte[]> outgoing = Channel.CreateUnbounded<byte[]>();

            public Client(WebSocket socket, Identity identity) { Socket = socket; Identity = identity; }

            public void Send(object variant) => outgoing.Writer.TryWrite(Codec.Encode(ServerMessage.Of<ServerMessage>(variant)));

            public void Close() => outgoing.Writer.TryComplete();

            /// <summary>Sends the queued messages in order, then the close frame.</summary>
            public async Task SendLoop()
            {
                try
                {
                    await foreach (var message in outgoing.Reader.ReadAllAsync())
                        await Socket.SendAsync(message, WebSocketMessageType.Binary, true, CancellationToken.None);
                    if (Socket.State is WebSocketState.Open or WebSocketState.CloseReceived)
                        await Socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None);
                }
                catch (Exception) { }
            }
        }

        async Task Serve(HttpContext context)
        {
            if (!context.WebSockets.IsWebSocketRequest) { context.Response.StatusCode = 400; return; }
            // The identity follows from the token, so a returning token keeps its identity.
            var auth = context.Request.Headers.Authorization.ToString();
            // Here any bearer string is taken as the token, a random hex one is made when none is
            // given, and the identity is the SHA-256 of that text. The SpacetimeDB server instead
            // issues signed JWTs, checks them, and derives the identity from their claims.
            var token = auth.StartsWith("Bearer ") ? auth.Substring(7).Trim() : "";
            if (token == "") token = Convert.ToHexString(RandomNumberGenerator.GetBytes(32)).ToLowerInvariant();
            var client = new Client(await context.WebSockets.AcceptWebSocketAsync(), new Identity(SHA256.HashData(Encoding.UTF8.GetBytes(token))));
            var sending = client.SendLoop();
            lock (gate)
            {
                clients.Add(client);
                lastIdentity = client.Identity;
                client.Send(new InitialConnection { Identity = client.Identity, ConnectionId = new ConnectionId(RandomNumberGenerator.GetBytes(16)), Token = token });
                if (stopped) client.Close();
            }
            Write($"connected {client.Identity}");
            try { await Receive(client); }
            catch (Exception) { } // the socket broke: the client is gone
            lock (gate) clients.Remove(client);
            client.Close();
            await sending;
            Write($"disconnected {client.Identity}");
        }

        async Task Receive(Client client)
        {
            var buffer = new byte[64 * 1024];
            var message = new MemoryStream();
            while (true)
            {
                var result = await client.Socket.ReceiveAsync(buffer, CancellationToken.None);
                if (result.MessageType == WebSocketMessageType.Close) return;
                message.Write(buffer, 0, result.Count);
                if (!result.EndOfMessage) continue;
                var bytes = message.ToArray();
                message.SetLength(0);
                try
                {
                    // This stub answers only Subscribe and CallReducer and drops any other client
                    // message variant without a reply. The SpacetimeDB server also handles
                    // requests such as unsubscribing and one-off queries.
                    switch (Codec.Decode<ClientMessage>(bytes).Variant)
                    {
                        case Subscribe subscribe: Subscribe(client, subscribe); break;
                        case CallReducer call: CallReducer(client, call); break;
                    }
                }
                catch (Exception e) { Write($"error: bad message from {client.Identity}: {e.Message}"); }
            }
        }

        void Subscribe(Client client, Subscribe subscribe)
        {
            lock (gate)
            {
                var applied = new SubscribeApplied { RequestId = subscribe.RequestId };
                foreach (var query in subscribe.QueryStrings)
                {
                    var match = selectAll.Match(query);
                    if (!match.Success || !tables.TryGetValue(match.Groups[1].Value, out var table))
                    {
                        client.Send(new SubscriptionError { RequestId = subscribe.RequestId, Error = $"no table for query: {query}" });
                        Write($"subscription error from {client.Identity}: {query}");
                        return;
                    }
                    applied.Tables.Add(new TableUpdate { TableName = table.Handle.RemoteTableName, Inserts = table.Rows.Values.Select(Codec.Encode).ToList() });
                }
                foreach (var update in applied.Tables) client.Tables.Add(update.TableName);
                client.Send(applied);
            }
            Write($"subscribed {client.Identity} to {subscribe.QueryStrings.Count} queries");
        }

        void CallReducer(Client client, CallReducer call)
        {
            // In this stub the call changes no table, so no TransactionUpdate follows and
            // subscribers see nothing new. On the SpacetimeDB server, the module's reducer runs,
            // may fail, and sends its row changes to subscribers.
            var result = new ReducerResult { RequestId = call.RequestId, ReducerName = call.Reducer, Args = call.Args, Committed = true, Error = "" };
            if (reducerTypes.TryGetValue(call.Reducer, out var type))
            {
                var args = Codec.Decode(type, call.Args);
                Write($"{call.Reducer}({string.Join(", ", Columns(type).Select(c => c.Name + "=" + StringUtil.GenericToString(c.Field.GetValue(args))))}) from {client.Identity}");
            }
            else
            {
                Write($"unknown reducer {call.Reducer} from {client.Identity}");
                result.Committed = false;
                result.Error = $"no reducer {call.Reducer}";
            }
            lock (gate) client.Send(result);
        }

        // ---------- the e-mail code service ----------

        async Task SendCode(HttpContext context)
        {
            var email = Field(await ReadBody(context), "email");
            if (email == "") { await Answer(context, 400, "", 0, "Manca l'indirizzo email."); return; }
            var code = RandomNumberGenerator.GetInt32(1000000).ToString("D6");
            lock (gate) codes[email] = code;
            Write($"code {email} {code}");
            await Answer(context, 200, "", 0, "");
        }

        async Task VerifyCode(HttpContext context)
        {
            var body = await ReadBody(context);
            var email = Field(body, "email");
            var code = Field(body, "code");
            bool ok;
            lock (gate) ok = email != "" && code != "" && codes.TryGetValue(email, out var sent) && sent == code && codes.Remove(email);
            if (!ok) { await Answer(context, 400, "", 0, "Codice sbagliato o scaduto."); return; }
            Write($"verified {email}");
            await Answer(context, 200, Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant(),
                DateTimeOffset.UtcNow.AddMinutes(15).ToUnixTimeSeconds(), "");
        }

        static async Task<JsonElement> ReadBody(HttpContext context)
        {
            try { return (await JsonDocument.ParseAsync(context.Request.Body)).RootElement; }
            catch (JsonException) { return default; }
        }

        static string Field(JsonElement body, string name) =>
            body.ValueKind == JsonValueKind.Object && body.TryGetProperty(name, out var value) && value.ValueKind == JsonValueKind.String
                ? value.GetString()!.Trim() : "";

        static Task Answer(HttpContext context, int status, string ticket, long expiry, string error)
        {
            context.Response.StatusCode = status;
            return context.Response.WriteAsJsonAsync(new { ticket, expiry, error });
        }
    }
}
