/*
 * Handles the player's death and respawn. When Health raises Died, it schedules a respawn after
 * respawnDelay, stops movement and shows a message. Update waits for that time, then teleports the
 * player to the position and rotation captured in Awake. It notifies the server when connected,
 * revives, refills mana and re-enables movement.
 */
using Custode.Network;
using Custode.Player;
using Custode.UI;
using UnityEngine;

namespace Custode.Combat
{
    /// Morte del player: cade, dopo un attimo rispunta al punto di
    /// partenza col sangue pieno.
    [RequireComponent(typeof(Health))]
    public class PlayerRespawn : MonoBehaviour
    {
        [SerializeField] private float respawnDelay = 3.5f;

        private Health health;
        private Mana mana;
        private PlayerMovement movement;
        private CharacterController controller;
        private Animator animator;
        private Vector3 spawnPoint;
        private Quaternion spawnRotation;
        /// <summary>
        /// Negative means no respawn pending.
        /// </summary>
        private float respawnAt = -1f;

        private void Awake()
        {
            health = GetComponent<Health>();
            mana = GetComponent<Mana>();
            movement = GetComponent<PlayerMovement>();
            controller = GetComponent<CharacterController>();
            animator = GetComponentInChildren<Animator>();
            spawnPoint = transform.position;
            spawnRotation = transform.rotation;
            // Health is guaranteed by RequireComponent; the handler is removed in OnDestroy.
            health.Died += OnDied;
        }

        private void OnDestroy()
        {
            if (health != null)
                health.Died -= OnDied;
        }

        private void OnDied()
        {
            respawnAt = Time.time + respawnDelay;
            if (movement != null) movement.enabled = false;
            if (animator != null) animator.SetFloat("Speed", 0f);
            FloatingText.Spawn(transform.position + Vector3.up * 2.4f, "Sei caduto",
                new Color(1f, 0.3f, 0.3f), 1.6f);
        }

        private void Update()
        {
            if (respawnAt < 0f || Time.time < respawnAt)
                return;
            // Reset first, so the respawn runs once per death.
            respawnAt = -1f;

            // An enabled CharacterController can override a direct transform change, so it is
            // toggled around the move.
            if (controller != null)
                controller.enabled = false; // teletrasporto pulito
            transform.SetPositionAndRotation(spawnPoint, spawnRotation);
            if (controller != null)
                controller.enabled = true;

            // Rinascita notificata al server, se connessi.
            var net = NetworkManager.Instance;
            if (net != null && net.IsConnected)
                net.Conn.Reducers.RequestRespawn();
            health.Revive(1f);
            if (mana != null)
                mana.Refill();
            if (movement != null) movement.enabled = true;
        }
    }
}
