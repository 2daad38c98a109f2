/*
 * Turns touches into GameInput state every frame on mobile, or on desktop after F9 toggles it on
 * with the left mouse button as finger 1. It runs early (order -500) and first clears GameInput's
 * per-frame values. Then each touch goes through Handle: a finger that lands on a laid-out button
 * holds that action, one landing on the left 40% becomes a floating stick driving TouchMove, and
 * another becomes the look finger driving TouchLook. Two non-button fingers on the right side
 * produce TouchZoom. OnGUI draws the same button rectangles and the stick, and everything stays
 * idle while CharacterCreation is open.
 */
using System.Collections.Generic;
using Custode.Network;
using UnityEngine;
using UnityEngine.InputSystem;
using TouchPhase = UnityEngine.InputSystem.TouchPhase;

namespace Custode.Controls
{
    /// <summary>
    /// Schermata touch per desktop e da telefono, disegnata da codice (OnGUI)
    /// cosi' non servono prefab ne' texture.
    ///
    /// COMPORTAMENTO SU PC: la pelle touch e' nascosta per default; F9 la
    /// mostra e il tasto sinistro del mouse fa da dito.
    /// </summary>
    [DefaultExecutionOrder(-500)]
    public class TouchControls : MonoBehaviour
    {
        // ------------------------------------------------------------------
        private System.Collections.Generic.List<Btn> buttons = new System.Collections.Generic.List<Btn>();
        /// <summary>
        /// Maps a finger id to the action it pressed, so its release frees that action and its
        /// movement is ignored.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, GameAct> fingerOnButton = new System.Collections.Generic.Dictionary<int, GameAct>();
        /// <summary>
        /// Right-side positions of fingers that are not holding a button or the stick, gathered
        /// this frame for pinch zoom.
        /// </summary>
        private System.Collections.Generic.List<Vector2> pinch = new System.Collections.Generic.List<Vector2>();
        /// <summary>
        /// Ids reported this frame; stick and look fingers missing from it are released.
        /// </summary>
        private System.Collections.Generic.HashSet<int> seen = new System.Collections.Generic.HashSet<int>();

        /// <summary>
        /// Set from the platform in Awake; afterwards only F9 on desktop changes it.
        /// </summary>
        public static bool Active { get; private set; }

        /// <summary>
        /// -1 means no finger holds that role.
        /// </summary>
        private int stickFinger = -1;
        private int lookFinger = -1;
        /// <summary>
        /// The stick is relative: the origin is where the finger landed, not a fixed spot.
        /// </summary>
        private Vector2 stickOrigin, stickPos;
        private bool forced;   // F9 sul desktop
        /// <summary>
        /// Screen size used for the current layout, compared in Layout to decide whether to
        /// rebuild.
        /// </summary>
        private float laidW, laidH;
        /// <summary>
        /// -1 means no previous distance, so the first two-finger frame produces no zoom.
        /// </summary>
        private float lastPinch = -1f;

        /// <summary>
        /// Built on first OnGUI, because GUI.skin is only usable inside OnGUI.
        /// </summary>
        private GUIStyle style;

        private void Awake()
        {
            Active = Application.isMobilePlatform;

            if (Active)
            {
                // Only on mobile; desktop keeps its pointer bindings even when F9 turns the
                // overlay on.
                DisableTouchBindings();
            }
        }

        /// <summary>
        /// Toglie alle azioni di gioco le sorgenti Touchscreen e <Pointer>,
        /// cosi' un dito non le attiva insieme ai controlli sullo schermo.
        /// </summary>
        private static void DisableTouchBindings()
        {
            // The project-wide action asset; without one there is nothing to strip.
            var map = UnityEngine.InputSystem.InputSystem.actions;
            if (map == null) return;

            foreach (var act in map)
            {
                for (int i = 0; i < act.bindings.Count; i++)
                {
                    // A null path is treated as empty so Contains cannot throw.
                    string p = act.bindings[i].effectivePath ?? "";
                    if (p.Contains("Touchscreen") || p.Contains("<Pointer>"))
                    {
                        // An empty override path leaves that binding with no control.
                        act.ApplyBindingOverride(i, "");
                    }
                }
            }
        }

        // ------------------------------------------------------------------
        private static float Unit() => Mathf.Max(60f, Screen.height * 0.11f);

        /// <summary>
        /// Buttons are square: size sets both width and height.
        /// </summary>
        private void Add(GameAct a, string label, float x, float y, float size)
        {
            buttons.Add(new Btn { act = a, label = label, rect = new Rect(x, y, size, size) });
        }

