using System;
using System.Collections.Generic;
using Custode.Combat;
using Custode.Player;
using SpacetimeDB;
using SpacetimeDB.Types;
using UnityEngine;

namespace Custode.Network
{
    /// <summary>
    /// Collegamento al server di Kalendur: connessione, token del dispositivo,
    /// sottoscrizione a tutte le tabelle, posizione del giocatore verso il server
    /// e, dal server, giocatori remoti, nemici, mana e piano della torre.
    /// Sta nella scena: senza di lui DayNightCycle.Boot non costruisce il mondo.
    /// </summary>
    public class NetworkManager : MonoBehaviour
    {
        public const string ServerKey = "custode_server";
        public const string TokenKey = "custode_token";

        public static NetworkManager Instance { get; private set; }

        /// <summary>Messaggi per il giocatore (PlayerHUD li mostra).</summary>
        public static event Action<string> Announce;

        /// <summary>Indirizzo usato finche' non ne e' salvato un altro con SetServer.</summary>
        public string DefaultServer = "http://localhost:3000";
        [SerializeField] private string moduleName = "custode";

        /// <summary>Corpo, animator e avatar dei giocatori remoti (anche per NPC e anteprima).</summary>
        public GameObject RemoteModel;
        public RuntimeAnimatorController RemoteAnimator;
        public Avatar RemoteAvatar;

        public DbConnection Conn { get; private set; }
        public Identity LocalIdentity { get; private set; }
        public bool IsConnected { get; private set; }
        public bool IsSubscribed { get; private set; }
        public string LastError { get; private set; }
        public string CurrentToken { get; private set; }
        public int HighestFloor { get; private set; }
        public string ServerUri => PlayerPrefs.GetString(ServerKey, DefaultServer);

        /// <summary>Position updates go out at most ten times a second.</summary>
        private const float SendInterval = 0.1f;
        /// <summary>As SoundFX: 15 m/s or more is no step but a teleport.</summary>
        private const float TeleportSpeed = 15f;

        private readonly Dictionary<Identity, RemotePlayer> remotes = new Dictionary<Identity, RemotePlayer>();
        private readonly Dictionary<ulong, GameObject> enemies = new Dictionary<ulong, GameObject>();
        private readonly HashSet<Identity> seenPlayers = new HashSet<Identity>();
        private readonly HashSet<ulong> seenEnemies = new HashSet<ulong>();
        private readonly List<Identity> goneP = new List<Identity>();
        private readonly List<ulong> goneE = new List<ulong>();

        private PlayerMovement local;
        private float sendAt, lastAt;
        private bool measured;
        private Vector3 lastPos, sentPos;
        private float sentYaw, sentSpeed;
        // The own row's last position, and the positions sent lately: their echoes are no server move.
        private Vector3 rowPos;
        private bool rowSeen;
        private readonly Queue<Vector3> recentSent = new Queue<Vector3>();

        public static void Say(string message)
        {
            Announce?.Invoke(message);
        }

        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            // SetServer or SwitchCharacter called before Start has already connected.
            if (Conn == null)
                Connect(PlayerPrefs.GetString(TokenKey, ""));
        }

        private void OnDestroy()
        {
            if (Instance == this) Instance = null;
            if (Conn != null && Conn.IsActive) Conn.Disconnect();
        }

        /// <summary>Salva il nuovo indirizzo e si ricollega con la stessa identita'.</summary>
        public void SetServer(string uri)
        {
            PlayerPrefs.SetString(ServerKey, (uri ?? "").Trim());
            PlayerPrefs.Save();
            Connect(CurrentToken ?? PlayerPrefs.GetString(TokenKey, ""));
        }

        /// <summary>Si ricollega come un altro personaggio; "" chiede un'identita' nuova.</summary>
        public void SwitchCharacter(string token)
        {
            Connect(token ?? "");
        }

