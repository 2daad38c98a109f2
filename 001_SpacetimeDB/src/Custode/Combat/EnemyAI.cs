/*
 * Drives an enemy through a five-state machine in Update: patrol around its spawn point, chase the
 * player once it is within sight, attack at close range, walk home when the player is lost or the
 * leash is exceeded, and stay dead until it respawns. Health events feed the machine: a hit wakes
 * a patrolling enemy, and death hides the model and disables the CharacterController until
 * Respawn. Every live frame ends with one flat steering move plus self-applied gravity through the
 * controller, followed by animator updates. The player is looked up once in Start.
 */
using UnityEngine;
using Custode.Player;

namespace Custode.Combat
{
    /// <summary>
    /// Nemico che tenta di colpire il player quando e' a portata.
    /// Stati minimali ma leggibili:
    /// pattuglia nei pressi del proprio punto, si accorge dell'eroe,
    /// lo insegue, lo attacca a distanza utile, torna a casa se lo perde.
    /// </summary>
    [RequireComponent(typeof(CharacterController))]
    [RequireComponent(typeof(Health))]
    public class EnemyAI : MonoBehaviour
    {
        [Header("Percezione")]
        [SerializeField] private float sightRange = 12f;
        /// <summary>
        /// Measured from home, not from the player: chasing stops once the enemy is this far from
        /// its spawn point.
        /// </summary>
        [SerializeField] private float leashRange = 25f;

        [Header("Movimento")]
        [SerializeField] private float patrolSpeed = 1.5f;
        [SerializeField] private float chaseSpeed = 4f;
        /// <summary>
        /// Radius of the disc around home from which patrol points are drawn.
        /// </summary>
        [SerializeField] private float patrolRadius = 6f;

        [Header("Attacco")]
        [SerializeField] private float attackRange = 1.8f;
        [SerializeField] private float attackDamage = 8f;
        [SerializeField] private float attackCooldown = 1.6f;

        [Header("Rinascita")]
        [SerializeField] private float respawnDelay = 8f;

        private CharacterController controller;
        private Health health;
        private Health player;
        private Animator animator;
        /// <summary>
        /// The Animator's object, hidden while dead; it stays null when there is no Animator.
        /// </summary>
        private GameObject visuals;

        /// <summary>
        /// Captured in Awake; used for patrol points, the leash, the return trip and respawn.
        /// </summary>
        private Vector3 home;
        private Quaternion homeRotation;
        private Vector3 patrolTarget;
        /// <summary>
        /// Time before which a patrolling enemy stands still after reaching a point.
        /// </summary>
        private float waitUntil;
        private float nextAttackTime;
        private float respawnAt;
        /// <summary>
        /// Gravity is integrated by hand because CharacterController.Move applies none.
        /// </summary>
        private float verticalVelocity;
        /// <summary>
        /// Smoothed toward the current move speed so the animator does not snap.
        /// </summary>
        private float animSpeed;

        private enum State { Pattuglia, Inseguimento, Attacco, Ritorno, Morto }
        private State state;

        private static readonly int SpeedId = Animator.StringToHash("Speed");
        private static readonly int GroundedId = Animator.StringToHash("Grounded");
        private static readonly int MotionSpeedId = Animator.StringToHash("MotionSpeed");

        private void Awake()
        {
            controller = GetComponent<CharacterController>();
            health = GetComponent<Health>();
            animator = GetComponentInChildren<Animator>();
            if (animator != null) visuals = animator.gameObject;

            home = transform.position;
            homeRotation = transform.rotation;
            patrolTarget = home;

            // Subscribed in Awake and removed in OnDestroy.
            health.Damaged += OnDamaged;
            health.Died += OnDied;
        }

        private void Start()
        {
            var p = FindFirstObjectByType<PlayerMovement>();
            // If no PlayerMovement exists at Start, player stays null and the enemy never leaves
            // patrol on its own.
            if (p != null) player = p.GetComponent<Health>();
        }

        private void OnDestroy()
        {
            if (health == null) return;
            health.Damaged -= OnDamaged;
            health.Died -= OnDied;
        }

        private void OnDamaged(DamageInfo info)
        {
            // Only a patrolling enemy reacts to damage; one walking home keeps going.
            if (state == State.Pattuglia)
                state = State.Inseguimento;
        }

        private void OnDied()
        {
            state = State.Morto;
            respawnAt = Time.time + respawnDelay;
            if (visuals != null) visuals.SetActive(false);
            // Update returns early while Morto, so the disabled controller is never moved.
            controller.enabled = false;
        }

        private void Respawn()
        {
            // The teleport happens while the controller is still disabled, then it is re-enabled.
            transform.SetPositionAndRotation(home, homeRotation);
            controller.enabled = true;
            if (visuals != null) visuals.SetActive(true);
            health.Revive(1f);
            patrolTarget = home;
            state = State.Pattuglia;
        }

