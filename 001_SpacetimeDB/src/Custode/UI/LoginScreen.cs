/*
 * Runs a single login overlay that signs a player into an account by email and password, confirms
 * new accounts and password resets with an emailed code, and then lets them pick or create a
 * character. The password is hashed on the device into two separate values: one proves the login
 * to the server, and the other unwraps the account key that seals each character's token. Email
 * codes go over HTTP POST to the server's auth path, while account actions go through SpacetimeDB
 * reducers. Update watches the replicated tables to move between steps, and OnGUI draws the
 * current step and turns clicks into the same actions. The static Done flag ends the overlay and
 * lets player movement resume.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using SpacetimeDB;
using SpacetimeDB.Types;
using Custode.Network;
using Custode.Player;

namespace Custode.UI
{
    /// <summary>
    /// Ingresso di una schermata sola, in tre tempi.
    ///
    ///   1) ACCESSO   email + password: entri, crei l'account o rifai la password.
    ///   2) CODICE    per creare l'account o rifare la password arriva un codice per email
    ///                (se il server non manda email, l'account si crea senza).
    ///   3) PERSONAGGI scegli con chi entrare tra quelli collegati all'account, o ne crei uno nuovo.
    ///
    /// La password non esce mai in chiaro: al server va un'impronta calcolata qui, e da una seconda
    /// impronta si ricava la chiave che apre la chiave dell'account; con questa si sigillano le chiavi
    /// dei personaggi.
    /// </summary>
    public class LoginScreen : MonoBehaviour
    {
        /// <summary>
        /// Static, so every part of the game reads the same flag; once it is set, OnGUI draws
        /// nothing and Update only hands movement back to the player.
        /// </summary>
        public static bool Done;
        public static bool IsOpen => !Done;

        /// <summary>
        /// Runs after the first scene loads and creates at most one persistent instance, so a
        /// LoginScreen already placed in the scene is kept and no second one is added.
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
        static void Boot()
        {
            // Without this check a scene that already contains the component would end up with two
            // overlays drawing on top of each other.
            if (FindFirstObjectByType<LoginScreen>() != null) return;
            var go = new GameObject("Ingresso_Kalendur");
            DontDestroyOnLoad(go);
            go.AddComponent<LoginScreen>();
        }

        void Start()
        {
            // Prefills the last email that Enter saved, already normalised to lower case.
            email = PlayerPrefs.GetString("custode_email", "");
            var s = Resources.Load<Sprite>("Art/Caricamento");
            // The art may be imported either as a Sprite or as a plain Texture2D, so both loads
            // are tried; if neither exists, art stays null and OnGUI shows only the dark backdrop.
            art = s != null ? s.texture : Resources.Load<Texture2D>("Art/Caricamento");
        }

        enum Mode { Login, Register, Reset }
        /// <summary>
        /// Form and Code collect input, Waiting and Switching wait for a LoginSession row for the
        /// local identity, and Characters is reached from either waiting step once that row exists.
        /// </summary>
        enum Step { Form, Code, Waiting, Characters, Switching }
        Mode mode = Mode.Login;
        Step step = Step.Form;
        string email = "", pass = "", pass2 = "", code = "", message = "";
        /// <summary>
        /// authHex and wrapKeyHex are set together in Submit from the same email and password, and
        /// FinishWithTicket and the LoginAccount retries in Update reuse them.
        /// </summary>
        string authHex = "", wrapKeyHex = "", keyHex = "";
        byte[] accKey;                 // chiave dell'account, aperta qui
        bool emailService = true;      // il server manda l'email (se no, ricordatelo)
        /// <summary>
        /// autoLogin allows Update to resend LoginAccount while switching; released makes sure
        /// movement is handed back only once after Done.
        /// </summary>
        bool autoLogin, released, busy;
        /// <summary>
        /// waitUntil is the deadline for Step.Waiting. sentAt is when the last login was sent while
        /// switching: Play and NewCharacter set it 3 seconds ahead, so the first retry comes about
        /// 5 seconds after the switch.
        /// </summary>
        float waitUntil, sentAt;
        Identity? wantIdentity;        // identita' con cui entrare (se presente)
        /// <summary>
        /// Either empty or "bind"; while it is "bind", Update links the current identity to the
        /// account as soon as a session appears, then enters the game.
        /// </summary>
        string pendingBind = "";       // collego il personaggio appena nato al tuo account
        /// <summary>
        /// Highest PlayerEvent Id already shown, so older server messages are not shown again.
        /// </summary>
        ulong lastEventSeen;
        Vector2 scroll;
        Texture art;
        Custode.Player.PlayerMovement mover;

        // ---------- crittografia (sul dispositivo, niente di segreto in chiaro) ----------

        static string Hex(byte[] b)
        {
            // Two lowercase hex digits per byte: the bytes 0x0a, 0xff become "0aff", so a 32-byte
            // hash always gives 64 characters.
            var sb = new System.Text.StringBuilder(b.Length * 2);
            foreach (var x in b) sb.Append(x.ToString("x2"));
            return sb.ToString();
        }

        static byte[] Unhex(string h)
        {
            // Reads two characters per byte and drops an odd trailing character; a 64-character
            // string becomes 32 bytes, which is the AES-256 key length used by Seal and Open.
            var b = new byte[h.Length / 2];
            for (int i = 0; i < b.Length; i++) b[i] = System.Convert.ToByte(h.Substring(i * 2, 2), 16);
            return b;
        }

        static string Sha(string s)
        {
            using var h = System.Security.Cryptography.SHA256.Create();
            // SHA-256 over the UTF-8 bytes, returned as 64 lowercase hex characters.
            return Hex(h.ComputeHash(System.Text.Encoding.UTF8.GetBytes(s)));
        }

        static string Norm(string e) => (e ?? "").Trim().ToLowerInvariant();

        // Identita' dell'account, ricavata dall'email.
        static string Aid(string e) => Sha("custode-aid|" + Norm(e)).Substring(0, 32);

        // Due impronte diverse dalla stessa password: una per accedere, una per proteggere la chiave.
        static string Auth(string e, string p) => Sha("custode-auth|" + Norm(e) + "|" + p);
        /// <summary>
        /// PBKDF2 with SHA-256 and 20000 iterations, salted with the normalised email under its own
        /// prefix. The result therefore differs from Auth even for the same password, and it is
        /// costly to compute many times.
        /// </summary>
        static string WrapKey(string e, string p)
        {
            using var d = new System.Security.Cryptography.Rfc2898DeriveBytes(p,
                System.Text.Encoding.UTF8.GetBytes("custode-wrap|" + Norm(e)), 20000,
                System.Security.Cryptography.HashAlgorithmName.SHA256);
            // 32 derived bytes, so wrapKeyHex is always 64 hex characters, which is the length
            // XorHex expects.
            return Hex(d.GetBytes(32));
        }
        static string XorHex(string a, string b)
        {
            // Works one hex digit at a time over exactly 64 characters, so both inputs must be at
            // least that long: for example 'a' (10) XOR '3' (3) gives '9'.
            var sb = new System.Text.StringBuilder(64);
            for (int i = 0; i < 64; i++)
                sb.Append((Convert.ToInt32(a[i].ToString(), 16) ^ Convert.ToInt32(b[i].ToString(), 16)).ToString("x"));
            return sb.ToString();
        }

        // Sigilla e apri un token con la chiave dell'account (AES-CBC, IV in testa).
        static string Seal(byte[] key, string token)
        {
            // A fresh random IV is made for every call, so sealing the same token twice gives
            // different text.
            using var a = System.Security.Cryptography.Aes.Create();
            a.Key = key; a.GenerateIV(); a.Mode = System.Security.Cryptography.CipherMode.CBC;
            a.Padding = System.Security.Cryptography.PaddingMode.PKCS7;
            var plain = System.Text.Encoding.UTF8.GetBytes(token);
            byte[] cipher;
            using (var e = a.CreateEncryptor()) cipher = e.TransformFinalBlock(plain, 0, plain.Length);
            // Layout is IV (16 bytes) followed by the ciphertext: a 10-byte token pads to 16
            // bytes, giving 32 bytes in total and a 44-character base64 string. Open reads this
            // exact layout.
            var all = new byte[a.IV.Length + cipher.Length];
            Buffer.BlockCopy(a.IV, 0, all, 0, a.IV.Length);
            Buffer.BlockCopy(cipher, 0, all, a.IV.Length, cipher.Length);
            return Convert.ToBase64String(all);
        }
        /// <summary>
        /// Returns null instead of throwing for bad base64, a blob shorter than the IV, or a
        /// padding error from a wrong key; Play treats null as a key it cannot open.
        /// </summary>
        static string Open(byte[] key, string blob)
        {
            try
            {
                var all = Convert.FromBase64String(blob);
                using var a = System.Security.Cryptography.Aes.Create();
                a.Key = key; a.Mode = System.Security.Cryptography.CipherMode.CBC;
                a.Padding = System.Security.Cryptography.PaddingMode.PKCS7;
                // The first 16 bytes are the IV that Seal put at the front; decryption starts
                // after them.
                var iv = new byte[16]; Buffer.BlockCopy(all, 0, iv, 0, 16); a.IV = iv;
                using var d = a.CreateDecryptor();
                return System.Text.Encoding.UTF8.GetString(d.TransformFinalBlock(all, 16, all.Length - 16));
            }
            catch { return null; }
        }

        // ---------- chiamate HTTP al server ----------

        string AuthUrl(string path)
        {
            // With no NetworkManager the base is empty, so the request goes to a relative
            // "/auth/..." path.
            var nm = NetworkManager.Instance;
            var b = nm != null ? nm.ServerUri : "";
            // Removes one trailing slash so the result contains a single "/auth/" and not a double
            // slash.
            if (b.EndsWith("/")) b = b.Substring(0, b.Length - 1);
            return b + "/auth/" + path;
        }
        /// <summary>
        /// Coroutine that always calls done exactly once; the callback runs on the main thread,
        /// which is why it can change UI fields directly.
        /// </summary>
        IEnumerator Post(string path, string json, Action<long, string> done)
        {
            using var req = new UnityWebRequest(AuthUrl(path), "POST");
            req.uploadHandler = new UploadHandlerRaw(System.Text.Encoding.UTF8.GetBytes(json));
            req.downloadHandler = new DownloadHandlerBuffer();
            req.SetRequestHeader("Content-Type", "application/json");
            // Fifteen seconds, after which the request ends with no HTTP response.
            req.timeout = 15;
            yield return req.SendWebRequest();
            // A responseCode of 0 means no HTTP response arrived, and the callers handle it like a
            // server without the email service.
            done(req.responseCode, req.downloadHandler != null ? req.downloadHandler.text : "");
        }

        [Serializable] class CodeReq { public string email, purpose; }
        [Serializable] class VerifyReq { public string email, code, purpose; }
        /// <summary>
        /// A single shape for every auth reply: a successful verify fills ticket and expiry, and a
        /// failure fills error.
        /// </summary>
        [Serializable] class Ticket { public string ticket; public long expiry; public string error; }

        /// <summary>
        /// Register and Login both send "reg"; Login never reaches the code steps anyway.
        /// </summary>
        string Purpose() => mode == Mode.Reset ? "reset" : "reg";

        void SendCode()
        {
            busy = true; message = "Invio il codice a " + email + "...";
            StartCoroutine(Post("code", JsonUtility.ToJson(new CodeReq { email = Norm(email), purpose = Purpose() }),
                (status, body) =>
                {
                    busy = false;
                    // Only a 200 moves the flow on to the code step; busy is cleared first so the
                    // buttons become usable again.
                    if (status == 200) { step = Step.Code; message = "Ti ho mandato un codice di 6 cifre: controlla la posta (anche lo spam)."; return; }
                    // 404 or no answer at all is taken to mean the server has no email service.
                    if (status == 404 || status == 0)
                    {
                        // il server non parla di email: crea l'account senza il secondo passaggio
                        if (mode == Mode.Register) { emailService = false; message = "Le email non sono ancora attive su questo server: creo l'account senza codice."; FinishWithTicket("", 0); return; }
                        message = "Il recupero per email non e' ancora attivo su questo server.";
                        return;
                    }
                    var t = Safe(body);
                    // Shows the server's error text when the body parses and has one, otherwise a
                    // general retry message.
                    message = t != null && !string.IsNullOrEmpty(t.error) ? t.error : "Non riesco a mandare l'email: riprova tra un minuto.";
                }));
        }

        void VerifyCode()
        {
            busy = true;
            StartCoroutine(Post("verify", JsonUtility.ToJson(new VerifyReq { email = Norm(email), code = code.Trim(), purpose = Purpose() }),
                (status, body) =>
                {
                    busy = false;
                    var t = Safe(body);
                    // Needs both a 200 status and a non-empty ticket; anything else stays on the
                    // code step with an error.
                    if (status == 200 && t != null && !string.IsNullOrEmpty(t.ticket)) { FinishWithTicket(t.ticket, t.expiry); return; }
                    message = t != null && !string.IsNullOrEmpty(t.error) ? t.error : "Codice sbagliato o scaduto.";
                }));
        }

        /// <summary>
        /// Returns null for text JsonUtility cannot parse, such as an HTML error page, so the
        /// callers never throw while handling a reply.
        /// </summary>
        static Ticket Safe(string body)
        {
            try { return JsonUtility.FromJson<Ticket>(body); }
            catch { return null; }
        }

        /// <summary>
        /// Arriva qui quando l'email e' a posto: registro l'account o cambio la password sul
        /// server, poi aspetto che la sessione si apra.
        /// </summary>
        void FinishWithTicket(string ticket, long expiry)
        {
            // Requires that Submit has already set authHex and wrapKeyHex, since both are sent
            // from here.
            var nm = HudKit.Net;
            if (nm == null) { message = "Il server non risponde."; return; }
            try
            {
                if (mode == Mode.Register)
                {
                    // La chiave dell'account si crea qui, una volta sola: sigilla le chiavi dei
                    // personaggi collegati a questo account.
                    var raw = new byte[32];
                    // 32 bytes from the system's cryptographic random source; this becomes the
                    // account key used to seal character tokens for this session.
                    using (var r = System.Security.Cryptography.RandomNumberGenerator.Create()) r.GetBytes(raw);
                    keyHex = Hex(raw);
                    accKey = raw;
                    // An empty ticket with expiry 0 is what gets sent when the server has no email
                    // service.
                    nm.Conn.Reducers.RegisterAccount(Norm(email), authHex, keyHex, wrapKeyHex, ticket, expiry);
                }
                else
                    nm.Conn.Reducers.ResetPassword(Norm(email), authHex, wrapKeyHex, ticket, expiry);
            }
            catch { message = "Il server non risponde: riprova."; return; }
            // autoLogin is set here too, so a later character switch can log in again without the
            // form.
            autoLogin = true;
            step = Step.Waiting;
            // After 10 seconds with no session, Update returns to the form.
            waitUntil = Time.unscaledTime + 10f;
        }

        // ---------- stato, fotogramma per fotogramma ----------

        void Update()
        {
            // Looked up every frame until found, because the player object may spawn after this
            // component.
            if (mover == null) mover = FindFirstObjectByType<PlayerMovement>();
            if (Done)
            {
                // ingresso fatto: ridai il movimento al giocatore, una volta sola
                if (!released && mover != null && !CharacterCreation.IsOpen) { mover.enabled = true; released = true; }
                return;
            }
            // cursore libero SUBITO, prima ancora di aver finito di caricare: il movimento si
            // sospende e basta, si riprende da solo quando si entra
            if (mover != null && mover.enabled) mover.enabled = false;
            // The cursor is freed every frame while the overlay is open, since other code may lock
            // it again.
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            var nm = HudKit.Net;
            if (nm == null) return;

            // Each new event for this identity replaces the message, and Ids at or below
            // lastEventSeen are skipped.
            foreach (var ev in nm.Conn.Db.PlayerEvent.Iter())
                if (ev.Player.Equals(nm.LocalIdentity) && ev.Id > lastEventSeen)
                { lastEventSeen = ev.Id; message = ev.Text; }

            var ls = Session(nm);
            // While switching, the login is resent at most every 2 seconds until a session row for
            // the new identity appears.
            if (step == Step.Switching && autoLogin && ls == null && Time.unscaledTime > sentAt + 2f)
            {
                sentAt = Time.unscaledTime;
                try { nm.Conn.Reducers.LoginAccount(Norm(email), authHex); } catch { }
            }

            // A session row for the local identity means the server accepted the login.
            if ((step == Step.Waiting || step == Step.Switching) && ls != null)
            {
                // Waits for the AccountWrap row to reach the client; this return also skips the
                // Waiting timeout below for this frame.
                if (accKey == null && !UnlockKey(nm)) return;   // la chiave viene dal server
                // Il personaggio appena nato va collegato al mio account
                if (pendingBind == "bind" && !Bound(nm, nm.LocalIdentity))
                {
                    pendingBind = "";
                    var tok = nm.CurrentToken;
                    if (!string.IsNullOrEmpty(tok))
                        try { nm.Conn.Reducers.BindCharacter(Seal(accKey, tok)); } catch { }
                    Enter(); return;
                }
                // The switch has landed on the chosen character, so the game starts with no
                // further choice.
                if (wantIdentity.HasValue && wantIdentity.Value.Equals(nm.LocalIdentity)) { Enter(); return; }
                // A normal login, or a switch to a new empty identity, stops at the character
                // list.
                step = Step.Characters;
            }

            if (step == Step.Waiting && Time.unscaledTime > waitUntil)
            {
                step = Step.Form;
                // A server event that arrived in the meantime is kept in place of the general
                // timeout text.
                if (message.Length == 0) message = "Il server non risponde: riprova.";
            }
        }

        bool UnlockKey(NetworkManager nm)
        {
            // The account's Aid is recomputed from the email, so it matches the Aid the server
            // stores for that email.
            var want = Aid(email);
            foreach (var w in nm.Conn.Db.AccountWrap.Iter())
                if (w.Aid == want && w.Wrap.Length == 64)
                { accKey = Unhex(XorHex(w.Wrap, Sha(wrapKeyHex + "|wrap"))); return true; }
            return false;
        }

        void Enter()
        {
            // Clears the password, its repeat and the code from memory as soon as the player
            // enters.
            Done = true; pass = pass2 = code = "";
            PlayerPrefs.SetString("custode_email", Norm(email));
            PlayerPrefs.Save();
            Cursor.lockState = CursorLockMode.Locked;
        }

        static LoginSession Session(NetworkManager nm)
        {
            // Returns the first session of the local identity, or null, which Update reads as not
            // logged in yet.
            foreach (var s in nm.Conn.Db.LoginSession.Iter()) if (s.Player.Equals(nm.LocalIdentity)) return s;
            return null;
        }

        static bool Bound(NetworkManager nm, Identity id)
        {
            // True if any CharLink row points to this identity, whichever account it belongs to.
            foreach (var l in nm.Conn.Db.CharLink.Iter()) if (l.Character.Equals(id)) return true;
            return false;
        }

        static PlayerCharacter CharOf(NetworkManager nm, Identity id)
        {
            foreach (var c in nm.Conn.Db.PlayerCharacter.Iter()) if (c.Player.Equals(id)) return c;
            return null;
        }

        static string NameOf(NetworkManager nm, Identity id)
        {
            foreach (var p in nm.Conn.Db.Player.Iter()) if (p.Identity.Equals(id)) return p.Name;
            // "?" is shown for identities that have no Player row yet.
            return "?";
        }

        // ---------- azioni ----------

        void Submit(NetworkManager nm)
        {
            message = "";
            // The typed email is replaced by its normalised form, so the field shows what will
            // actually be sent.
            email = Norm(email);
            if (email.IndexOf('@') < 1 || email.LastIndexOf('.') < email.IndexOf('@')) { message = "Scrivi un indirizzo email valido."; return; }
            if (pass.Length < 8) { message = "La password deve avere almeno 8 caratteri."; return; }
            // Login has no repeat field, so the match is only checked when registering or
            // resetting.
            if (mode != Mode.Login && pass != pass2) { message = "Le due password non coincidono."; return; }

            authHex = Auth(email, pass);
            wrapKeyHex = WrapKey(email, pass);
            // Dropping the old key forces UnlockKey or registration to supply the key again for
            // these credentials.
            accKey = null;

            if (mode == Mode.Login)
            {
                try { nm.Conn.Reducers.LoginAccount(email, authHex); }
                catch { message = "Il server non risponde: riprova."; return; }
                autoLogin = true;
                step = Step.Waiting;
                waitUntil = Time.unscaledTime + 10f;
                return;
            }
            // se il server non parla di email creo senza codice
            if (!emailService && mode == Mode.Register) { FinishWithTicket("", 0); return; }
            SendCode();
        }

        void Play(NetworkManager nm, CharLink ac)
        {
            // Picking the character that is already connected needs no switch.
            if (ac.Character.Equals(nm.LocalIdentity)) { Enter(); return; }
            // A null result means the blob cannot be opened with the current account key, so the
            // switch is not started.
            var token = Open(accKey, ac.Blob);
            if (token == null) { message = "Non riesco ad aprire la chiave di questo personaggio."; return; }
            wantIdentity = ac.Character;
            // Update keeps sending LoginAccount until the switched identity has a session, and
            // enters when wantIdentity matches.
            step = Step.Switching;
            sentAt = Time.unscaledTime + 3f;
            message = "Entro con " + NameOf(nm, ac.Character) + "...";
            nm.SwitchCharacter(token);
        }

        /// <summary>
        /// Se l'identita' di questo dispositivo e' ancora libera la collego a questo account;
        /// se no ne parte una nuova di pacca.
        /// </summary>
        void NewCharacter(NetworkManager nm)
        {
            // The identity is free only if it has no character and no link; then it can be bound
            // as it is, without switching.
            bool deviceIdentityFree = CharOf(nm, nm.LocalIdentity) == null && !Bound(nm, nm.LocalIdentity);
            pendingBind = "bind";
            if (deviceIdentityFree)  // l'identita' di questo dispositivo e' libera: la collego e basta
            {
                 // Waiting with a session already present makes the next Update bind this identity
                 // and enter.
                 step = Step.Waiting;
                 waitUntil = Time.unscaledTime + 10f;
                 return;
            }
            wantIdentity = null;
            step = Step.Switching;
            sentAt = Time.unscaledTime + 3f;
            message = "Preparo un nuovo personaggio...";
            // An empty token is passed for a new identity; with wantIdentity null, Update stops at
            // the character list once the session appears.
            nm.SwitchCharacter("");
        }

        // ---------- disegno ----------

        void OnGUI()
        {
            if (Done) return;
            // A negative depth draws this overlay above other OnGUI content.
            GUI.depth = -100;
            float u = HudKit.U;
            HudKit.Box(new Rect(0, 0, Screen.width, Screen.height), new Color(0.03f, 0.025f, 0.06f, 1f));
            if (art != null) GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), art, ScaleMode.ScaleAndCrop);
            HudKit.Box(new Rect(0, 0, Screen.width, Screen.height), new Color(0, 0, 0, 0.35f));

            // The panel is at most 580 by 600 scaled units and keeps a 15-pixel margin: on an
            // 800-pixel-wide screen with a scale of 1 it is 580 wide, and on a 500-pixel screen it
            // is 470.
            float w = Mathf.Min(Screen.width - 30f, 580 * u);
            float h = Mathf.Min(Screen.height - 30f, 600 * u);
            var rect = new Rect((Screen.width - w) * 0.5f, (Screen.height - h) * 0.5f, w, h);
            HudKit.Box(rect, new Color(0.07f, 0.055f, 0.11f, 0.93f));
            HudKit.Frame(rect, HudKit.Gold, 2f * u);
            HudKit.Text(new Rect(rect.x, rect.y + 14 * u, w, 40 * u), "Custode", 34, HudKit.Gold, TextAnchor.MiddleCenter);
            HudKit.Text(new Rect(rect.x, rect.y + 54 * u, w, 24 * u), "Le Cronache di Kalendur", 16, HudKit.Parchment, TextAnchor.MiddleCenter);

            var nm = HudKit.Net;
            var body = HudKit.Label(15, HudKit.Parchment, TextAnchor.MiddleLeft);
            var note = new GUIStyle(HudKit.Label(14, new Color(1f, 0.85f, 0.6f), TextAnchor.UpperCenter)) { wordWrap = true };
            float x = rect.x + 40 * u, y = rect.y + 96 * u, fw = w - 80 * u;

            // Before the connection exists, only a status line is drawn: the network error if
            // there is one, otherwise the connecting text.
            if (nm == null)
            {
                var nmForErr = NetworkManager.Instance;
                var status = nmForErr != null && !string.IsNullOrEmpty(nmForErr.LastError) ? nmForErr.LastError : "Mi collego a Kalendur...";
                GUI.Label(new Rect(x, y, fw, 80 * u), status, note);
                return;
            }

            // Invio da tastiera: lo stesso di premere il bottone.
            bool enter = Event.current.type == EventType.KeyDown
                && (Event.current.keyCode == KeyCode.Return || Event.current.keyCode == KeyCode.KeypadEnter);

            // A Return or keypad Enter press counts as the main button only while that button is
            // enabled, so busy states ignore the key as well.
            if (step == Step.Form || step == Step.Waiting)
            {
                string title = mode == Mode.Login ? "Entra" : mode == Mode.Register ? "Crea il tuo account" : "Password dimenticata";
                HudKit.Text(new Rect(x, y, fw, 26 * u), title, 18, HudKit.Gold, TextAnchor.MiddleLeft);
                y += 32 * u;

                GUI.Label(new Rect(x, y, fw, 22 * u), "Email", body); y += 24 * u;
                email = GUI.TextField(new Rect(x, y, fw, 30 * u), email ?? "", 120); y += 38 * u;

                GUI.Label(new Rect(x, y, fw, 22 * u), mode == Mode.Reset ? "Nuova password" : "Password", body); y += 24 * u;
                pass = GUI.PasswordField(new Rect(x, y, fw, 30 * u), pass ?? "", '*', 64); y += 38 * u;

                if (mode != Mode.Login)
                {
                    GUI.Label(new Rect(x, y, fw, 22 * u), "Ripeti la password", body); y += 24 * u;
                    pass2 = GUI.PasswordField(new Rect(x, y, fw, 30 * u), pass2 ?? "", '*', 64); y += 38 * u;
                }

                // Inputs stay editable, but submitting is blocked while waiting or while a request
                // is in flight.
                GUI.enabled = step == Step.Form && !busy;
                string submitLabel = step == Step.Waiting || busy ? "Un momento..." : (mode == Mode.Login ? "Entra" : "Mandami il codice");
                if (GUI.Button(new Rect(x, y, fw, 38 * u), submitLabel) || (enter && GUI.enabled)) Submit(nm);
                y += 46 * u;

                if (mode == Mode.Login)
                {
                    if (GUI.Button(new Rect(x, y, fw * 0.49f, 28 * u), "Crea un account")) { mode = Mode.Register; message = ""; }
                    if (GUI.Button(new Rect(x + fw * 0.51f, y, fw * 0.49f, 28 * u), "Password dimenticata")) { mode = Mode.Reset; message = ""; }
                }
                else if (GUI.Button(new Rect(x, y, fw, 28 * u), "Torna all'ingresso")) { mode = Mode.Login; message = ""; }
                GUI.enabled = true;
            }
            else if (step == Step.Code)
            {
                HudKit.Text(new Rect(x, y, fw, 26 * u), "Il codice arrivato per email", 18, HudKit.Gold, TextAnchor.MiddleLeft);
                y += 34 * u;
                code = GUI.TextField(new Rect(x, y, fw, 34 * u), code ?? "", 6); y += 44 * u;
                // Confirm is enabled only once exactly six non-space characters have been typed;
                // the field allows no more than six.
                GUI.enabled = !busy && code.Trim().Length == 6;
                if (GUI.Button(new Rect(x, y, fw, 38 * u), busy ? "Un momento..." : "Conferma") || (enter && GUI.enabled)) VerifyCode();
                GUI.enabled = !busy;
                y += 46 * u;
                if (GUI.Button(new Rect(x, y, fw * 0.49f, 28 * u), "Rimanda il codice")) SendCode();
                if (GUI.Button(new Rect(x + fw * 0.51f, y, fw * 0.49f, 28 * u), "Indietro")) { step = Step.Form; message = ""; }
                GUI.enabled = true;
            }
            else if (step == Step.Characters)
            {
                var s = Session(nm);
                GUI.Label(new Rect(x, y, fw, 24 * u), "Account " + (s != null ? s.Display : "") + " - scegli il personaggio", body);
                y += 30 * u;

                // I personaggi collegati a questo account, dal piu' vecchio.
                var mine = new System.Collections.Generic.List<CharLink>();
                // Only links whose Aid matches the session's account are listed, oldest first by
                // Created.
                if (s != null) foreach (var l in nm.Conn.Db.CharLink.Iter()) if (l.Aid == s.Aid) mine.Add(l);
                mine.Sort((a, b) => a.Created.CompareTo(b.Created));

                // Quest'area rischia di uscire dallo schermo col crescere dei personaggi: la scroll.
                GUILayout.BeginArea(new Rect(x, y, fw, h - (y - rect.y) - 120 * u));
                scroll = GUILayout.BeginScrollView(scroll);
                var mineChar = CharOf(nm, nm.LocalIdentity);
                // Offered when this device already has a character that no account has claimed.
                if (mineChar != null && !Bound(nm, nm.LocalIdentity))
                {
                    GUILayout.Label("Su questo dispositivo c'e' gia' " + NameOf(nm, nm.LocalIdentity) + " (" + mineChar.Race + ", " + mineChar.Class + ", livello " + mineChar.Level + ").", body);
                    if (GUILayout.Button("Collega " + NameOf(nm, nm.LocalIdentity) + " al tuo account ed entra", GUILayout.Height(34 * u)))
                    {
                        // Seals the device's current token with the account key so the account can
                        // open it later through Play.
                        try { nm.Conn.Reducers.BindCharacter(Seal(accKey, nm.CurrentToken)); } catch { }
                        Enter();
                    }
                    GUILayout.Space(8);
                }
                foreach (var ac in mine)
                {
                    var pc = CharOf(nm, ac.Character);
                    if (GUILayout.Button(NameOf(nm, ac.Character) + (pc != null ? "  -  " + pc.Race + ", " + pc.Class + ", livello " + pc.Level : "  -  da creare"), GUILayout.Height(36 * u)))
                        Play(nm, ac);
                }
                // The empty hint is hidden when the unclaimed device character is on offer.
                if (mine.Count == 0 && (mineChar == null || Bound(nm, nm.LocalIdentity)))
                    GUILayout.Label("Nessun personaggio ancora: creane uno.", body);
                GUILayout.EndScrollView();
                GUILayout.EndArea();

                y = rect.yMax - 110 * u;
                // Creating characters is disabled once the account has 8 linked characters.
                GUI.enabled = mine.Count < 8;
                if (GUI.Button(new Rect(x, y, fw, 36 * u), "Nuovo personaggio")) NewCharacter(nm);
                GUI.enabled = true;
            }
            else if (step == Step.Waiting || step == Step.Switching)
            {
                GUI.Label(new Rect(x, y, fw, 40 * u), "Un momento...", note); y += 50 * u;
                var nmFail = NetworkManager.Instance;
                // When the connection dropped with an error, the error is shown as is if it
                // already says the character is in play elsewhere, otherwise a general hint about
                // closing the other session is shown.
                if (nmFail != null && !nmFail.IsConnected && !string.IsNullOrEmpty(nmFail.LastError))
                    GUI.Label(new Rect(x, y, fw, 60 * u), nmFail.LastError.Contains("gia' in gioco") ? nmFail.LastError : "Se il personaggio e' gia' in gioco altrove, chiudilo li' e aspetta un minuto.", note);
            }

            // The message line sits at the bottom of the panel in every step.
            if (message.Length > 0)
                GUI.Label(new Rect(x, rect.yMax - 64 * u, fw, 56 * u), message, note);
        }
    }
}