        private void Connect(string token)
        {
            if (Conn != null && Conn.IsActive) Conn.Disconnect();
            IsConnected = false;
            IsSubscribed = false;
            rowSeen = false;
            CurrentToken = token;
            DbConnection made = null;
            made = DbConnection.Builder()
                .WithUri(ServerUri)
                .WithModuleName(moduleName)
                .WithToken(string.IsNullOrEmpty(token) ? null : token)
                .OnConnect((c, identity, newToken) =>
                {
                    if (c != Conn) return;
                    LocalIdentity = identity;
                    IsConnected = true;
                    LastError = null;
                    // The device keeps this identity across restarts.
                    CurrentToken = newToken;
                    PlayerPrefs.SetString(TokenKey, newToken);
                    PlayerPrefs.Save();
                    c.SubscriptionBuilder()
                        .OnApplied(ctx => { if (c == Conn) IsSubscribed = true; })
                        .OnError((ctx, ex) => LastError = ex.Message)
                        .SubscribeToAllTables();
                })
                .OnConnectError(e => { if (made == Conn) LastError = e.Message; })
                .OnDisconnect((c, e) =>
                {
                    if (c != Conn) return;
                    IsConnected = false;
                    IsSubscribed = false;
                    if (e != null) LastError = e.Message;
                })
                .Build();
            // A failed reducer's text arrives verbatim (LoginScreen looks for "gia' in gioco").
            made.OnUnhandledReducerError += (ctx, ex) => LastError = ex.Message;
            Conn = made;
        }

        private void Update()
        {
            if (Conn == null) return;
            Conn.FrameTick();
            if (!IsConnected || !IsSubscribed) return;

            if (local == null) local = FindFirstObjectByType<PlayerMovement>();
            SyncLocal();
            SyncPlayers();
            SyncEnemies();
            SendMove();
        }

        /// <summary>Mana, vita e piano della torre del personaggio di questo dispositivo.</summary>
        private void SyncLocal()
        {
            foreach (PlayerTower t in Conn.Db.PlayerTower.Iter())
                if (t.Player.Equals(LocalIdentity)) { HighestFloor = t.HighestFloor; break; }
            if (local == null) return;
            var mana = local.GetComponent<Mana>();
            if (mana != null)
                foreach (PlayerMana m in Conn.Db.PlayerMana.Iter())
                    if (m.Player.Equals(LocalIdentity))
                    {
                        mana.ServerDriven = true;
                        mana.SetFromServer(m.Mana, m.MaxMana);
                        break;
                    }
            var health = local.GetComponent<Health>();
            foreach (SpacetimeDB.Types.Player p in Conn.Db.Player.Iter())
                if (p.Identity.Equals(LocalIdentity))
                {
                    FollowRow(new Vector3(p.X, p.Y, p.Z));
                    if (health != null)
                    {
                        health.ServerDriven = true;
                        health.SetFromServer(p.Dead ? 0 : p.Hp, p.MaxHp);
                    }
                    break;
                }
        }

        /// <summary>
        /// Il server sposta il giocatore (portale, piano, prigione): quando la sua riga salta dove nessun
        /// passo arriva, il giocatore va li'. Gli echi delle proprie move_player non lo riportano indietro.
        /// </summary>
        private void FollowRow(Vector3 at)
        {
            bool moved = rowSeen && at != rowPos;
            rowPos = at;
            rowSeen = true;
            if (!moved || recentSent.Contains(at)
                || Vector3.Distance(at, local.transform.position) < TeleportSpeed * SendInterval) return;
            // The CharacterController is off for the move, as in PlayerRespawn, so it does not undo it.
            var controller = local.GetComponent<CharacterController>();
            if (controller != null) controller.enabled = false;
            local.transform.position = at;
            if (controller != null) controller.enabled = true;
            lastPos = sentPos = at;
        }

        /// <summary>Un RemotePlayer per ogni altro giocatore in linea.</summary>
        private void SyncPlayers()
        {
            seenPlayers.Clear();
            foreach (SpacetimeDB.Types.Player p in Conn.Db.Player.Iter())
            {
                if (!p.Online || p.Identity.Equals(LocalIdentity)) continue;
                seenPlayers.Add(p.Identity);
                var pos = new Vector3(p.X, p.Y, p.Z);
                if (!remotes.TryGetValue(p.Identity, out RemotePlayer rp) || rp == null)
                {
                    rp = RemotePlayer.Create(RemoteModel, RemoteAnimator, RemoteAvatar, pos, p.Yaw);
                    remotes[p.Identity] = rp;
                }
                rp.SetState(pos, p.Yaw, p.Speed, p.Name);
            }
            goneP.Clear();
            foreach (var kv in remotes)
                if (!seenPlayers.Contains(kv.Key)) goneP.Add(kv.Key);
            foreach (var id in goneP)
            {
                if (remotes[id] != null) Destroy(remotes[id].gameObject);
                remotes.Remove(id);
            }
        }

