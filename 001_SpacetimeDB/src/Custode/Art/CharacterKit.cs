using System.Collections.Generic;
using UnityEngine;

namespace Custode.Art
{
    /// <summary>
    /// Il corredo del sarto: poche forme fatte a mano (sfera, cubo, tronco di cono, calotta,
    /// volto), i materiali toon per stoffa, cuoio, metallo, pelo, pelle e capelli, e le tavolozze
    /// scelte nella creazione del personaggio. Forme e materiali si costruiscono una volta sola.
    /// </summary>
    public static class CharacterKit
    {
        // ---------------- tavolozze ----------------

        /// <summary>Same order as the creation wizard: Chiara, Rosata, Olivastra, Ambrata, Bruna, Scura.</summary>
        public static readonly Color[] Skins =
        {
            new Color(0.96f, 0.84f, 0.74f), new Color(0.94f, 0.76f, 0.68f), new Color(0.80f, 0.64f, 0.48f),
            new Color(0.72f, 0.53f, 0.36f), new Color(0.54f, 0.38f, 0.26f), new Color(0.34f, 0.23f, 0.16f)
        };

        /// <summary>Nero, Castano, Rame, Biondo, Grigio, Bianco, Rosso, Blu notte.</summary>
        public static readonly Color[] HairColors =
        {
            new Color(0.10f, 0.09f, 0.09f), new Color(0.36f, 0.23f, 0.14f), new Color(0.66f, 0.33f, 0.16f),
            new Color(0.86f, 0.72f, 0.42f), new Color(0.55f, 0.55f, 0.57f), new Color(0.92f, 0.92f, 0.90f),
            new Color(0.62f, 0.14f, 0.10f), new Color(0.14f, 0.18f, 0.38f)
        };

        /// <summary>Grezzo, Rosso Kermas, Blu del Tornin, Verde di Bulin, Nero, Sabbia del Daruk, Bianco, Porpora.</summary>
        public static readonly Color[] Cloths =
        {
            new Color(0.62f, 0.55f, 0.44f), new Color(0.62f, 0.16f, 0.14f), new Color(0.18f, 0.30f, 0.58f),
            new Color(0.24f, 0.42f, 0.22f), new Color(0.14f, 0.14f, 0.16f), new Color(0.80f, 0.68f, 0.46f),
            new Color(0.90f, 0.89f, 0.85f), new Color(0.42f, 0.16f, 0.44f)
        };

        /// <summary>
        /// Colour at index, wrapped into the palette, so an out-of-range server byte still gives a
        /// colour; e.g. 9 on the six skins gives skin 3.
        /// </summary>
        public static Color Pick(Color[] palette, int index)
        {
            if (palette == null || palette.Length == 0) return Color.white;
            int n = palette.Length;
            return palette[((index % n) + n) % n];
        }

        // ---------------- forme ----------------

        static Mesh sphere, cube, facePatch;
        static readonly Dictionary<int, Mesh> frustums = new Dictionary<int, Mesh>();
        static readonly Mesh[] caps = new Mesh[2];

        /// <summary>Sfera di diametro 1 centrata nell'origine (come la primitiva di Unity).</summary>
        public static Mesh Sphere()
        {
            if (sphere == null) sphere = SpherePatch("Sfera", 0.5f, -180f, 180f, -90f, 90f, 12, 8);
            return sphere;
        }

        /// <summary>Cubo di lato 1 centrato nell'origine.</summary>
        public static Mesh Cube()
        {
            if (cube != null) return cube;
            var v = new List<Vector3>(); var uv = new List<Vector2>(); var t = new List<int>();
            // One quad per face, four vertices each so every face keeps its own flat normal.
            Vector3[] n = { Vector3.right, -Vector3.right, Vector3.up, Vector3.down, Vector3.forward, Vector3.back };
            foreach (Vector3 f in n)
            {
                // a and b span the face with a x b = f, so the corners below wind outward.
                Vector3 a = Mathf.Abs(f.y) > 0.5f ? Vector3.right : Vector3.up;
                Vector3 b = Cross(f, a);
                int s = v.Count;
                v.Add((f - a - b) * 0.5f); v.Add((f + a - b) * 0.5f); v.Add((f + a + b) * 0.5f); v.Add((f - a + b) * 0.5f);
                uv.Add(new Vector2(0f, 0f)); uv.Add(new Vector2(1f, 0f)); uv.Add(new Vector2(1f, 1f)); uv.Add(new Vector2(0f, 1f));
                Quad(t, s, s + 1, s + 2, s + 3);
            }
            cube = Build("Cubo", v, uv, t);
            return cube;
        }

