/*
 * Shows another connected player as a tinted model with a floating name that eases toward the
 * latest state given to it. Create builds the object, model, animator and label, and sets the
 * targets to the spawn position and yaw so nothing moves before the first update. SetState
 * replaces the targets, Update moves, turns and animates toward them, and LateUpdate turns the
 * label to the camera.
 */
using UnityEngine;
using Custode.Combat;
using Custode.UI;

namespace Custode.Network
{
    /// <summary>
    /// Rappresentazione di un giocatore remoto connesso.
    /// Si muove per interpolazione tra le posizioni ricevute dal server.
    /// </summary>
    public class RemotePlayer : MonoBehaviour
    {
        /// <summary>
        /// Hashed once so Update sets parameters by id rather than by string every frame.
        /// </summary>
        static readonly int SpeedId = Animator.StringToHash("Speed");
        static readonly int GroundedId = Animator.StringToHash("Grounded");
        static readonly int MotionSpeedId = Animator.StringToHash("MotionSpeed");

        /// <summary>
        /// Targets written by SetState; animSpeed is the smoothed speed fed to the animator.
        /// </summary>
        Vector3 targetPos;
        float targetYaw;
        float targetSpeed;
        float animSpeed;
        Animator animator;
        TextMesh nameText;

        /// <summary>
        /// With a null model only the name label is built; controller and avatar are applied only
        /// when given, and the avatar only if the model lacks one.
        /// </summary>
        public static RemotePlayer Create(GameObject model, RuntimeAnimatorController controller,
            Avatar avatar, Vector3 pos, float yaw)
        {
            var root = new GameObject("GiocatoreRemoto");
            root.transform.SetPositionAndRotation(pos, Quaternion.Euler(0f, yaw, 0f));
            var player = root.AddComponent<RemotePlayer>();
            player.targetPos = pos;
            player.targetYaw = yaw;

            if (model != null)
            {
                var m = Instantiate(model, root.transform);
                m.name = "Modello";
                m.transform.localPosition = Vector3.zero;
                m.transform.localRotation = Quaternion.identity;

                player.animator = m.GetComponent<Animator>();
                if (player.animator == null)
                {
                    // Il modello non ha un Animator: lo si aggiunge.
                    player.animator = m.AddComponent<Animator>();
                }
                if (player.animator.avatar == null && avatar != null)
                    player.animator.avatar = avatar;
                if (controller != null)
                    player.animator.runtimeAnimatorController = controller;
                // Root motion off so only Update's interpolation moves the object.
                player.animator.applyRootMotion = false;
                m.AddComponent<Custode.Player.AnimationEventReceiver>();

                // Tinta azzurra.
                foreach (var r in m.GetComponentsInChildren<Renderer>())
                    VisualUtil.SetColor(r, new Color(0.6f, 0.8f, 1f));
            }

            // Nome sopra la testa.
            var labelGo = new GameObject("Nome");
            labelGo.transform.SetParent(root.transform, false);
            labelGo.transform.localPosition = new Vector3(0f, 2.15f, 0f);
            var tm = labelGo.AddComponent<TextMesh>();
            var font = UIFactory.DefaultFont;
            tm.font = font;
            tm.fontSize = 48;
            tm.characterSize = 0.04f;
            tm.anchor = TextAnchor.MiddleCenter;
            tm.alignment = TextAlignment.Center;
            tm.color = new Color(0.7f, 0.9f, 1f);
            labelGo.GetComponent<MeshRenderer>().sharedMaterial = font.material;
            player.nameText = tm;

            return player;
        }

        /// <summary>
        /// Moves nothing itself: each call overwrites the targets and renames the label and the
        /// object.
        /// </summary>
        public void SetState(Vector3 pos, float yaw, float speed, string displayName)
        {
            targetPos = pos;
            targetYaw = yaw;
            targetSpeed = speed;
            if (nameText != null) nameText.text = displayName;
            gameObject.name = "GiocatoreRemoto_" + displayName;
        }

        void Update()
        {
            float dt = Time.deltaTime;

            // Se si e' persa la posizione, scatta; altrimenti interpola.
            if ((transform.position - targetPos).sqrMagnitude > 10f * 10f)
                transform.position = targetPos;
            else
                transform.position = Vector3.Lerp(transform.position, targetPos, 1f - Mathf.Exp(-12f * dt));

            var rot = Quaternion.Euler(0f, targetYaw, 0f);
            transform.rotation = Quaternion.Slerp(transform.rotation, rot, 1f - Mathf.Exp(-12f * dt));

            // Speed is eased too, so the animation blends instead of jumping each time SetState
            // changes it.
            animSpeed = Mathf.Lerp(animSpeed, targetSpeed, 1f - Mathf.Exp(-10f * dt));

            if (animator != null)
            {
                animator.SetFloat(SpeedId, animSpeed);
                animator.SetFloat(MotionSpeedId, 1f);
                animator.SetBool(GroundedId, true);
            }
        }

        /// <summary>
        /// Runs after every Update this frame, so the label faces the camera from the object's new
        /// position.
        /// </summary>
        void LateUpdate()
        {
            // La targhetta guarda sempre la camera.
            var cam = Camera.main;
            if (cam != null && nameText != null)
            {
                var p = nameText.transform.position;
                nameText.transform.rotation = Quaternion.LookRotation(p - cam.transform.position);
            }
        }
    }
}