        private void Layout()
        {
            // Rebuilt only when the screen size changes, such as on rotation.
            if (buttons.Count > 0 && Mathf.Approximately(laidW, Screen.width)
                                  && Mathf.Approximately(laidH, Screen.height))
                return;

            laidW = Screen.width; laidH = Screen.height;
            buttons.Clear();

            float u = Unit();
            float h = Screen.height;
            // safeArea uses a bottom-left origin while GUI uses top-left, hence the h minus y
            // conversions below.
            var safe = Screen.safeArea;

            float rightEdge = safe.xMax;
            float rightBottom = h - safe.yMin;
            // With a 1000 px screen height, Unit gives 110, so Attack is 220 px wide with its
            // top-left corner 253 px in from the safe right and bottom edges.
            Add(GameAct.Attack, "Attacco", rightEdge - u * 2.3f, rightBottom - u * 2.3f, u * 2.0f);
            Add(GameAct.Jump, "Salto", rightEdge - u * 3.6f, rightBottom - u * 1.25f, u * 1.1f);
            Add(GameAct.RuneNext, "Runa", rightEdge - u * 3.6f, rightBottom - u * 2.45f, u * 1.1f);
            Add(GameAct.Wave, "Onda", rightEdge - u * 2.5f, rightBottom - u * 3.6f, u * 1.1f);
            Add(GameAct.Bolt, "Dardo", rightEdge - u * 1.25f, rightBottom - u * 3.6f, u * 1.1f);

            // In alto a destra: le azioni di servizio, in una fila, dentro l'area sicura.
            string[] names = { "Parla", "Bottega", "Dormi", "Zaino", "Libro", "Auto", "Indietro", "Invia" };
            // Parallel to names: both arrays must keep the same length and order.
            GameAct[] acts = { GameAct.Interact, GameAct.Shop, GameAct.Rest, GameAct.Inventory, GameAct.Craft, GameAct.AutoRun, GameAct.Back, GameAct.Send };
            // Safe top edge in GUI coordinates, pushed down by 0.45 units.
            float topY = h - safe.yMax + 0.45f * u;
            float w = 0.8f * u;
            for (int i = 0; i < acts.Length; i++)
            {
                // Right-aligned row with slots w + 6 wide; at u = 110, w = 88, so the last button
                // sits 94 px and the first 752 px left of the safe edge.
                Add(acts[i], names[i], rightEdge - (acts.Length - i) * (w + 6f), topY, w);
            }
        }

        private Btn Hit(Vector2 gui)
        {
            // On overlap, the earlier button in the list wins.
            foreach (var b in buttons)
                if (b.rect.Contains(gui)) return b;
            return null;
        }

        // ------------------------------------------------------------------
        private void Update()
        {
            // Clears last frame's pulses at most once per frame.
            GameInput.BeginFrame();
            // Cleared every frame, so touch movement, look and zoom last only for the frame that
            // sets them.
            GameInput.TouchMove = Vector2.zero;
            GameInput.TouchLook = Vector2.zero;
            GameInput.TouchZoom = 0f;
            var kb = Keyboard.current;

            // F9 is read only off mobile, so phones cannot hide the overlay.
            if (!Application.isMobilePlatform && kb != null && kb.f9Key.wasPressedThisFrame)
            {
                forced = !forced;
                Active = forced;
                // Turning off drops held buttons and fingers so no action stays stuck.
                if (!Active) Reset();
            }

            if (!Active) return;

            // Con la creazione del personaggio aperta i controlli touch tacciono.
            if (CharacterCreation.IsOpen)
            {
                // Keeps GameInput cleared every frame while the creation screen is open.
                Reset();
                return;
            }

            Layout();
            pinch.Clear();
            seen.Clear();

            var ts = Touchscreen.current;
            if (ts != null)
            {
                foreach (var t in ts.touches)
                {
                    var phase = t.phase.ReadValue();
                    // A start is taken from either the press edge or the phase, whichever reports
                    // it.
                    bool phaseBegan = t.press.wasPressedThisFrame || phase == TouchPhase.Began;
                    bool phaseEnded = t.press.wasReleasedThisFrame
                                      || phase == TouchPhase.Ended || phase == TouchPhase.Canceled;

                    // I tocchi inattivi non contano.
                    if (phase == TouchPhase.None && !phaseBegan && !phaseEnded) continue;

                    int id = t.touchId.ReadValue();
                    Vector2 p = t.position.ReadValue();
                    // Flips y into GUI coordinates, which hit testing and drawing use.
                    var gui = new Vector2(p.x, Screen.height - p.y);

                    Handle(id, gui, t.delta.ReadValue(), phaseBegan, phaseEnded);
                }
            }
            else if (forced)
            {
                var m = Mouse.current;
                if (m != null)
                {
                    bool began = m.leftButton.wasPressedThisFrame;
                    bool ended = m.leftButton.wasReleasedThisFrame;
                    if (began || ended || m.leftButton.isPressed)
                    {
                        Vector2 p = m.position.ReadValue();
                        var gui = new Vector2(p.x, Screen.height - p.y);
                        // Fixed id 1 for the mouse finger.
                        Handle(1, gui, m.delta.ReadValue(), began, ended);
                    }
                }
            }

            // Un dito che non arriva piu' libera lo stick e lo sguardo.
            if (stickFinger >= 0 && !seen.Contains(stickFinger)) stickFinger = -1;
            // Covers fingers that vanished without an end phase.
            if (lookFinger >= 0 && !seen.Contains(lookFinger)) lookFinger = -1;

            // Only the first two collected positions are compared.
            if (pinch.Count >= 2)
            {
                float d = Vector2.Distance(pinch[0], pinch[1]);
                if (lastPinch > 0f)
                    GameInput.TouchZoom = (d - lastPinch) / Screen.height * 2f;
                lastPinch = d;
                GameInput.TouchLook = Vector2.zero;   // due dita non fanno anche girare
            }
            else
            {
                // Reset so a later pinch starts without a jump.
                lastPinch = -1f;
            }
        }