        /// <summary>
        /// Tronco di cono chiuso lungo Y, da y 0 (raggio 1) a y 1 (raggio <paramref name="taper"/>).
        /// Scaled by (r, length, r) it becomes a limb, a strand or a brim; taper near 0 is a cone.
        /// </summary>
        public static Mesh Frustum(float taper)
        {
            taper = Mathf.Max(0f, taper);
            // Quantised to hundredths, so the many nearby tapers Sarto asks for share meshes.
            int key = Mathf.RoundToInt(taper * 100f);
            if (frustums.TryGetValue(key, out Mesh m) && m != null) return m;
            float top = key / 100f;
            const int sides = 10;
            var v = new List<Vector3>(); var uv = new List<Vector2>(); var t = new List<int>();
            for (int i = 0; i <= sides; i++)
            {
                float a = i * Mathf.PI * 2f / sides;
                float x = Mathf.Sin(a), z = Mathf.Cos(a);
                v.Add(new Vector3(x, 0f, z)); uv.Add(new Vector2(i / (float)sides, 0f));
                v.Add(new Vector3(x * top, 1f, z * top)); uv.Add(new Vector2(i / (float)sides, 1f));
            }
            for (int i = 0; i < sides; i++)
            {
                int b0 = i * 2, t0 = b0 + 1, b1 = b0 + 2, t1 = b0 + 3;
                Quad(t, b0, b1, t1, t0);
            }
            // Caps: a fan round a centre vertex at each end.
            int cb = v.Count; v.Add(Vector3.zero); uv.Add(new Vector2(0.5f, 0.5f));
            int ct = v.Count; v.Add(Vector3.up); uv.Add(new Vector2(0.5f, 0.5f));
            for (int i = 0; i < sides; i++)
            {
                int b0 = i * 2, b1 = b0 + 2;
                t.Add(cb); t.Add(b1); t.Add(b0);
                t.Add(ct); t.Add(b0 + 1); t.Add(b1 + 1);
            }
            m = Build("Tronco_" + key, v, uv, t);
            frustums[key] = m;
            return m;
        }

        /// <summary>
        /// Calotta del cranio sulla sfera di raggio 0.5: scopre il volto davanti, scende sulla nuca.
        /// <paramref name="longBack"/> la fa scendere fin sulle spalle ai lati e dietro (caschetto).
        /// </summary>
        public static Mesh Cap(bool longBack)
        {
            int k = longBack ? 1 : 0;
            if (caps[k] != null) return caps[k];
            const int lons = 16, rings = 6;
            var v = new List<Vector3>(); var uv = new List<Vector2>(); var t = new List<int>();
            for (int i = 0; i <= lons; i++)
            {
                // lon 0 is the face (+Z). The lower edge sits at the brow in front (lat 22) and
                // drops behind: to lat -35 for a cap, to lat -70 for the long cut.
                float lon = -180f + i * 360f / lons;
                float back = 1f - Mathf.Abs(Mathf.Cos(lon * 0.5f * Mathf.Deg2Rad));
                float edge = Mathf.Lerp(22f, longBack ? -70f : -35f, Mathf.SmoothStep(0f, 1f, back * 1.6f));
                for (int j = 0; j <= rings; j++)
                {
                    float lat = Mathf.Lerp(90f, edge, j / (float)rings);
                    v.Add(OnSphere(lon, lat, 0.5f));
                    uv.Add(new Vector2(i / (float)lons, 1f - j / (float)rings));
                }
            }
            for (int i = 0; i < lons; i++)
                for (int j = 0; j < rings; j++)
                {
                    int a = i * (rings + 1) + j, b = a + rings + 1;
                    Quad(t, a, a + 1, b + 1, b);
                }
            caps[k] = Build(longBack ? "CalottaLunga" : "Calotta", v, uv, t);
            return caps[k];
        }

