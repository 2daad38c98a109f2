using UnityEngine;

namespace Custode.Combat
{
    /// Hit feedback: al colpo subito l'intero personaggio si tinge
    /// brevemente del colore di flash e poi torna alla tinta di base.
    ///
    /// Non si tocca il materiale condiviso (cambiarne il colore
    /// dipingerebbe ogni PG dello stesso tipo): si scrive il suo colore
    /// principale via MaterialPropertyBlock (per istanza, batching intatto).
    public class HitFlash : MonoBehaviour
    {
        private Renderer[] renderers;
        private Health health;
        private float flashUntil;

        /// Tinta di riposo del personaggio: il flash, finito, torna a
        /// questa.
        public void SetTint(Color c)
        {
            // Before Awake runs the renderer list is still null, so the tint is only stored here;
            // Awake then applies it.
            baseTint = c;
            if (renderers != null)
                Apply(baseTint);
        }
        [SerializeField] private Color baseTint = Color.white;
        [SerializeField] private Color flashColor = new Color(1f, 0.3f, 0.3f);
        [SerializeField] private float flashDuration = 0.12f;

        private void Awake()
        {
            renderers = GetComponentsInChildren<Renderer>(true);
            health = GetComponent<Health>();
            if (health != null)
                health.Damaged += OnDamaged;
            Apply(baseTint);
        }

        private void OnDestroy()
        {
            if (health != null)
                health.Damaged -= OnDamaged;
        }

        private void OnDamaged(DamageInfo info)
        {
            // Each new hit pushes the end time forward, so hits in quick succession keep one
            // continuous flash instead of restarting it.
            flashUntil = Time.time + flashDuration;
            Apply(flashColor);
        }

        private void Update()
        {
            // Zero means no flash is pending, so the base tint is not rewritten every frame.
            if (flashUntil > 0f && Time.time >= flashUntil)
            {
                flashUntil = 0f;
                Apply(baseTint);
            }
        }

        private void Apply(Color c) { foreach (var r in renderers) VisualUtil.SetColor(r, c); }
    }
}