        private void Update()
        {
            if (state == State.Morto)
            {
                if (Time.time >= respawnAt) Respawn();
                return;
            }

            bool haveTarget = player != null && !player.IsDead;
            // float.MaxValue makes every range check below fail when there is no living player.
            float distToPlayer = haveTarget ? FlatDistance(transform.position, player.transform.position) : float.MaxValue;
            float distToHome = FlatDistance(transform.position, home);

            Vector3 desired = Vector3.zero;
            float speed = 0f;

            switch (state)
            {
                case State.Pattuglia:
                    // Changing state leaves desired at zero, so the enemy does not move on the
                    // frame of a transition.
                    if (distToPlayer <= sightRange)
                    {
                        state = State.Inseguimento;
                        break;
                    }
                    if (Time.time < waitUntil) break;

                    // Within 0.5 flat units of the point, it picks a new one and waits 1.5 to 4
                    // seconds before walking there.
                    if (FlatDistance(transform.position, patrolTarget) < 0.5f)
                    {
                        // For example, a random r of (3, -2) gives home + (3, 0, -2).
                        Vector2 r = Random.insideUnitCircle * patrolRadius;
                        patrolTarget = home + new Vector3(r.x, 0f, r.y);
                        waitUntil = Time.time + Random.Range(1.5f, 4f);
                    }
                    else
                    {
                        desired = patrolTarget - transform.position;
                        speed = patrolSpeed;
                    }
                    break;

                case State.Inseguimento:
                    // Leaving the leash ends the chase even while the player is still in sight.
                    if (!haveTarget || distToHome > leashRange)
                    {
                        state = State.Ritorno;
                        break;
                    }
                    if (distToPlayer <= attackRange)
                    {
                        state = State.Attacco;
                        break;
                    }
                    desired = player.transform.position - transform.position;
                    speed = chaseSpeed;
                    break;

                case State.Attacco:
                    if (!haveTarget)
                    {
                        state = State.Ritorno;
                        break;
                    }
                    // With attackRange 1.8, the enemy attacks from 1.8 and resumes chasing only
                    // beyond 2.16, so it does not flip states at the edge.
                    if (distToPlayer > attackRange * 1.2f)
                    {
                        state = State.Inseguimento;
                        break;
                    }
                    Face(player.transform.position - transform.position);
                    if (Time.time >= nextAttackTime)
                    {
                        // The next swing is scheduled before damage is applied, so a refused hit
                        // still uses up the cooldown.
                        nextAttackTime = Time.time + attackCooldown;
                        SwingEffect.Spawn(transform, attackRange);
                        if (player.TakeDamage(new DamageInfo(attackDamage, gameObject)))
                            UI.DamageNumbers.ShowPlayerDamage(player, attackDamage);
                    }
                    break;

                case State.Ritorno:
                    if (distToHome < 0.5f)
                    {
                        // Healing by Max refills from any current value.
                        health.Heal(health.Max);   // a casa torna a piena salute
                        patrolTarget = home;
                        state = State.Pattuglia;
                        break;
                    }
                    desired = home - transform.position;
                    // Returns home at chase speed, not patrol speed.
                    speed = chaseSpeed;
                    break;
            }

            desired.y = 0f;
            Vector3 move = Vector3.zero;
            // Skips steering when under about 0.1 units away, which also prevents normalizing a
            // near-zero vector.
            if (speed > 0f && desired.sqrMagnitude > 0.01f)
            {
                Face(desired);
                move = desired.normalized * speed;
            }

            // Holding a small downward speed on the ground keeps isGrounded true; otherwise
            // gravity adds 15 units per second each second.
            if (controller.isGrounded && verticalVelocity < 0f) verticalVelocity = -2f;
            verticalVelocity += -15f * Time.deltaTime;
            move.y = verticalVelocity;
            controller.Move(move * Time.deltaTime);

            // With a factor of 10 times deltaTime, roughly a sixth of the gap closes per frame at
            // 60 fps.
            animSpeed = Mathf.Lerp(animSpeed, speed, Time.deltaTime * 10f);
            if (animator != null)
            {
                animator.SetFloat(SpeedId, animSpeed);
                animator.SetFloat(MotionSpeedId, 1f);
                // Grounded is reported as true even while falling.
                animator.SetBool(GroundedId, true);
            }
        }

        private void Face(Vector3 dir)
        {
            dir.y = 0f;
            if (dir.sqrMagnitude < 0.001f) return;
            Quaternion target = Quaternion.LookRotation(dir);
            // Turns at most 720 × 0.75 = 540 degrees per second.
            transform.rotation = Quaternion.RotateTowards(transform.rotation, target, 720f * Time.deltaTime * 0.75f);
        }

        /// <summary>
        /// Ignores height, so slopes and jumps do not affect the range checks.
        /// </summary>
        private static float FlatDistance(Vector3 a, Vector3 b)
        {
            a.y = 0f;
            b.y = 0f;
            return Vector3.Distance(a, b);
        }
    }
}
