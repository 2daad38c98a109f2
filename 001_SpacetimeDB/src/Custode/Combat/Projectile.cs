using System.Collections.Generic;
using Custode.Network;
using Custode.UI;
using UnityEngine;

namespace Custode.Combat
{
    /// Sfera lanciata da un'abilita': insegue il bersaglio (o va dritta)
    /// e colpisce il primo di un'altra fazione che tocca.
    public class Projectile : MonoBehaviour
    {
        private const float Speed = 18f;
        private const float HitRadius = 0.5f;

        private Health target;
        private Vector3 direction;
        private AbilityDefinition ability;
        private GameObject owner;
        private Faction faction;
        private float lifeLeft;
        private readonly List<Health> buffer = new List<Health>();

        public static void Launch(Vector3 origin, Health target, Vector3 direction, AbilityDefinition ability,
                                  GameObject owner, Faction faction)
        {
            var go = GameObject.CreatePrimitive(PrimitiveType.Sphere);
            // Like PulseEffect: no collider, so the shot never blocks or hits itself.
            DestroyImmediate(go.GetComponent<Collider>());
            go.name = "Proiettile";
            go.transform.position = origin;
            go.transform.localScale = Vector3.one * 0.3f;
            VisualUtil.SetColor(go.GetComponent<Renderer>(), ability.color);
            var p = go.AddComponent<Projectile>();
            p.target = target;
            p.direction = direction.sqrMagnitude > 0.001f ? direction.normalized : Vector3.forward;
            p.ability = ability;
            p.owner = owner;
            p.faction = faction;
            // It flies as far as the ability's range, plus a little for a target that steps back.
            p.lifeLeft = Mathf.Max(ability.range, 1f) / Speed + 0.5f;
        }

        private void Update()
        {
            // Homes on the target's chest while it lives; otherwise keeps its last heading.
            if (target != null && !target.IsDead)
            {
                Vector3 to = target.transform.position + Vector3.up - transform.position;
                if (to.sqrMagnitude > 0.001f)
                    direction = to.normalized;
            }
            transform.position += direction * (Speed * Time.deltaTime);

            CombatQuery.FindTargets(transform.position, HitRadius, faction, buffer);
            foreach (var h in buffer)
            {
                if (h.gameObject == owner)
                    continue;
                Hit(h);
                Destroy(gameObject);
                return;
            }

            lifeLeft -= Time.deltaTime;
            if (lifeLeft <= 0f)
                Destroy(gameObject);
        }

        private void Hit(Health h)
        {
            // Come MeleeAttack: i nemici del server ricevono solo la richiesta d'attacco.
            var srvEnemy = h.GetComponent<ServerEnemy>();
            if (srvEnemy != null)
            {
                srvEnemy.RequestAttack();
                return;
            }
            if (h.TakeDamage(new DamageInfo(ability.power, owner)))
                DamageNumbers.Show(h, ability.power);
        }
    }
}
