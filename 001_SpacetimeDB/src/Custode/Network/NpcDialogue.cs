/*
 * Places a talking character in the scene and runs a text chat with it through the server
 * connection. Start finds the local player and the behaviours to switch off. SpawnNpc then builds
 * the character, its collider and floating label, and BuildUI builds an overlay canvas with a
 * hint, a side panel, a conversation log and a single-line input field. Each frame, Update keeps
 * the character idle, turns the label to the camera and shows the hint when the player is in
 * range. It also opens, closes or sends on key or touch input. Send calls the TalkToNpc reducer,
 * and while the panel is open RefreshLog rebuilds the log from the client's NpcMessage table.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.UI;
using Custode.Combat;
using Custode.UI;
using Custode.CameraSystem;

namespace Custode.Network
{
    /// <summary>
    /// NPC conversazionale: le risposte arrivano dal server.
    /// </summary>
    public class NpcDialogue : MonoBehaviour
    {
        /// <summary>
        /// Hashed once so Update can set animator parameters by id every frame instead of by
        /// string.
        /// </summary>
        static readonly int SpeedId = Animator.StringToHash("Speed");
        static readonly int GroundedId = Animator.StringToHash("Grounded");
        static readonly int MotionSpeedId = Animator.StringToHash("MotionSpeed");

        /// <summary>
        /// Sent with every message to TalkToNpc and compared with NpcMessage.Npc in RefreshLog, so
        /// it decides which conversation this component shows.
        /// </summary>
        [SerializeField] string npcKey = "aster";
        [SerializeField] string npcName = "Aster";
        [SerializeField] string npcTitle = "Alto Maestro, il Custode";
        /// <summary>
        /// World position of the spawned character; SpawnNpc also turns it from here toward the
        /// world origin.
        /// </summary>
        [SerializeField] Vector3 npcPosition = new(-4f, 0f, 6f);
        /// <summary>
        /// Full 3D distance in world units. Inside it the hint shows and the panel may stay open;
        /// beyond it Update closes the panel.
        /// </summary>
        [SerializeField] float talkDistance = 3f;

        Transform npc;
        Animator npcAnimator;
        TextMesh nameplate;
        Transform player;
        /// <summary>
        /// Movement, ability, rune, melee and camera orbit behaviours, disabled while the panel is
        /// open so keys typed into the field don't also drive them; stays null when no
        /// PlayerMovement is found.
        /// </summary>
        Behaviour[] toDisable;

        GameObject panel;
        Text logText, hint;
        InputField input;
        bool open;
        /// <summary>
        /// Time.time at which the next periodic RefreshLog runs while the panel is open.
        /// </summary>
        float refreshAt;

        void Start()
        {
            var pm = FindFirstObjectByType<Custode.Player.PlayerMovement>();
            // Without a PlayerMovement, player stays null and Update returns at once, so the
            // character spawns but can never be talked to.
            if (pm)
            {
                player = pm.transform;
                // Entries can be null when a component is missing; SetOpen skips them with its
                // Unity bool check.
                toDisable = new Behaviour[]
                {
                    pm,
                    pm.GetComponent<AbilityCaster>(),
                    pm.GetComponent<RuneCaster>(),
                    pm.GetComponent<MeleeAttack>(),
                    FindFirstObjectByType<CameraOrbitInput>(),
                };
            }
            // Both must run here: Update uses npc, hint and panel without checking hint or panel
            // for null.
            SpawnNpc();
            BuildUI();
        }

        void SpawnNpc()
        {
            var root = new GameObject("NPC_" + npcName);
            root.transform.position = npcPosition;
            // Rivolto verso il centro della scena.
            Vector3 toward = -npcPosition;
            toward.y = 0f;
            // At or near the origin the direction is almost zero and has no usable facing, so the
            // default rotation is kept.
            if (toward.sqrMagnitude > 0.01f)
                root.transform.rotation = Quaternion.LookRotation(toward);

            var col = root.AddComponent<CapsuleCollider>();
            col.center = new Vector3(0f, 0.93f, 0f);
            col.height = 1.8f;
            col.radius = 0.3f;

            var net = NetworkManager.Instance;
            // The character reuses the remote-player model, avatar and controller held by
            // NetworkManager; without them it has only the collider and the label.
            if (net != null && net.RemoteModel != null)
            {
                var model = Instantiate(net.RemoteModel, root.transform);
                model.name = "Modello";
                model.transform.localPosition = Vector3.zero;
                model.transform.localRotation = Quaternion.identity;
                npcAnimator = model.GetComponent<Animator>();
                // A model without an Animator gets one so Update's idle parameters have a target;
                // the shared avatar fills in only when the model has none.
                if (!npcAnimator) npcAnimator = model.AddComponent<Animator>();
                if (npcAnimator.avatar == null && net.RemoteAvatar != null)
                    npcAnimator.avatar = net.RemoteAvatar;
                if (net.RemoteAnimator != null)
                    npcAnimator.runtimeAnimatorController = net.RemoteAnimator;
                // Root motion off so animation never moves the character away from npcPosition.
                npcAnimator.applyRootMotion = false;
                model.AddComponent<Player.AnimationEventReceiver>();
                foreach (var r in model.GetComponentsInChildren<Renderer>())
                    VisualUtil.SetColor(r, new Color(0.85f, 0.72f, 0.45f));
            }

            var labelGo = new GameObject("Nome");
            labelGo.transform.SetParent(root.transform, false);
            labelGo.transform.localPosition = new Vector3(0f, 2.2f, 0f);
            var tm = labelGo.AddComponent<TextMesh>();
            var font = UIFactory.DefaultFont;
            tm.font = font;
            // Two lines: name above title.
            tm.text = npcName + "\n" + npcTitle;
            tm.fontSize = 48;
            tm.characterSize = 0.035f;
            tm.anchor = TextAnchor.MiddleCenter;
            tm.alignment = TextAlignment.Center;
            tm.color = new Color(1f, 0.85f, 0.5f);
            // Assigned so the mesh renderer draws with the font's own glyph material.
            labelGo.GetComponent<MeshRenderer>().sharedMaterial = font.material;
            nameplate = tm;

            npc = root.transform;
        }

        void BuildUI()
        {
            // UI input needs an EventSystem; one with the Input System module is made only if the
            // scene has none, so two never exist.
            if (FindFirstObjectByType<EventSystem>() == null)
            {
                new GameObject("EventSystem",
                    typeof(EventSystem), typeof(InputSystemUIInputModule));
            }

            var canvasRoot = new GameObject("DialogoCanvas",
                typeof(RectTransform), typeof(Canvas), typeof(CanvasScaler), typeof(GraphicRaycaster));
            // Parented to this object, so the canvas goes away with this component's object.
            canvasRoot.transform.SetParent(transform, false);
            var canvas = canvasRoot.GetComponent<Canvas>();
            canvas.renderMode = RenderMode.ScreenSpaceOverlay;
            // Overlay canvases with a lower sorting order draw beneath this one.
            canvas.sortingOrder = 20;
            var scaler = canvasRoot.GetComponent<CanvasScaler>();
            scaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
            // Sizes below are in 1920×1080 reference units, scaled with the screen and weighting
            // width and height equally.
            scaler.referenceResolution = new Vector2(1920f, 1080f);
            scaler.matchWidthOrHeight = 0.5f;
            var ui = (RectTransform)canvasRoot.transform;

            // Suggerimento.
            hint = UIFactory.CreateText("Suggerimento", ui, "Premi E per parlare con " + npcName, 24, TextAnchor.MiddleCenter);
            hint.rectTransform.anchorMin = new Vector2(0.5f, 0.28f);
            hint.rectTransform.anchorMax = new Vector2(0.5f, 0.28f);
            hint.color = new Color(1f, 0.9f, 0.6f);
            // Hidden until Update finds the player in range with the panel closed.
            hint.gameObject.SetActive(false);

            // Pannello a destra.
            var p = UIFactory.CreateRect("Pannello", ui);
            // Anchor and pivot on the right edge at mid-height. With anchoredPosition (-24, 40),
            // the 600×520 panel's right edge sits 24 units in from the screen edge and its centre
            // 40 units above mid-screen.
            p.anchorMin = new Vector2(1f, 0.5f);
            p.anchorMax = new Vector2(1f, 0.5f);
            p.pivot = new Vector2(1f, 0.5f);
            p.sizeDelta = new Vector2(600f, 520f);
            p.anchoredPosition = new Vector2(-24f, 40f);
            var bg = UIFactory.CreateImage("Sfondo", p, new Color(0.06f, 0.05f, 0.04f, 0.88f));
            UIFactory.Stretch(bg.rectTransform, 0f);
            panel = p.gameObject;

            var title = UIFactory.CreateText("Titolo", p, npcName + "  -  " + npcTitle, 24, TextAnchor.UpperLeft);
            title.rectTransform.anchorMin = new Vector2(0f, 1f);
            title.rectTransform.anchorMax = new Vector2(1f, 1f);
            title.rectTransform.pivot = new Vector2(0f, 1f);
            title.rectTransform.offsetMin = new Vector2(20f, -48f);
            title.rectTransform.offsetMax = new Vector2(-20f, -14f);
            title.color = new Color(1f, 0.85f, 0.5f);

            // Fills the space between the title (60 units from the top) and the input field (84
            // units from the bottom).
            logText = UIFactory.CreateText("Conversazione", p, "", 19, TextAnchor.LowerLeft);
            logText.rectTransform.anchorMin = new Vector2(0f, 0f);
            logText.rectTransform.anchorMax = new Vector2(1f, 1f);
            logText.rectTransform.offsetMin = new Vector2(20f, 84f);
            logText.rectTransform.offsetMax = new Vector2(-20f, -60f);
            logText.horizontalOverflow = HorizontalWrapMode.Wrap;
            logText.verticalOverflow = VerticalWrapMode.Truncate;
            // Needed because RefreshLog formats names and notes with bold, italic and color tags.
            logText.supportRichText = true;

            // Campo di testo.
            var fieldRect = UIFactory.CreateRect("Campo", p);
            fieldRect.anchorMin = new Vector2(0f, 0f);
            fieldRect.anchorMax = new Vector2(1f, 0f);
            fieldRect.pivot = new Vector2(0.5f, 0f);
            fieldRect.offsetMin = new Vector2(20f, 20f);
            fieldRect.offsetMax = new Vector2(-20f, 68f);
            var fieldImg = fieldRect.gameObject.AddComponent<Image>();
            fieldImg.color = new Color(1f, 1f, 1f, 0.08f);

            var input = fieldRect.gameObject.AddComponent<InputField>();
            var textArea = UIFactory.CreateText("Testo", fieldRect, "", 19, TextAnchor.MiddleLeft);
            UIFactory.Stretch(textArea.rectTransform, 10f);
            // Off so anything the player types is shown literally, not as tags.
            textArea.supportRichText = false;
            var placeholder = UIFactory.CreateText("Segnaposto", fieldRect,
                "Scrivi e premi Invio. Esc per chiudere.", 19, TextAnchor.MiddleLeft);
            UIFactory.Stretch(placeholder.rectTransform, 10f);
            placeholder.color = new Color(1f, 1f, 1f, 0.35f);
            input.textComponent = textArea;
            input.placeholder = placeholder;
            // Single line, so Enter doesn't add a line break and Update treats it as Send; the
            // limit is 300 characters.
            input.characterLimit = 300;
            input.lineType = InputField.LineType.SingleLine;
            // The local variable shadows the field, so this.input is needed to store it.
            this.input = input;

            // Starts hidden; only SetOpen shows or hides it.
            panel.SetActive(false);
        }

        void Update()
        {
            // Nothing runs until both the character and the player exist.
            if (npc == null || player == null) return;

            // L'NPC sta fermo: anima sempre l'animazione di riposo.
            if (npcAnimator != null && npcAnimator.isActiveAndEnabled)
            {
                npcAnimator.SetFloat(SpeedId, 0f);
                npcAnimator.SetFloat(MotionSpeedId, 1f);
                npcAnimator.SetBool(GroundedId, true);
            }

            // Targhetta rivolta verso la camera.
            var cam = Camera.main;
            // Points the label's forward away from the camera, the side from which a TextMesh
            // reads correctly.
            if (cam != null && nameplate != null)
                nameplate.transform.rotation = Quaternion.LookRotation(
                    nameplate.transform.position - cam.transform.position);

            bool near = Vector3.Distance(player.position, npc.position) <= talkDistance;
            hint.gameObject.SetActive(near && !open);

            var kb = Keyboard.current;
            if (kb != null)
            {
                // One branch per frame: E opens only when closed and in range, so an E typed into
                // the open field never reopens; Esc closes; Enter sends.
                if (!open && near && kb.eKey.wasPressedThisFrame) SetOpen(true);
                else if (open && kb.escapeKey.wasPressedThisFrame) SetOpen(false);
                else if (open && (kb.enterKey.wasPressedThisFrame || kb.numpadEnterKey.wasPressedThisFrame))
                    Send();
            }

            // Touch actions follow the same rules, checked after the keyboard in the same frame.
            if (!open && near && Controls.GameInput.TouchDown(Controls.GameAct.Interact)) SetOpen(true);
            else if (open && Controls.GameInput.TouchDown(Controls.GameAct.Back)) SetOpen(false);
            else if (open && Controls.GameInput.TouchDown(Controls.GameAct.Send)) Send();

            // Leaving range closes the panel and gives control back.
            if (open && !near) SetOpen(false);

            if (open)
            {
                // Turns the character to face the player on yaw only.
                var f = player.position - npc.position;
                f.y = 0f;
                if (f.sqrMagnitude > 0.01f)
                    npc.rotation = Quaternion.Slerp(npc.rotation, Quaternion.LookRotation(f), 1f - Mathf.Exp(-5f * Time.deltaTime));

                // Rebuilds at most every 0.25 s so new server rows show up without rebuilding
                // every frame.
                if (Time.time >= refreshAt)
                {
                    refreshAt = Time.time + 0.25f;
                    RefreshLog();
                }
            }
        }

        /// <summary>
        /// The cursor is unlocked and shown both when opening and when closing.
        /// </summary>
        void SetOpen(bool value)
        {
            open = value;
            panel.SetActive(value);
            if (toDisable != null)
                foreach (var b in toDisable)
                    if (b) b.enabled = !value;
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            if (value)
            {
                // Clears and focuses the field, then refreshes so the log appears at once instead
                // of on the next timer tick.
                input.text = "";
                input.ActivateInputField();
                RefreshLog();
            }
        }

        void Send()
        {
            // The field is cleared and refocused before any check, so even empty or unsent input
            // empties it and leaves it ready for typing.
            string text = input.text.Trim();
            input.text = "";
            input.ActivateInputField();
            // Whitespace-only input sends nothing.
            if (text.Length == 0) return;

            var net = NetworkManager.Instance;
            // When disconnected the text is dropped; RefreshLog shows the not-connected note
            // instead.
            if (net == null || !net.IsConnected) return;
            // Nothing is added locally; the log changes only when NpcMessage rows appear in the
            // client cache.
            net.Conn.Reducers.TalkToNpc(npcKey, text);
        }

        static string Clean(string s)
        {
            // Null becomes empty, and angle brackets become spaces so message text can't open or
            // close rich-text tags in the log: "<b>hi" shows as " b hi".
            return (s ?? "").Replace("<", " ").Replace(">", " ");
        }

        void RefreshLog()
        {
            // Shows a not-connected note, or else the last four messages between the local player
            // and this character, built into one rich-text string.
            var net = NetworkManager.Instance;
            if (net == null || !net.IsConnected)
            {
                logText.text = "<i>Non sei connesso al server.</i>";
                return;
            }

            var all = new System.Collections.Generic.List<SpacetimeDB.Types.NpcMessage>();
            foreach (var m in net.Conn.Db.NpcMessage.Iter())
                if (m.Npc == npcKey && m.Player.Equals(net.LocalIdentity)) all.Add(m);
            all.Sort((a, b) => a.Id.CompareTo(b.Id));

            var sb = new System.Text.StringBuilder();
            // With no messages an italic opening line stands in for the conversation.
            if (all.Count == 0)
                sb.Append("<i>" + npcName + " alza lo sguardo dai suoi tomi e ti osserva in silenzio.</i>\n");

            bool pending = false;
            // Only the last four messages: with 10 messages i runs from 6 to 9, and with 3 it
            // starts at 0.
            for (int i = Mathf.Max(0, all.Count - 4); i < all.Count; i++)
            {
                var m = all[i];
                if (m.FromNpc)
                    sb.Append("<b><color=#E8C88A>" + npcName + ":</color></b> " + Clean(m.Text) + "\n\n");
                else
                {
                    sb.Append("<b>Tu:</b> " + Clean(m.Text) + "\n\n");
                    // Only the player's own lines can be pending; any pending one among the four
                    // shown adds the "reflecting" line at the end.
                    if (m.Pending) pending = true;
                }
            }

            if (pending) sb.Append("<i>" + npcName + " riflette...</i>");
            logText.text = sb.ToString();
        }
    }
}
