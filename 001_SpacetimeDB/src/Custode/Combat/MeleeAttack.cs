/*
 * Reads the player's attack input each frame and turns it into a melee swing in front of the
 * character. Update skips input while the owner is dead or the right mouse button is held, then
 * calls TryAttack, which can also be called from elsewhere and shares the same cooldown. TryAttack
 * plays the pose, turns the player to the camera yaw and spawns the swing visual. It then gathers
 * nearby opposing targets, keeps those inside the arc, and either forwards a request to server
 * enemies or applies local damage with a possible critical.
 */
using System.Collections.Generic;
using Custode.Art;
using Custode.Controls;
using Custode.Network;
using Custode.UI;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Custode.Combat
{
    /// Attacco base (melee) del player: un colpo ad arco davanti a lui.
    /// I nemici del server ricevono una richiesta d'attacco; gli altri
    /// bersagli subiscono il danno in locale, con possibilita' di critico.
    public class MeleeAttack : MonoBehaviour
    {
        [SerializeField] private float damage = 12f;
        [SerializeField] private float range = 2.2f;
        [SerializeField] private float arcAngle = 70f;
        [SerializeField] private float cooldown = 0.6f;
        [SerializeField, Range(0f, 1f)] private float critChance = 0.15f;
        [SerializeField] private float critMultiplier = 2f;

        public float Cooldown => cooldown;
        /// <summary>
        /// Example: with nextAttackTime 10.6 at time 10.2 this returns 0.4; once the time has
        /// passed it stays 0.
        /// </summary>
        public float CooldownRemaining => Mathf.Max(0f, nextAttackTime - Time.time);

        private Health self;
        private InputAction attackAction;
        private float nextAttackTime;
        /// <summary>
        /// Filled by CombatQuery.FindTargets on each swing and reused between swings.
        /// </summary>
        private readonly List<Health> buffer = new List<Health>();

        private void Awake()
        {
            self = GetComponent<Health>();
            // Passing false returns null instead of throwing when the action is missing, so Update
            // falls back to the left mouse button.
            attackAction = InputSystem.actions.FindAction("Player/Attack", false);
        }

        private void Update()
        {
            if (self != null && self.IsDead)
                return;
            if (Mouse.current != null && Mouse.current.rightButton.isPressed)
                return; // tasto destro = cam orbita, non attacco
            var pressed = (attackAction != null
                              ? attackAction.WasPressedThisFrame()
                              : Mouse.current != null && Mouse.current.leftButton.wasPressedThisFrame)
                          || GameInput.TouchDown(GameAct.Attack);
            if (pressed)
                TryAttack();
        }

        public void TryAttack()
        {
            // Checked before any effect, so a press during cooldown plays no pose or swing.
            if (Time.time < nextAttackTime)
                return;
            CombatPose.Swing(gameObject);
            nextAttackTime = Time.time + cooldown;
            CombatQuery.FaceCameraYaw(transform);

            SwingEffect.Spawn(transform, range);

            var faction = self != null ? self.Faction : Faction.Player;
            // The query sphere sits 1 unit up and half the range ahead: with range 2.2 its center
            // is 1.1 forward, radius 2.2.
            CombatQuery.FindTargets(transform.position + Vector3.up + transform.forward * (range * 0.5f),
                range, faction, buffer);
            foreach (var h in buffer)
            {
                if (h.gameObject == gameObject)
                    continue;
                var to = h.transform.position - transform.position;
                to.y = 0f;
                // Targets within 0.8 horizontally skip the angle test; farther ones must lie
                // within arcAngle of forward, so 70 gives a 140 degree cone.
                if (to.magnitude > 0.8f && Vector3.Angle(transform.forward, to) > arcAngle)
                    continue; // fuori arco
                var srvEnemy = h.GetComponent<ServerEnemy>();
                if (srvEnemy != null)
                {
                    // No local damage, crit roll or damage numbers for these.
                    srvEnemy.RequestAttack();
                    continue;
                }
                // Random.value lies in 0..1, so 0.15 hits about 15% of the time; a crit doubles 12
                // to 24.
                bool crit = Random.value < critChance;
                float dmg = crit ? damage * critMultiplier : damage;
                // Numbers appear only when TakeDamage reports the hit as applied.
                if (h.TakeDamage(new DamageInfo(dmg, gameObject, crit)))
                    DamageNumbers.Show(h, dmg, crit);
            }
        }
    }
}
