using Custode.CameraSystem;
using Custode.Controls;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Custode.Player
{
    [RequireComponent(typeof(CharacterController))]
    public class PlayerMovement : MonoBehaviour
    {
        [Header("Movimento")]
        [SerializeField] private float walkSpeed = 2f;
        [SerializeField] private float runSpeed = 5.335f;
        [SerializeField] private float speedChangeRate = 12f;
        [SerializeField] private float rotationSmoothTime = 0.06f;

        [Header("Salto e gravita")]
        [SerializeField] private float jumpHeight = 1.2f;
        [SerializeField] private float gravity = -15f;
        [SerializeField] private float jumpTimeout = 0.35f;
        [SerializeField] private float fallTimeout = 0.15f;

        [Header("Controllo terreno")]
        [SerializeField] private float groundedOffset = -0.14f;
        [SerializeField] private float groundedRadius = 0.28f;

        private CharacterController controller;
        private Animator animator;
        private bool hasAnimator, grounded = true;
        private readonly Collider[] groundHits = new Collider[8];
        private Transform cam;
        private InputAction moveAction, jumpAction, sprintAction;

        private float speed, animationBlend, moveYaw, rotationVelocity, verticalVelocity, jumpTimeoutDelta, fallTimeoutDelta;

        // Auto-corsa stile MMO: si va avanti da soli e gli altri input aggiustano la direzione;
        // lo spegne indietreggiare o premere di nuovo il tasto.
        public bool AutoRun { get; private set; }

        // hash dei parametri animator calcolati una volta sola, non a ogni frame
        private static readonly int SpeedId = Animator.StringToHash("Speed");
        private static readonly int GroundedId = Animator.StringToHash("Grounded");
        private static readonly int JumpId = Animator.StringToHash("Jump");
        private static readonly int FreeFallId = Animator.StringToHash("FreeFall");
        private static readonly int MotionSpeedId = Animator.StringToHash("MotionSpeed");

        private void Awake()
        {
            controller = GetComponent<CharacterController>();
            animator = GetComponentInChildren<Animator>();
            hasAnimator = animator != null;
            if (Camera.main != null) cam = Camera.main.transform;

            // The true flag throws if an action is missing, so a broken action map fails at load.
            moveAction = InputSystem.actions.FindAction("Player/Move", true);
            jumpAction = InputSystem.actions.FindAction("Player/Jump", true);
            sprintAction = InputSystem.actions.FindAction("Player/Sprint", true);
        }

        private void Start()
        {
            // Jump starts on cooldown, so a jump pressed in the first 0.35 s is ignored.
            jumpTimeoutDelta = jumpTimeout;
            fallTimeoutDelta = fallTimeout;
            moveYaw = transform.eulerAngles.y;
        }

        private void OnDisable()
        {
            AutoRun = false;
            // da disattivato nessuno riscrive SpeedId: senza azzerarlo il PG resterebbe
            // fermo nell'animazione di corsa.
            speed = 0f;
            animationBlend = 0f;
            if (hasAnimator) animator.SetFloat(SpeedId, 0f);
        }

        private void Update()
        {
            // Order matters: gravity uses this frame's grounded state and Move applies the
            // resulting vertical speed.
            GroundCheck();
            JumpAndGravity();
            Move();
        }

        // OverlapSphere al posto del CheckSphere: nessun array di collider allocato a ogni frame, e il
        // buffer non serve a nulla se non capire se si sta toccando il terreno. Si scarta il collider del PG.
        private void GroundCheck()
        {
            Vector3 spherePosition = transform.position;
            spherePosition.y -= groundedOffset;
            // All layers are tested and triggers ignored; the character's own controller can be
            // among the hits.
            int hits = Physics.OverlapSphereNonAlloc(spherePosition, groundedRadius, groundHits, ~0, QueryTriggerInteraction.Ignore);
            grounded = false;
            for (int i = 0; i < hits; i++)
            {
                // Grounded only when something other than the character's own collider overlaps
                // the sphere.
                if (groundHits[i] != controller) { grounded = true; break; }
            }
            if (hasAnimator) animator.SetBool(GroundedId, grounded);
        }

        private void JumpAndGravity()
        {
            float delta = Time.deltaTime;
            if (grounded)
            {
                fallTimeoutDelta = fallTimeout;
                if (hasAnimator) { animator.SetBool(JumpId, false); animator.SetBool(FreeFallId, false); }
                // A small constant downward speed keeps the controller pressed onto slopes and
                // steps instead of resetting to zero.
                if (verticalVelocity < 0f) verticalVelocity = -2f;
                if (jumpAction.WasPressedThisFrame() || GameInput.TouchDown(GameAct.Jump))
                {
                    if (jumpTimeoutDelta <= 0f)
                    {
                        // Launch speed for the set height: v = sqrt(2 g h), with h 1.2 and g 15
                        // that is 6 m/s.
                        verticalVelocity = Mathf.Sqrt(jumpHeight * -2f * gravity);
                        if (hasAnimator) animator.SetBool(JumpId, true);
                    }
                }
                if (jumpTimeoutDelta >= 0f) jumpTimeoutDelta -= delta;
            }
            else
            {
                // Leaving the ground resets the jump cooldown, so after landing another jump waits
                // the full timeout.
                jumpTimeoutDelta = jumpTimeout;
                // FreeFall is set only after 0.15 s airborne, so short drops and steps do not
                // trigger the fall animation.
                if (fallTimeoutDelta >= 0f) fallTimeoutDelta -= delta;
                else if (hasAnimator) animator.SetBool(FreeFallId, true);
            }
            // Caps falling speed near 53 m/s.
            if (verticalVelocity > -53f) verticalVelocity += gravity * delta;
        }

        private static Vector2 ReadMove(Keyboard kb)
        {
            Vector2 raw = Vector2.zero;
            // digitando un messaggio si scrive, non si cammina: ci si fermerebbe ad ogni lettera.
            if (kb != null && !Custode.UI.HudKit.Typing())
            {
                if (kb.wKey.isPressed || kb.upArrowKey.isPressed) raw.y += 1f;
                if (kb.sKey.isPressed || kb.downArrowKey.isPressed) raw.y -= 1f;
                if (kb.dKey.isPressed || kb.rightArrowKey.isPressed) raw.x += 1f;
                if (kb.aKey.isPressed || kb.leftArrowKey.isPressed) raw.x -= 1f;
            }
            Gamepad pad = Gamepad.current;
            if (pad != null)
            {
                Vector2 stick = pad.leftStick.ReadValue();
                // Stick deadzone 0.3: the length is remapped so 0.3 gives 0 and full tilt gives 1,
                // keeping direction.
                if (stick.magnitude > 0.3f) raw += stick.normalized * Mathf.InverseLerp(0.3f, 1f, stick.magnitude);
                Vector2 dpad = pad.dpad.ReadValue();
                if (dpad.sqrMagnitude > 0.5f) raw += dpad;
            }
            // Keyboard, stick and d-pad add up; clamping keeps diagonals and mixed input at most
            // 1.
            return Vector2.ClampMagnitude(raw, 1f);
        }

        private void Move()
        {
            float delta = Time.deltaTime;
            var mouse = Mouse.current;
            Vector2 rawMove = ReadMove(Keyboard.current) + GameInput.TouchMove;
            bool right = mouse != null && mouse.rightButton.isPressed;
            bool strafe = right && mouse.leftButton.isPressed;

            // Auto-corsa: un tasto accende e spegne; indietreggiare lo azzera, come in ogni MMO.
            if (GameInput.Down(GameAct.AutoRun)) AutoRun = !AutoRun;
            // Any backward input beyond 0.1 cancels auto-run before forward is forced.
            if (rawMove.y < -0.1f) AutoRun = false;
            // Holding both mouse buttons or auto-run forces full forward, while sideways input
            // still steers.
            if (strafe || AutoRun) rawMove.y = Mathf.Max(rawMove.y, 1f);

            rawMove = Vector2.ClampMagnitude(rawMove, 1f);
            bool hasInput = rawMove.sqrMagnitude > 0.0001f;
            float inputMagnitude = hasInput ? rawMove.magnitude : 0f;
            // Si corre di norma, come in ogni MMO; tenendo il tasto di scatto si passeggia.
            float target = hasInput ? (sprintAction.IsPressed() ? walkSpeed : runSpeed) : 0f;
            bool backpedal = false;
            bool headingToCamera = right || CameraOrbitInput.FirstPerson;

            // rapido ma senza scatto fin dal primo istante: l'animazione frena e riprende
            // a incrementi minimi, niente rimbalzo.
            speed = Mathf.Lerp(speed, target * inputMagnitude, 1f - Mathf.Exp(-speedChangeRate * delta));
            if (speed < 0.01f) speed = 0f;
            // The animation blend eases toward the target speed without input magnitude, which
            // goes separately into MotionSpeed.
            animationBlend = Mathf.Lerp(animationBlend, target, 1f - Mathf.Exp(-speedChangeRate * delta));
            if (animationBlend < 0.01f) animationBlend = 0f;

            float cameraYaw = cam != null ? cam.eulerAngles.y : transform.eulerAngles.y;
            // Direction is relative to the camera yaw; with no input the last heading is kept and
            // the character coasts to a stop.
            if (hasInput) moveYaw = Mathf.Atan2(rawMove.x, rawMove.y) * Mathf.Rad2Deg + cameraYaw;
            // Without input and camera facing, the character keeps its current rotation.
            if (headingToCamera || hasInput)
            {
                // In prima persona, o col tasto destro tenuto, il PG guarda sempre dove guarda la telecamera.
                float facingYaw = headingToCamera ? cameraYaw : (backpedal ? moveYaw + 180f : moveYaw);
                float rotation = Mathf.SmoothDampAngle(transform.eulerAngles.y, facingYaw, ref rotationVelocity, rotationSmoothTime);
                transform.rotation = Quaternion.Euler(0f, rotation, 0f);
            }

            Vector3 motion = Quaternion.Euler(0f, moveYaw, 0f) * Vector3.forward;
            controller.Move(motion * (speed * delta) + new Vector3(0f, verticalVelocity, 0f) * delta);

            if (hasAnimator)
            {
                animator.SetFloat(SpeedId, animationBlend);
                // Animation plays at least half speed for light stick tilts, and normal speed when
                // idle.
                animator.SetFloat(MotionSpeedId, hasInput ? Mathf.Max(0.5f, inputMagnitude) : 1f);
            }
        }
    }
}
