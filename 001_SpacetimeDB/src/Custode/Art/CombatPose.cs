/*
 * Plays a short sword-swing pose on a humanoid's right arm and shows a hand-held weapon with a
 * light trail while the character is fighting. Swing or Begin stamps the swing start and opens a
 * four-second combat window. Update polls the client's Enemy table every 0.1 s and calls Begin
 * when the tracked enemy's NextAttackTick changes. LateUpdate runs after animation: it shows or
 * builds the hand weapon (via HandWeapon and Build), switches the trail on and off, and, unless an
 * Animator took an "Attack" trigger, bends the chest and arm bones through wind-up, strike and
 * recovery.
 */
using Custode.Network;
using SpacetimeDB.Types;
using UnityEngine;

namespace Custode.Art
{
    public class CombatPose : MonoBehaviour
    {
        /// <summary>
        /// Starting at -10 keeps the elapsed fraction far above 1 until the first Begin, so no pose
        /// is applied.
        /// </summary>
        private float start = -10f;
        /// <summary>
        /// At -10 the combat window stays closed until Begin opens it.
        /// </summary>
        private float combatUntil = -10f;
        /// <summary>
        /// Length of one swing in seconds; LateUpdate divides elapsed time by it to get a 0..1
        /// phase.
        /// </summary>
        private const float Dur = 0.5f;
        /// <summary>
        /// Zero turns off server polling, so the pose then only starts through Swing or Begin.
        /// </summary>
        public ulong EnemyId;
        private Animator a;
        private Transform rUA, rLA, rH, chest;
        private float pollAt;
        /// <summary>
        /// NextAttackTick seen last; 0 means nothing has been read yet, so the first value is only
        /// recorded.
        /// </summary>
        private ulong lastAttackTick;
        private GameObject handWeapon;
        private TrailRenderer trail;
        private int builtKind = -1;
        /// <summary>
        /// True when some child Animator received the "Attack" trigger; LateUpdate then keeps the
        /// weapon and trail but skips the procedural bone pose.
        /// </summary>
        private bool animated;

        /// Colpo portato: avvia la posa d'attacco sul personaggio indicato.
        public static void Swing(GameObject owner)
        {
            if (owner == null) return;
            Animator an = owner.GetComponentInChildren<Animator>();
            if (an == null) return;
            CombatPose cp = an.GetComponent<CombatPose>();
            if (cp == null) cp = an.gameObject.AddComponent<CombatPose>();
            cp.Begin();
        }

        /// <summary>
        /// Linear scan of the controller's parameters; returns false when there is no controller,
        /// so SetTrigger is only called where the trigger exists.
        /// </summary>
        private static bool HasParam(Animator an, string name)
        {
            if (an == null || an.runtimeAnimatorController == null) return false;
            foreach (AnimatorControllerParameter p in an.parameters)
                if (p.name == name) return true;
            return false;
        }

        public void Begin()
        {
            start = Time.time;
            // Each new swing pushes the end of the combat window to 4 s after it, so repeated
            // attacks keep the weapon drawn.
            combatUntil = Time.time + 4f;
            animated = false;
            // Se il modello porta il proprio Animator (clip dedicate), lo usa: altrimenti
            // resta la posa procedurale sotto.
            foreach (Animator an in GetComponentsInChildren<Animator>())
                if (HasParam(an, "Attack")) { an.SetTrigger("Attack"); animated = true; }
            // A beast rig, when present, also lunges alongside the arm pose.
            BeastRig rig = GetComponentInChildren<BeastRig>();
            if (rig != null) rig.Lunge();
        }

        private void Awake() { a = GetComponent<Animator>(); }

        private void Update()
        {
            // Throttles the table scan to once per 0.1 s.
            if (EnemyId == 0 || Time.time < pollAt) return;
            pollAt = Time.time + 0.1f;
            NetworkManager net = NetworkManager.Instance;
            if (net == null || net.Conn == null || !net.IsConnected) return;
            foreach (var r in net.Conn.Db.Enemy.Iter())
            {
                if (r.Id != EnemyId) continue;
                // A swing starts only on a real change from a known tick, while State is 1 and the
                // enemy is alive; the tick is stored either way, so a change seen while dead is
                // used up.
                if (r.NextAttackTick != lastAttackTick) { if (lastAttackTick != 0 && r.State == 1 && !r.Dead) Begin(); lastAttackTick = r.NextAttackTick; }
                // Ids are unique per row, so the scan stops at the first match.
                break;
            }
        }

