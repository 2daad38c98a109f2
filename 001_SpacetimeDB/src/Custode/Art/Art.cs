/*
 * Adds two scene effects driven by game state. MonsterAura rescans once per second: it snapshots
 * each enemy's rank from the MonsterInfo table and the dead flags from the Enemy table. It then
 * attaches, removes or pauses a flat particle ring under each matching enemy object. GrassField
 * keeps a list of instance matrices for grass clumps laid on a world-aligned, jittered grid around
 * the player. It rebuilds that list only after the player moves more than 6 units, and draws it
 * every frame with instanced rendering in batches of at most 1023.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;
using Custode.Player;
using Custode.Network;

namespace Custode.Art
{
    // =====================================================================
    //  MonsterAura: i mostri di grado 2 o più hanno un'aura del colore del grado
    // =====================================================================
    public class MonsterAura : MonoBehaviour
    {
        /// <summary>
        /// Reused every scan as the output list handed to HudKit.Roots for the enemy prefix.
        /// </summary>
        readonly List<Transform> roots = new List<Transform>();
        /// <summary>
        /// Rebuilt from scratch each scan, so ranks and deaths reflect the current table contents.
        /// </summary>
        readonly Dictionary<ulong, byte> ranks = new Dictionary<ulong, byte>(); // id -> grado
        readonly HashSet<ulong> dead = new HashSet<ulong>();
        /// <summary>
        /// Time the next scan is due; starts at 0, so the first Update scans at once.
        /// </summary>
        float scanAt;

        void Update()
        {
            if (Time.time < scanAt) return;
            scanAt = Time.time + 1f;
            var nm = UI.HudKit.Net; if (nm == null) return;

            // Cleared first so that a dead flag or rank from an earlier scan cannot carry over
            // into this one.
            ranks.Clear(); dead.Clear();
            foreach (var mi in nm.Conn.Db.MonsterInfo.Iter()) ranks[mi.EnemyId] = mi.Rank;
            foreach (var e in nm.Conn.Db.Enemy.Iter()) if (e.Dead) dead.Add(e.Id);

            UI.HudKit.Roots("NemicoServer_", roots);
            foreach (var t in roots)
            {
                var id = UI.HudKit.EnemyId(t);
                byte rk;
                // No MonsterInfo row: this enemy is left untouched, including any aura it already
                // has.
                if (!ranks.TryGetValue(id, out rk)) continue;

                var aura = t.Find("Aura");
                // Rank 0 or 1 gets no aura, and an existing one is destroyed, e.g. after the rank
                // drops from 2 to 1.
                if (rk < 2) { if (aura != null) Destroy(aura.gameObject); continue; }
                // Created lazily and found again by its child name on later scans, so this code
                // gives each enemy at most one aura.
                if (aura == null) aura = Make(t, rk);
                // morto: niente aura (tienila per dopo)
                var ps = aura.GetComponent<ParticleSystem>();
                var em = ps.emission;
                // Only emission is toggled: live particles finish their lifetime, and emission
                // resumes once the enemy is no longer flagged dead.
                em.enabled = !dead.Contains(id);
            }
        }

        /// <summary>
        /// Builds a looping particle ring parented to the enemy, coloured and sized by rank. Rank 2
        /// gives blue, 12 particles/s and radius 1.0. Rank 3 gives purple, 26/s, radius 1.25 and
        /// larger particles. Rank 4 and above give red and 40/s, with radius 1.5 at rank 4.
        /// </summary>
        static Transform Make(Transform t, byte rank)
        {
            var go = new GameObject("Aura");
            go.transform.SetParent(t, false);
            go.transform.localPosition = Vector3.up * 0.05f; // piedi
            var ps = go.AddComponent<ParticleSystem>();
            // Stopped and cleared before configuring, then started by the explicit Play at the
            // end.
            ps.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);

            Color c = rank >= 4 ? new Color(1f, 0.18f, 0.22f) : (rank == 3 ? new Color(0.68f, 0.32f, 1f) : new Color(0.35f, 0.6f, 1f));
            var main = ps.main;
            main.loop = true; main.playOnAwake = false;
            main.startLifetime = 1.6f;
            main.startSpeed = new ParticleSystem.MinMaxCurve(0.4f, 1.1f);
            main.startSize = new ParticleSystem.MinMaxCurve(0.06f, rank >= 3 ? 0.26f : 0.16f);
            main.startColor = c;
            // World space: particles stay where they spawned while the enemy moves, leaving a
            // short trail.
            main.simulationSpace = ParticleSystemSimulationSpace.World;
            main.maxParticles = 80;
            // Negative gravity makes the particles drift slowly upward.
            main.gravityModifier = new ParticleSystem.MinMaxCurve(-0.08f);
            var em = ps.emission; em.rateOverTime = rank >= 4 ? 40f : (rank == 3 ? 26f : 12f);
            var sh = ps.shape;
            sh.shapeType = ParticleSystemShapeType.Circle;
            sh.radius = 0.5f + 0.25f * rank;
            sh.rotation = new Vector3(-90f, 0f, 0f); // a terra
            var col = ps.colorOverLifetime;
            col.enabled = true;
            var g = new Gradient();
            // Colour runs from white to the rank colour. Alpha fades in to full by 20% of the
            // lifetime and back to zero at the end.
            g.SetKeys(new[] { new GradientColorKey(Color.white, 0f), new GradientColorKey(c, 1f) },
                      new[] { new GradientAlphaKey(0f, 0f), new GradientAlphaKey(1f, 0.2f), new GradientAlphaKey(0f, 1f) });
            col.color = g;

            var r = go.GetComponent<ParticleSystemRenderer>();
            var mat = UI.ImpactFX.GlowMaterial();
            // Without the glow material, the renderer keeps its default material.
            if (mat != null) r.sharedMaterial = mat;
            r.shadowCastingMode = ShadowCastingMode.Off; r.receiveShadows = false;
            ps.Play();
            return go.transform;
        }
    }

    // =====================================================================
    //  GrassField: ciuffi da 5 lame disegnati con GPU instancing attorno al giocatore
    // =====================================================================
    public class GrassField : MonoBehaviour
    {
        /// <summary>
        /// Instancing-enabled copy of the Art/Erba resource; while it is null, Update draws
        /// nothing.
        /// </summary>
        Material mat;
        Mesh clump;
        Terrain terrain;
        Transform player;
        /// <summary>
        /// World matrices for the clumps around the current center: rebuilt by Rebuild and drawn
        /// every frame.
        /// </summary>
        readonly List<Matrix4x4> blades = new List<Matrix4x4>();
        /// <summary>
        /// Far-off starting center, so the first Update that has a player always triggers a
        /// Rebuild.
        /// </summary>
        Vector3 lastCenter = new Vector3(99999f, 0, 99999f);
        /// <summary>
        /// World radius of the grass disc and the grid step; Start lowers both on mobile.
        /// </summary>
        float radius = 46f, spacing = 1.25f;

        void Start()
        {
            var src = Resources.Load<Material>("Art/Erba");
            // Missing material: the component disables itself, so Update never runs.
            if (src == null) { enabled = false; return; }
            // A copy, so the colour changes below don't alter the shared resource.
            mat = new Material(src) { enableInstancing = true };
            mat.SetColor("_BaseColor", new Color(0.10f, 0.26f, 0.09f));
            mat.SetColor("_TipColor", new Color(0.33f, 0.56f, 0.20f));
            clump = BuildClump();

            if (Application.isMobilePlatform) // telefono: raggio e densità ridotti (cap GPU)
            {
                radius = 26f;
                spacing = 1.5f;
            }
        }

        // un mazzo: 5 lame sottili, orientate intorno all'asse
        static Mesh BuildClump()
        {
            // Builds one clump of five blades. Each blade adds five vertices: two at the base, two
            // narrower ones at 55% height and one tip. Three triangles reference them relative to
            // the blade's first vertex b.
            var v = new List<Vector3>();
            var u = new List<Vector2>();
            var idx = new List<int>();
            for (int i = 0; i < 5; i++)
            {
                // Blades sit 72 degrees apart plus an extra i * 0.4 radians, so the five are not
                // evenly spaced.
                float a = i * 72f * Mathf.Deg2Rad + i * 0.4f;
                var fwd = new Vector3(Mathf.Cos(a), 0f, Mathf.Sin(a)) * 0.07f;  // larghezza lama
                var side = new Vector3(Mathf.Sin(a * 3f), 0f, Mathf.Cos(a * 2f)) * 0.18f; // spostamento al mazzo
                // Heights cycle 0.55, 0.73 and 0.91 for i = 0, 1, 2, then repeat for 3 and 4.
                float h = 0.55f + (i % 3) * 0.18f;
                var lean = new Vector3(Mathf.Cos(a + 1.2f), 0f, Mathf.Sin(a + 1.2f)) * 0.12f;
                int b = v.Count;
                v.Add(side - fwd); u.Add(new Vector2(0f, 0f));
                v.Add(side + fwd); u.Add(new Vector2(1f, 0f));
                v.Add(side - fwd * 0.6f + Vector3.up * h * 0.55f + lean * 0.4f); u.Add(new Vector2(0f, 0.55f));
                v.Add(side + fwd * 0.6f + Vector3.up * h * 0.55f + lean * 0.4f); u.Add(new Vector2(1f, 0.55f));
                v.Add(side + Vector3.up * h + lean); u.Add(new Vector2(0.5f, 1f));
                idx.AddRange(new[] { b, b + 2, b + 1, b + 1, b + 2, b + 3, b + 2, b + 4, b + 3 });
            }
            var m = new Mesh { name = "CiuffoErba" };
            m.SetVertices(v); m.SetUVs(0, u); m.SetTriangles(idx, 0);
            m.RecalculateNormals();
            // Bounds are set to a fixed 2-unit box around the clump instead of the recalculated
            // one.
            m.bounds = new Bounds(Vector3.up * 0.5f, new Vector3(2f, 2f, 2f));
            return m;
        }

        // zone in cui cresce l'erba
        static bool Allowed(float x, float z)
        {
            // Grass grows only in the ring 66 to 300 units from the world origin. Excluded from it
            // are the strip |x| < 7 for z between -160 and -55, the strip 69 < x < 91, everything
            // with x < -240, and a 14-unit disk around (0, 150).
            float d = Mathf.Sqrt(x * x + z * z);
            if (d < 66f || d > 300f) return false;
            if (Mathf.Abs(x) < 7f && z < -55f && z > -160f) return false;
            if (Mathf.Abs(x - 80f) < 11f) return false;
            if (x < -240f) return false;
            if (Vector2.Distance(new Vector2(x, z), new Vector2(0, 150)) < 14f) return false;
            return true;
        }

        static float Hash(float x, float z)
        {
            // Deterministic value in [0, 1): the fractional part of a scaled sine. The same grid
            // point therefore always yields the same jitter, rotation and size across rebuilds.
            return Mathf.Abs(Mathf.Sin(x * 12.9898f + z * 78.233f) * 43758.5453f) % 1f;
        }

        /// <summary>
        /// Regenerates the blades around c. With radius 46 and spacing 1.25, each = ceil(36.8) =
        /// 37, giving 75 x 75 = 5625 candidate cells before the circle and zone tests. On mobile,
        /// 26 / 1.5 gives 18, so 37 x 37 = 1369 cells.
        /// </summary>
        void Rebuild(Vector3 c)
        {
            lastCenter = c;
            blades.Clear();
            int each = Mathf.CeilToInt(radius / spacing);
            // Grid origin is snapped to multiples of spacing, so cells sit on a fixed world
            // lattice. A moved center then reproduces the same blades where the old and new discs
            // overlap.
            float ox = Mathf.Round(c.x / spacing) * spacing;
            float oz = Mathf.Round(c.z / spacing) * spacing;
            for (int ix = -each; ix <= each; ix++)
                for (int iz = -each; iz <= each; iz++)
                {
                    float bx = ox + ix * spacing, bz = oz + iz * spacing;
                    float rnd = Hash(bx, bz), rnd2 = Hash(bz + 3.1f, bx - 7.7f);
                    // Jitter of at most 0.45 spacing each way keeps every clump inside its own
                    // cell.
                    float x = bx + (rnd - 0.5f) * spacing * 0.9f;
                    float z = bz + (rnd2 - 0.5f) * spacing * 0.9f;
                    float dx = x - c.x, dz = z - c.z;
                    // The distance and zone tests use the jittered position, not the grid point.
                    if (dx * dx + dz * dz > radius * radius || !Allowed(x, z)) continue;
                    // Ground height comes from the active terrain, offset by its world Y; with no
                    // terrain found, the clump sits at y = 0.
                    float y = terrain != null ? terrain.SampleHeight(new Vector3(x, 0, z)) + terrain.transform.position.y : 0f;
                    // Uniform scale runs from 0.42 to 0.75, and the height is then stretched by a
                    // factor of 0.8 to 1.4.
                    float s = 0.42f + rnd * 0.33f;
                    blades.Add(Matrix4x4.TRS(new Vector3(x, y, z), Quaternion.Euler(0, rnd2 * 360f, 0f), new Vector3(s, s * (0.8f + rnd2 * 0.6f), s)));
                }
        }

        void Update()
        {
            if (mat == null) return;
            // Terrain and player are looked up each frame until found; no grass is drawn until a
            // PlayerMovement object exists.
            if (terrain == null) terrain = Terrain.activeTerrain;
            if (player == null)
            {
                var pm = FindFirstObjectByType<PlayerMovement>();
                if (pm != null) player = pm.transform; else return;
            }
            var pos = player.position;
            // Rebuild only once the player is more than 6 units (36 squared) from the last center,
            // so the grid isn't regenerated every frame.
            if ((pos - lastCenter).sqrMagnitude > 6f * 6f) Rebuild(pos);
            if (blades.Count == 0) return;

            var rp = new RenderParams(mat)
            {
                shadowCastingMode = ShadowCastingMode.Off,
                receiveShadows = true,
                renderingLayerMask = 1
            };
            // Drawn in chunks of at most 1023 instances per call, each using a start index into
            // the same list. For example, 2500 blades give calls of 1023, 1023 and 454.
            for (int i = 0; i < blades.Count; i += 1023)
            {
                int n = Mathf.Min(1023, blades.Count - i);
                Graphics.RenderMeshInstanced(rp, clump, 0, blades, n, i);
            }
        }
    }
}
