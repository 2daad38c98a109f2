/*
 * Replaces server enemy placeholders with creature prefabs and drives their animators from server
 * rows. CreatureWatcher.Update refreshes the static Rows map every 0.2 s. Once a second it scans
 * root objects named "NemicoServer_" that have no CreatureView yet. For each one it resolves a
 * species key from MonsterInfo (or from the name), maps it through CreatureDef to a base key and
 * an element, and attaches a CreatureView when a prefab loads. CreatureView.Init instantiates,
 * scales, tints and decorates the prefab and hides the placeholder; its LateUpdate then feeds
 * speed, hit, death and attack states into the animator, using Rows.
 */
using System.Collections.Generic;
using Custode.Network;
using Custode.UI;
using SpacetimeDB.Types;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Custode.Art
{
    /// Veste le creature: ai nemici del server con una specie nota assegna il modello
    /// dedicato; quelli senza modello restano come sono.
    public class CreatureWatcher : MonoBehaviour
    {
        /// <summary>
        /// Next times at which the row refresh and the scene scan may run.
        /// </summary>
        private float scanAt, rowsAt;
        /// <summary>
        /// Shared per-id cache that CreatureView reads every frame; it is rebuilt five times a
        /// second.
        /// </summary>
        public static readonly Dictionary<ulong, Enemy> Rows = new Dictionary<ulong, Enemy>();
        /// <summary>
        /// Caches failed loads as null too, so a missing prefab is not reloaded on every scan.
        /// </summary>
        private static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        public static GameObject Prefab(string key)
        {
            GameObject go;
            // Loads from Resources at "Creature/" followed by the key.
            if (!prefabs.TryGetValue(key, out go)) { go = Resources.Load<GameObject>("Creature/" + key); prefabs[key] = go; }
            return go;
        }

        private void Update()
        {
            Custode.Network.NetworkManager net = HudKit.Net;
            if (net == null) return;
            if (Time.time >= rowsAt)
            {
                rowsAt = Time.time + 0.2f;
                // Clearing before refilling drops enemies that have left the table.
                Rows.Clear();
                foreach (Enemy r in net.Conn.Db.Enemy.Iter()) Rows[r.Id] = r;
            }
            if (Time.time < scanAt) return;
            scanAt = Time.time + 1f;

            // Lookup maps are rebuilt on each scan; a later row with the same key overwrites an
            // earlier one.
            Dictionary<ulong, MonsterInfo> mons = new Dictionary<ulong, MonsterInfo>();
            foreach (MonsterInfo m in net.Conn.Db.MonsterInfo.Iter()) mons[m.EnemyId] = m;
            Dictionary<string, CreatureDef> defs = new Dictionary<string, CreatureDef>();
            foreach (CreatureDef d in net.Conn.Db.CreatureDef.Iter()) defs[d.Key] = d;
            foreach (GameObject go in SceneManager.GetActiveScene().GetRootGameObjects())
            {
                if (!go.name.StartsWith("NemicoServer_")) continue;
                // An object that already has a view is skipped, so each placeholder is dressed
                // only once.
                if (go.GetComponent<CreatureView>() != null) continue;
                ulong id = HudKit.EnemyId(go.transform);
                // Objects whose id resolves to 0 are skipped.
                if (id == 0) continue;
                string key = "";
                byte element = 0, rank = 0;
                MonsterInfo info;
                // MonsterInfo supplies species and rank; otherwise only a name containing "Ombra"
                // yields a key, with rank 0.
                if (mons.TryGetValue(id, out info))
                {
                    key = info.Species;
                    rank = info.Rank;
                }
                else
                {
                    Enemy e;
                    if (Rows.TryGetValue(id, out e) && e.Name.Contains("Ombra")) key = "ombra";
                }
                // Una specie definita tra le creature viene vestita con il modello della
                // sua specie base e ne prende l'elemento.
                CreatureDef d;
                // A defined creature is drawn with its base species' prefab and keeps its element.
                // Example: a def with element 1 tints the base prefab with ElementColors[1].
                if (defs.TryGetValue(key, out d))
                {
                    key = d.Base;
                    element = d.Element;
                }
                // Without a loadable prefab the placeholder stays visible and is checked again on
                // the next scan.
                if (!string.IsNullOrEmpty(key) && Prefab(key) != null) go.AddComponent<CreatureView>().Init(id, key, element, rank);
            }
        }
    }

    /// Creatura lato client: istanzia il prefab, nasconde il segnaposto del nemico
    /// e ne guida l'animator secondo lo stato del server.
    public class CreatureView : MonoBehaviour
    {
        /// Timbro d'elemento: colore dell'aura e tinta leggera del pelo.
        public static readonly Color[] ElementColors =
        {
            Color.white,                              // neutrale
            new Color(1f, 0.45f, 0.2f),               // fuoco
            new Color(0.55f, 0.8f, 1f),               // gelo
            new Color(0.45f, 0.35f, 0.65f),           // ombra
            new Color(0.5f, 0.9f, 0.35f),             // natura
            new Color(0.45f, 0.55f, 0.35f),           // veleno
            new Color(1f, 0.95f, 0.6f),               // luce
        };
        private ulong id, lastAttack;
        private GameObject inst;
        private Animator anim;
        /// <summary>
        /// Flags record which animator parameters exist, so the code only sets those; deadShown
        /// holds the last Dead value sent.
        /// </summary>
        private bool hasSpeed, hasAttack, hasDead, deadShown;
        private Vector3 lastPos;
        /// <summary>
        /// hideAt throttles re-hiding; punchUntil ends the hit pulse.
        /// </summary>
        private float speed, hideAt, punchUntil;
        private int lastHp;
        private Vector3 baseScale;
        /// <summary>
        /// Parameter hashes are computed once and shared by all views.
        /// </summary>
        private static readonly int SpeedId = Animator.StringToHash("Speed");
        private static readonly int AttackId = Animator.StringToHash("Attack");
        private static readonly int DeadId = Animator.StringToHash("Dead");

        public void Init(ulong enemyId, string key, byte element, byte rank)
        {
            id = enemyId;
            GameObject prefab = CreatureWatcher.Prefab(key);
            if (prefab == null) return;
            inst = Object.Instantiate(prefab, transform, false);
            inst.name = "Creatura";
            // Each rank adds 15% (rank 2 gives 1.3). Dividing by the parent's world Y scale keeps
            // that world size: a parent at 2 gives a local scale of 0.65.
            float s = 1f + rank * 0.15f;
            float parent = Mathf.Abs(transform.lossyScale.y);
            inst.transform.localScale = Vector3.one * (parent > 0.001f ? s / parent : s);
            // Kept so that the hit pulse can return to it.
            baseScale = inst.transform.localScale;
            // Element 0 and out-of-range values stay untinted; otherwise the base colour moves 55%
            // toward the tint. Reading materials gives each renderer its own instances.
            if (element > 0 && element < ElementColors.Length)
            {
                Color tint = ElementColors[element];
                foreach (Renderer r in inst.GetComponentsInChildren<Renderer>(true))
                    foreach (Material m in r.materials)
                        if (m.HasProperty("_BaseColor"))
                            m.SetColor("_BaseColor", Color.Lerp(m.GetColor("_BaseColor"), tint, 0.55f));
            }
            // Ranks of 2 and above and every elemental creature get an aura; without an element it
            // is gold.
            if (rank >= 2 || element > 0)
            {
                ParticleSystem aura = ImpactFX.MakeSystem("Aura", inst.transform, 120);
                ParticleSystem.MainModule main = aura.main;
                main.startLifetime = 1.4f;
                main.startSpeed = 0.4f;
                main.startSize = new ParticleSystem.MinMaxCurve(0.1f, 0.25f);
                main.startColor = element > 0 ? ElementColors[element] : new Color(1f, 0.85f, 0.4f);
                main.gravityModifier = -0.05f;
                ParticleSystem.ShapeModule sh = aura.shape;
                sh.shapeType = ParticleSystemShapeType.Sphere;
                sh.radius = 0.8f;
                aura.transform.localPosition = Vector3.up * 0.8f;
                ParticleSystem.EmissionModule em = aura.emission;
                // Rank 3 and above emits 20 particles per second; others emit 8.
                em.rateOverTime = rank >= 3 ? 20f : 8f;
                aura.Play();
            }
            anim = inst.GetComponentInChildren<Animator>();
            if (anim != null)
            {
                // Root motion is off, so the server-driven transform alone moves the creature.
                anim.applyRootMotion = false;
                foreach (AnimatorControllerParameter p in anim.parameters)
                    if (p.nameHash == SpeedId) hasSpeed = true;
                    else if (p.nameHash == AttackId) hasAttack = true;
                    else if (p.nameHash == DeadId) hasDead = true;
            }
            // Seeding the position makes the first frame's measured speed zero.
            lastPos = transform.position;
            // Runs after instancing, so the creature's own renderers are excluded.
            Hide();
        }

        private void Hide()
        {
            // Disables placeholder renderers, but leaves text meshes, particles and line renderers
            // on.
            foreach (Renderer r in GetComponentsInChildren<Renderer>(true))
            {
                if (inst != null && r.transform.IsChildOf(inst.transform)) continue;
                if (r.GetComponent<TextMesh>() != null || r is ParticleSystemRenderer || r is LineRenderer) continue;
                r.enabled = false;
            }
        }

        private void LateUpdate()
        {
            if (inst == null) return;
            // Re-hides every 0.5 s to catch renderers that are enabled or added later.
            if (Time.time >= hideAt)
            {
                hideAt = Time.time + 0.5f;
                Hide();
            }
            // The floor on dt avoids dividing by zero on a zero-length frame.
            float dt = Mathf.Max(Time.deltaTime, 0.001f);
            Vector3 d = transform.position - lastPos;
            d.y = 0f;
            lastPos = transform.position;
            // Horizontal speed, smoothed per frame; at 60 fps the blend factor is 1 − e^-0.1 ≈
            // 0.095.
            speed = Mathf.Lerp(speed, d.magnitude / dt, 1f - Mathf.Exp(-6f * dt));
            if (anim == null) return;
            if (hasSpeed) anim.SetFloat(SpeedId, speed);
            Enemy e;
            // Without a row, the hit, death and attack updates are skipped until the next refresh.
            if (!CreatureWatcher.Rows.TryGetValue(id, out e)) return;
            // An Hp drop on a living creature makes it 8% larger for 0.12 s; lastHp > 0 keeps the
            // first reading from counting.
            if (lastHp > 0 && e.Hp < lastHp && !e.Dead) punchUntil = Time.time + 0.12f;
            lastHp = e.Hp;
            inst.transform.localScale = Time.time < punchUntil ? baseScale * 1.08f : baseScale;
            // Dead is sent only when it changes.
            if (hasDead && e.Dead != deadShown)
            {
                deadShown = e.Dead;
                anim.SetBool(DeadId, deadShown);
            }
            // Same tick rule as the player's swing: a changed NextAttackTick triggers an attack
            // only after a first value is known and only while State is 1.
            if (hasAttack && !e.Dead && e.State == 1 && e.NextAttackTick != lastAttack)
            {
                if (lastAttack != 0) anim.SetTrigger(AttackId);
                lastAttack = e.NextAttackTick;
            }
        }
    }
}
