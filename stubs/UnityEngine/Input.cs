// Headless stand-in for the Unity engine: the Input System's devices, controls and actions, pressed and released by
// the driver. A keyboard and a mouse are present; no gamepad or touchscreen is.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.InputSystem.Controls;
using UnityEngine.InputSystem.Utilities;

namespace UnityEngine.InputSystem
{
    /// <summary>
    /// Imitates Unity's Input System without real devices. Each ButtonControl registers itself in
    /// InputState.buttons, and InputState.BeginFrame advances them once per frame from Press, Hold
    /// and Release requests, so edge queries compare stored frames with Time.frameCount. Reset
    /// clears all buttons and the mouse and rebuilds the fixed default action asset.
    /// </summary>
    public enum Key
    {
        /// <summary>
        /// Holds only some of Unity's keys, so most numeric values differ from Unity's, and the
        /// keyboard array sized from this enum has no slot for any other key.
        /// </summary>
        None, Space, Enter, Tab, Backspace, Escape, LeftArrow, RightArrow, UpArrow, DownArrow,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Digit1, Digit2, Digit3, Digit4, Digit5, Digit6, Digit7, Digit8, Digit9, Digit0,
        LeftShift, RightShift, NumpadEnter,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
    }

    public enum TouchPhase { None = 0, Began = 1, Moved = 2, Ended = 3, Canceled = 4, Stationary = 5 }

    /// <summary>Per-frame edges of every button, driven by Headless.Press/Hold/Release.</summary>
    internal static class InputState
    {
        internal static readonly List<ButtonControl> buttons = new List<ButtonControl>();

        internal static void BeginFrame()
        {
            int f = Time.frameCount;
            foreach (ButtonControl b in buttons) b.Advance(f);
            Mouse m = Mouse.current;
            m.delta.value = m.nextDelta;
            m.scroll.value = m.nextScroll;
            m.nextDelta = m.nextScroll = Vector2.zero;
        }

        internal static void Reset()
        {
            foreach (ButtonControl b in buttons) b.Clear();
            Mouse.current.Clear();
            InputSystem.actions = InputActionAsset.Default();
        }
    }

    public abstract class InputDevice { }

    public class Pointer : InputDevice
    {
        public Vector2Control position { get; } = new Vector2Control();
        public Vector2Control delta { get; } = new Vector2Control();
    }

    public sealed class Keyboard : InputDevice
    {
        readonly KeyControl[] keys;

        Keyboard()
        {
            keys = new KeyControl[Enum.GetValues(typeof(Key)).Length];
            for (int i = 0; i < keys.Length; i++) keys[i] = new KeyControl();
            shiftKey = new ShiftControl(this[Key.LeftShift], this[Key.RightShift]);
        }

        public static Keyboard current { get; } = new Keyboard();

        public KeyControl this[Key key] => keys[(int)key];

        public ButtonControl shiftKey { get; }

        public KeyControl aKey => this[Key.A];
        public KeyControl bKey => this[Key.B];
        public KeyControl dKey => this[Key.D];
        public KeyControl eKey => this[Key.E];
        public KeyControl fKey => this[Key.F];
        public KeyControl gKey => this[Key.G];
        public KeyControl hKey => this[Key.H];
        public KeyControl iKey => this[Key.I];
        public KeyControl kKey => this[Key.K];
        public KeyControl lKey => this[Key.L];
        public KeyControl qKey => this[Key.Q];
        public KeyControl rKey => this[Key.R];
        public KeyControl sKey => this[Key.S];
        public KeyControl tKey => this[Key.T];
        public KeyControl wKey => this[Key.W];
        public KeyControl zKey => this[Key.Z];
        public KeyControl digit1Key => this[Key.Digit1];
        public KeyControl digit2Key => this[Key.Digit2];
        public KeyControl digit3Key => this[Key.Digit3];
        public KeyControl digit4Key => this[Key.Digit4];
        public KeyControl digit5Key => this[Key.Digit5];
        public KeyControl digit6Key => this[Key.Digit6];
        public KeyControl digit7Key => this[Key.Digit7];
        public KeyControl digit8Key => this[Key.Digit8];
        public KeyControl enterKey => this[Key.Enter];
        public KeyControl numpadEnterKey => this[Key.NumpadEnter];
        public KeyControl escapeKey => this[Key.Escape];
        public KeyControl tabKey => this[Key.Tab];
        public KeyControl spaceKey => this[Key.Space];
        public KeyControl upArrowKey => this[Key.UpArrow];
        public KeyControl downArrowKey => this[Key.DownArrow];
        public KeyControl leftArrowKey => this[Key.LeftArrow];
        public KeyControl rightArrowKey => this[Key.RightArrow];
        public KeyControl f3Key => this[Key.F3];
        public KeyControl f4Key => this[Key.F4];
        public KeyControl f6Key => this[Key.F6];
        public KeyControl f8Key => this[Key.F8];
        public KeyControl f9Key => this[Key.F9];
        public KeyControl f10Key => this[Key.F10];
        public KeyControl f12Key => this[Key.F12];

