using UnityEngine;
using Custode.UI;

namespace Custode.Network
{
    /// <summary>
    /// A small overlay to point the game at a server when it can't reach one
    /// by itself. Use it when testing on device over a tunnel or a LAN whose
    /// address isn't fixed.
    ///
    /// Nothing is shown while connected. It is opened by hand or after a few
    /// seconds without a connection; either way the game never stops, it just
    /// runs without a server.
    /// </summary>
    public class ServerSettings : MonoBehaviour
    {
        /// <summary>Server address, as left on the overlay.</summary>
        string uri = "";
        bool open = false;

        /// <summary>When the game last lost its connection, or -1.</summary>
        float notConnectedSince = -1f;

        GUIStyle title, text, button;

        void Update()
        {
            var net = NetworkManager.Instance;
            if (net == null) return;

            if (net.IsConnected)
            {
                // Closing on connect also discards the outage timer, so the next drop waits its
                // full eight seconds again.
                notConnectedSince = -1f;
                open = false;
                return;
            }
            if (notConnectedSince < 0f) notConnectedSince = Time.time;
            // Opens only once per outage, and only after eight seconds, so a short drop or a slow
            // first connect never puts the overlay up.
            if (!open && Time.time - notConnectedSince > 8f)
            {
                open = true;
                // The field starts from the address in use, so an edit begins from it rather than
                // from whatever was typed before.
                uri = net.ServerUri;
            }
        }

        void OnGUI()
        {
            var net = NetworkManager.Instance;
            if (net == null || net.IsConnected) return;

            GUI.skin = CustodeSkin.Skin;
            // Row height: 6% of the screen, never under 40 pixels; at 1080 high that is 64.8.
            float h = Mathf.Max(40f, Screen.height * 0.06f);
            // Styles are built once, sized from the screen height of the first frame drawn; later
            // resizes keep the old font sizes.
            if (title == null)
            {
                title = new GUIStyle(GUI.skin.label) { fontSize = Mathf.RoundToInt(h * 0.5f), fontStyle = FontStyle.Bold, wordWrap = true };
                title.normal.textColor = new Color(0.95f, 0.85f, 0.6f);
                text = new GUIStyle(GUI.skin.textField) { fontSize = Mathf.RoundToInt(h * 0.45f) };
                button = new GUIStyle(GUI.skin.button) { fontSize = Mathf.RoundToInt(h * 0.45f) };
            }

            if (!open)
            {
                // Safe area y is measured from the bottom, so height minus yMax gives the top
                // inset; the button sits inside notches.
                if (GUI.Button(new Rect(Screen.safeArea.xMin + 10f,
                    Screen.height - Screen.safeArea.yMax + 10f, h * 4f, h), "Server...", button))
                {
                    open = true;
                    uri = net.ServerUri;
                }
                return;
            }

            // Box width: sixteen rows wide, but 20 pixels of margin each side on narrow screens.
            float w = Mathf.Min(Screen.width - 40f, h * 16f);
            float bh = h * 5f;
            GUILayout.BeginArea(new Rect((Screen.width - w) / 2f, (Screen.height - bh) / 2f, w, bh), GUI.skin.box);
            GUILayout.Label("Non riesco a collegarmi. Indirizzo del server:", title);
            // Input is capped at 120 characters.
            uri = GUILayout.TextField(uri ?? "", 120, text, GUILayout.Height(h));
            GUILayout.Space(h * 0.3f);
            GUILayout.BeginHorizontal();
            if (GUILayout.Button("Collegati", button, GUILayout.Height(h)))
            {
                net.SetServer(uri);
                open = false;
                // Restarting the timer gives the new address eight seconds before the overlay
                // reopens by itself.
                notConnectedSince = Time.time;
            }
            if (GUILayout.Button("Chiudi", button, GUILayout.Height(h)))
            {
                open = false;
                notConnectedSince = Time.time;
            }
            GUILayout.EndHorizontal();
            GUILayout.EndArea();
        }
    }
}
