/*
 * Carries one hit's amount, source object and critical flag into Health.TakeDamage; the flag
 * defaults to false.
 */
using UnityEngine;
using Custode.Player;

namespace Custode.Combat
{
    public struct DamageInfo
    {
        public float Amount;
        public GameObject Source;
        public bool IsCritical;

        public DamageInfo(float amount, GameObject source, bool isCritical = false)
        {
            Amount = amount;
            Source = source;
            IsCritical = isCritical;
        }
    }
}
