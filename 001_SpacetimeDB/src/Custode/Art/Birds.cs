/*
 * Spawns and animates simple birds and butterflies around fixed points in the world, shown or
 * hidden by the server's time of day and weather. Start loads a base material, builds one wing
 * mesh shared by every wing, then calls Flock for four bird flocks and five butterfly swarms.
 * Flock builds each creature's object hierarchy and stores its orbit settings in the birds list.
 * Update reads that list every frame, toggles each creature's visibility, moves it along a
 * wobbling circle and swings its wings.
 */
using System.Collections.Generic;
using Custode.World;
using UnityEngine;

namespace Custode.Art
{
    /// <summary>
    /// Vita animata: stormi di uccelli che volteggiano nel cielo e sciami di farfalle che aleggiano
    /// vicino al suolo. Di giorno; col tempo calmo, nelle ore centrali, arrivano le farfalle,
    /// la notte tacciono.
    /// </summary>
    public class Birds : MonoBehaviour
    {
        /// <summary>
        /// Per-creature state: the root and both wing transforms, plus the orbit centre, radius,
        /// base height, speed, phase and wing motion that Update reads each frame.
        /// </summary>
        private class Bird
        {
            public Transform body, wingL, wingR;
            public Vector3 center;
            public float radius, height, speed, phase, flapSpeed, wingSpan;
            public bool butterfly;
        }

        private readonly List<Bird> birds = new();
        private Mesh wingMesh;
        private Material baseMat;

        private void Start()
        {
            baseMat = Resources.Load<Material>("Art/ToonBase");
            // Without the base material nothing is built and Update never runs, since the
            // component disables itself.
            if (baseMat == null) { enabled = false; return; }
            wingMesh = BuildWing();

            // Stormi di uccelli, chiari e scuri
            Flock(new Vector3(0, 0, 0), 9, 34f, 30f, new Color(0.95f, 0.95f, 0.97f), 1.6f, false);
            Flock(new Vector3(78f, 0, -40f), 7, 26f, 16f, new Color(0.98f, 0.98f, 1f), 1.9f, false);
            Flock(new Vector3(-100f, 0, -100f), 8, 42f, 38f, new Color(0.2f, 0.2f, 0.24f), 1.6f, false);
            Flock(new Vector3(30f, 0, 135f), 6, 22f, 46f, new Color(0.12f, 0.12f, 0.15f), 1.8f, false);

            // Sciami di farfalle
            Color[] bc = {
                new Color(1f, 0.75f, 0.2f), new Color(0.45f, 0.7f, 1f), new Color(1f, 0.95f, 0.95f),
                new Color(0.95f, 0.4f, 0.55f) };
            Vector3[] spots = {
                new Vector3(-70, 0, -90), new Vector3(-110, 0, -60), new Vector3(110, 0, -20),
                new Vector3(-40, 0, 95), new Vector3(60, 0, 80) };
            // There are five spots but four colours, so k % bc.Length gives the fifth swarm the
            // first colour again.
            for (int k = 0; k < spots.Length; k++)
                Flock(spots[k], 4, 4f, 1.4f, bc[k % bc.Length], 0.35f, true);
        }

        // Ala = quadrilatero piatto, visibile da entrambe le facce.
        private static Mesh BuildWing()
        {
            // The four corners are listed twice so the second set can carry reversed triangles and
            // get its own normals, making the flat wing visible from both sides.
            Vector3[] v = {
                new Vector3(0f, 0, 0.12f), new Vector3(1.0f, 0, 0.05f),
                new Vector3(0.9f, 0, -0.25f), new Vector3(0.25f, 0, -0.32f),
                new Vector3(0f, 0, 0.12f), new Vector3(1.0f, 0, 0.05f),
                new Vector3(0.9f, 0, -0.25f), new Vector3(0.25f, 0, -0.32f) };
            // The first two triangles cover the front face; the last two use the copied vertices
            // in opposite order for the back face.
            int[] tr = { 0, 1, 2, 0, 2, 3, 4, 6, 5, 4, 7, 6 };
            Mesh m = new() { name = "Ala", vertices = v, triangles = tr };
            m.RecalculateNormals();
            m.RecalculateBounds();
            return m;
        }

        private Material Mat(Color c)
        {
            // Each call copies the base material, so every flock gets its own colour with the
            // outline width set to zero.
            Material m = new(baseMat);
            m.SetColor("_BaseColor", c);
            m.SetFloat("_OutlineWidth", 0f);
            return m;
        }

