/*
 * Lets the local player choose three appearance flags (body, beard, hood), previews them on their
 * own character and sends them to the server. Update runs every frame once connected and
 * subscribed. It finds the local character row and loads any saved style once. It opens the panel
 * automatically at most once, toggles it with F6, and feeds the preview. OnGUI draws the panel
 * while it is open, and its selection grids write straight into the same fields Update reads.
 * Confirm calls the SetStyle reducer.
 */
using SpacetimeDB.Types;
using UnityEngine;
using UnityEngine.InputSystem;
using Custode.Art;
using Custode.UI;
using Looks = Custode.Art.Looks;

namespace Custode.Network
{
    /// <summary>
    /// Lo Specchio del Custode: ti concede di scegliere come appari — sesso,
    /// barba, cappuccio — con l'anteprima del tuo personaggio.
    /// </summary>
    public class Mirror : MonoBehaviour
    {
        /// <summary>
        /// autoShown keeps the automatic opening to a single time; loaded stops the saved style
        /// from overwriting choices in progress.
        /// </summary>
        bool open, autoShown, loaded;
        /// <summary>
        /// Each is 0 or 1, so it serves directly as a SelectionGrid index; 1 means female, bearded,
        /// hood up.
        /// </summary>
        int female, beard, hood;

        /// <summary>
        /// Scans the subscribed PlayerCharacter rows for the local identity; returns null until
        /// that row has arrived.
        /// </summary>
        static PlayerCharacter Me(NetworkManager nm)
        {
            foreach (var pc in nm.Conn.Db.PlayerCharacter.Iter())
                if (pc.Player.Equals(nm.LocalIdentity)) return pc;
            return null;
        }

        /// <summary>
        /// Copies the saved booleans into the fields only on the first match, so later frames
        /// report presence without undoing edits.
        /// </summary>
        bool HasStyle(NetworkManager nm)
        {
            foreach (var st in nm.Conn.Db.PlayerStyle.Iter())
                if (st.Player.Equals(nm.LocalIdentity))
                {
                    if (!loaded)
                    {
                        female = st.Female ? 1 : 0;
                        beard = st.Beard ? 1 : 0;
                        hood = st.HoodUp ? 1 : 0;
                        loaded = true;
                    }
                    return true;
                }
            return false;
        }

        void Update()
        {
            var nm = NetworkManager.Instance;
            if (nm == null || nm.Conn == null || !nm.IsConnected || !nm.IsSubscribed)
                return;
            // Durante la vestizione iniziale lo specchio resta chiuso.
            if (CharacterCreation.IsOpen) { open = false; return; }
            var pcMe = Me(nm);
            if (pcMe == null) return;

            // has is false when no saved style exists, which is the condition for the automatic
            // opening.
            bool has = HasStyle(nm);
            // La prima volta, dopo un attimo, lo specchio appare da solo.
            if (!autoShown && !has && Time.timeSinceLevelLoad > 4f) { autoShown = true; open = true; }

            var kb = Keyboard.current;
            if (kb != null && kb.f6Key.wasPressedThisFrame)
            {
                open = !open;
                // Closing with F6 relocks the cursor, because the unlocking lines below run only
                // while open.
                if (!open) Cursor.lockState = CursorLockMode.Locked;
            }
            if (!open) return;

            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;

            // L'anteprima è il personaggio reale, con le scelte in corso.
            var look = Looks.FromPc(nm, pcMe);
            look.Female = female == 1;
            look.Beard = beard == 1;
            look.HoodUp = hood == 1;
            CharacterPreview.FeedLook(look);
        }

        void OnGUI()
        {
            if (!open) return;
            var nm = NetworkManager.Instance;
            if (nm == null || nm.Conn == null) return;

            GUI.skin = CustodeSkin.Skin;
            GUI.depth = -9;
            // The panel is capped at 760x540 and shrinks to keep a 10 px margin, e.g. a 700 px
            // wide screen gives w = 680.
            float w = Mathf.Min(760f, Screen.width - 20f), h = Mathf.Min(540f, Screen.height - 20f);
            var box = new Rect((Screen.width - w) / 2f, (Screen.height - h) / 2f, w, h);
            GUI.Box(box, GUIContent.none);

            // The preview takes at most 42% of the panel width, e.g. w = 760 gives 319.2.
            float prW = Mathf.Min(320f, w * 0.42f);
            if (CharacterPreview.Image != null)
                GUI.DrawTexture(new Rect(box.x + 10, box.y + 10, prW, h - 20), CharacterPreview.Image,
                    ScaleMode.ScaleToFit, true);

            GUILayout.BeginArea(new Rect(box.x + prW + 30, box.y + 20, w - prW - 50, h - 40));
            GUILayout.Label("Lo Specchio del Custode");
            GUILayout.Label("Scegli come ti vedono gli altri a Kalendur.");
            GUILayout.Space(10);
            GUILayout.Label("Corpo");
            female = GUILayout.SelectionGrid(female, new[] { "Uomo", "Donna" }, 2, GUILayout.Height(34));
            GUILayout.Label("Barba");
            beard = GUILayout.SelectionGrid(beard, new[] { "Senza", "Con la barba" }, 2, GUILayout.Height(34));
            GUILayout.Label("Cappuccio");
            hood = GUILayout.SelectionGrid(hood, new[] { "Abbassato", "Alzato" }, 2, GUILayout.Height(34));
            GUILayout.FlexibleSpace();
            GUILayout.Label("Capelli e colori si cambiano dal barbiere; F6 riapre lo specchio.");
            GUILayout.BeginHorizontal();
            if (GUILayout.Button("Conferma", GUILayout.Height(40)))
            {
                // All three choices are sent as booleans; the panel closes right away without
                // waiting for a server reply.
                nm.Conn.Reducers.SetStyle(female == 1, beard == 1, hood == 1, 0);
                open = false;
                Cursor.lockState = CursorLockMode.Locked;
            }
            // Closing without sending leaves the pending choices in the fields, and since loaded
            // stays true they reappear on reopen.
            if (GUILayout.Button("Chiudi", GUILayout.Height(40)))
            {
                open = false;
                Cursor.lockState = CursorLockMode.Locked;
            }
            GUILayout.EndHorizontal();
            GUILayout.EndArea();
        }
    }
}
