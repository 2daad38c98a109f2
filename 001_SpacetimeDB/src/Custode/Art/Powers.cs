/*
 * Two client-side effects. Mounts turns the server's PlayerMount rows into horses: key presses
 * call the SetMount reducer. Every 0.4 seconds Sync maps each active mount to the local player or
 * to the nearest remote player object, dismounts riders whose state changed, mounts new ones and
 * rescales the local walk and run speed. NightAndScale adds a moon light that fades in as the
 * strongest directional light points upward. It also lifts ambient colours at night and, every 2
 * seconds, shrinks oversize character roots to about 1.8 units.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.InputSystem;
using Custode.Network;
using Custode.Player;
using Custode.UI;

namespace Custode.Art
{
    public class Mounts : MonoBehaviour
    {
        static readonly int MountedId = Animator.StringToHash("Mounted");
        static readonly int SpeedId = Animator.StringToHash("Speed");

        /// <summary>
        /// Per-rider state: the horse instance, the lifted model and its original local position,
        /// the mount kind, and the last position and smoothed speed used for the horse animator.
        /// </summary>
        class Ride
        {
            public GameObject horse;
            public Animator anim;
            public Transform raised;
            public Vector3 baseLocal;
            public byte kind;
            public Vector3 last;
            public float speed;
        }

        /// <summary>
        /// Keyed by rider transform; a key whose object was destroyed is treated by Sync as a rider
        /// to dismount.
        /// </summary>
        readonly Dictionary<Transform, Ride> rides = new Dictionary<Transform, Ride>();
        /// <summary>
        /// Local mount kind as last read from the table, not from the key press; 0 means on foot.
        /// </summary>
        byte myKind;
        float scanAt;
        PlayerMovement pm;
        System.Reflection.FieldInfo walkF, runF;
        /// <summary>
        /// Stays at -1 until SetSpeed reads the original values. Multipliers always apply to these
        /// stored bases, so they never compound.
        /// </summary>
        float baseWalk = -1f, baseRun = -1f;

        void Update()
        {
            var nm = HudKit.Net; var me = HudKit.Player;
            if (nm == null || me == null) return;

            if (HudKit.Pressed(Key.V))
                nm.Conn.Reducers.SetMount((byte)(myKind != 0 ? 0 : (HudKit.PlayerLevel() >= 30 ? 2 : 1)));
            if (myKind != 0 && !HudKit.Typing())
            {
                // Clic o q/f smonta
                var kb = Keyboard.current; var mouse = Mouse.current;
                // A left click dismounts only while the cursor is locked.
                if ((mouse != null && mouse.leftButton.wasPressedThisFrame && Cursor.lockState == CursorLockMode.Locked)
                    || (kb != null && (kb.qKey.wasPressedThisFrame || kb.fKey.wasPressedThisFrame)))
                    nm.Conn.Reducers.SetMount(0);
            }

            if (Time.time >= scanAt) { scanAt = Time.time + 0.4f; Sync(nm, me); }
        }

        /// <summary>
        /// Scales the local player's private walkSpeed and runSpeed fields by reflection. For
        /// example, a base walk of 4 with kind 2 gives 8.4, and kind 0 restores 4. A field that is
        /// missing, or whose base is not positive, is left alone.
        /// </summary>
        void SetSpeed(Transform me, float mul)
        {
            if (pm == null) pm = me.GetComponent<PlayerMovement>();
            if (pm == null) return;
            if (walkF == null)
            {
                const BindingFlags bf = BindingFlags.Instance | BindingFlags.NonPublic;
                walkF = typeof(PlayerMovement).GetField("walkSpeed", bf);
                runF = typeof(PlayerMovement).GetField("runSpeed", bf);
                if (walkF != null) baseWalk = (float)walkF.GetValue(pm);
                if (runF != null) baseRun = (float)runF.GetValue(pm);
            }
            if (walkF != null && baseWalk > 0f) walkF.SetValue(pm, baseWalk * mul);
            if (runF != null && baseRun > 0f) runF.SetValue(pm, baseRun * mul);
        }

        // ------- partecipanti -------
        void Sync(NetworkManager nm, Transform me)
        {
            // identità -> kind per ogni cavalcatura ATTIVA
            var rider = new Dictionary<Transform, byte>();
            var remotes = FindObjectsByType<RemotePlayer>(FindObjectsSortMode.None);
            byte mine = 0;
            // Rows with kind 0 mean no mount and are skipped.
            foreach (var m in nm.Conn.Db.PlayerMount.Iter())
            {
                if (m.Kind == 0) continue;
                if (m.Player.Equals(nm.LocalIdentity)) { mine = m.Kind; rider[me] = m.Kind; continue; }
                // giocatore remoto più vicino alla posizione del cavaliere
                foreach (var p in nm.Conn.Db.Player.Iter())
                {
                    if (!p.Identity.Equals(m.Player) || !p.Online) continue;
                    // 9 is a squared distance, so only a remote player within 3 units of the row's
                    // X/Z position is matched.
                    Transform best = null; float bd = 9f;
                    foreach (var rp in remotes)
                    {
                        float d = (Flat(rp.transform.position) - new Vector2(p.X, p.Z)).sqrMagnitude;
                        if (d < bd) { bd = d; best = rp.transform; }
                    }
                    if (best != null) rider[best] = m.Kind;
                }
            }

            // velocità di movimento (anche a terra) per le tue cavalcature
            if (mine != myKind)
            {
                // Changed only on a switch, so the speed is written once per mount change.
                myKind = mine;
                SetSpeed(me, mine == 2 ? 2.1f : (mine == 1 ? 1.8f : 1f));
            }

            // smonta chi non ha più cavalcatura
            var dead = new List<Transform>();
            foreach (var kv in rides)
            {
                byte k;
                // A kind change also dismounts. The mount loop below then mounts the same rider
                // again with the new horse in this same Sync, e.g. when switching from 1 to 2.
                if (kv.Key == null || !rider.TryGetValue(kv.Key, out k) || k != kv.Value.kind) dead.Add(kv.Key);
            }
            foreach (var t in dead) Dismount(t);

            // monta chi ha la cavalcatura
            foreach (var kv in rider)
                if (!rides.ContainsKey(kv.Key)) Mount(kv.Key, kv.Value);
        }

        void Mount(Transform owner, byte kind)
        {
            var prefab = CreatureWatcher.Prefab(kind == 2 ? "cavallo_bianco" : "cavallo"); 
            // Missing prefab: nothing is recorded, so the next Sync tries again.
            if (prefab == null) return;
            var r = new Ride { kind = kind };
            r.horse = Instantiate(prefab, owner);
            r.horse.name = "Cavalcatura";
            // compensa la scala del genitore
            float s = Mathf.Abs(owner.lossyScale.y);
            // Divides out the rider's scale so the horse keeps its prefab size; a rider at scale 2
            // gets a horse at local scale 0.5.
            if (s > 0.001f) r.horse.transform.localScale = Vector3.one / s;
            r.anim = r.horse.GetComponentInChildren<Animator>();
            // alza il modello del cavaliere
            foreach (var t in owner.GetComponentsInChildren<Transform>(true))
                if (t.name.StartsWith("VRoid_")) { r.raised = t; break; }
            // Only the first descendant named with VRoid_ is lifted; if none exists, the rider is
            // not raised.
            if (r.raised != null)
            {
                r.baseLocal = r.raised.localPosition;
                // Raised 0.95 world units, converted to local units through the parent's scale.
                r.raised.localPosition = r.baseLocal + Vector3.up * (0.95f / Mathf.Max(0.001f, r.raised.parent.lossyScale.y));
            }
            r.last = owner.position;
            rides[owner] = r;
            SetMounted(owner, true, r.horse);
            SoundFX.Chime();
        }

        void Dismount(Transform owner)
        {
            Ride r;
            if (!rides.TryGetValue(owner, out r)) return;
            rides.Remove(owner);
            if (r.horse != null) Destroy(r.horse);
            if (r.raised != null) r.raised.localPosition = r.baseLocal;
            // The owner may already be destroyed; the horse is still removed and the model
            // position restored.
            if (owner != null) SetMounted(owner, false, null);
        }

        // animator del personaggio: Mounted
        static void SetMounted(Transform owner, bool on, GameObject horse)
        {
            // Sets Mounted only on animators that declare the parameter, and skips the horse's own
            // animators.
            foreach (var an in owner.GetComponentsInChildren<Animator>(true))
            {
                if (horse != null && an.transform.IsChildOf(horse.transform)) continue;
                foreach (var ps in an.parameters)
                    if (ps.nameHash == MountedId) { an.SetBool(MountedId, on); break; }
            }
        }

        // velocità percepita → Speed dell'animator della cavalcatura
        void LateUpdate()
        {
            // The floor on dt avoids dividing by zero on a zero-length frame.
            float dt = Mathf.Max(Time.deltaTime, 0.001f);
            foreach (var kv in rides)
            {
                var r = kv.Value;
                if (kv.Key == null || r.horse == null) continue;
                var cur = kv.Key.position;
                Vector3 d = cur - r.last; d.y = 0f; r.last = cur;
                // Horizontal speed in units per second, smoothed independently of frame rate. At
                // 60 fps the blend factor is 1 - exp(-0.1), about 0.095.
                r.speed = Mathf.Lerp(r.speed, d.magnitude / dt, 1f - Mathf.Exp(-6f * dt));
                if (r.anim != null) r.anim.SetFloat(SpeedId, r.speed);
                // Reapplied every frame, so animators added under the rider after Mount also get
                // the flag.
                SetMounted(kv.Key, true, r.horse);
            }
        }

        static Vector2 Flat(Vector3 p) { return new Vector2(p.x, p.z); }
    }

// =====================================================================
//  Luna di notte e altezza dei personaggi a scala umana
// =====================================================================
    public class NightAndScale : MonoBehaviour
    {
        Light sun, moon;
        /// <summary>
        /// Instance IDs of roots already measured; each root is resized at most once.
        /// </summary>
        readonly HashSet<int> checkedRoots = new HashSet<int>();
        float scanAt;

        // --- luna: seconda luce direzionale ---
        void Start()
        {
            // Moon light is a child of this object and stays at intensity 0 until night.
            var go = new GameObject("Luna");
            go.transform.SetParent(transform, false);
            moon = go.AddComponent<Light>();
            moon.type = LightType.Directional;
            moon.color = new Color(0.62f, 0.72f, 1f);
            moon.intensity = 0f;
            moon.shadows = LightShadows.Soft;
            moon.shadowStrength = 0.6f;
            go.transform.rotation = Quaternion.Euler(50f, -30f, 0f);
        }

        static readonly Color NightSky = new Color(0.4f, 0.45f, 0.62f);
        static readonly Color NightEquator = new Color(0.32f, 0.36f, 0.48f);
        static readonly Color NightGround = new Color(0.2f, 0.21f, 0.27f);

        static Color Max(Color a, Color b) { return new Color(Mathf.Max(a.r, b.r), Mathf.Max(a.g, b.g), Mathf.Max(a.b, b.b), 1f); }

        void LateUpdate()
        {
            // sole = il direzionale più intenso
            if (sun == null || !sun.isActiveAndEnabled)
            {
                // Re-picked only when the cached sun is gone or disabled: the most intense
                // directional light other than the moon.
                sun = null;
                foreach (var l in FindObjectsByType<Light>(FindObjectsSortMode.None))
                    if (l != moon && l.type == LightType.Directional && (sun == null || l.intensity > sun.intensity)) sun = l;
            }

            // 0 = giorno, 1 = notte piena
            float night = sun != null ? Mathf.Clamp01((sun.transform.forward.y + 0.05f) / 0.3f) : 0f;
            // A sun forward.y of -0.05 gives night 0, and 0.25 gives 1. For example, 0.1 gives 0.5
            // and a moon intensity of 0.3. With no sun found, it stays day.
            moon.intensity = Mathf.Lerp(0f, 0.6f, night);
            moon.enabled = moon.intensity > 0.01f; // niente luce in più di giorno

            // di notte: luce ambiente mai sotto i colori notturni
            if (night > 0f)
            {
                // Max only raises each channel up to the scaled night colour and never lowers it,
                // so brighter ambient from elsewhere is kept.
                RenderSettings.ambientLight = Max(RenderSettings.ambientLight, NightSky * night);
                RenderSettings.ambientSkyColor = Max(RenderSettings.ambientSkyColor, NightSky * night);
                RenderSettings.ambientEquatorColor = Max(RenderSettings.ambientEquatorColor, NightEquator * night);
                RenderSettings.ambientGroundColor = Max(RenderSettings.ambientGroundColor, NightGround * night);
            }

            if (Time.time >= scanAt) { scanAt = Time.time + 2f; Heights(); }
        }

        // --- altezza: chi supera la scala umana viene riportato a ~1.8 ---
        void Heights()
        {
            foreach (var root in UnityEngine.SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects())
            {
                if (!root.activeInHierarchy) continue;
                string n = root.name;
                if (!n.StartsWith("Paesano_") && !n.StartsWith("Abitante_") && !n.StartsWith("NPC_")
                    && root.GetComponent<RemotePlayer>() == null) continue;
                // Already-checked roots are skipped. Roots with a horse or with no counted
                // renderer are not marked and are measured again on a later scan.
                if (checkedRoots.Contains(root.GetInstanceID())) continue;
                if (root.transform.Find("Cavalcatura") != null) continue; // cavalcatura: già in scala giusta

                // altezza reale dal bounds dei renderer (esclude particelle, linee, testi)
                bool found = false;
                // Height is measured from the root's position to the top of the combined renderer
                // bounds.
                var b = new Bounds(root.transform.position, Vector3.zero);
                foreach (var r in root.GetComponentsInChildren<Renderer>())
                {
                    if (!r.enabled || r is ParticleSystemRenderer || r is LineRenderer) continue;
                    if (r.GetComponent<TextMesh>() != null) continue;
                    if (!found) { b = r.bounds; found = true; } else b.Encapsulate(r.bounds);
                }
                if (!found) continue;
                checkedRoots.Add(root.GetInstanceID());
                float size = b.max.y - root.transform.position.y;
                // For example, a 2.4-unit character is scaled by 0.75, down to 1.8; anything up to
                // 1.95 is left as is.
                if (size > 1.95f) root.transform.localScale *= 1.8f / size;
            }
        }
    }
}
