/*
 * Replaces opaque Lit, Simple Lit, Baked Lit and Standard materials on scene renderers with new
 * materials using the shader of the ToonBase resource material. Every 1.5 seconds Update scans all
 * renderers, examining each one only on its first scan, and passes each material slot to Convert.
 * Convert copies base color and albedo texture, and ApplyDetail adds a detail map chosen from the
 * material's name. A cache keyed by source material converts each one at most once, so all
 * renderers sharing it get the same toon material.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Custode.Art
{
    /// <summary>
    /// Converte i materiali opachi URP/Standard dei renderer in scena nel materiale toon,
    /// mantenendo colore e texture albedo e aggiungendo una detail map secondo il nome.
    /// </summary>
    public class ToonWorld : MonoBehaviour
    {
        Shader toon;
        float nextScan;
        readonly Dictionary<Material, Material> cache = new Dictionary<Material, Material>();
        readonly HashSet<int> done = new HashSet<int>();

        void Awake()
        {
            // If the resource is missing, toon stays null and Update returns at once, so no
            // material is ever converted.
            var src = Resources.Load<Material>("Art/ToonBase");
            if (src != null) toon = src.shader;
            Shader.SetGlobalFloat("_CustodeOutlineScale",
                Application.isMobilePlatform ? 0.7f : 1f);
        }

        void Update()
        {
            if (toon == null || Time.time < nextScan) return;
            nextScan = Time.time + 1.5f;
            foreach (var r in FindObjectsByType<Renderer>(FindObjectsSortMode.None))
            {
                int id = r.GetInstanceID();
                // The ID is recorded before the type checks, so skipped renderers are not
                // re-examined either; a renderer added later is picked up on the next scan.
                if (done.Contains(id)) continue;
                done.Add(id);
                if (r is ParticleSystemRenderer || r is LineRenderer || r is TrailRenderer) continue;
                if (r.GetComponent<TextMesh>() != null) continue;   // label nomi/livello
                var mats = r.sharedMaterials;
                bool ch = false;
                for (int i = 0; i < mats.Length; i++)
                {
                    if (mats[i] == null) continue;
                    var n = Convert(mats[i]);
                    if (n != mats[i]) { mats[i] = n; ch = true; }
                }
                // The array is written back only when a slot changed, leaving renderers with
                // nothing to convert untouched.
                if (ch) r.sharedMaterials = mats;
            }
        }

        Material Convert(Material m)
        {
            // Materials left as they are get cached as mapping to themselves, so the shader test
            // runs once per material.
            if (cache.TryGetValue(m, out var hit)) return hit;
            string sn = m.shader != null ? m.shader.name : "";
            bool urp = sn == "Universal Render Pipeline/Lit" ||
                       sn == "Universal Render Pipeline/Simple Lit" ||
                       sn == "Universal Render Pipeline/Baked Lit" ||
                       sn == "Standard";
            // A render queue of 2450 or above (alpha test, transparent) is left unchanged, as are
            // other shaders.
            if (!urp || m.renderQueue >= 2450)     // altro shader / alpha: lasciali
            {
                cache[m] = m;
                return m;
            }
            var n = new Material(toon);
            n.name = m.name + " (toon)";
            // Base color comes from _BaseColor, falling back to _Color as Standard uses; if
            // neither exists, the toon material keeps its own default.
            if (m.HasProperty("_BaseColor")) n.SetColor("_BaseColor", m.GetColor("_BaseColor"));
            else if (m.HasProperty("_Color")) n.SetColor("_BaseColor", m.GetColor("_Color"));
            Texture tex = null;
            if (m.HasProperty("_BaseMap")) tex = m.GetTexture("_BaseMap");
            if (tex == null && m.HasProperty("_MainTex")) tex = m.GetTexture("_MainTex");
            if (tex != null) n.SetTexture("_BaseMap", tex);
            ApplyDetail(n, m.name);
            cache[m] = n;
            return n;
        }

        // detail map a seconda del nome del materiale
        static void ApplyDetail(Material t, string name)
        {
            // Name tests run in order and the first match wins, so a name holding both Casa and
            // Legno gets the Intonaco map at scale 0.35, strength 0.6. Stone names keep the
            // defaults 0.45 and 0.7.
            string key = null;
            float scale = 0.45f, strength = 0.7f;
            if (name.Contains("Mura") || name.Contains("Torri") || name.Contains("Palazzo") ||
                name.Contains("PietraTorre") || name.Contains("MuroTorre") || name.Contains("Bruciato"))
            { key = "Pietra"; }
            else if (name.Contains("Strada")) { key = "Ciottoli"; scale = 0.5f; }
            else if (name.Contains("Casa")) { key = "Intonaco"; scale = 0.35f; strength = 0.6f; }
            else if (name.Contains("Legno") || name.Contains("Braciere")) { key = "Legno"; scale = 0.9f; strength = 0.6f; }
            else if (name.Contains("Tetto")) { key = "Coppi"; scale = 0.6f; strength = 0.9f; }
            if (key == null) return;
            var tex = Resources.Load<Texture2D>("Art/Tex_" + key);
            // A name with no match, or a missing Art/Tex_ texture, leaves the material without a
            // detail map.
            if (tex == null) return;
            t.SetTexture("_DetailMap", tex);
            t.SetFloat("_DetailScale", scale);
            t.SetFloat("_DetailStrength", strength);
        }
    }
}
