using UnityEngine;
using Custode.Player;
using Custode.Controls;

namespace Custode.Network
{
    /// <summary>
    /// A way up or down the tower.
    /// Walk next to it and press Interact. Going past one floor above the
    /// highest you have reached is refused, so the tower stays meant to
    /// be walked.
    /// </summary>
    public class TowerPortal : MonoBehaviour
    {
        /// <summary>Floor this portal leads to.</summary>
        public byte targetFloor;
        /// <summary>Text shown when you stand close.</summary>
        public string label = "Sali";
        public float radius = 3f;

        Transform player;
        static TowerPortal active; // the one currently in range, so only one prompt shows
        GUIStyle style;

        void Start()
        {
            var p = FindFirstObjectByType<PlayerMovement>();
            // Without a player at start this portal stays inert.
            if (p != null) player = p.transform;
        }

        /// <summary>Refused only when going more than one floor up.</summary>
        bool Allowed()
        {
            var net = NetworkManager.Instance;
            if (net == null || !net.IsConnected) return false;
            // Floor 0 is always allowed when connected; other floors allow at most one above
            // HighestFloor, so with 3 reached, 4 passes and 5 is refused.
            return targetFloor == 0 || targetFloor <= net.HighestFloor + 1;
        }

        void Update()
        {
            if (player == null) return;
            bool near = Vector3.Distance(player.position, transform.position) <= radius;
            // Several portals in range hand the prompt to whichever updates last.
            if (near) active = this;
            else if (active == this) active = null;

            // Interact is read on the press frame only, so holding the key sends one request.
            if (near && Allowed() && GameInput.Down(GameAct.Interact))
                NetworkManager.Instance.Conn.Reducers.EnterFloor(targetFloor);
        }

        void OnGUI()
        {
            if (active != this) return; // only the nearest one prompts
            if (style == null)
            {
                style = new GUIStyle(GUI.skin.label);
                style.fontSize = 22;
                style.alignment = TextAnchor.MiddleCenter;
                style.normal.textColor = new Color(0.7f, 0.9f, 1f);
            }
            string text = Allowed()
                ? "Premi E: " + label
                : label + " - supera prima il piano precedente";
            // A fixed 700 by 34 box centred horizontally, 68% down the screen.
            GUI.Label(new Rect(Screen.width / 2f - 350f, Screen.height * 0.68f, 700f, 34f), text, style);
        }
    }
}
