/*
 * Shows a full-screen loading overlay from the first scene load until the game world is ready,
 * then shows a one-time "return" episode card before removing itself. Update drives a small state
 * machine: it waits for readiness, runs the prologue (first launch only), rotates tips, then fades
 * the overlay and hands off to Episode. Episode asks the server for a welcome note, polls the
 * WelcomeNote table, and falls back to text built from local tables. OnGUI and Card only draw from
 * the shared fields (alpha, line, tip, epText, shownAt) that Update and Episode set. The object
 * destroys itself when the card expires or when no card applies.
 */
using System;
using UnityEngine;
using UnityEngine.InputSystem;
using SpacetimeDB.Types;
using Custode.Network;

namespace Custode.UI
{
    /// Schermata di caricamento in stile Cronache: vista panoramica di Kalendur (Resources/Art/Caricamento)
    /// con overlay semi-trasparente, titolo, barra di avanzamento e suggerimenti che si alternano.
    /// Si chiude da sola appena il mondo e' pronto; Esc salta sempre.
    public class LoadingScreen : MonoBehaviour
    {
        /// <summary>
        /// Background image, null when neither a sprite nor a texture exists at the resource path;
        /// OnGUI then fills a dark box.
        /// </summary>
        UnityEngine.Texture art;
        /// <summary>
        /// All times are Time.realtimeSinceStartup seconds: t0 is when the screen started,
        /// lineStart when the current prologue line appeared, tipAt when the next tip rotates in.
        /// </summary>
        float t0, lineStart, tipAt;
        float askedAt;
        /// <summary>
        /// Overlay opacity; it drops from 1 to 0 once fading begins, and the episode card is drawn
        /// independently of it.
        /// </summary>
        float alpha = 1f;
        bool ready, fading;
        bool introOn;
        const string IntroKey = "custode_intro_vista";
        static readonly string[] Intro = new string[] {
            "Prima del tempo, Kalendur sognava.",
            "Poi la Soglia si apri', e il sogno comincio' a sanguinare nel mondo.",
            "Torri si alzarono dalla nebbia. Nelle montagne, i draghi aprirono gli occhi.",
            "E tu ti sei svegliato. Senza nome. Senza ricordi. Con un segno inciso sul palmo.",
            "Qualcuno, in cima alla Prima Torre, ti stava aspettando da mille anni."
        };
        /// <summary>
        /// sawPending gates acceptance of the server text: a non-pending note only counts after a
        /// Pending row for this player has been seen.
        /// </summary>
        bool asked, sawPending;
        int line;
        /// <summary>
        /// Stays -1 until the episode text is chosen; OnGUI draws the card only when shownAt &gt;
        /// 0.
        /// </summary>
        float shownAt = -1f;
        string epTitle, epText;
        uint episode;
        static readonly string[] Tips = new string[] {
            "I personaggi ricordano cio' che fai: promesse, favori e offese.",
            "Le grandi imprese riecheggiano: tutto il regno ne sentira' parlare.",
            "Premi P vicino a un oste, un alchimista o un sarto per lavorare il tuo mestiere.",
            "Tab sceglie il nemico; i mostri con l'aura viola sono capi, quelli con l'aura rossa leggende.",
            "J apre il Diario: imprese, arti e le Cronache del regno.",
            "Due rune diverse una dopo l'altra, poi subito Q: una fusione.",
            "Di notte i Draconiani scendono dalle rupi. Non andarci da solo.",
            "V per salire a cavallo, dal livello 5."
        };
        int tip;

        /// <summary>
        /// Runs after the first scene loads and needs no scene setup; DontDestroyOnLoad keeps the
        /// overlay alive across scene changes.
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
        static void Boot()
        {
            var g = new GameObject("SchermataCaricamento");
            DontDestroyOnLoad(g);
            g.AddComponent<LoadingScreen>();
        }

