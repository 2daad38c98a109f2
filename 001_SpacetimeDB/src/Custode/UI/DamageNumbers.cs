/*
 * Spawns coloured floating numbers 2.1 units above a Health's transform, one helper each for hits
 * on targets, damage to the player, and heals. Mathf.RoundToInt rounds halves to even, so 12.5
 * shows as 12.
 */
using Custode.Combat;
using UnityEngine;

namespace Custode.UI
{
    /// <summary>Combattimento leggibile: numeri di danno estetica fluttuante sopra le teste.</summary>
    public static class DamageNumbers
    {
        private static Vector3 Above(Health h) => h.transform.position + Vector3.up * 2.1f;

        public static void Show(Health target, float amount, bool crit = false)
        {
            // A critical hit adds "!", is drawn in yellow, and passes 1.5 instead of 1 as the last
            // argument.
            string s = Mathf.RoundToInt(amount) + (crit ? "!" : "");
            Color c = crit ? new Color(1f, 0.85f, 0.2f) : Color.white;
            FloatingText.Spawn(Above(target), s, c, crit ? 1.5f : 1f);
        }

        public static void ShowPlayerDamage(Health player, float amount)
            => FloatingText.Spawn(Above(player), "-" + Mathf.RoundToInt(amount), new Color(1f, 0.25f, 0.25f), 1f);

        public static void ShowHeal(Health target, float amount)
        {
            // Zero or negative heals show nothing.
            if (amount > 0f) FloatingText.Spawn(Above(target), "+" + Mathf.RoundToInt(amount), new Color(0.4f, 1f, 0.5f), 1.2f);
        }
    }
}
