using System;
using UnityEngine;

namespace Custode.Combat
{
    /// Vita di un personaggio: scende coi colpi, sale con le cure, a zero muore.
    ///
    /// Con il server attivo il valore arriva tramite SetFromServer e
    /// ServerDriven spegne danni e cure locali.
    public class Health : MonoBehaviour
    {
        [SerializeField] private float maxHealth = 100f;
        [SerializeField] private Faction faction = Faction.Giocatore;

        public float Max => maxHealth;
        public float Current { get; private set; }
        public float Percent => maxHealth > 0f ? Current / maxHealth : 0f;
        public bool IsDead => Current <= 0f;

        public Faction Faction { get => faction; set => faction = value; }

        /// Il server possiede il valore: niente danni e niente cure locali.
        public bool ServerDriven { get; set; }

        public event Action<DamageInfo> Damaged;
        public event Action Died;

        /// Last values received, so an unchanged row does not undo a local Revive.
        private float serverCurrent = -1f, serverMax = -1f;

        private void Awake()
        {
            Current = maxHealth;
        }

        /// False se il colpo non vale: gia' morto, server-driven o stessa fazione di chi colpisce.
        public bool TakeDamage(DamageInfo info)
        {
            if (ServerDriven || IsDead || info.Amount <= 0f)
                return false;
            var src = info.Source != null ? info.Source.GetComponent<Health>() : null;
            if (src != null && src != this && !FactionRules.CanDamage(src.Faction, faction))
                return false;
            Current = Mathf.Max(0f, Current - info.Amount);
            Damaged?.Invoke(info);
            if (IsDead)
                Died?.Invoke();
            return true;
        }

        /// Restituisce quanto ha curato davvero (0 se morto o server-driven).
        public float Heal(float amount)
        {
            if (ServerDriven || IsDead || amount <= 0f)
                return 0f;
            float before = Current;
            Current = Mathf.Min(maxHealth, Current + amount);
            return Current - before;
        }

        /// Torna in vita con una frazione del massimo: 1 = piena.
        public void Revive(float fraction)
        {
            Current = Mathf.Clamp(maxHealth * fraction, 1f, maxHealth);
        }

        public void SetFromServer(float current, float max)
        {
            if (current == serverCurrent && max == serverMax)
                return;
            bool first = serverMax < 0f;
            serverCurrent = current;
            serverMax = max;
            bool wasDead = IsDead;
            float before = Current;
            maxHealth = max;
            Current = Mathf.Clamp(current, 0f, max);
            // A drop after the first value counts as a hit, so HitFlash and EnemyAI still react.
            if (!first && !wasDead && Current < before)
                Damaged?.Invoke(new DamageInfo(before - Current, null));
            if (IsDead && !wasDead)
                Died?.Invoke();
        }
    }
}
