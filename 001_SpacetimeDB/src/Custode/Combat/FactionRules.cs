/*
 * Any faction may damage any other but never its own.
 */
using UnityEngine;

namespace Custode.Combat
{
    public static class FactionRules
    {
        public static bool CanDamage(Faction attacker, Faction target) => attacker != target;
    }
}
