/*
 * Expanding ground ring shown for a push pulse. Spawn builds a thin cylinder with no collider,
 * colors it and stores the radius. Update grows its diameter from 0.1 to twice the radius over
 * Duration, then destroys the object.
 */
using UnityEngine;

namespace Custode.Combat
{
    /// Anello sul terreno che si espande fino al raggio dato e sparisce:
    /// effetto visivo dell'impulso (raggio push).
    public class PulseEffect : MonoBehaviour
    {
        private const float Duration = 0.35f;

        private float maxRadius = 1f;
        private float age;

        public static void Spawn(Vector3 position, float radius, Color color)
        {
            var go = GameObject.CreatePrimitive(PrimitiveType.Cylinder);
            // Removed at once so the ring never collides with anything.
            DestroyImmediate(go.GetComponent<Collider>());
            go.name = "Impulso";
            go.transform.position = position;
            go.transform.localScale = new Vector3(0.1f, 0.02f, 0.1f);
            VisualUtil.SetColor(go.GetComponent<Renderer>(), color);
            var fx = go.AddComponent<PulseEffect>();
            fx.maxRadius = radius;
        }

        private void Update()
        {
            age += Time.deltaTime;
            float t = Mathf.Clamp01(age / Duration);
            // A unit cylinder has diameter 1, so the scale is the diameter: radius 3 ends at 6,
            // and halfway through it is 3.05.
            float d = Mathf.Lerp(0.1f, maxRadius * 2f, t);
            transform.localScale = new Vector3(d, 0.02f, d);
            if (t >= 1f)
                Destroy(gameObject);
        }
    }
}