        /// <summary>
        /// Un segnaposto "NemicoServer_id" per ogni riga Enemy. Resta anche da morto
        /// (vita a zero) perche' creature, cornice del bersaglio e aure lo seguono.
        /// </summary>
        private void SyncEnemies()
        {
            seenEnemies.Clear();
            foreach (Enemy e in Conn.Db.Enemy.Iter())
            {
                seenEnemies.Add(e.Id);
                if (!enemies.TryGetValue(e.Id, out GameObject go) || go == null)
                {
                    go = SpawnEnemy(e);
                    enemies[e.Id] = go;
                }
                // The row has no height: GroundSnap keeps the enemy on the ground.
                go.transform.SetPositionAndRotation(new Vector3(e.X, go.transform.position.y, e.Z),
                    Quaternion.Euler(0f, e.Yaw, 0f));
                go.GetComponent<Health>().SetFromServer(e.Dead ? 0 : e.Hp, e.MaxHp);
                var body = go.transform.Find("Corpo");
                if (body != null) body.gameObject.SetActive(!e.Dead);
            }
            goneE.Clear();
            foreach (var kv in enemies)
                if (!seenEnemies.Contains(kv.Key)) goneE.Add(kv.Key);
            foreach (var id in goneE)
            {
                if (enemies[id] != null) Destroy(enemies[id]);
                enemies.Remove(id);
            }
        }

        private static GameObject SpawnEnemy(Enemy e)
        {
            var go = new GameObject("NemicoServer_" + e.Id);
            go.transform.position = new Vector3(e.X, 0f, e.Z);
            // A CharacterController stays solid under GroundSnap, so CombatQuery still finds it.
            go.AddComponent<CharacterController>();
            go.AddComponent<ServerEnemy>().Id = e.Id;
            var health = go.AddComponent<Health>();
            health.Faction = Faction.Nemico;
            health.ServerDriven = true;
            var body = GameObject.CreatePrimitive(PrimitiveType.Cube);
            DestroyImmediate(body.GetComponent<Collider>());
            body.name = "Corpo";
            body.transform.SetParent(go.transform, false);
            body.transform.localPosition = new Vector3(0f, 0.9f, 0f);
            body.transform.localScale = new Vector3(0.8f, 1.8f, 0.8f);
            VisualUtil.SetColor(body.GetComponent<Renderer>(), new Color(0.55f, 0.15f, 0.12f));
            return go;
        }

        /// <summary>Manda posizione, yaw e velocita' del giocatore quando cambiano.</summary>
        private void SendMove()
        {
            if (local == null || Time.time < sendAt) return;
            sendAt = Time.time + SendInterval;
            var pos = local.transform.position;
            var step = pos - lastPos;
            step.y = 0f;
            // Ground speed since the last check; the first check has nothing to compare with.
            float dt = Time.time - lastAt;
            float speed = measured && dt > 0f ? step.magnitude / dt : 0f;
            measured = true;
            lastPos = pos;
            lastAt = Time.time;
            float yaw = local.transform.eulerAngles.y;
            if ((pos - sentPos).sqrMagnitude < 0.0001f && Mathf.Abs(yaw - sentYaw) < 0.5f
                && Mathf.Abs(speed - sentSpeed) < 0.05f)
                return;
            sentPos = pos;
            sentYaw = yaw;
            sentSpeed = speed;
            recentSent.Enqueue(pos);
            if (recentSent.Count > 20) recentSent.Dequeue();
            Conn.Reducers.MovePlayer(pos.x, pos.y, pos.z, yaw, speed);
        }
    }
}
