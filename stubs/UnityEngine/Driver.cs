// Headless stand-in for the Unity engine: the driver that plays the part of the player loop and of the user. It boots
// the [RuntimeInitializeOnLoadMethod] entry points, runs frames, shows what OnGUI drew as text and feeds clicks,
// typing and keys back in.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Controls;

namespace UnityEngine
{
    public static class Headless
    {
        /// <summary>Calls every static [RuntimeInitializeOnLoadMethod] of the assemblies: BeforeSceneLoad ones first.</summary>
        public static void Boot(params Assembly[] assemblies)
        {
            var before = new List<MethodInfo>();
            var after = new List<MethodInfo>();
            foreach (Assembly a in assemblies)
            {
                Type[] types;
                try { types = a.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = Array.FindAll(e.Types, t => t != null); }
                foreach (Type t in types)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var attr = m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>();
                        if (attr == null || m.GetParameters().Length != 0) continue;
                        (attr.loadType == RuntimeInitializeLoadType.BeforeSceneLoad ? before : after).Add(m);
                    }
                }
            }
            foreach (MethodInfo m in before) Invoke(m);
            foreach (MethodInfo m in after) Invoke(m);
        }

        static void Invoke(MethodInfo m)
        {
            try { m.Invoke(null, null); }
            catch (TargetInvocationException e) { Engine.Report(m.DeclaringType?.Name + "." + m.Name, e.InnerException ?? e); }
        }

        /// <summary>One engine frame: time, input edges, Start/Update/coroutines/LateUpdate/OnGUI, then destroys.</summary>
        public static void Frame() => Engine.Frame();

        public static void Frames(int n)
        {
            for (int i = 0; i < n; i++) Engine.Frame();
        }

        /// <summary>The lines OnGUI drew in the last frame, in draw order.</summary>
        public static IReadOnlyList<string> Screen => GUIRec.Screen;

        public static string ScreenText => string.Join("\n", GUIRec.Screen);

        /// <summary>Clicks, at the next frame, the button or toggle with this text (or, failing that, containing it).
        /// "field N" focuses the N-th text field instead.</summary>
        public static bool Click(string buttonText) => GUIRec.ClickText(buttonText ?? "");

        /// <summary>Moves the mouse onto the middle of the text drawn at a place in the last frame (exact, or containing it).</summary>
        public static bool Point(string text) => GUIRec.Point(text ?? "");

        /// <summary>Clicks, at the next frame, the n-th (1-based) button, toggle or choice of the last frame.</summary>
        public static bool ClickIndex(int n) => GUIRec.ClickIndex(n);

        /// <summary>Moves, at the next frame, the n-th (1-based) slider of the last frame to this value.</summary>
        public static bool Slide(int n, float value) => GUIRec.Slide(n, value);

        /// <summary>Types into the activated uGUI input field if one is showing, else into the focused IMGUI text field at
        /// the next frame, one KeyDown event per character.</summary>
        public static void Type(string text)
        {
            UI.InputField f = UI.InputField.focused;
            if (f != null && f.isActiveAndEnabled)
            {
                string t = f.text + text;
                f.text = f.characterLimit > 0 && t.Length > f.characterLimit ? t.Substring(0, f.characterLimit) : t;
                return;
            }
            foreach (char c in text ?? "")
            {
                KeyCode code = KeyCode.None;
                if (c >= 'a' && c <= 'z') code = KeyCode.A + (c - 'a');
                else if (c >= 'A' && c <= 'Z') code = KeyCode.A + (c - 'A');
                else if (c >= '0' && c <= '9') code = KeyCode.Alpha0 + (c - '0');
                else if (c == ' ') code = KeyCode.Space;
                GUIRec.Queue(new Event { type = EventType.KeyDown, keyCode = code, character = c });
            }
        }

        /// <summary>Presses a key or mouse button for one frame.</summary>
        public static void Press(string key)
        {
            Control(key).Press();
            SendDown(key);
        }

        /// <summary>Holds a key or mouse button down from the next frame until Release.</summary>
        public static void Hold(string key)
        {
            ButtonControl c = Control(key);
            if (!c.isPressed) SendDown(key);
            c.Hold();
        }

        public static void Release(string key) => Control(key).Release();

        /// <summary>Moves the mouse by this many pixels over the next frame (its delta).</summary>
        public static void MoveMouse(float dx, float dy) => Mouse.current.nextDelta += new Vector2(dx, dy);

        /// <summary>Turns the mouse wheel for the next frame (positive is away from the user).</summary>
        public static void Scroll(float y) => Mouse.current.nextScroll += new Vector2(0f, y);

        public static void SetScreenSize(int w, int h)
        {
            UnityEngine.Screen.w = w;
            UnityEngine.Screen.h = h;
            Mouse.current.Clear();
        }

        /// <summary>Seconds of unscaled time per frame (1/60 by default).</summary>
        public static float DeltaTime
        {
            get => Time.FixedDelta;
            set => Time.FixedDelta = value;
        }

        /// <summary>The PlayerPrefs file; setting it reloads the prefs from there.</summary>
        public static string PrefsPath
        {
            get => PlayerPrefs.Path;
            set => PlayerPrefs.Path = value;
        }

        /// <summary>Destroys every object and clears the engine's static state, for a new scene in the same process.</summary>
        public static void Reset()
        {
            Engine.Reset();
            Time.Reset();
            InputState.Reset();
            GUIRec.Reset();
            UI.InputField.focused = null;
            Rendering.RenderPipelineManager.Reset();
            Random.Reset();
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            Time.timeScale = 1f;
        }

        static readonly Dictionary<string, Key> Names = new Dictionary<string, Key>(StringComparer.OrdinalIgnoreCase)
        {
            ["enter"] = Key.Enter, ["return"] = Key.Enter, ["numpadEnter"] = Key.NumpadEnter, ["escape"] = Key.Escape,
            ["esc"] = Key.Escape, ["space"] = Key.Space, ["tab"] = Key.Tab, ["backspace"] = Key.Backspace,
            ["leftShift"] = Key.LeftShift, ["shift"] = Key.LeftShift, ["rightShift"] = Key.RightShift,
            ["up"] = Key.UpArrow, ["upArrow"] = Key.UpArrow, ["down"] = Key.DownArrow, ["downArrow"] = Key.DownArrow,
            ["left"] = Key.LeftArrow, ["leftArrow"] = Key.LeftArrow, ["right"] = Key.RightArrow, ["rightArrow"] = Key.RightArrow,
        };

        static bool IsMouse(string key, out ButtonControl b, out int button)
        {
            b = null;
            button = -1;
            switch (key.ToLowerInvariant())
            {
                case "mouse0": case "leftbutton": case "mouseleft": b = Mouse.current.leftButton; button = 0; return true;
                case "mouse1": case "rightbutton": case "mouseright": b = Mouse.current.rightButton; button = 1; return true;
            }
            return false;
        }

        static Key KeyOf(string key)
        {
            if (Names.TryGetValue(key, out Key k)) return k;
            if (key.Length == 1 && char.IsDigit(key[0])) return key[0] == '0' ? Key.Digit0 : Key.Digit1 + (key[0] - '1');
            if (key.StartsWith("digit", StringComparison.OrdinalIgnoreCase) && key.Length == 6) return KeyOf(key.Substring(5));
            if (Enum.TryParse(key, true, out k)) return k;
            throw new ArgumentException("Unknown key name: " + key);
        }

        static ButtonControl Control(string key)
        {
            if (IsMouse(key, out ButtonControl b, out _)) return b;
            return Keyboard.current[KeyOf(key)];
        }

        static KeyCode CodeOf(Key k)
        {
            if (k >= Key.A && k <= Key.Z) return KeyCode.A + (k - Key.A);
            if (k >= Key.Digit1 && k <= Key.Digit9) return KeyCode.Alpha1 + (k - Key.Digit1);
            if (k >= Key.F1 && k <= Key.F12) return KeyCode.F1 + (k - Key.F1);
            switch (k)
            {
                case Key.Digit0: return KeyCode.Alpha0;
                case Key.Enter: return KeyCode.Return;
                case Key.NumpadEnter: return KeyCode.KeypadEnter;
                case Key.Escape: return KeyCode.Escape;
                case Key.Space: return KeyCode.Space;
                case Key.Tab: return KeyCode.Tab;
                case Key.Backspace: return KeyCode.Backspace;
                case Key.LeftShift: return KeyCode.LeftShift;
                case Key.RightShift: return KeyCode.RightShift;
                case Key.UpArrow: return KeyCode.UpArrow;
                case Key.DownArrow: return KeyCode.DownArrow;
                case Key.LeftArrow: return KeyCode.LeftArrow;
                case Key.RightArrow: return KeyCode.RightArrow;
            }
            return KeyCode.None;
        }

        /// <summary>The IMGUI side of a press: a KeyDown (or MouseDown) event at the next frame's OnGUI.</summary>
        static void SendDown(string key)
        {
            if (IsMouse(key, out _, out int button))
            {
                GUIRec.Queue(new Event { type = EventType.MouseDown, button = button, mousePosition = GUIRec.MousePosition() });
                return;
            }
            GUIRec.Queue(new Event { type = EventType.KeyDown, keyCode = CodeOf(KeyOf(key)) });
        }
    }
}