        /// <summary>
        /// Pezza del volto: la parte anteriore della sfera di raggio 0.5, appena fuori dalla pelle,
        /// con UV da 0 a 1 per la texture di <see cref="FaceMat"/>.
        /// </summary>
        public static Mesh FacePatch()
        {
            if (facePatch == null) facePatch = SpherePatch("Volto", 0.505f, -70f, 70f, -55f, 45f, 10, 8);
            return facePatch;
        }

        // Point on a sphere: lon 0 straight ahead (+Z), growing toward +X; lat 90 at the top.
        static Vector3 OnSphere(float lonDeg, float latDeg, float r)
        {
            float lo = lonDeg * Mathf.Deg2Rad, la = latDeg * Mathf.Deg2Rad;
            return new Vector3(Mathf.Sin(lo) * Mathf.Cos(la), Mathf.Sin(la), Mathf.Cos(lo) * Mathf.Cos(la)) * r;
        }

        static Mesh SpherePatch(string name, float r, float lon0, float lon1, float lat0, float lat1, int lons, int lats)
        {
            var v = new List<Vector3>(); var uv = new List<Vector2>(); var t = new List<int>();
            for (int i = 0; i <= lons; i++)
                for (int j = 0; j <= lats; j++)
                {
                    float u = i / (float)lons, w = j / (float)lats;
                    v.Add(OnSphere(Mathf.Lerp(lon0, lon1, u), Mathf.Lerp(lat0, lat1, w), r));
                    uv.Add(new Vector2(u, w));
                }
            for (int i = 0; i < lons; i++)
                for (int j = 0; j < lats; j++)
                {
                    int a = i * (lats + 1) + j, b = a + lats + 1;
                    Quad(t, a, b, b + 1, a + 1);
                }
            return Build(name, v, uv, t);
        }

        // Two triangles a-b-c and a-c-d, wound so the face points out of the solid.
        static void Quad(List<int> t, int a, int b, int c, int d)
        {
            t.Add(a); t.Add(b); t.Add(c);
            t.Add(a); t.Add(c); t.Add(d);
        }

        static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }

        static Mesh Build(string name, List<Vector3> v, List<Vector2> uv, List<int> t)
        {
            var m = new Mesh { name = name };
            m.SetVertices(v);
            m.SetUVs(0, uv);
            m.SetTriangles(t, 0);
            m.RecalculateNormals();
            m.RecalculateBounds();
            return m;
        }

        // ---------------- materiali ----------------

        static Material toon;
        static readonly Dictionary<string, Material> mats = new Dictionary<string, Material>();

        /// <summary>
        /// Toon material of one colour, built from "Custode/Toon" as WorldMarks and WorldObjects do and
        /// shared by everyone asking for the same kind and colour. Null without the shader, and
        /// the part then keeps no special material.
        /// </summary>
        static Material Toon(string kind, Color c, float outline)
        {
            string key = kind + ColorKey(c);
            if (mats.TryGetValue(key, out Material m) && m != null) return m;
            if (toon == null)
            {
                var sh = Shader.Find("Custode/Toon");
                if (sh != null) toon = new Material(sh);
            }
            if (toon == null) return null;
            m = new Material(toon) { name = kind };
            m.SetColor("_BaseColor", c);
            if (m.HasProperty("_OutlineWidth")) m.SetFloat("_OutlineWidth", outline);
            mats[key] = m;
            return m;
        }

        static string ColorKey(Color c)
        {
            return "|" + Mathf.RoundToInt(c.r * 255f) + "," + Mathf.RoundToInt(c.g * 255f) + "," + Mathf.RoundToInt(c.b * 255f);
        }

        public static Material Cloth(Color c) { return Toon("Stoffa", c, 0.004f); }
        public static Material Leather(Color c) { return Toon("Cuoio", c, 0.004f); }
        public static Material Fur(Color c) { return Toon("Pelo", c, 0.005f); }
        public static Material HairMat(Color c) { return Toon("Capelli", c, 0.003f); }
        public static Material SkinMat(Color c) { return Toon("Pelle", c, 0.002f); }

        /// <summary>Metallo: colore schiarito verso il bianco, perché sotto il toon resti lucido.</summary>
        public static Material Metal(Color c)
        {
            Color lit = Color.Lerp(c, Color.white, 0.12f);
            lit.a = 1f;
            return Toon("Metallo", lit, 0.005f);
        }