        void Start()
        {
            t0 = Time.realtimeSinceStartup;
            var s = Resources.Load<Sprite>("Art/Caricamento");
            art = s != null ? s.texture : Resources.Load<Texture2D>("Art/Caricamento");
            // The prologue plays only while the stored flag is 0; EndIntro writes 1, so later
            // launches skip it.
            introOn = PlayerPrefs.GetInt(IntroKey, 0) == 0;
            lineStart = t0 + 0.6f;
            tip = UnityEngine.Random.Range(0, Tips.Length);
            tipAt = t0 + 6f;
        }

        /// <summary>
        /// Esc counts in both modes; with escOnly false, Space, Enter, a left click or a primary
        /// touch also count. Missing devices are treated as not pressed.
        /// </summary>
        static bool Pressed(bool escOnly)
        {
            var kb = Keyboard.current;
            if (kb != null && kb.escapeKey.wasPressedThisFrame) return true;
            if (escOnly) return false;
            var mouse = Mouse.current;
            var touch = Touchscreen.current;
            return kb != null && (kb.spaceKey.wasPressedThisFrame || kb.enterKey.wasPressedThisFrame)
                || (mouse != null && mouse.leftButton.wasPressedThisFrame)
                || (touch != null && touch.primaryTouch.press.wasPressedThisFrame);
        }