        private void Flock(Vector3 center, int count, float radius, float height, Color color, float scale, bool butterfly)
        {
            Material mat = Mat(color);
            // Butterflies get a separate dark body material, while birds share the wing colour for
            // the body.
            Material bodyMat = butterfly ? Mat(new Color(0.15f, 0.12f, 0.1f)) : mat;
            for (int i = 0; i < count; i++)
            {
                GameObject root = new(butterfly ? "Farfalla" : "Uccello");
                root.transform.SetParent(transform, false);
                root.transform.localScale = Vector3.one * scale;

                GameObject body = GameObject.CreatePrimitive(PrimitiveType.Sphere);
                // The collider from the sphere primitive is removed because the body is only
                // visual.
                Destroy(body.GetComponent<Collider>());
                body.transform.SetParent(root.transform, false);
                body.transform.localScale = butterfly
                    ? new Vector3(0.08f, 0.08f, 0.35f)
                    : new Vector3(0.22f, 0.2f, 0.6f);
                body.GetComponent<Renderer>().sharedMaterial = bodyMat;

                Transform wl = Wing(root.transform, mat, -1f, butterfly);
                Transform wr = Wing(root.transform, mat, 1f, butterfly);
                // The radius varies by index: for i = 1, 37 % 10 = 7 gives factor 0.7 + 0.42 =
                // 1.12, and for i = 2, 74 % 10 = 4 gives 0.94. Height rises in three steps with i
                // % 3.
                birds.Add(new Bird
                {
                    body = root.transform,
                    wingL = wl,
                    wingR = wr,
                    center = center,
                    radius = radius * (0.7f + 0.6f * (i * 37 % 10) / 10f),
                    height = height + (i % 3) * (butterfly ? 0.3f : 2.5f),
                    speed = butterfly ? 0.7f + (i % 3) * 0.2f : 6f + (i % 4),
                    phase = i * 1.37f + center.x * 0.01f,
                    flapSpeed = butterfly ? 18f : 9f + (i % 3),
                    wingSpan = butterfly ? 70f : 38f,
                    butterfly = butterfly
                });
            }
        }

        /// <summary>
        /// A negative side gives a negative x scale, mirroring the same mesh for the left wing.
        /// </summary>
        private Transform Wing(Transform parent, Material mat, float side, bool butterfly)
        {
            GameObject w = new(side < 0 ? "AlaSinistra" : "AlaDestra");
            w.transform.SetParent(parent, false);
            w.transform.localPosition = new Vector3(0.08f * side, 0.02f, 0f);
            w.transform.localScale = butterfly
                ? new Vector3(0.5f * side, 1f, 1.2f)
                : new Vector3(0.9f * side, 1f, 0.8f);
            MeshFilter mf = w.AddComponent<MeshFilter>();
            mf.sharedMesh = wingMesh;
            MeshRenderer mr = w.AddComponent<MeshRenderer>();
            mr.sharedMaterial = mat;
            return w.transform;
        }

        private void Update()
        {
            // If no world time is available, it falls back to noon and weather 0.
            int hour = 12, weather = 0;
            SpacetimeDB.Types.WorldTime wt = Network.DayNightCycle.Current();
            if (wt != null) { hour = wt.Hour; weather = wt.Weather; }
            bool day = hour >= 6 && hour < 20;
            bool calm = weather == (int)Weather.Sereno || weather == (int)Weather.Nuvole;
            float now = Time.time;
            for (int i = 0; i < birds.Count; i++)
            {
                Bird b = birds[i];
                // Birds fly from 6 to 20. Butterflies need daytime, calm weather and the narrower
                // 8 to 18 window.
                bool visible = b.butterfly ? (day && calm && hour >= 8 && hour < 18) : day;
                if (b.body.gameObject.activeSelf != visible)
                    b.body.gameObject.SetActive(visible);
                if (!visible) continue;
                // Dividing by the radius makes speed roughly a speed along the path. For radius 34
                // and speed 6, a grows about 0.18 rad per second. The Max keeps small radii from
                // spinning too fast.
                float a = b.phase + now * b.speed / Mathf.Max(1f, b.radius);
                float rr = b.radius * (1f + 0.15f * Mathf.Sin(now * 0.3f + b.phase));
                Vector3 pos = b.center + new Vector3(Mathf.Cos(a), 0, Mathf.Sin(a)) * rr;
                pos.y = b.height + Mathf.Sin(now * (b.butterfly ? 2.3f : 0.7f) + b.phase) * (b.butterfly ? 0.4f : 2f);
                // This is the tangent of the circle (the derivative of cos a, sin a), so the
                // creature faces along its path.
                Vector3 fwd = new(-Mathf.Sin(a), 0, Mathf.Cos(a));
                if (b.butterfly) // le farfalle deviano con scatti irregolari
                    fwd = (fwd + new Vector3(Mathf.Sin(now * 3f + b.phase), 0, Mathf.Cos(now * 2.3f + b.phase)) * 0.6f).normalized;
                b.body.SetPositionAndRotation(pos, Quaternion.LookRotation(fwd) * Quaternion.Euler(0, 0, b.butterfly ? 0 : 12f));
                // Le farfalle sbattono sempre, gli uccelli alternano battito e planata
                float glide = b.butterfly ? 1f : Mathf.Clamp01(Mathf.Sin(now * 0.5f + b.phase) * 2f + 0.6f);
                float flap = Mathf.Sin(now * b.flapSpeed + b.phase) * b.wingSpan * glide;
                // The left and right wings take opposite angles so they rise and fall together.
                b.wingL.localRotation = Quaternion.Euler(0, 0, -flap);
                b.wingR.localRotation = Quaternion.Euler(0, 0, flap);
            }
        }
    }
}