        private void LateUpdate()
        {
            // Bone lookup by HumanBodyBones only works on humanoid avatars.
            if (a == null || !a.isHuman) return;
            // Bones are looked up once and cached; the chest falls back to Spine on rigs without a
            // Chest bone.
            if (rUA == null)
            {
                rUA = a.GetBoneTransform(HumanBodyBones.RightUpperArm);
                rLA = a.GetBoneTransform(HumanBodyBones.RightLowerArm);
                rH = a.GetBoneTransform(HumanBodyBones.RightHand);
                chest = a.GetBoneTransform(HumanBodyBones.Chest);
                if (chest == null) chest = a.GetBoneTransform(HumanBodyBones.Spine);
            }
            // The arm chain is required; the chest is optional and is skipped later when null.
            if (rUA == null || rLA == null || rH == null) return;
            DressState st = GetComponent<DressState>();
            // Combat also needs a DressState with WeaponKind below 6; other kinds never get a hand
            // weapon.
            bool combat = Time.time < combatUntil && st != null && st.WeaponKind < 6;
            // Runs before the swing-phase check, so the weapon stays visible for the whole 4 s
            // window and not only during the 0.5 s swing.
            HandWeapon(st, combat);
            // Example: 0.3 s after Begin, u = 0.3 / 0.5 = 0.6, which is the recovery phase.
            float u = (Time.time - start) / Dur;
            // Outside the swing the trail must stop emitting, or it would keep drawing while the
            // weapon idles.
            if (u < 0f || u > 1f) { if (trail != null) trail.emitting = false; return; }
            // Emits from 0.2 to 0.65 of the swing (0.1 s to 0.325 s), which covers the end of the
            // wind-up and the strike.
            if (trail != null) trail.emitting = u > 0.2f && u < 0.65f;
            // Con le clip dedicate (Animator sul modello) resta solo l'arma in mano.
            if (animated) return;
            Transform tr = transform;
            Vector3 up = tr.up, fwd = tr.forward, right = tr.right;
            // caricata (sopra la spalla) -> discesa/fendente in avanti -> riposo
            Vector3 rest = right * 0.45f + up * 0.8f - fwd * 0.35f;
            // Target directions are built from the character's own axes, so the pose follows its
            // facing.
            Vector3 wind = up * 0.7f + fwd * 0.4f + right * 0.2f;
            Vector3 close = fwd * 0.85f - up * 0.3f - right * 0.25f;
            Vector3 follow = fwd * 0.7f - up * 0.45f - right * 0.45f;
            float weight; Vector3 wantUA, wantLA; float twist;
            // Three phases: 0–0.25 fades in toward the wind-up, 0.25–0.55 slerps to the strike,
            // and 0.55–1 fades the weight back to 0. Example: at u = 0.4, t = SmoothStep(0.5) =
            // 0.5 and twist = 2.5°.
            if (u < 0.25f)
            {
                float t = Mathf.SmoothStep(0f, 1f, u / 0.25f);
                wantUA = rest; wantLA = wind; weight = t; twist = -25f * t;
            }
            else if (u < 0.55f)
            {
                float t = Mathf.SmoothStep(0f, 1f, (u - 0.25f) / 0.3f);
                wantUA = Vector3.Slerp(rest, close, t); wantLA = Vector3.Slerp(wind, follow, t);
                weight = 1f; twist = Mathf.Lerp(-25f, 30f, t);
            }
            else
            {
                float t = Mathf.SmoothStep(0f, 1f, (u - 0.55f) / 0.45f);
                wantUA = close; wantLA = follow; weight = 1f - t; twist = 30f * (1f - t);
            }
            // Applied on top of the animated rotation, because LateUpdate runs after the Animator
            // has posed the bones.
            if (chest != null) chest.rotation = Quaternion.AngleAxis(twist, up) * chest.rotation;
            // The upper arm turns first, which moves the elbow and hand; the lower arm then reads
            // its current direction from the updated positions.
            Aim(rUA, rLA.position - rUA.position, wantUA, weight);
            Aim(rLA, rH.position - rLA.position, wantLA, weight);
        }

        private static void Aim(Transform bone, Vector3 cur, Vector3 want, float w)
        {
            // Near-zero vectors cannot be normalized into a direction, so the bone is left
            // untouched.
            if (cur.sqrMagnitude < 1e-6f || want.sqrMagnitude < 1e-6f) return;
            Quaternion d = Quaternion.FromToRotation(cur.normalized, want.normalized);
            // Slerping from identity by w applies only part of the correcting rotation;
            // pre-multiplying applies it in world space.
            bone.rotation = Quaternion.Slerp(Quaternion.identity, d, w) * bone.rotation;
        }

