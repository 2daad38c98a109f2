using Custode.Controls;
using Custode.UI;
using Unity.Cinemachine;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Rendering;

namespace Custode.CameraSystem
{
    /// Orbita della camera: mouse look diretto (niente smoothing) col
    /// tasto destro che aggancia il cursore, stick destro del gamepad e
    /// look touch; ricentratura automatica spenta.
    /// ZOOM PROGRESSIVO fino alla prima persona (F4 la alterna). Se un
    /// ostacolo si frappone tra target e camera, la camera si avvicina;
    /// i personaggi non contano come ostacolo.
    [RequireComponent(typeof(CinemachineOrbitalFollow))]
    public class CameraOrbitInput : MonoBehaviour
    {
        public static bool FirstPerson;

        [SerializeField] private bool invertY;

        private CinemachineOrbitalFollow orbital;
        private float targetRadius;
        private Transform camTarget;
        private Transform body; // corpo del player

        private void Awake()
        {
            orbital = GetComponent<CinemachineOrbitalFollow>();
            targetRadius = orbital.Radius;
            // The third-person distance never starts below the minimum distance, whatever radius
            // the rig was set up with.
            thirdRadius = Mathf.Max(minDistance, targetRadius);
            // Niente ricentratura automatica: la cam non "si corregge" da sola.
            orbital.HorizontalAxis.Recentering.Enabled = false;
            orbital.VerticalAxis.Recentering.Enabled = false;
        }

        private void OnDisable()
        {
            // Spegnere la camera = niente piu' cattura, cursore liberato.
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            ShowBody(true);
        }

        private void Update()
        {
            var mouse = Mouse.current;
            var kb = Keyboard.current;
            bool lookDrag = mouse != null && mouse.rightButton.isPressed;
            // The cursor is locked only while the right button is held, and freed as soon as it is
            // let go.
            Cursor.lockState = lookDrag ? CursorLockMode.Locked : CursorLockMode.None;
            Cursor.visible = !lookDrag;

            Vector2 look = Vector2.zero;
            if (lookDrag)
                look = mouse.delta.ReadValue() * mouseSensitivity;
            look += GameInput.TouchLook; // camera look touch (vedi GameInput)
            var gamepad = Gamepad.current;
            if (gamepad != null)
            {
                Vector2 stick = gamepad.rightStick.ReadValue();
                if (stick.sqrMagnitude > 0.01f)
                    look += stick * gamepadSensitivity * Time.deltaTime;
            }
            if (look.sqrMagnitude > 0f)
            {
                float h = orbital.HorizontalAxis.Value + look.x;
                // Keeps yaw between -180 and 180 so it does not grow without end when spinning.
                orbital.HorizontalAxis.Value = Mathf.Repeat(h + 180f, 360f) - 180f;
                float dy = invertY ? look.y : -look.y;
                var pitchRange = orbital.VerticalAxis.Range;
                orbital.VerticalAxis.Value = Mathf.Clamp(orbital.VerticalAxis.Value + dy, pitchRange.x, pitchRange.y);
            }

            // F4 alterna la prima persona, ma non mentre si scrive in un campo di testo.
            bool typing = HudKit.Typing();
            if (kb != null && !typing && kb.f4Key.wasPressedThisFrame)
            {
                FirstPerson = !FirstPerson;
                // 0.05 is used as "inside the head"; thirdRadius remembers the last third-person
                // distance.
                targetRadius = FirstPerson ? 0.05f : thirdRadius;
            }

            float scroll = mouse != null ? mouse.scroll.ReadValue().y : 0f;
            if (Mathf.Abs(GameInput.TouchZoom) > 0.0001f)
                scroll += GameInput.TouchZoom * 400f; // zoom touch scalato come lo scroll
            if (Mathf.Abs(scroll) > 0.01f)
            {
                if (FirstPerson)
                {
                    // In first person only scrolling back counts, and it comes out at the minimum
                    // distance.
                    if (scroll < 0f) // scroll indietro: fuori dalla testa
                    {
                        FirstPerson = false;
                        targetRadius = minDistance;
                        thirdRadius = minDistance;
                    }
                }
                else
                {
                    // VELOCITA' RELATIVA AL RAGGIO: stessa sensazione sia
                    // al raggio minimo sia al massimo.
                    float next = targetRadius - scroll * zoomSpeed * targetRadius;
                    // Scrolling in past 80% of the minimum distance (2.0 by default) switches to
                    // first person rather than stopping at the minimum.
                    if (next < minDistance * 0.8f) // continua a scrollare: ENTRI nella cam
                    {
                        FirstPerson = true;
                        targetRadius = 0.05f; // "dentro la testa"
                    }
                    else
                    {
                        targetRadius = Mathf.Clamp(next, minDistance, maxDistance);
                        thirdRadius = targetRadius;
                    }
                }
            }

            // The follow target and the player body are looked up again until they are found, so
            // they may show up after this component starts.
            if (camTarget == null)
            {
                var vcam = GetComponent<CinemachineCamera>();
                if (vcam != null) camTarget = vcam.Follow;
            }

            if (body == null)
            {
                var pm = Object.FindFirstObjectByType<Player.PlayerMovement>();
                if (pm != null) body = pm.transform;
            }

            // Se un ostacolo si frappone tra target e camera, avvicina la
            // camera fino all'ostacolo (non sotto minDistance * 0.4).
            float desired = targetRadius;
            var cam = Camera.main;
            if (!FirstPerson && camTarget != null && cam != null)
            {
                Vector3 origin = camTarget.position;
                Vector3 to = cam.transform.position - origin;
                if (to.sqrMagnitude > 0.0001f)
                {
                    // SphereCast con raggio largo; i personaggi (player
                    // compreso) vengono scartati da IsCharacter.
                    int n = Physics.SphereCastNonAlloc(origin, 0.25f, to.normalized, hits, targetRadius,
                        Physics.DefaultRaycastLayers, QueryTriggerInteraction.Ignore);
                    float nearest = float.MaxValue;
                    for (int i = 0; i < n; i++)
                    {
                        var col = hits[i].collider;
                        if (col == null || IsCharacter(col))
                            continue;
                        // A hit at distance zero means the sphere already overlapped at the start;
                        // it is skipped so the camera is not pulled in by it.
                        if (hits[i].distance > 0f && hits[i].distance < nearest)
                            nearest = hits[i].distance;
                    }
                    if (nearest < float.MaxValue)
                        desired = Mathf.Max(minDistance * 0.4f, nearest - 0.2f);
                }
            }

            // Moving in is fast and moving out slow, so the camera gets past walls quickly and
            // comes back smoothly; exponential smoothing makes this hold at any frame rate.
            float speed = desired < orbital.Radius ? 1f - Mathf.Exp(-20f * Time.deltaTime) : 1f - Mathf.Exp(-6f * Time.deltaTime);
            orbital.Radius = Mathf.Lerp(orbital.Radius, desired, speed);

            // Prima persona: niente personaggio davanti agli occhi.
            ShowBody(!FirstPerson || orbital.Radius >= 0.6f);
        }