        /// <summary>
        /// Called once per finger per frame; roles are assigned on the start, updated on later
        /// frames and dropped on the end.
        /// </summary>
        private void Handle(int id, Vector2 gui, Vector2 delta, bool began, bool ended)
        {
            seen.Add(id);

            if (began)
            {
                // Priority on touch-down: a button, then the stick if on the left 40% and free,
                // then the look finger if free; a left-side finger arriving while the stick is
                // taken can become the look finger.
                var b = Hit(gui);
                if (b != null)
                {
                    fingerOnButton[id] = b.act;
                    GameInput.PressTouch(b.act);
                }
                else if (gui.x < Screen.width * 0.4f && stickFinger < 0)
                {
                    stickFinger = id; stickOrigin = gui; stickPos = gui;
                }
                else if (lookFinger < 0)
                {
                    lookFinger = id;
                }
            }

            if (ended)
            {
                if (fingerOnButton.TryGetValue(id, out var held))
                {
                    GameInput.ReleaseTouch(held);
                    fingerOnButton.Remove(id);
                }
                if (id == stickFinger) stickFinger = -1;
                if (id == lookFinger) lookFinger = -1;
                // An ending finger gives no movement, look or pinch in its last frame.
                return;
            }

            // Fingers holding a button never steer or look, even when dragged off it.
            if (fingerOnButton.ContainsKey(id)) return;

            if (id == stickFinger)
            {
                stickPos = gui;
                // Displacement is divided by 1.2 units and y is flipped to point up; at u = 110 a
                // drag of (66, 132) px gives (0.5, -1), clamped to about (0.45, -0.89).
                Vector2 v = (stickPos - stickOrigin) / (Unit() * 1.2f);
                v.y = -v.y;
                GameInput.TouchMove = Vector2.ClampMagnitude(v, 1f);
            }
            else
            {
                // The look finger and unassigned right-side fingers both count toward the pinch.
                if (gui.x >= Screen.width * 0.4f) pinch.Add(gui);

                if (id == lookFinger)
                    GameInput.TouchLook = delta * 0.12f;
            }
        }

        private void Reset()
        {
            fingerOnButton.Clear();
            stickFinger = lookFinger = -1;
            lastPinch = -1f;
            // Clears everything GameInput holds from touch, including any values set earlier this
            // frame.
            GameInput.ClearAll();
        }

        private class Btn
        {
            public GameAct act;
            public string label;
            public Rect rect;
        }

        // ------------------------------------------------------------------
        private void OnGUI()
        {
            // Same conditions under which Update does nothing, so the drawing matches the live
            // input.
            if (!Active || CharacterCreation.IsOpen) return;

            if (style == null)
            {
                style = new GUIStyle(GUI.skin.box);
                // Font size follows Unit, so it scales with screen height.
                style.fontSize = Mathf.RoundToInt(Unit() * 0.22f);
                style.alignment = TextAnchor.MiddleCenter;
                style.normal.textColor = Color.white;
            }

            var old = GUI.color;

            foreach (var b in buttons)
            {
                // Held buttons are drawn in a warm, more opaque tint.
                GUI.color = GameInput.TouchHeld(b.act)
                    ? new Color(1, 0.85f, 0.5f, 0.9f)
                    : new Color(1, 1, 1, 0.55f);
                GUI.Box(b.rect, b.label, style);
            }

            if (stickFinger >= 0)
            {
                // Cerchio base e pomello, cosi' si vede da dove veniamo.
                float r = Unit() * 1.2f;
                // The ring radius equals the 1.2-unit divisor in Handle, so the knob at the ring's
                // edge means full deflection.
                GUI.color = new Color(1, 1, 1, 0.3f);
                GUI.Box(new Rect(stickOrigin.x - r, stickOrigin.y - r, r * 2, r * 2), "", style);
                GUI.color = new Color(1, 1, 1, 0.7f);
                GUI.Box(new Rect(stickPos.x - r * 0.35f, stickPos.y - r * 0.35f, r * 0.7f, r * 0.7f), "", style);
            }
            else
            {
                GUI.color = new Color(1, 1, 1, 0.35f);
                // Hint placed at the bottom-left of the safe area, where a stick would start.
                GUI.Label(new Rect(Screen.safeArea.xMin + 20, Screen.height - Unit() * 0.9f, Unit() * 4, Unit() * 0.6f),
                          "Trascina qui per muoverti", style);
            }

            // Restores the tint so later OnGUI code is not affected.
            GUI.color = old;
        }
    }
}
