/*
 * Shared helpers for the immediate-mode GUI screens. A lazily built white texture draws every
 * solid rectangle and frame, and a height-based scale factor sizes text through a per-size style
 * cache. Input helpers silence game shortcuts while a text field has focus. Network helpers expose
 * the connection only once it is connected and subscribed, so table reads such as the player level
 * return 0 before then. Scene helpers find root objects by name prefix and read enemy ids out of
 * object names.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Custode.Art;
using Custode.Player;
using Custode.Network;
using SpacetimeDB.Types;

namespace Custode.UI
{
    /// <summary>Strumenti condivisi dalle schermate OnGUI (dorato medievale, scala in
    /// base all'altezza schermo).</summary>
    public static class HudKit
    {
        public static readonly Color Gold = new Color(0.96f, 0.80f, 0.42f, 1f);
        public static readonly Color Parchment = new Color(0.96f, 0.92f, 0.82f, 1f);

        /// <summary>
        /// Label styles keyed by size * 100 + anchor; anchor values stay below 100, so each size
        /// and anchor pair gets its own entry.
        /// </summary>
        static readonly Dictionary<int, GUIStyle> styles = new Dictionary<int, GUIStyle>();

        static Texture2D white;
        public static Texture2D White
        {
            get
            {
                // Built on first use; Apply uploads the single white pixel, so DrawTexture tinted
                // by GUI.color gives a solid rectangle of that colour.
                if (white == null)
                {
                    white = new Texture2D(1, 1);
                    white.SetPixel(0, 0, Color.white);
                    white.Apply();
                }
                return white;
            }
        }

        /// <summary>Fattore di scala dell'interfaccia (schermi alti/4K = più grandi).</summary>
        public static float U => Mathf.Max(0.6f, Screen.height / 1080f);

        public static void Box(Rect r, Color c)
        {
            // The previous GUI.color is restored afterwards, so the tint does not leak into
            // whatever is drawn next.
            Color o = GUI.color;
            GUI.color = c;
            GUI.DrawTexture(r, White);
            GUI.color = o;
        }

        /// <summary>Cornice di w pixel.</summary>
        public static void Frame(Rect r, Color c, float w)
        {
            // Four strips are drawn inside r, so the frame never grows the rectangle; the strips
            // overlap at the corners.
            Box(new Rect(r.x, r.y, r.width, w), c);
            Box(new Rect(r.x, r.yMax - w, r.width, w), c);
            Box(new Rect(r.x, r.y, w, r.height), c);
            Box(new Rect(r.xMax - w, r.y, w, r.height), c);
        }

        /// <summary>Vero mentre si scrive in una casella di testo: le scorciatoie di gioco
        /// devono tacere.</summary>
        public static bool Typing()
        {
            // Checked first, so typing in chat or on the login screen silences shortcuts even when
            // no uGUI field is selected.
            if (ChatPanel.IsTyping || LoginScreen.IsOpen)
            {
                return true;
            }
            EventSystem es = EventSystem.current;
            if (es == null || es.currentSelectedGameObject == null)
            {
                return false;
            }
            return es.currentSelectedGameObject.GetComponent<InputField>() != null;
        }

        /// <summary>Vero se il tasto è stato premuto in questo frame, ignorando la chat.</summary>
        public static bool Pressed(Key k)
        {
            Keyboard kb = Keyboard.current;
            // False when no keyboard is present or while typing; the key state is read only after
            // both checks pass.
            return kb != null && !Typing() && kb[k].wasPressedThisFrame;
        }

        static Transform player;
        public static Transform Player
        {
            get
            {
                // Unity's null check is also true once the cached transform is destroyed, so after
                // a scene change the player is searched again. Until a PlayerMovement exists,
                // every call searches and returns null.
                if (player == null)
                {
                    PlayerMovement pm = UnityEngine.Object.FindFirstObjectByType<PlayerMovement>();
                    if (pm != null)
                    {
                        player = pm.transform;
                    }
                }
                return player;
            }
        }

        public static NetworkManager Net
        {
            get
            {
                NetworkManager mgr = NetworkManager.Instance;
                // Null unless all four conditions hold, so callers can test this one value before
                // touching Conn.Db.
                return (mgr != null && mgr.Conn != null && mgr.IsConnected && mgr.IsSubscribed)
                    ? mgr
                    : null;
            }
        }

        public static int PlayerLevel()
        {
            NetworkManager mgr = Net;
            if (mgr == null)
            {
                return 0;
            }
            // Linear scan of the PlayerCharacter table for the row of the local identity; 0 when
            // no row matches.
            foreach (PlayerCharacter pc in mgr.Conn.Db.PlayerCharacter.Iter())
            {
                if (pc.Player.Equals(mgr.LocalIdentity))
                {
                    return (int)pc.Level;
                }
            }
            return 0;
        }

        /// <summary>Difficoltà relativa del mostro, come i colori delle sfide in RuneScape:
        /// dal grigio dei più deboli al rosso di chi ti supera.</summary>
        public static Color LevelColor(int diff)
        {
            // Thresholds are tested highest first: 5 or more is red, 3 to 4 orange, -2 to 2
            // yellow, -7 to -3 green, and -8 or below grey.
            if (diff >= 5)
            {
                return new Color(1f, 0.25f, 0.20f);
            }
            if (diff >= 3)
            {
                return new Color(1f, 0.55f, 0.15f);
            }
            if (diff >= -2)
            {
                return new Color(1f, 0.88f, 0.25f);
            }
            if (diff >= -7)
            {
                return new Color(0.35f, 0.90f, 0.35f);
            }
            return new Color(0.62f, 0.62f, 0.62f);
        }

        /// <summary>Stile testo condiviso (cache per dimensione/allineamento).</summary>
        public static GUIStyle Label(int size, Color c, TextAnchor a = TextAnchor.UpperLeft)
        {
            int key = size * 100 + (int)a;
            if (!styles.TryGetValue(key, out GUIStyle st) || st == null)
            {
                st = new GUIStyle(GUI.skin.label) { alignment = a, wordWrap = false,
                    clipping = TextClipping.Overflow };
                Font f = Fonts.Text;
                if (f != null)
                {
                    st.font = f;
                }
                styles[key] = st;
            }
            // Size and colour are rewritten on every call because the style object is shared. On a
            // 2160-pixel-high screen U is 2, so size 14 becomes 28. A returned style reflects only
            // the latest call, so use it before asking for another.
            st.fontSize = Mathf.RoundToInt(size * U);
            st.normal.textColor = c;
            return st;
        }

        /// <summary>Testo con ombra per restare leggibile su sfondo mosso.</summary>
        public static void Text(Rect r, string t, int size, Color c, TextAnchor a = TextAnchor.MiddleCenter)
        {
            // The shadow is drawn first, in black with 80% of the text's alpha, shifted down and
            // right by 1.5 × U pixels but at least 1. The same shared style is then recoloured for
            // the real text drawn on top.
            GUIStyle st = Label(size, new Color(0, 0, 0, 0.8f * c.a), a);
            float off = Mathf.Max(1f, 1.5f * U);
            GUI.Label(new Rect(r.x + off, r.y + off, r.width, r.height), t, st);
            st.normal.textColor = c;
            GUI.Label(r, t, st);
        }

        /// <summary>Puntino morbido: nucleo chiaro e opaco che sfuma verso bordi più scuri e
        /// trasparenti.</summary>
        public static Texture2D Dot(int n)
        {
            Texture2D t = new Texture2D(n, n, TextureFormat.RGBA32, false);
            t.wrapMode = TextureWrapMode.Clamp;
            // c is the pixel-space centre, and d is the distance from it divided by the radius
            // n/2, so d is 0 at the centre and 1 at the middle of each edge.
            float c = (n - 1) * 0.5f;
            for (int y = 0; y < n; y++)
            {
                for (int x = 0; x < n; x++)
                {
                    float d = Vector2.Distance(new Vector2(x, y), new Vector2(c, c)) / (n * 0.5f);
                    // Alpha stays full up to d = 2/3 and reaches zero at d = 1. The darkening w
                    // starts at d = 0.55 and reaches its 0.15 grey floor at d = 0.8. For n = 32
                    // the centre is 15.5, so pixel (0,0) lies at d ≈ 1.37 and is fully
                    // transparent.
                    float a = Mathf.Clamp01((1f - d) * 3.0f);
                    float w = Mathf.Clamp01((d - 0.55f) * 4.0f);
                    t.SetPixel(x, y, new Color(1f - w * 0.85f, 1f - w * 0.85f, 1f - w * 0.85f, a));
                }
            }
            t.Apply();
            return t;
        }

        /// <summary>Gli oggetti radice attivi della scena il cui nome inizia col prefisso.</summary>
        public static List<Transform> Roots(string prefix, List<Transform> into)
        {
            // The caller's list is cleared and refilled, so repeated calls can reuse one list.
            // Only root objects are checked, not their children.
            into.Clear();
            foreach (GameObject go in SceneManager.GetActiveScene().GetRootGameObjects())
            {
                if (go.activeInHierarchy && go.name.StartsWith(prefix))
                {
                    into.Add(go.transform);
                }
            }
            return into;
        }

        /// <summary>L'id del nemico dal nome dell'oggetto ("NemicoServer_&lt;id&gt;"), o 0.</summary>
        public static ulong EnemyId(Transform t)
        {
            // 13 is the length of "NemicoServer_", so "NemicoServer_42" yields 42; any other name
            // or an unparsable tail yields 0.
            if (t != null && t.name.StartsWith("NemicoServer_")
                && ulong.TryParse(t.name.Substring(13), out ulong id))
            {
                return id;
            }
            return 0;
        }
    }
}