        /// <summary>
        /// Luce propria (occhi, gemme, visiere): the glow material of ImpactFX tinted, as
        /// WorldObjects.Glow does, falling back to a toon colour when there is none.
        /// </summary>
        public static Material Glow(Color c)
        {
            string key = "Luce" + ColorKey(c);
            if (mats.TryGetValue(key, out Material m) && m != null) return m;
            Material s = Custode.UI.ImpactFX.GlowMaterial();
            if (s == null) return Toon("Luce", c, 0f);
            m = new Material(s) { name = "Luce" };
            if (m.HasProperty("_BaseColor")) m.SetColor("_BaseColor", c);
            if (m.HasProperty("_Color")) m.SetColor("_Color", c);
            if (m.HasProperty("_EmissionColor")) m.SetColor("_EmissionColor", c * 2f);
            mats[key] = m;
            return m;
        }

        /// <summary>
        /// Scia dell'arma: the "Art/Volto" material on a plain white texture, fully glowing, as
        /// Diario's beam uses it. Null when that material is missing (CombatPose then keeps the
        /// trail's own).
        /// </summary>
        public static Material Trail(Color c)
        {
            string key = "Scia" + ColorKey(c);
            if (mats.TryGetValue(key, out Material m) && m != null) return m;
            Material src = Resources.Load<Material>("Art/Volto");
            if (src == null) return null;
            m = new Material(src) { name = "Scia" };
            m.SetTexture("_BaseMap", Texture2D.whiteTexture);
            m.SetColor("_BaseColor", c);
            m.SetFloat("_Glow", 1f);
            mats[key] = m;
            return m;
        }

        // ---------------- volto ----------------

        /// <summary>Castani, Neri, Verdi, Azzurri, Grigi, Ambra, Viola, Diversi (the last is odd-eyed).</summary>
        static readonly Color[] EyeColors =
        {
            new Color(0.36f, 0.22f, 0.12f), new Color(0.08f, 0.07f, 0.07f), new Color(0.25f, 0.55f, 0.28f),
            new Color(0.30f, 0.55f, 0.90f), new Color(0.55f, 0.60f, 0.64f), new Color(0.85f, 0.60f, 0.15f),
            new Color(0.55f, 0.30f, 0.75f), new Color(0.30f, 0.55f, 0.90f)
        };

        const int FaceSize = 64;

        /// <summary>
        /// Materiale del volto disegnato per questo aspetto: occhi, sopracciglia del colore dei
        /// capelli, bocca, segni (cicatrice, tatuaggio, runa, lentiggini, pittura, voglia), oppure
        /// la maschera: 1 Ombra, 2 Spaventapasseri, 3 Aster, 4 Rana. It is the "Art/Volto"
        /// material with the face painted on its texture; null when that material is missing,
        /// and Sarto then leaves the face sphere plain.
        /// </summary>
        public static Material FaceMat(Look look, Color hair, int mask)
        {
            string key = "Viso|" + look.Skin + "|" + look.Race + "|" + (int)look.Outfit + "|" + look.Eyes + "|" + look.Marking
                + "|" + look.Female + "|" + look.Seed + "|" + mask + ColorKey(hair);
            if (mats.TryGetValue(key, out Material m) && m != null) return m;
            Material src = Resources.Load<Material>("Art/Volto");
            if (src == null) return null;
            m = new Material(src) { name = "Viso" };
            m.SetTexture("_BaseMap", PaintFace(look, hair, mask));
            if (m.HasProperty("_Glow")) m.SetFloat("_Glow", 0f);
            mats[key] = m;
            return m;
        }