        sealed class ShiftControl : ButtonControl
        {
            readonly ButtonControl l, r;

            internal ShiftControl(ButtonControl l, ButtonControl r) : base(false) { this.l = l; this.r = r; }

            internal override bool Down => l.isPressed || r.isPressed;
            internal override bool PressedAt(int f) => l.wasPressedThisFrame || r.wasPressedThisFrame;
            internal override bool ReleasedAt(int f) => !Down && (l.wasReleasedThisFrame || r.wasReleasedThisFrame);
        }
    }

    public sealed class Mouse : Pointer
    {
        Mouse() { Clear(); }

        public static Mouse current { get; } = new Mouse();

        public ButtonControl leftButton { get; } = new ButtonControl();
        public ButtonControl rightButton { get; } = new ButtonControl();
        public Vector2Control scroll { get; } = new Vector2Control();
        /// <summary>Motion and wheel for the next frame only (Headless.MoveMouse, Headless.Scroll).</summary>
        internal Vector2 nextDelta, nextScroll;

        internal void Clear()
        {
            nextDelta = nextScroll = Vector2.zero;
            position.value = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
            delta.value = Vector2.zero;
            scroll.value = Vector2.zero;
        }
    }

    public sealed class Gamepad : InputDevice
    {
        Gamepad() { }

        /// <summary>No pad is plugged in.</summary>
        public static Gamepad current => null;

        public StickControl leftStick { get; } = new StickControl();
        public StickControl rightStick { get; } = new StickControl();
        public DpadControl dpad { get; } = new DpadControl();
        public ButtonControl buttonNorth { get; } = new ButtonControl();
        public ButtonControl buttonEast { get; } = new ButtonControl();
        public ButtonControl leftShoulder { get; } = new ButtonControl();
        public ButtonControl rightShoulder { get; } = new ButtonControl();
        public ButtonControl leftTrigger { get; } = new ButtonControl();
        public ButtonControl rightTrigger { get; } = new ButtonControl();
        public ButtonControl leftStickButton { get; } = new ButtonControl();
        public ButtonControl rightStickButton { get; } = new ButtonControl();
        public ButtonControl startButton { get; } = new ButtonControl();
        public ButtonControl selectButton { get; } = new ButtonControl();
    }

    public sealed class Touchscreen : Pointer
    {
        Touchscreen() { }

        /// <summary>No touchscreen is present.</summary>
        public static Touchscreen current => null;

        public TouchControl primaryTouch { get; } = new TouchControl();
        public ReadOnlyArray<TouchControl> touches => new ReadOnlyArray<TouchControl>(new[] { primaryTouch });
    }

    public static class InputSystem
    {
        public static InputActionAsset actions { get; internal set; } = InputActionAsset.Default();
    }

    public struct InputBinding
    {
        internal string path, overridePath;

        public string effectivePath => overridePath ?? path;
    }

    public sealed class InputAction
    {
        internal readonly string name;
        internal readonly List<InputBinding> list = new List<InputBinding>();
        readonly List<ButtonControl> controls = new List<ButtonControl>();

        internal InputAction(string name) { this.name = name; }

        internal InputAction Bind(string path, ButtonControl control)
        {
            list.Add(new InputBinding { path = path });
            controls.Add(control);
            return this;
        }

        public ReadOnlyArray<InputBinding> bindings => new ReadOnlyArray<InputBinding>(list.ToArray());

        bool Live(int i) => !string.IsNullOrEmpty(list[i].effectivePath);

        /// <summary>
        /// Any live binding counts at once, since there is no enabled state here; in Unity an
        /// action reads nothing until it is enabled.
        /// </summary>
        public bool WasPressedThisFrame()
        {
            for (int i = 0; i < controls.Count; i++)
                if (Live(i) && controls[i].wasPressedThisFrame) return true;
            return false;
        }

        public bool IsPressed()
        {
            for (int i = 0; i < controls.Count; i++)
                if (Live(i) && controls[i].isPressed) return true;
            return false;
        }
    }

    public sealed class InputActionAsset : IEnumerable<InputAction>
    {
        readonly List<InputAction> all = new List<InputAction>();

        /// <summary>The "Player" map of the project's actions, bound to the keyboard and the mouse.</summary>
        internal static InputActionAsset Default()
        {
            Keyboard kb = Keyboard.current;
            Mouse m = Mouse.current;
            var a = new InputActionAsset();
            a.all.Add(new InputAction("Player/Move")
                .Bind("<Keyboard>/w", kb[Key.W]).Bind("<Keyboard>/upArrow", kb[Key.UpArrow])
                .Bind("<Keyboard>/s", kb[Key.S]).Bind("<Keyboard>/downArrow", kb[Key.DownArrow])
                .Bind("<Keyboard>/a", kb[Key.A]).Bind("<Keyboard>/leftArrow", kb[Key.LeftArrow])
                .Bind("<Keyboard>/d", kb[Key.D]).Bind("<Keyboard>/rightArrow", kb[Key.RightArrow]));
            a.all.Add(new InputAction("Player/Jump").Bind("<Keyboard>/space", kb[Key.Space]));
            a.all.Add(new InputAction("Player/Sprint").Bind("<Keyboard>/leftShift", kb[Key.LeftShift]));
            a.all.Add(new InputAction("Player/Attack").Bind("<Mouse>/leftButton", m.leftButton));
            return a;
        }

