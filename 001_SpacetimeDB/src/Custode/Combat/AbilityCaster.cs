/*
 * Casts abilities from an inspector-editable array, which defaults to three built-ins, when keys 1
 * to 3 are pressed or TryCast is called directly. TryCast checks the slot index, then the
 * cooldown, then mana, and reports each refusal through Feedback. On success it stamps the slot's
 * ready time and acts by type: a projectile aimed at the best target in a forward cone, damage to
 * every opposing Health in a sphere, or a heal of its own Health. Awake must run before any cast,
 * because it sizes the per-slot cooldown array.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Custode.Combat
{
    /// <summary>
    /// Punto unico per il lancio delle abilita'.
    /// Tre tipi di base coprono il PC: proiettile, colpo ad area e cura.
    /// Per aggiungere un'abilita' basta una voce nell'inspector, senza
    /// toccare questo file.
    /// </summary>
    public class AbilityCaster : MonoBehaviour
    {
        /// <summary>
        /// Values saved in the inspector replace this default array.
        /// </summary>
        [SerializeField] private AbilityDefinition[] abilities = DefaultAbilities();

        /// <summary>Chiamato quando un'abilita' viene rifiutata (mana o cooldown).</summary>
        public event System.Action<string> Feedback;

        public int Count => abilities.Length;
        /// <summary>
        /// No bounds check here, unlike TryCast.
        /// </summary>
        public AbilityDefinition Get(int i) => abilities[i];

        /// <returns>Quanto manca prima che l'abilita' sia di nuovo disponibile.</returns>
        public float CooldownRemaining(int i)
            => Mathf.Max(0f, readyAt[i] - Time.time);

        /// <summary>
        /// With no Mana component every ability counts as affordable, matching TryCast, which then
        /// spends nothing.
        /// </summary>
        public bool HasMana(int i)
            => mana == null || mana.Current >= abilities[i].manaCost;

        private Health self;
        private Mana mana;
        /// <summary>
        /// readyAt[i] is the Time.time at which slot i may fire again; its initial zeros mean every
        /// slot starts ready.
        /// </summary>
        private float[] readyAt;
        /// <summary>
        /// Reused by every target query, so its contents are only valid until the next cast.
        /// </summary>
        private readonly List<Health> buffer = new List<Health>();

        /// <summary>
        /// A caster without Health fights as Giocatore.
        /// </summary>
        private Faction MyFaction => self != null ? self.Faction : Faction.Giocatore;

        public static AbilityDefinition[] DefaultAbilities()
        {
            return new[]
            {
                new AbilityDefinition
                {
                    name = "Dardo Arcano", type = AbilityType.Proiettile,
                    manaCost = 15f, cooldown = 1.5f, power = 22f, range = 25f,
                    color = new Color(0.5f, 0.6f, 1f)
                },
                new AbilityDefinition
                {
                    name = "Onda di Fiamme", type = AbilityType.AreaIntorno,
                    manaCost = 30f, cooldown = 6f, power = 28f, range = 5f,
                    color = new Color(1f, 0.5f, 0.15f)
                },
                new AbilityDefinition
                {
                    name = "Luce Curativa", type = AbilityType.Cura,
                    manaCost = 25f, cooldown = 8f, power = 35f, range = 0f,
                    color = new Color(0.4f, 1f, 0.5f)
                }
            };
        }

        private void Awake()
        {
            self = GetComponent<Health>();
            mana = GetComponent<Mana>();
            // Sized once from the array as it stands at Awake.
            readyAt = new float[abilities.Length];
        }

        private void Update()
        {
            if (self != null && self.IsDead) return;
            var kb = Keyboard.current;
            if (kb == null) return;

            // Tasti 1/2/3 per le prime tre abilita'.
            if (kb.digit1Key.wasPressedThisFrame) TryCast(0);
            // If fewer than three abilities exist, TryCast's bounds check makes the extra keys
            // return false.
            if (kb.digit2Key.wasPressedThisFrame) TryCast(1);
            if (kb.digit3Key.wasPressedThisFrame) TryCast(2);
        }

        private void Say(string message)
        {
            if (Feedback != null) Feedback(message);
        }

        /// <summary>Esegue l'abilita' i se mana e cooldown lo consentono.</summary>
        public bool TryCast(int i)
        {
            if (i < 0 || i >= abilities.Length) return false;
            var ab = abilities[i];

            // Cooldown is checked before mana, so a cast refused for cooldown never spends mana.
            if (Time.time < readyAt[i])
            {
                Say(ab.name + " non e' ancora pronta");
                return false;
            }
            if (mana != null && !mana.TrySpend(ab.manaCost))
            {
                Say("Mana insufficiente");
                return false;
            }

            // The cooldown starts only after mana was paid; for example, casting Dardo Arcano at t
            // = 10 sets readyAt to 11.5.
            readyAt[i] = Time.time + ab.cooldown;

            switch (ab.type)
            {
                case AbilityType.Proiettile:
                    // Il bersaglio si cerca nella direzione della camera,
                    // non in quella del corpo.
                    CombatQuery.FaceCameraYaw(transform);
                    // 60 is the largest allowed angle from forward, giving a 120-degree cone; a
                    // null result is still passed to Launch together with the forward direction.
                    Health shotTarget = CombatQuery.FindBestTarget(transform, ab.range, 60f, MyFaction, buffer);
                    Projectile.Launch(transform.position + Vector3.up * 1.3f + transform.forward * 0.6f,
                                      shotTarget, transform.forward, ab, gameObject, MyFaction);
                    break;

                case AbilityType.AreaIntorno:
                    // The sphere is centred one unit above the feet, and FindTargets already drops
                    // dead and same-faction Health components.
                    CombatQuery.FindTargets(transform.position + Vector3.up, ab.range, MyFaction, buffer);
                    foreach (var h in buffer)
                    {
                        if (h.gameObject == gameObject) continue;
                        // A damage number appears only when TakeDamage reports that the hit
                        // landed.
                        if (h.TakeDamage(new DamageInfo(ab.power, gameObject)))
                            UI.DamageNumbers.Show(h, ab.power);
                    }
                    PulseEffect.Spawn(transform.position + Vector3.up * 0.1f, ab.range, ab.color);
                    break;

                case AbilityType.Cura:
                    if (self != null)
                    {
                        // Shows the amount Heal returns rather than ab.power.
                        UI.DamageNumbers.ShowHeal(self, self.Heal(ab.power));
                    }
                    // The heal pulse uses a fixed 1.5 radius, since Cura's range is 0.
                    PulseEffect.Spawn(transform.position + Vector3.up * 0.1f, 1.5f, ab.color);
                    break;
            }

            return true;
        }
    }

    /// <summary>
    /// Serializable so each entry can be edited as a row in the inspector list.
    /// </summary>
    [System.Serializable]
    public class AbilityDefinition
    {
        public string name = "Abilita";
        public AbilityType type;
        public float manaCost = 10f;
        public float cooldown = 1f;
        public float power = 10f;
        /// <summary>
        /// Search radius for Proiettile, sphere and pulse radius for AreaIntorno; Cura does not
        /// read it.
        /// </summary>
        public float range = 10f;
        public Color color = Color.white;
    }
}