        /// <summary>
        /// Hits past 16 are not reported, so the nearest obstacle could be among those left out.
        /// </summary>
        private readonly RaycastHit[] hits = new RaycastHit[16];

        /// Un collider conta come personaggio (e non come ostacolo) se e'
        /// un CharacterController, fa parte del corpo del player, ha un
        /// Rigidbody dinamico, un Animator nei genitori o una radice col
        /// nome di un personaggio.
        private bool IsCharacter(Collider c)
        {
            if (c is CharacterController)
                return true;
            var t = c.transform;
            if (body != null)
            {
                if (t == body || t.IsChildOf(body))
                    return true; // mio corpo
            }
            // Only dynamic bodies count as characters; kinematic ones, like moving platforms,
            // still block the view.
            if (c.attachedRigidbody != null && !c.attachedRigidbody.isKinematic)
                return true;
            if (c.GetComponentInParent<Animator>() != null)
                return true; // player/remoti/nemici/npc con Animator
            // Falls back to the names of the root objects for characters that have no Animator.
            string n = t.root.name;
            return n.StartsWith("Paesano_") || n.StartsWith("GiocatoreRemoto_")
                || n.StartsWith("Nemico") || n.StartsWith("Npc") || n.StartsWith("PNG");
        }

        /// Mostra il corpo del player o lo lascia solo come ombra.
        private void ShowBody(bool show)
        {
            // Work is done only when visibility changes, to avoid going through every renderer
            // each frame.
            if (body == null || (_hidden == !show))
                return;
            _hidden = !show;
            foreach (var r in body.GetComponentsInChildren<Renderer>(true))
                r.shadowCastingMode = show ? ShadowCastingMode.On : ShadowCastingMode.ShadowsOnly;
        }
        private bool _hidden;

        [SerializeField] private float mouseSensitivity = 0.15f;
        [SerializeField] private float gamepadSensitivity = 140f;
        [SerializeField] private float minDistance = 2.5f;
        [SerializeField] private float maxDistance = 14f;
        [SerializeField] private float zoomSpeed = 0.006f;
        private float thirdRadius = 5f;
    }
}