        /// <summary>
        /// The face texture. The background is the skin colour at alpha 0, so only the features
        /// show over the face sphere; masks paint the whole patch opaque. u runs across the face
        /// from the right cheek (0) to the left (1), v from the chin (0) to the forehead (1).
        /// </summary>
        static Texture2D PaintFace(Look look, Color hair, int mask)
        {
            Color skin = Pick(Skins, look.Skin);
            // Same skin overrides as Sarto.Colors, so the painted face matches the sphere under it.
            if (look.Race == 9) skin = Color.Lerp(skin, new Color(0.84f, 0.9f, 1f), 0.55f);
            switch (look.Outfit)
            {
                case Outfit.Ombra: skin = new Color(0.12f, 0.12f, 0.15f); break;
                case Outfit.Rana: skin = new Color(0.42f, 0.62f, 0.32f); break;
                case Outfit.Folletto: skin = new Color(0.58f, 0.74f, 0.40f); break;
                case Outfit.Spaventapasseri: skin = new Color(0.68f, 0.56f, 0.36f); break;
            }
            var px = new Color[FaceSize * FaceSize];
            Color clear = new Color(skin.r, skin.g, skin.b, 0f);
            for (int i = 0; i < px.Length; i++) px[i] = mask == 0 ? clear : new Color(skin.r, skin.g, skin.b, 1f);

            Color white = new Color(0.97f, 0.96f, 0.93f);
            Color dark = new Color(0.10f, 0.07f, 0.06f);
            Color lips = Color.Lerp(skin, new Color(0.70f, 0.30f, 0.30f), look.Female ? 0.55f : 0.30f);
            // Seed nudges the features a little, so two faces with the same choices still differ.
            float spread = 0.12f + (Mathf.Abs(look.Seed) % 3) * 0.01f;
            float eyeV = 0.56f;

            switch (mask)
            {
                case 1: // Ombra: buio, due fessure che brillano
                    Ellipse(px, 0.5f - spread, eyeV, 0.05f, 0.02f, new Color(0.65f, 0.85f, 1f));
                    Ellipse(px, 0.5f + spread, eyeV, 0.05f, 0.02f, new Color(0.65f, 0.85f, 1f));
                    break;
                case 2: // Spaventapasseri: sacco con occhi a bottone e bocca cucita
                    Ellipse(px, 0.5f - spread, eyeV, 0.045f, 0.045f, dark);
                    Ellipse(px, 0.5f + spread, eyeV, 0.045f, 0.045f, dark);
                    Line(px, 0.36f, 0.30f, 0.64f, 0.28f, 0.008f, dark);
                    for (int i = 0; i < 6; i++)
                    {
                        float u = 0.38f + i * 0.05f;
                        Line(px, u, 0.25f, u, 0.33f, 0.006f, dark);
                    }
                    break;
                case 4: // Rana: grandi occhi gialli e bocca larga
                    Ellipse(px, 0.5f - 0.16f, eyeV + 0.06f, 0.075f, 0.075f, new Color(0.95f, 0.85f, 0.25f));
                    Ellipse(px, 0.5f + 0.16f, eyeV + 0.06f, 0.075f, 0.075f, new Color(0.95f, 0.85f, 0.25f));
                    Ellipse(px, 0.5f - 0.16f, eyeV + 0.06f, 0.018f, 0.05f, dark);
                    Ellipse(px, 0.5f + 0.16f, eyeV + 0.06f, 0.018f, 0.05f, dark);
                    Line(px, 0.28f, 0.30f, 0.72f, 0.30f, 0.010f, new Color(0.22f, 0.32f, 0.16f));
                    break;
                default: // volto umano; Aster (3) con occhi chiari, sopracciglia bianche e rughe
                {
                    Color iris = mask == 3 ? new Color(0.55f, 0.75f, 1f) : Pick(EyeColors, look.Eyes);
                    Color iris2 = look.Eyes == 7 && mask != 3 ? EyeColors[2] : iris;
                    Color brow = mask == 3 ? new Color(0.94f, 0.94f, 0.97f) : Color.Lerp(hair, dark, 0.25f);
                    Eye(px, 0.5f - spread, eyeV, iris, white, dark);
                    Eye(px, 0.5f + spread, eyeV, iris2, white, dark);
                    float tilt = look.Female ? 0.01f : 0.02f;
                    Line(px, 0.5f - spread - 0.06f, eyeV + 0.07f - tilt, 0.5f - spread + 0.05f, eyeV + 0.08f, look.Female ? 0.008f : 0.013f, brow);
                    Line(px, 0.5f + spread - 0.05f, eyeV + 0.08f, 0.5f + spread + 0.06f, eyeV + 0.07f - tilt, look.Female ? 0.008f : 0.013f, brow);
                    Ellipse(px, 0.5f, 0.28f, 0.07f, 0.014f, lips);
                    if (mask == 3)
                    {
                        Line(px, 0.40f, 0.78f, 0.60f, 0.78f, 0.004f, Color.Lerp(skin, dark, 0.35f));
                        Line(px, 0.42f, 0.82f, 0.58f, 0.82f, 0.004f, Color.Lerp(skin, dark, 0.35f));
                    }
                    Marking(px, look.Marking, skin, dark, spread, eyeV);
                    break;
                }
            }

            var tex = new Texture2D(FaceSize, FaceSize, TextureFormat.RGBA32, false) { wrapMode = TextureWrapMode.Clamp };
            for (int y = 0; y < FaceSize; y++)
                for (int x = 0; x < FaceSize; x++)
                    tex.SetPixel(x, y, px[y * FaceSize + x]);
            tex.Apply();
            return tex;
        }

