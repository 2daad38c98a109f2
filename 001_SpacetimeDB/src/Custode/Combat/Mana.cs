using UnityEngine;

namespace Custode.Combat
{
    /// Mana del giocatore: consumata dalle skill, rigenera nel tempo.
    ///
    /// Con il server attivo il valore arriva tramite SetFromServer e
    /// ServerDriven spegne la rigenerazione e la spesa locali.
    public class Mana : MonoBehaviour
    {
        [SerializeField] private float maxMana = 100f;
        [SerializeField] private float regenPerSecond = 6f;

        public float Max => maxMana;
        public float Current { get; private set; }
        public float Percent => maxMana > 0f ? Current / maxMana : 0f;

        /// Il server possiede il valore: niente rigenerazione locale e
        /// niente spesa locale.
        public bool ServerDriven { get; set; }

        private void Awake()
        {
            Current = maxMana;
        }

        private void Update()
        {
            if (ServerDriven)
                return;
            // Regeneration is scaled by frame time and capped at the maximum: at 6 per second, 97
            // reaches 100 after half a second.
            if (Current < maxMana)
                Current = Mathf.Min(maxMana, Current + regenPerSecond * Time.deltaTime);
        }

        /// Consuma se ce n'e' abbastanza. In modalita' server-driven
        /// restituisce sempre false.
        public bool TrySpend(float amount)
        {
            // A request larger than the current mana spends nothing; there is no partial spend.
            if (ServerDriven || Current < amount)
                return false;
            Current -= amount;
            return true;
        }

        public void Refill() { Current = maxMana; }

        public void SetFromServer(float current, float max)
        {
            // The maximum is taken as sent before clamping, so a current value above it is cut
            // down to it.
            maxMana = max;
            Current = Mathf.Clamp(current, 0f, max);
        }
    }
}
