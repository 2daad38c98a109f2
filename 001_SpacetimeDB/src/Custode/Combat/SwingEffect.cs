using UnityEngine;

namespace Custode.Combat
{
    /// Arma (spada) che SPAZZA l'arco davanti al player e svanisce.
    /// Il fendente e' parentato al PG: segue il passo e lo yaw.
    public class SwingEffect : MonoBehaviour
    {
        private const float Duration = 0.15f;
        private const float FromYaw = -60f;
        private const float ToYaw = 60f;

        private float age;

        public static void Spawn(Transform owner, float length)
        {
            if (owner == null)
                return;
            var go = new GameObject("Fendente");
            // Parenting to the owner makes the blade follow the player's movement and turning
            // while it sweeps.
            go.transform.SetParent(owner, false);
            go.transform.localPosition = new Vector3(0f, 1.1f, 0f);
            go.transform.localRotation = Quaternion.Euler(0f, FromYaw, 0f);

            // Lama: un cubo sottile lungo quanto la portata.
            var blade = GameObject.CreatePrimitive(PrimitiveType.Cube);
            DestroyImmediate(blade.GetComponent<Collider>());
            blade.transform.SetParent(go.transform, false);
            blade.transform.localScale = new Vector3(0.06f, 0.06f, length);
            // Moving the blade forward by half its length puts its hilt on the pivot, so it sweeps
            // like a sword round the player.
            blade.transform.localPosition = new Vector3(0f, 0f, length * 0.5f);
            VisualUtil.SetColor(blade.GetComponent<Renderer>(), new Color(0.6f, 0.85f, 1f));
            go.AddComponent<SwingEffect>();
        }

        private void Update()
        {
            age += Time.deltaTime;
            float t = Mathf.Clamp01(age / Duration);
            // The blade turns from -60 to +60 degrees over 0.15 seconds, 120 degrees in total.
            transform.localRotation = Quaternion.Euler(0f, Mathf.Lerp(FromYaw, ToYaw, t), 0f);
            if (t >= 1f)
                Destroy(gameObject);
        }
    }
}