        void EndIntro()
        {
            introOn = false;
            PlayerPrefs.SetInt(IntroKey, 1);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// ready latches true and is never reset. It needs at least 2.5 s to have passed, plus
        /// character creation open, a player level above zero, or 45 s elapsed.
        /// </summary>
        void Update()
        {
            float now = Time.realtimeSinceStartup;
            // Avvio: aspetta il mondo (livello > 0), la creazione personaggio, o un timeout di sicurezza.
            if (!ready)
                ready = (now - t0) > 2.5f
                     && (CharacterCreation.IsOpen || (HudKit.Net != null && HudKit.PlayerLevel() > 0) || (now - t0) > 45f);
            // Prologo: scorre le battute da solo o con un tasto; Esc lo salta.
            if (introOn)
            {
                // Esc is checked first because Pressed(false) also returns true for Esc; in the
                // other order, Esc would only advance one line.
                if (Pressed(true)) EndIntro();
                else if (Pressed(false) || now - lineStart > 5f) { line++; lineStart = now; }
                // After the last line, line equals Intro.Length, which ends the prologue and lets
                // the fade begin.
                if (line >= Intro.Length) EndIntro();
            }
            // Tips cycle every 6 s and wrap with the modulo, e.g. with 8 tips index 7 becomes 0.
            if (now > tipAt) { tipAt = now + 6f; tip = (tip + 1) % Tips.Length; }
            if (!fading && ready && !introOn) fading = true;
            // At 1.1 per second of unscaled time, the overlay goes from 1 to 0 in about 0.91 s,
            // even while the game is paused.
            if (fading && alpha > 0f) alpha = Mathf.Max(0f, alpha - Time.unscaledDeltaTime * 1.1f);
            if (fading) Episode(now);
        }

        // L'episodio dopo il caricamento: il Custode ricorda al tuo ritorno. Chiedi al server
        // (riceverai WelcomeNote Pending, poi il testo vero), mostralo a dissolvenza, e chiudi
        // dopo qualche secondo o con un tasto.
        void Episode(float now)
        {
            // A player in character creation gets no episode card; the object only waits for the
            // fade to finish.
            if (CharacterCreation.IsOpen) { if (alpha <= 0f) Destroy(gameObject); return; }
            var nm = HudKit.Net;
            // Without a network manager there is nothing to ask, so the object is removed once
            // faded and at least 60 s after start.
            if (nm == null) { if (alpha <= 0f && now - t0 > 60f) Destroy(gameObject); return; }
            if (!asked)
            {
                asked = true;
                askedAt = now;
                // Asked only once per screen; any exception from the reducer call is swallowed,
                // and the 10 s fallback below still supplies text.
                try { nm.Conn.Reducers.RequestWelcome(); } catch { }
            }
            if (epText == null)
            {
                foreach (var n in nm.Conn.Db.WelcomeNote.Iter())
                {
                    // Only the local player's rows matter. episode takes the value of the last
                    // matching row iterated.
                    if (!n.Player.Equals(nm.LocalIdentity)) continue;
                    episode = n.Episode;
                    if (n.Pending) sawPending = true;
                    else if (sawPending && !string.IsNullOrEmpty(n.Text)) { epTitle = n.Title; epText = n.Text; }
                }
                // Il server ha detto no (offline, regole, guasto): usa le cronache locali.
                if (epText == null && now - askedAt > 10f) { epTitle = "Il ritorno"; epText = Local(nm); }
                // Fixes the card's start time and returns, so the dismissal checks start on the
                // next frame.
                if (epText != null) { shownAt = now; return; }
            }
            else if (now - shownAt > 22f || (now - shownAt > 2f && Pressed(false)))
                Destroy(gameObject);
        }

        /// <summary>
        /// Builds a greeting from client-side tables. Example: name "Ari", race "Elfo", class
        /// "Mago", no active quest, no chronicle → "Bentornato, Ari, Elfo, Mago. Kalendur non ti ha
        /// dimenticato. Nessuna impresa ti attende: …".
        /// </summary>
        static string Local(NetworkManager nm)
        {
            string who = "viandante", race = "", quest = null, beat = null;
            foreach (var pl in nm.Conn.Db.Player.Iter())
                if (pl.Identity.Equals(nm.LocalIdentity)) who = pl.Name;
            foreach (var c in nm.Conn.Db.PlayerCharacter.Iter())
                if (c.Player.Equals(nm.LocalIdentity)) race = c.Race + ", " + c.Class;
            foreach (var q in nm.Conn.Db.QuestState.Iter())
                if (q.Player.Equals(nm.LocalIdentity) && q.Active)
                {
                    // Takes the title of the first active quest whose key matches a definition; an
                    // active quest with no definition is skipped.
                    foreach (var d in nm.Conn.Db.QuestDef.Iter()) if (d.Key == q.Key) { quest = d.Title; break; }
                    if (quest != null) break;
                }
            // Keeps the chronicle entry with the highest Id; with >=, a tie goes to the entry
            // iterated last.
            ulong last = 0;
            foreach (var c in nm.Conn.Db.ChronicleEntry.Iter())
                if (c.Id >= last) { last = c.Id; beat = c.Text; }
            string t = "Bentornato, " + who + (race.Length > 0 ? ", " + race : "") + ". Kalendur non ti ha dimenticato.";
            t += quest != null ? " La tua strada riprende da qui: " + quest + "." : " Nessuna impresa ti attende: forse e' tempo di cercarne una alla Bacheca.";
            if (beat != null) t += " Nel regno si dice: " + beat;
            return t;
        }

        /// <summary>
        /// Builds a new label style on each call, with the size scaled by HudKit.U (38 at U = 1.5
        /// gives 57). Rich text is off, so markup in server text is shown literally.
        /// </summary>
        GUIStyle St(Font f, int size, Color c, TextAnchor a, bool wrap, FontStyle fs = FontStyle.Normal)
        {
            var s = new GUIStyle(GUI.skin.label) { alignment = a, wordWrap = wrap, fontStyle = fs, richText = false };
            if (f != null) s.font = f;
            s.fontSize = Mathf.RoundToInt(size * HudKit.U);
            s.normal.textColor = c;
            return s;
        }

        /// <summary>
        /// Draws a dark copy offset by at least one pixel, with 85% of the text's alpha, then
        /// restores the colour so the same style can be reused.
        /// </summary>
        void Shadowed(Rect r, string t, GUIStyle s)
        {
            var c = s.normal.textColor;
            s.normal.textColor = new Color(0f, 0f, 0f, 0.85f * c.a);
            float o = Mathf.Max(1f, 2f * HudKit.U);
            GUI.Label(new Rect(r.x + o, r.y + o, r.width, r.height), t, s);
            s.normal.textColor = c;
            GUI.Label(r, t, s);
        }

        void OnGUI()
        {
            // A very low depth draws this GUI above other OnGUI layers.
            GUI.depth = -1000;
            float u = HudKit.U;
            float now = Time.realtimeSinceStartup;
            float W = Screen.width, H = Screen.height;
            var tf = Custode.Art.Fonts.Title;
            var xf = Custode.Art.Fonts.Text;
            if (alpha > 0f)
            {
                GUI.color = new Color(1f, 1f, 1f, alpha);
                // The slow zoom grows 0.4% per second and stops at 8% after 20 s; at W = 1920 and
                // zoom 1.08, the image is 2073.6 px wide and starts at x = -76.8, staying centred.
                float zoom = 1f + Mathf.Min(0.08f, (now - t0) * 0.004f);
                if (art != null)
                    GUI.DrawTexture(new Rect(W * (1f - zoom) * 0.5f, H * (1f - zoom) * 0.5f, W * zoom, H * zoom), art, ScaleMode.ScaleAndCrop);
                else
                    HudKit.Box(new Rect(0, 0, W, H), new Color(0.03f, 0.025f, 0.07f, 1f));
                GUI.color = Color.white;
                if (introOn && line < Intro.Length)
                {
                    // Il prologo: una battuta alla volta, al centro, su tutto lo schermo.
                    HudKit.Box(new Rect(0, 0, W, H), new Color(0f, 0f, 0f, 0.45f * alpha));
                    float k = now - lineStart;
                    // Each line fades in over 1.2 s and out during the 0.8 s before the 5 s
                    // auto-advance, e.g. k = 4.6 gives 0.5 times alpha.
                    float fin = Mathf.Clamp01(k / 1.2f) * Mathf.Clamp01((5f - k) / 0.8f) * alpha;
                    var st = St(tf, 38, new Color(0.96f, 0.9f, 0.78f, fin), TextAnchor.MiddleCenter, true, FontStyle.Italic);
                    Shadowed(new Rect(W * 0.12f, H * 0.38f, W * 0.76f, H * 0.24f), Intro[line], st);
                    Shadowed(new Rect(W - 420f * u, H - 44f * u, 400f * u, 30f * u),
                        "Spazio: avanti     Esc: salta", St(xf, 15, new Color(1f, 1f, 1f, 0.55f * alpha), TextAnchor.MiddleRight, false));
                }
                else
                {
                    // Fascia traslucida in basso per leggibilita'
                    HudKit.Box(new Rect(0, H * 0.60f, W, H * 0.40f), new Color(0f, 0f, 0f, 0.50f * alpha));
                    Shadowed(new Rect(0, H * 0.63f, W, 30f * u), "C  U  S  T  O  D  E", St(xf, 18, new Color(0.85f, 0.75f, 1f, 0.9f * alpha), TextAnchor.MiddleCenter, false));
                    Shadowed(new Rect(0, H * 0.63f + 26f * u, W, 80f * u), "Le Cronache di Kalendur", St(tf, 64, new Color(0.96f, 0.80f, 0.42f, alpha), TextAnchor.MiddleCenter, false));
                    string state = HudKit.Net == null ? "Il Custode apre la Soglia" : "Il mondo si risveglia";
                    // Cycles 0 to 3 trailing dots, two steps per second.
                    int dots = (int)(now * 2f) % 4;
                    Shadowed(new Rect(0, H * 0.63f + 112f * u, W, 28f * u), state + new string('.', dots), St(xf, 18, new Color(0.96f, 0.92f, 0.82f, alpha), TextAnchor.MiddleCenter, false));
                    // Barra: cresce in modo non lineare e si riempie quando tutto e' pronto.
                    float bw = Mathf.Min(W * 0.5f, 700f * u), bx = (W - bw) * 0.5f, by = H * 0.63f + 146f * u;
                    // Before ready, the fill starts at 0 and tends toward 0.9 without reaching it,
                    // e.g. 10 s gives 1 - 0.301·0.9 - 0.1 ≈ 0.63; it jumps to full once ready.
                    float fill = ready ? 1f : 1f - Mathf.Exp(-(now - t0) * 0.12f) * 0.9f - 0.1f;
                    HudKit.Box(new Rect(bx, by, bw, 4f * u), new Color(1f, 1f, 1f, 0.15f * alpha));
                    HudKit.Box(new Rect(bx, by, bw * Mathf.Clamp01(fill), 4f * u), new Color(0.96f, 0.8f, 0.42f, alpha));
                    Shadowed(new Rect(W * 0.15f, H - 60f * u, W * 0.7f, 40f * u), Tips[tip], St(xf, 17, new Color(1f, 1f, 1f, 0.8f * alpha), TextAnchor.MiddleCenter, true, FontStyle.Italic));
                }
            }
            // Drawn outside the alpha block, so the card stays visible after the overlay has
            // faded.
            if (epText != null && shownAt > 0f) Card(now - shownAt, u, W, H, tf, xf);
        }

        /// "Finalmente Episodi": il Custode ricorda al tuo ritorno — striscia rossa, pergamena.
        void Card(float t, float u, float sw, float sh, Font tf, Font xf)
        {
            // Fades in over 0.8 s and out over the 1.2 s before 22 s, the same time at which
            // Episode destroys the object.
            float fin = Mathf.Clamp01(t / 0.8f), fout = Mathf.Clamp01((22f - t) / 1.2f);
            float a = fin * fout;
            // The banner slides in from one screen width to the left, easing over 0.6 s.
            float slide = Mathf.SmoothStep(-sw, 0f, Mathf.Clamp01(t / 0.6f));
            float cy = sh * 0.16f;
            HudKit.Box(new Rect(slide, cy, sw, 8f * u), new Color(0.78f, 0.12f, 0.16f, a));
            HudKit.Box(new Rect(slide, cy + 8f * u, sw, 96f * u), new Color(0.02f, 0.02f, 0.04f, 0.82f * a));
            HudKit.Box(new Rect(slide, cy + 104f * u, sw, 2f * u), new Color(0.96f, 0.8f, 0.42f, a));
            // Shows at least 1, so an episode value of 0 reads "EPISODIO 1".
            string label = "EPISODIO " + Mathf.Max(1, (int)episode);
            Shadowed(new Rect(slide + 60f * u, cy + 14f * u, sw - 120f * u, 30f * u), label,
                St(xf, 18, new Color(0.85f, 0.75f, 1f, a), TextAnchor.MiddleLeft, false));
            Shadowed(new Rect(slide + 60f * u, cy + 42f * u, sw - 120f * u, 56f * u),
                string.IsNullOrEmpty(epTitle) ? "Il ritorno" : epTitle,
                St(tf, 44, new Color(1f, 1f, 1f, a), TextAnchor.MiddleLeft, false, FontStyle.Italic));
            // Le parole del Custode, su pergamena
            float w = Mathf.Min(sw - 80f * u, 900f * u), cx = (sw - w) * 0.5f, ty = sh * 0.62f;
            // The parchment starts 1.2 s after the banner and takes 1 s to reach full opacity.
            float tin = a * Mathf.Clamp01((t - 1.2f) / 1.0f);
            var ts = St(xf, 20, new Color(0.96f, 0.92f, 0.82f, tin), TextAnchor.UpperLeft, true, FontStyle.Italic);
            // The box height follows the wrapped text at the inner width, plus 64·U for the
            // heading and padding.
            float th = ts.CalcHeight(new GUIContent(epText), w - 40f * u) + 64f * u;
            HudKit.Box(new Rect(cx, ty, w, th), new Color(0.05f, 0.04f, 0.06f, 0.78f * tin));
            HudKit.Frame(new Rect(cx, ty, w, th), new Color(0.96f, 0.8f, 0.42f, tin), 1.5f * u);
            Shadowed(new Rect(cx + 20f * u, ty + 10f * u, w - 40f * u, 24f * u), "Il Cronista ricorda",
                St(tf, 20, new Color(0.96f, 0.8f, 0.42f, tin), TextAnchor.MiddleLeft, false));
            Shadowed(new Rect(cx + 20f * u, ty + 40f * u, w - 40f * u, th - 48f * u), epText, ts);
        }
    }
}
