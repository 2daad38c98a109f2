using UnityEngine;
using UnityEngine.InputSystem;

namespace Custode.Controls
{
    /// <summary>
    /// Unica porta per "cosa vuole fare il giocatore in questo frame".
    /// Unisce tastiera, pad e controlli touch: nessun sistema di gioco parla
    /// piu' direttamente a Keyboard o Gamepad, cosi' tastiera e touch sono su
    /// un piano di parita' e le scorciatoie si modificano in un punto solo.
    ///
    /// Gli eventi TouchXxx sono "impulsi" (durano il frame in cui sono premuti)
    /// e vanno letti DOPO l'aggiornamento di questa classe.
    /// </summary>
    public static class GameInput
    {
        /// <summary>
        /// Pulses: cleared on the first BeginFrame of each frame, so a touch press is true only for
        /// the frame it arrived in.
        /// </summary>
        private static readonly System.Collections.Generic.HashSet<GameAct> touchDown =
            new System.Collections.Generic.HashSet<GameAct>();
        /// <summary>
        /// Held buttons: they stay until ReleaseTouch or ClearAll, with no per-frame clearing.
        /// </summary>
        private static readonly System.Collections.Generic.HashSet<GameAct> touchHeld =
            new System.Collections.Generic.HashSet<GameAct>();

        /// <summary>
        /// Last frame already cleared; -1 guarantees the first call clears.
        /// </summary>
        private static int frame = -1;

        public static Vector2 TouchMove;
        public static Vector2 TouchLook;
        public static float TouchZoom;

        internal static void BeginFrame()
        {
            // Idempotent within a frame: a second call in the same frame must not wipe pulses
            // already recorded.
            if (frame == Time.frameCount) return;
            frame = Time.frameCount;
            touchDown.Clear();
        }

        /// <summary>
        /// A press sets both the pulse and the held state; pressing an already-held action again is
        /// harmless because they are sets.
        /// </summary>
        internal static void PressTouch(GameAct a) { touchDown.Add(a); touchHeld.Add(a); }
        /// <summary>
        /// Only the held state is removed; the pulse stays until the next frame begins.
        /// </summary>
        internal static void ReleaseTouch(GameAct a) { touchHeld.Remove(a); }

        /// <summary>
        /// Clears pulses, held buttons and axes together, so nothing stays latched when the touch
        /// controls are hidden.
        /// </summary>
        internal static void ClearAll()
        {
            touchDown.Clear(); touchHeld.Clear();
            TouchMove = TouchLook = Vector2.zero;
            TouchZoom = 0f;
        }

        public static bool TouchDown(GameAct a) => touchDown.Contains(a);
        public static bool TouchHeld(GameAct a) => touchHeld.Contains(a);

        /// <summary>
        /// Vero nel frame in cui l'azione e' stata attivata, da tastiera o pad.
        /// E' il sostituto diretto di wasPressedThisFrame.
        /// </summary>
        public static bool Down(GameAct a)
        {
            // Touch is checked first and counts like any other source: any one source is enough.
            if (touchDown.Contains(a)) return true;

            var kb = Keyboard.current;
            if (kb != null)
            {
                // Null for actions with no key, such as Attack or Jump, which then only come from
                // touch or the pad.
                var k = Key(kb, a);
                if (k != null && k.wasPressedThisFrame) return true;
                // Invia vale anche con Invio al tastierino.
                if (a == GameAct.Send && kb.numpadEnterKey.wasPressedThisFrame) return true;
            }

            // The pad is still read when a keyboard exists, so both can trigger the same action.
            var pad = Gamepad.current;
            if (pad != null)
            {
                var b = Pad(pad, a);
                if (b != null && b.wasPressedThisFrame) return true;
            }

            return false;
        }

        /// <summary>
        /// Keyboard shortcuts live only here; changing a key here changes it everywhere Down is
        /// used.
        /// </summary>
        private static UnityEngine.InputSystem.Controls.KeyControl Key(Keyboard kb, GameAct a)
        {
            switch (a)
            {
                case GameAct.Bolt: return kb.qKey;
                case GameAct.Wave: return kb.fKey;
                case GameAct.Rune1: return kb.digit1Key;
                case GameAct.Rune2: return kb.digit2Key;
                case GameAct.Rune3: return kb.digit3Key;
                case GameAct.Rune4: return kb.digit4Key;
                case GameAct.Interact: return kb.eKey;
                case GameAct.Shop: return kb.bKey;
                case GameAct.Rest: return kb.lKey;
                case GameAct.Inventory: return kb.iKey;
                case GameAct.AutoRun: return kb.rKey;
                case GameAct.Back: return kb.escapeKey;
                case GameAct.Send: return kb.enterKey;
                case GameAct.Craft: return kb.kKey;
            }
            // Unmapped actions have no key.
            return null;
        }

        /// <summary>
        /// Pad mapping; it must be kept in step with Key so that every action has both sources.
        /// </summary>
        private static UnityEngine.InputSystem.Controls.ButtonControl Pad(Gamepad gp, GameAct a)
        {
            switch (a)
            {
                case GameAct.Bolt: return gp.rightShoulder;
                case GameAct.Wave: return gp.leftShoulder;
                case GameAct.Rune1: return gp.dpad.up;
                case GameAct.Rune2: return gp.dpad.right;
                case GameAct.Rune3: return gp.dpad.down;
                case GameAct.Rune4: return gp.dpad.left;
                case GameAct.Interact: return gp.buttonNorth;
                case GameAct.Shop: return gp.rightTrigger;
                case GameAct.Rest: return gp.leftTrigger;
                case GameAct.Inventory: return gp.startButton;
                case GameAct.AutoRun: return gp.leftStickButton;
                case GameAct.Back: return gp.buttonEast;
                case GameAct.Send: return gp.selectButton;
                case GameAct.Craft: return gp.rightStickButton;
            }
            return null;
        }
    }
}