        /// <summary>
        /// Only a full or trailing action name matches here; an action id is not looked up, as
        /// Unity does.
        /// </summary>
        public InputAction FindAction(string actionNameOrId, bool throwIfNotFound)
        {
            foreach (InputAction act in all)
                if (act.name == actionNameOrId || act.name.EndsWith("/" + actionNameOrId)) return act;
            if (throwIfNotFound) throw new ArgumentException("No action '" + actionNameOrId + "' in the input actions");
            return null;
        }

        public IEnumerator<InputAction> GetEnumerator() => all.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => all.GetEnumerator();
    }

    public static class InputActionRebindingExtensions
    {
        /// <summary>
        /// Only the stored path changes, and the control given to Bind stays in use; Unity instead
        /// resolves the new path to its own control. An empty path still silences the binding, as
        /// in Unity.
        /// </summary>
        public static void ApplyBindingOverride(this InputAction action, int bindingIndex, string path)
        {
            InputBinding b = action.list[bindingIndex];
            b.overridePath = path;
            action.list[bindingIndex] = b;
        }
    }
}

namespace UnityEngine.InputSystem.Controls
{
    public abstract class InputControl<TValue>
    {
        public abstract TValue ReadValue();
    }

    public class ButtonControl : InputControl<float>
    {
        bool down, held, pulse, pulsing;
        int pressedFrame = -1, releasedFrame = -1;

        public ButtonControl() : this(true) { }

        internal ButtonControl(bool register)
        {
            if (register) InputState.buttons.Add(this);
        }

        internal virtual bool Down => down;
        internal virtual bool PressedAt(int f) => pressedFrame == f;
        internal virtual bool ReleasedAt(int f) => releasedFrame == f;

        public bool isPressed => Down;
        public bool wasPressedThisFrame => PressedAt(Time.frameCount);
        public bool wasReleasedThisFrame => ReleasedAt(Time.frameCount);
        public override float ReadValue() => Down ? 1f : 0f;

        internal void Press() { pulse = true; }
        internal void Hold() { held = true; }
        internal void Release() { held = false; }

        internal void Advance(int frame)
        {
            bool prev = down;
            if (pulse) { down = true; pulse = false; pulsing = true; }
            else if (pulsing) { pulsing = false; down = held; }
            else down = held;
            if (down && !prev) pressedFrame = frame;
            if (!down && prev) releasedFrame = frame;
        }

        internal void Clear()
        {
            down = held = pulse = pulsing = false;
            pressedFrame = releasedFrame = -1;
        }
    }

    public sealed class KeyControl : ButtonControl { }

    public class Vector2Control : InputControl<Vector2>
    {
        internal Vector2 value;

        public override Vector2 ReadValue() => value;
    }

    public sealed class StickControl : Vector2Control { }

    public sealed class DpadControl : Vector2Control
    {
        public ButtonControl up { get; } = new ButtonControl();
        public ButtonControl down { get; } = new ButtonControl();
        public ButtonControl left { get; } = new ButtonControl();
        public ButtonControl right { get; } = new ButtonControl();

        public override Vector2 ReadValue() =>
            new Vector2(right.ReadValue() - left.ReadValue(), up.ReadValue() - down.ReadValue());
    }

    public sealed class IntegerControl : InputControl<int>
    {
        internal int value;

        public override int ReadValue() => value;
    }

    public sealed class TouchPhaseControl : InputControl<TouchPhase>
    {
        internal TouchPhase value;

        public override TouchPhase ReadValue() => value;
    }

    public sealed class TouchControl
    {
        public ButtonControl press { get; } = new ButtonControl();
        public IntegerControl touchId { get; } = new IntegerControl();
        public Vector2Control position { get; } = new Vector2Control();
        public Vector2Control delta { get; } = new Vector2Control();
        public TouchPhaseControl phase { get; } = new TouchPhaseControl();
    }
}

namespace UnityEngine.InputSystem.Utilities
{
    public struct ReadOnlyArray<TValue> : IEnumerable<TValue>
    {
        readonly TValue[] items;

        internal ReadOnlyArray(TValue[] items) { this.items = items; }

        public int Count => items?.Length ?? 0;
        public TValue this[int index] => items[index];

        public IEnumerator<TValue> GetEnumerator() => ((IEnumerable<TValue>)(items ?? Array.Empty<TValue>())).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

namespace UnityEngine.InputSystem.UI
{
    /// <summary>
    /// The body is empty, so unlike Unity's module it sends no pointer, navigation or submit events
    /// to the UI.
    /// </summary>
    public sealed class InputSystemUIInputModule : EventSystems.UIBehaviour { }
}
