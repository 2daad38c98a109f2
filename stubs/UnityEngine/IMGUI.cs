// Headless stand-in for the Unity engine: immediate-mode GUI without pixels. Every control drawn in a frame is
// recorded as a text line; clicks, typing and key events from the driver are fed back through the controls.
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }
    public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }
    public enum ScaleMode { StretchToFill = 0, ScaleAndCrop = 1, ScaleToFit = 2 }
    public enum TextClipping { Overflow = 0, Clip = 1 }
    public enum EventType { MouseDown = 0, MouseUp = 1, KeyDown = 4, KeyUp = 5, Repaint = 7, Layout = 8, Used = 12 }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        KeypadEnter = 271, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift = 304, Mouse0 = 323, Mouse1 = 324,
    }

    public sealed class Event
    {
        /// <summary>
        /// Between frames this holds a fresh Repaint event, so Event.current is never null here,
        /// while Unity gives null outside OnGUI.
        /// </summary>
        internal static Event cur = new Event { type = EventType.Repaint };

        public static Event current => cur;

        public EventType type { get; internal set; }
        public KeyCode keyCode { get; internal set; }
        internal char character { get; set; }
        internal GUIRec.Clickable click;
        public Vector2 mousePosition { get; internal set; }
        public int button { get; internal set; }
        public bool shift { get; internal set; }

        public void Use() { type = EventType.Used; }
    }

    public sealed class GUIContent
    {
        internal readonly string text;

        public GUIContent(string text) { this.text = text ?? ""; }

        public static GUIContent none => new GUIContent("");
    }

    public sealed class GUILayoutOption
    {
        internal GUILayoutOption() { }
    }

    public sealed class GUIStyleState
    {
        public Color textColor { get; set; } = Color.white;
        public Texture2D background { get; set; }

        internal GUIStyleState Copy() => (GUIStyleState)MemberwiseClone();
    }

    public sealed class GUIStyle
    {
        internal GUIStyle() { }

        public GUIStyle(GUIStyle other)
        {
            if (other == null) return;
            fontSize = other.fontSize; wordWrap = other.wordWrap; alignment = other.alignment;
            fontStyle = other.fontStyle; richText = other.richText; clipping = other.clipping; font = other.font;
            border = other.border; padding = other.padding;
            normal = other.normal.Copy(); hover = other.hover.Copy(); active = other.active.Copy();
            focused = other.focused.Copy(); onNormal = other.onNormal.Copy(); onHover = other.onHover.Copy();
            onActive = other.onActive.Copy();
        }

        public static GUIStyle none => new GUIStyle();

        public int fontSize { get; set; }
        public bool wordWrap { get; set; }
        public TextAnchor alignment { get; set; }
        public FontStyle fontStyle { get; set; }
        public bool richText { get; set; } = true;
        public TextClipping clipping { get; set; }
        public Font font { get; set; }
        public RectOffset border { get; set; } = new RectOffset(0, 0, 0, 0);
        public RectOffset padding { get; set; } = new RectOffset(0, 0, 0, 0);
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public GUIStyleState hover { get; set; } = new GUIStyleState();
        public GUIStyleState active { get; set; } = new GUIStyleState();
        public GUIStyleState focused { get; set; } = new GUIStyleState();
        public GUIStyleState onNormal { get; set; } = new GUIStyleState();
        public GUIStyleState onHover { get; set; } = new GUIStyleState();
        public GUIStyleState onActive { get; set; } = new GUIStyleState();

        /// <summary>Height of the text wrapped at the width, measured with a fixed glyph size.</summary>
        public float CalcHeight(GUIContent content, float width)
        {
            // The height is an estimate from a fixed glyph width, unlike Unity, which measures
            // with the style's font (the font field is never read). With fontSize 0 the size is 13
            // and a glyph is 7.15 wide, so a 100-character paragraph at width 200 with no padding
            // wraps to ceil(715 / 200) = 4 lines, which gives 4 × 13 × 1.25 = 65. Rich-text tags
            // are stripped first.
            float size = fontSize > 0 ? fontSize : 13f;
            float charW = size * 0.55f;
            string text = GUIRec.Plain(content?.text ?? "");
            int lines = 0;
            foreach (string para in text.Split('\n'))
            {
                float w = para.Length * charW;
                float avail = Math.Max(1f, width - padding.left - padding.right);
                lines += wordWrap ? Math.Max(1, (int)Math.Ceiling(w / avail)) : 1;
            }
            return lines * size * 1.25f + padding.top + padding.bottom;
        }
    }

    public sealed class GUISkin : Object
    {
        public GUIStyle box { get; set; } = new GUIStyle { alignment = TextAnchor.UpperCenter };
        public GUIStyle label { get; set; } = new GUIStyle { wordWrap = true };
        public GUIStyle button { get; set; } = new GUIStyle { alignment = TextAnchor.MiddleCenter };
        public GUIStyle textField { get; set; } = new GUIStyle();
        public GUIStyle textArea { get; set; } = new GUIStyle { wordWrap = true };
        public GUIStyle toggle { get; set; } = new GUIStyle();

        internal override Object CloneObject()
        {
            var s = (GUISkin)base.CloneObject();
            s.box = new GUIStyle(box); s.label = new GUIStyle(label); s.button = new GUIStyle(button);
            s.textField = new GUIStyle(textField); s.textArea = new GUIStyle(textArea); s.toggle = new GUIStyle(toggle);
            return s;
        }
    }

    public static class GUIUtility
    {
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
        {
            Matrix4x4 t = Matrix4x4.TRS(new Vector3(pivotPoint.x, pivotPoint.y, 0f), Quaternion.identity, Vector3.one);
            Matrix4x4 r = Matrix4x4.TRS(Vector3.zero, Quaternion.Euler(0f, 0f, angle), Vector3.one);
            Matrix4x4 ti = Matrix4x4.TRS(new Vector3(-pivotPoint.x, -pivotPoint.y, 0f), Quaternion.identity, Vector3.one);
            GUI.matrix = Matrix4x4.Multiply(Matrix4x4.Multiply(Matrix4x4.Multiply(t, r), ti), GUI.matrix);
        }
    }

    public static class GUI
    {
        static GUISkin defaultSkin;
        static GUISkin currentSkin;

        internal static GUISkin DefaultSkin => defaultSkin ??= new GUISkin { name = "Default", hideFlags = HideFlags.HideAndDontSave };

        public static GUISkin skin
        {
            get => currentSkin ?? DefaultSkin;
            set => currentSkin = value;
        }

        public static bool enabled { get; set; } = true;
        public static Color color { get; set; } = Color.white;
        public static int depth { get; set; }
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

        internal static void ResetState()
        {
            currentSkin = null;
            enabled = true;
            color = Color.white;
            matrix = Matrix4x4.identity;
        }

        public static void Label(Rect position, string text) => GUIRec.Label(text, position);
        /// <summary>
        /// The style is ignored here, as in every GUI and GUILayout call in this stub, so text is
        /// recorded the same whatever the style.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style) => GUIRec.Label(text, position);

        public static bool Button(Rect position, string text) => GUIRec.Button(text, position);
        public static bool Button(Rect position, string text, GUIStyle style) => GUIRec.Button(text, position);
        public static bool Button(Rect position, GUIContent content, GUIStyle style) => GUIRec.Button(content?.text, position);

        public static void Box(Rect position, GUIContent content) => GUIRec.Box(content?.text, position);
        public static void Box(Rect position, string text, GUIStyle style) => GUIRec.Box(text, position);

        /// <summary>
        /// Textures draw nothing and leave no text line, so images never show in Headless.Screen.
        /// </summary>
        public static void DrawTexture(Rect position, Texture image) { }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { }

        public static bool Toggle(Rect position, bool value, string text) => GUIRec.Toggle(value, text, position);
        public static bool Toggle(Rect position, bool value, string text, GUIStyle style) => GUIRec.Toggle(value, text, position);

        public static string TextField(Rect position, string text, int maxLength) => GUIRec.Field(text, maxLength, false, position);

        public static string PasswordField(Rect position, string password, char maskChar, int maxLength) =>
            GUIRec.Field(password, maxLength, true, position, maskChar);

        public static void SetNextControlName(string name) => GUIRec.nextName = name;
        public static void FocusControl(string name) => GUIRec.Focus(name);

        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
        {
            // The view rect is ignored and nothing is clipped. The contents only shift by the
            // position minus the scroll offset, and the scroll position comes back unchanged,
            // where Unity lets the user drag it.
            GUIRec.BeginScroll(new Vector2(position.x, position.y) - scrollPosition);
            return scrollPosition;
        }

        public static void EndScrollView() => GUIRec.EndScroll();
    }

    public static class GUILayout
    {
        static readonly GUILayoutOption option = new GUILayoutOption();

        /// <summary>
        /// Layout options carry no size in this stub: every one is the same shared object. The
        /// layout groups below do nothing, so controls are recorded only in call order.
        /// </summary>
        public static GUILayoutOption Width(float width) => option;
        public static GUILayoutOption Height(float height) => option;
        public static GUILayoutOption ExpandHeight(bool expand) => option;

        public static void Label(string text, params GUILayoutOption[] options) => GUIRec.Label(text, null);
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) => GUIRec.Label(text, null);

        public static bool Button(string text, params GUILayoutOption[] options) => GUIRec.Button(text, null);
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) => GUIRec.Button(text, null);

        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static void BeginArea(Rect screenRect) { }
        public static void BeginArea(Rect screenRect, GUIStyle style) { }
        public static void EndArea() { }
        /// <summary>
        /// This layout scroll view neither shifts nor clips its contents and never changes the
        /// scroll position.
        /// </summary>
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) => scrollPosition;
        public static void EndScrollView() { }
        public static void Space(float pixels) { }
        public static void FlexibleSpace() { }

        public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] options) =>
            GUIRec.Choice(selected, texts);

        public static int Toolbar(int selected, string[] texts, params GUILayoutOption[] options) => GUIRec.Choice(selected, texts);

        public static bool Toggle(bool value, string text, params GUILayoutOption[] options) => GUIRec.Toggle(value, text, null);

        public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) =>
            GUIRec.Slider(value, leftValue, rightValue);

        public static string TextField(string text, int maxLength, params GUILayoutOption[] options) =>
            GUIRec.Field(text, maxLength, false, null);

        public static string TextField(string text, int maxLength, GUIStyle style, params GUILayoutOption[] options) =>
            GUIRec.Field(text, maxLength, false, null);

        public static string TextArea(string text, int maxLength, params GUILayoutOption[] options) =>
            GUIRec.Field(text, maxLength, false, null, '\0', true);
    }

    /// <summary>The recorder behind GUI and GUILayout, and the driver's view of it.</summary>
    internal static class GUIRec
    {
        internal sealed class Clickable
        {
            internal string kind, text;
            internal int occurrence;
            internal bool enabled;
            internal int field = -1;
            internal float value;
        }

        static readonly Regex Tags = new Regex(@"</?(b|i|color|size|material)(=[^>]*)?>", RegexOptions.Compiled);

        static List<string> lines = new List<string>();
        static List<string> last = new List<string>();
        static List<Clickable> clickables = new List<Clickable>();
        static List<Clickable> lastClickables = new List<Clickable>();
        static readonly Dictionary<string, int> seen = new Dictionary<string, int>();
        static readonly Dictionary<string, int> names = new Dictionary<string, int>();
        static readonly List<Event> pending = new List<Event>();
        static bool recording;
        static Clickable click;
        static bool clickPass;
        static int fieldCount, lastFieldCount;
        // The field whose editor is open; a single-line field that gains the focus has all its text selected, so
        // typing replaces it, as in Unity.
        static int editing = -1;
        static bool selectAll;
        static bool focusPicked;
        static int focused;
        static string focusName;
        internal static string nextName;
        static string prevLabel;
        static Rect prevRect;
        // Where the labels were drawn on the screen (a scroll view moves its contents and the mouse), for Headless.Point.
        static List<(string text, Rect r)> spots = new List<(string, Rect)>(), lastSpots = new List<(string, Rect)>();
        static readonly Stack<Vector2> shifts = new Stack<Vector2>();
        static Vector2 shift;

        internal static IReadOnlyList<string> Screen => last;

        internal static string Plain(string s) => Tags.Replace(s ?? "", "");

        internal static void Queue(Event e) => pending.Add(e);

        internal static Vector2 MousePosition()
        {
            var m = InputSystem.Mouse.current;
            Vector2 p = m != null ? m.position.ReadValue() : Vector2.zero;
            return new Vector2(p.x, UnityEngine.Screen.height - p.y);
        }

        internal static void RunPasses(Action callAll)
        {
            // Each queued event gets its own OnGUI pass, and one recording Repaint pass follows.
            // No Layout event is sent before them, unlike Unity, which runs a Layout pass ahead of
            // each event.
            var events = new List<Event>(pending);
            pending.Clear();
            foreach (Event e in events)
            {
                // A click is the mouse-up over the control picked on the last frame's screen.
                click = e.click;
                clickPass = click != null;
                Pass(e, false, callAll);
                clickPass = false;
                click = null;
            }
            Pass(new Event { type = EventType.Repaint, mousePosition = MousePosition() }, true, callAll);
            // When the set of fields changes (another screen) or the focused one is gone, the first field takes the
            // focus, unless the code picked one itself.
            if ((fieldCount != lastFieldCount && !focusPicked) || focused >= fieldCount)
            {
                focused = 0;
                editing = -1;
            }
            lastFieldCount = fieldCount;
            focusPicked = false;
            // uGUI: the text of the screen-space canvases shows after what OnGUI drew.
            foreach (UI.Text t in Object.FindObjectsByType<UI.Text>(FindObjectsSortMode.None))
                if (t.isActiveAndEnabled && t.text.Length > 0 && t.GetComponentInParent<Canvas>()?.renderMode == RenderMode.ScreenSpaceOverlay)
                    Add(t.text);
            last = lines;
            lastSpots = spots;
            spots = new List<(string, Rect)>();
            lastClickables = clickables;
            lines = new List<string>();
            clickables = new List<Clickable>();
            Event.cur = new Event { type = EventType.Repaint, mousePosition = MousePosition() };
        }

        static void Pass(Event e, bool record, Action callAll)
        {
            e.shift = InputSystem.Keyboard.current != null && InputSystem.Keyboard.current.shiftKey.isPressed;
            Event.cur = e;
            recording = record;
            seen.Clear();
            names.Clear();
            fieldCount = 0;
            prevLabel = null;
            lines.Clear();
            spots.Clear();
            shifts.Clear();
            shift = Vector2.zero;
            clickables.Clear();
            callAll();
            GUI.ResetState();
            if (e.type == EventType.KeyDown && e.keyCode == KeyCode.Tab && fieldCount > 0)
                focused = (focused + 1) % fieldCount;
        }

        /// <summary>Called before each OnGUI, as Unity starts each script with fresh GUI state.</summary>
        internal static void BeginCall()
        {
            GUI.ResetState();
            nextName = null;
        }

        internal static void Add(string line)
        {
            if (!recording) return;
            foreach (string l in Plain(line).Split('\n'))
                lines.Add(l.TrimEnd('\r'));
        }

        static Clickable Register(string kind, string text, int field = -1)
        {
            string key = kind + "\u0001" + text;
            seen.TryGetValue(key, out int n);
            seen[key] = n + 1;
            var c = new Clickable { kind = kind, text = text, occurrence = n, enabled = GUI.enabled, field = field };
            if (recording) clickables.Add(c);
            return c;
        }

        static bool Clicked(Clickable c) =>
            clickPass && click != null && c.enabled && click.kind == c.kind && click.text == c.text && click.occurrence == c.occurrence;

        internal static void Label(string text, Rect? r)
        {
            text = text ?? "";
            if (text.Length == 0) return;
            // Text drawn twice at nearly the same place (a drop shadow) is recorded once.
            if (r.HasValue && prevLabel == text && Math.Abs(r.Value.x - prevRect.x) <= 6f && Math.Abs(r.Value.y - prevRect.y) <= 6f)
                return;
            prevLabel = text;
            prevRect = r ?? default;
            if (recording && r.HasValue) spots.Add((Plain(text), new Rect(r.Value.x + shift.x, r.Value.y + shift.y, r.Value.width, r.Value.height)));
            Add(text);
        }

        internal static void Box(string text, Rect r)
        {
            if (string.IsNullOrEmpty(text)) return;
            if (recording) spots.Add((Plain(text), new Rect(r.x + shift.x, r.y + shift.y, r.width, r.height)));
            Add("| " + text + " |");
        }

        internal static bool Button(string text, Rect? r)
        {
            text = Plain(text ?? "");
            Clickable c = Register("button", text);
            Add(text.Length > 0 ? "[Button " + text + "]" + (c.enabled ? "" : " (disabled)") : "[Button]");
            prevLabel = null;
            return Clicked(c);
        }

        internal static bool Toggle(bool value, string text, Rect? r)
        {
            text = Plain(text ?? "");
            Clickable c = Register("toggle", text);
            Add((value ? "[x] " : "[ ] ") + text);
            return Clicked(c) ? !value : value;
        }

        internal static int Choice(int selected, string[] texts)
        {
            int result = selected;
            for (int i = 0; i < texts.Length; i++)
            {
                string t = Plain(texts[i] ?? "");
                Clickable c = Register("button", t);
                Add((i == selected ? "(o) " : "( ) ") + t);
                if (Clicked(c)) result = i;
            }
            return result;
        }

        /// <summary>A slider moves to the value the driver set on it (Headless.Slide), within its range.</summary>
        internal static float Slider(float value, float left, float right)
        {
            Clickable c = Register("slider", "");
            Add($"[slider {value:0.##} of {left:0.##}..{right:0.##}]");
            // Unity lets the user drag the slider; here only Headless.Slide sets a value, clamped
            // to the range whichever end is larger. For example, Slide(1, 5) on a 0..1 slider
            // gives 1.
            return Clicked(c) ? Mathf.Clamp(click.value, Mathf.Min(left, right), Mathf.Max(left, right)) : value;
        }

        internal static string Field(string text, int maxLength, bool password, Rect? r, char mask = '*', bool area = false)
        {
            text = text ?? "";
            int index = fieldCount++;
            if (nextName != null)
            {
                names[nextName] = index;
                if (focusName == nextName) { focused = index; focusName = null; focusPicked = true; }
                nextName = null;
            }
            Clickable c = Register("field", "", index);
            if (Clicked(c)) { focused = index; focusPicked = true; editing = -1; }
            if (index == focused && editing != index)
            {
                editing = index;
                selectAll = !area;
            }
            Event e = Event.cur;
            // Editing works only at the end of the text: characters are appended and Backspace
            // drops the last one. There is no caret, no arrow keys and no selection beyond the
            // select-all on focus, unlike Unity's text editor.
            if (index == focused && GUI.enabled && e.type == EventType.KeyDown)
            {
                if (e.keyCode == KeyCode.Backspace)
                {
                    if (selectAll) text = "";
                    else if (text.Length > 0) text = text.Substring(0, text.Length - 1);
                    selectAll = false;
                    e.Use();
                }
                else if (e.character != '\0' && (e.character != '\n' || area) && e.character != '\t')
                {
                    if (selectAll) text = "";
                    selectAll = false;
                    if (maxLength <= 0 || text.Length < maxLength) text += e.character;
                    e.Use();
                }
            }
            string shown = password ? new string(mask, text.Length) : text;
            Add("[field: " + shown + "]" + (index == focused ? " <" : ""));
            return text;
        }

        static void QueueClick(Clickable c) =>
            pending.Add(new Event { type = EventType.MouseUp, mousePosition = MousePosition(), click = c });

        internal static void Focus(string name)
        {
            focusPicked = true;
            if (string.IsNullOrEmpty(name)) { focused = -1; return; }
            if (names.TryGetValue(name, out int i)) focused = i;
            else focusName = name;
        }

        internal static bool ClickText(string text)
        {
            Clickable found = null;
            foreach (Clickable c in lastClickables)
                if (c.kind != "field" && c.text == text) { found = c; break; }
            if (found == null)
                foreach (Clickable c in lastClickables)
                    if (c.kind != "field" && text.Length > 0 && c.text.Contains(text)) { found = c; break; }
            if (found == null)
            {
                // A text field is picked by its place: "field 2" is the second field of the screen.
                if (text.StartsWith("field ") && int.TryParse(text.Substring(6), out int n))
                    foreach (Clickable c in lastClickables)
                        if (c.kind == "field" && c.field == n - 1) { QueueClick(c); return true; }
                return false;
            }
            if (!found.enabled) return false;
            QueueClick(found);
            return true;
        }

        internal static void BeginScroll(Vector2 d)
        {
            shifts.Push(d);
            shift += d;
            Event.cur.mousePosition -= d;
        }

        internal static void EndScroll()
        {
            if (shifts.Count == 0) return;
            Vector2 d = shifts.Pop();
            shift -= d;
            Event.cur.mousePosition += d;
        }

        internal static bool Point(string text)
        {
            int i = lastSpots.FindIndex(s => s.text == text);
            if (i < 0) i = lastSpots.FindIndex(s => text.Length > 0 && s.text.Contains(text));
            if (i < 0) return false;
            Vector2 c = lastSpots[i].r.center;
            InputSystem.Mouse.current.position.value = new Vector2(c.x, UnityEngine.Screen.height - c.y);
            return true;
        }

        internal static bool ClickIndex(int n)
        {
            int k = 0;
            foreach (Clickable c in lastClickables)
            {
                if (c.kind == "field" || c.kind == "slider") continue;
                if (++k == n)
                {
                    if (!c.enabled) return false;
                    QueueClick(c);
                    return true;
                }
            }
            return false;
        }

        internal static bool Slide(int n, float value)
        {
            List<Clickable> sliders = lastClickables.FindAll(s => s.kind == "slider");
            if (n < 1 || n > sliders.Count || !sliders[n - 1].enabled) return false;
            sliders[n - 1].value = value;
            QueueClick(sliders[n - 1]);
            return true;
        }

        internal static void Reset()
        {
            lines = new List<string>();
            last = new List<string>();
            clickables = new List<Clickable>();
            lastClickables = new List<Clickable>();
            spots = new List<(string, Rect)>();
            lastSpots = new List<(string, Rect)>();
            pending.Clear();
            click = null;
            focused = 0;
            editing = -1;
            selectAll = false;
            lastFieldCount = 0;
            focusPicked = false;
            focusName = null;
            nextName = null;
            GUI.ResetState();
            GUI.depth = 0;
            Event.cur = new Event { type = EventType.Repaint };
        }
    }
}