        static void Eye(Color[] px, float u, float v, Color iris, Color white, Color dark)
        {
            Ellipse(px, u, v, 0.055f, 0.03f, white);
            Ellipse(px, u, v, 0.026f, 0.028f, iris);
            Ellipse(px, u, v, 0.011f, 0.012f, dark);
        }

        // Segni sul volto, nell'ordine della creazione (7, gli orecchini, li mette il sarto).
        static void Marking(Color[] px, int marking, Color skin, Color dark, float spread, float eyeV)
        {
            switch (marking)
            {
                case 1: // cicatrice sull'occhio
                    Line(px, 0.5f + spread - 0.04f, eyeV + 0.12f, 0.5f + spread + 0.05f, eyeV - 0.12f, 0.007f, new Color(0.70f, 0.40f, 0.38f));
                    break;
                case 2: // tatuaggio tribale sulle guance
                    Line(px, 0.22f, 0.50f, 0.30f, 0.36f, 0.008f, new Color(0.15f, 0.20f, 0.35f));
                    Line(px, 0.78f, 0.50f, 0.70f, 0.36f, 0.008f, new Color(0.15f, 0.20f, 0.35f));
                    break;
                case 3: // runa incisa in fronte
                    Line(px, 0.5f, 0.72f, 0.5f, 0.86f, 0.006f, new Color(0.40f, 0.75f, 0.95f));
                    Line(px, 0.46f, 0.80f, 0.54f, 0.76f, 0.006f, new Color(0.40f, 0.75f, 0.95f));
                    break;
                case 4: // lentiggini
                    for (int i = 0; i < 8; i++)
                    {
                        float s = i < 4 ? -1f : 1f;
                        Ellipse(px, 0.5f + s * (0.13f + (i % 4) * 0.03f), 0.43f + (i % 2) * 0.03f, 0.008f, 0.008f, Color.Lerp(skin, dark, 0.35f));
                    }
                    break;
                case 5: // pittura di guerra: fascia sugli occhi
                    Line(px, 0.22f, eyeV, 0.78f, eyeV, 0.03f, new Color(0.60f, 0.10f, 0.08f, 0.85f));
                    break;
                case 6: // voglia di nascita
                    Ellipse(px, 0.66f, 0.38f, 0.03f, 0.022f, Color.Lerp(skin, new Color(0.55f, 0.25f, 0.20f), 0.5f));
                    break;
            }
        }

        static void Ellipse(Color[] px, float cu, float cv, float ru, float rv, Color c)
        {
            for (int y = 0; y < FaceSize; y++)
                for (int x = 0; x < FaceSize; x++)
                {
                    float du = ((x + 0.5f) / FaceSize - cu) / ru, dv = ((y + 0.5f) / FaceSize - cv) / rv;
                    if (du * du + dv * dv <= 1f) px[y * FaceSize + x] = new Color(c.r, c.g, c.b, 1f);
                }
        }

        static void Line(Color[] px, float u0, float v0, float u1, float v1, float width, Color c)
        {
            Vector2 a = new Vector2(u0, v0), b = new Vector2(u1, v1), ab = b - a;
            float len2 = Mathf.Max(1e-6f, ab.sqrMagnitude);
            for (int y = 0; y < FaceSize; y++)
                for (int x = 0; x < FaceSize; x++)
                {
                    Vector2 p = new Vector2((x + 0.5f) / FaceSize, (y + 0.5f) / FaceSize);
                    Vector2 ap = p - a;
                    // Distance from p to the segment: project onto it, clamped to its ends.
                    float k = Mathf.Clamp01((ap.x * ab.x + ap.y * ab.y) / len2);
                    if ((ap - ab * k).magnitude <= width + 0.5f / FaceSize)
                        px[y * FaceSize + x] = new Color(c.r, c.g, c.b, Mathf.Max(c.a, 0.85f));
                }
        }
    }
}