        /// In combattimento nasconde le armi della schiena e mostra quella in mano,
        /// costruendola se manca o se il tipo d'arma è cambiato.
        private void HandWeapon(DressState st, bool on)
        {
            // Back weapons are shown exactly when the hand weapon is not.
            if (st != null) st.ShowBackWeapons(!on);
            if (!on)
            {
                if (handWeapon != null && handWeapon.activeSelf) handWeapon.SetActive(false);
                return;
            }
            // Rebuilds when the weapon kind changes. Here st is non-null, because combat is only
            // true with a DressState.
            if (handWeapon == null || builtKind != st.WeaponKind) Build(st);
            // Build leaves the weapon inactive, so it is switched on here.
            if (handWeapon != null && !handWeapon.activeSelf) handWeapon.SetActive(true);
        }

        /// <summary>
        /// Creates one mesh child; it shares the mesh and material rather than copying them and
        /// takes the character's layer.
        /// </summary>
        private GameObject Piece(Transform parent, Mesh mesh, Material m, Vector3 lp, Vector3 ls)
        {
            GameObject go = new GameObject("Pezzo") { layer = gameObject.layer };
            go.transform.SetParent(parent, false);
            go.transform.localPosition = lp;
            go.transform.localScale = ls;
            go.AddComponent<MeshFilter>().sharedMesh = mesh;
            go.AddComponent<MeshRenderer>().sharedMaterial = m;
            return go;
        }

