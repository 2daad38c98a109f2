using Custode.UI;
using UnityEngine;

namespace Custode.UI
{
    /// <summary>
    /// Numero di danno che salta fuori sopra il bersaglio e svanisce, in stile ARPG.
    /// Solo numero, senza sfondo né didascalie: il gioco deve parlare da sé, leggendolo.
    /// </summary>
    public class FloatingText : MonoBehaviour
    {
        TextMesh textMesh;
        private Color color;
        float age;
        float life = 1.0f;          // rapido quanto basta: non deve coprire quel che accade
        Vector3 velocity = new Vector3(0f, 1.5f, 0f);   // sorge dal bersaglio e scompare

        public static void Spawn(Vector3 position, string text, Color color, float scale = 1f)
        {
            ImpactFX.Hit(position, text, color, scale);
            Font font = UIFactory.DefaultFont;
            // The text lands up to 0.3 units off the hit point on X and Z, so several hits on one
            // target don't print in the same spot.
            GameObject go = new GameObject("TestoFluttuante") { transform = { position = position + new Vector3(Random.Range(-0.3f, 0.3f), 0f, Random.Range(-0.3f, 0.3f)) } };
            var tm = go.AddComponent<TextMesh>();
            tm.font = font;
            tm.text = text;
            tm.fontSize = 64;
            tm.characterSize = 0.05f * scale;
            tm.anchor = TextAnchor.MiddleCenter;
            tm.alignment = TextAlignment.Center;
            tm.color = color;
            // The font's own material is used, since a TextMesh needs it to draw the glyphs; the
            // font size times the character size sets the size in the world.
            go.GetComponent<MeshRenderer>().sharedMaterial = font.material;

            var ft = go.AddComponent<FloatingText>();
            ft.textMesh = tm;
            ft.color = color;
        }

        void LateUpdate()
        {
            age += Time.deltaTime;
            transform.position += velocity * Time.deltaTime;
            Camera cam = Camera.main;
            // I numeri restano di fronte alla camera
            if (cam != null)
            {
                // It faces the direction from the camera to the number, not the camera itself, or
                // a TextMesh would read mirrored.
                transform.rotation = Quaternion.LookRotation(transform.position - cam.transform.position);
            }
            // svanisce negli ultimi istanti
            float fade = 1f - Mathf.Clamp01(age / life);
            textMesh.color = new Color(color.r, color.g, color.b, fade);
            if (age >= life)
            {
                Object.Destroy(gameObject);
            }
        }
    }
}