        // ----- nel palmo
        private void Build(DressState st)
        {
            // Destroy takes effect at the end of the frame; the field is reassigned below
            // regardless.
            if (handWeapon != null) Destroy(handWeapon);
            builtKind = st.WeaponKind;
            // The character's vertical world scale sizes the weapon and the trail width.
            float sy = transform.lossyScale.y;
            Vector3 along = rH.position - rLA.position;
            Vector3 dir = along.normalized;
            // Character forward with its forearm component removed; it falls back to plain forward
            // when the forearm points along it.
            Vector3 across = Vector3.ProjectOnPlane(transform.forward, dir);
            if (across.sqrMagnitude < 1e-4f) across = transform.forward;
            across.Normalize();
            handWeapon = new GameObject("ArmaInMano");
            handWeapon.layer = gameObject.layer;
            handWeapon.transform.SetParent(rH, false);
            Vector3 faceUp = Vector3.ProjectOnPlane(transform.up, across);
            if (faceUp.sqrMagnitude < 1e-4f) faceUp = transform.right;
            // LookRotation puts the local Y axis, along which every piece extends, close to
            // across, and the local Z axis along faceUp.
            handWeapon.transform.SetPositionAndRotation(rH.position, Quaternion.LookRotation(faceUp.normalized, across));
            float hs = rH.lossyScale.x;
            // Cancels the hand's own world scale. Example: sy 1 and hand scale 0.01 give a local
            // scale of 100, so the world size is 1. Max guards against division by zero.
            handWeapon.transform.localScale = Vector3.one * (sy / Mathf.Max(1e-5f, hs));
            Transform root = handWeapon.transform;

            Material steel = CharacterKit.Metal(new Color(0.78f, 0.8f, 0.85f));
            Material gold = CharacterKit.Metal(new Color(0.95f, 0.76f, 0.32f));
            Material wood = CharacterKit.Leather(new Color(0.5f, 0.34f, 0.2f));
            // Height along the local Y axis where the trail sits; 0.9 suits the default blade.
            float gripL = 0.9f;
            // Kinds 2 and 5 share a blade; the default case covers every other kind below 6 that
            // has no case of its own.
            switch (st.WeaponKind)
            {
                case 1: // bastone: impugnato in basso, con la punta magica sopra il palmo
                {
                    Piece(root, CharacterKit.Frustum(0.85f), wood, new Vector3(0f, -0.6f, 0f), new Vector3(0.022f, 1.7f, 0.022f));
                    Piece(root, CharacterKit.Sphere(), CharacterKit.Glow(st.TrailColor), new Vector3(0f, 1.15f, 0f), Vector3.one * 0.11f);
                    gripL = 1.15f;
                    break;
                }
                case 2: case 5: // pugnale / daga: lama DIRITTA orientata col palmo
                {
                    Piece(root, CharacterKit.Cube(), steel, new Vector3(0f, 0.20f, 0f), new Vector3(0.035f, 0.30f, 0.012f));
                    Piece(root, CharacterKit.Cube(), gold, new Vector3(0f, 0.04f, 0f), new Vector3(0.10f, 0.02f, 0.03f));
                    gripL = 0.36f;
                    break;
                }
                case 3: // lancia: dritta, punta verso l'alto, l'impugnatura scende
                {
                    Piece(root, CharacterKit.Cube(), wood, new Vector3(0f, 0.3f, 0f), new Vector3(0.04f, 0.85f, 0.04f));
                    Piece(root, CharacterKit.Cube(), steel, new Vector3(0.1f, 0.62f, 0f), new Vector3(0.22f, 0.20f, 0.02f));
                    gripL = 0.7f;
                    break;
                }
                case 4: // arco: asta verticale e puntale
                {
                    Piece(root, CharacterKit.Frustum(0.9f), wood, new Vector3(0f, -0.7f, 0f), new Vector3(0.018f, 1.9f, 0.018f));
                    Piece(root, CharacterKit.Frustum(0.02f), steel, new Vector3(0f, 1.2f, 0f), new Vector3(0.04f, 0.22f, 0.012f));
                    gripL = 1.4f;
                    break;
                }
                default: // spada: lama dritta sfilata fuori dal palmo, verso l'alto
                {
                    Piece(root, CharacterKit.Cube(), steel, new Vector3(0f, 0.50f, 0f), new Vector3(0.065f, 0.82f, 0.016f));
                    Piece(root, CharacterKit.Cube(), gold, new Vector3(0f, 0.07f, 0f), new Vector3(0.24f, 0.04f, 0.05f));
                    Piece(root, CharacterKit.Sphere(), gold, new Vector3(0f, -0.10f, 0f), Vector3.one * 0.055f);
                    break;
                }
            }

            // Modello scelto nel catalogo: se c'è, sostituisce i pezzi costruiti sopra.
            GameObject model = WeaponModels.Get(st.WeaponKind);
            // A catalogue model replaces all built pieces, and its own length then sets the trail
            // height.
            if (model != null)
            {
                // Children are copied to an array before destroying them, so the loop does not
                // index into a child list that is being changed.
                GameObject[] old = new GameObject[root.childCount];
                for (int i = 0; i < old.Length; i++) old[i] = root.GetChild(i).gameObject;
                foreach (GameObject p in old) Destroy(p);
                GameObject w = Instantiate(model, root, false);
                // The layer is passed down to inactive descendants too.
                foreach (Transform t in w.GetComponentsInChildren<Transform>(true))
                    t.gameObject.layer = gameObject.layer;
                gripL = WeaponModels.Length(st.WeaponKind);
            }

            // scia: da impugnatura ad apice, a braccio disteso
            GameObject scia = new GameObject("Scia");
            scia.transform.SetParent(root, false);
            // Trail sits at 85% of the grip length; for the default 0.9 that is 0.765 up the
            // blade.
            scia.transform.localPosition = new Vector3(0f, gripL * 0.85f, 0f);
            trail = scia.AddComponent<TrailRenderer>();
            trail.time = 0.16f;
            trail.minVertexDistance = 0.02f;
            // Width starts at 0.3 times the character scale and tapers to zero at the tail.
            trail.widthCurve = new AnimationCurve(new Keyframe(0f, 0.3f * sy), new Keyframe(1f, 0f));
            Color c = st.TrailColor;
            Gradient g = new Gradient();
            // Colour runs from white at the head into TrailColor, while alpha fades from 0.7 to 0.
            g.SetKeys(new[] { new GradientColorKey(Color.white, 0f), new GradientColorKey(c, 0.4f), new GradientColorKey(c, 1f) },
                new[] { new GradientAlphaKey(0.7f, 0f), new GradientAlphaKey(0.3f, 0.5f), new GradientAlphaKey(0f, 1f) });
            trail.colorGradient = g;
            trail.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            Material tm = CharacterKit.Trail(Color.white);
            // When no trail material is returned, the renderer keeps its default.
            if (tm != null) trail.sharedMaterial = tm;
            trail.emitting = false;
            // l'arma resta nascosta finché non si combatte davvero
            handWeapon.SetActive(false);
        }

        /// <summary>
        /// Destroys the built weapon together with this component.
        /// </summary>
        private void OnDestroy() { if (handWeapon != null) Destroy(handWeapon); }
    }
}
