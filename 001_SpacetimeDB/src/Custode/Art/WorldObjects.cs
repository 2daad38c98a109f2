/*
 * Builds and refreshes client-side scenery that mirrors the server tables: portal gates and four
 * off-map arenas, herb tufts near the player, house signs, a beacon over the world boss, ground
 * lightning strikes, the fishing bobber, and pets that follow their owners. Update does nothing
 * until HudKit.Net exists, then builds the arenas once. After that it runs the heavier table scans
 * every half second of unscaled time, while bolts, pet motion, the bobber and label billboarding
 * run every frame. Each scan keeps a dictionary from a row key to its spawned object, creates
 * objects for rows that qualify, rebuilds them when their visual signature changes, and destroys
 * entries whose rows no longer qualify. Every material comes from Toon or Glow, and Ground
 * supplies terrain height for placement.
 */
using System.Collections.Generic;
using SpacetimeDB.Types;
using UnityEngine;

namespace Custode.Art
{
    /// <summary>
    /// Update is the only entry point. All state lives in the dictionaries and fields of this
    /// component, keyed by server row ids, or by owner identity strings for pets.
    /// </summary>
    public class WorldObjects : MonoBehaviour
    {
        /// <summary>
        /// The value is the gate's root object. Its name embeds the site, rank and state, and
        /// ScanPortals compares that name to decide whether to rebuild the gate.
        /// </summary>
        readonly System.Collections.Generic.Dictionary<uint, GameObject> portals =
            new System.Collections.Generic.Dictionary<uint, GameObject>();
        /// <summary>
        /// Keys are the arena indices 0 to 3 set in BuildArenas. ScanPortals looks them up by
        /// portal Id, so the portals with ids 0 to 3 control the gems of the matching arena.
        /// </summary>
        readonly System.Collections.Generic.Dictionary<uint, Renderer[]> arenaGems =
            new System.Collections.Generic.Dictionary<uint, Renderer[]>();

        /// <summary>
        /// Created lazily by ScanBoss and deactivated, not destroyed, while no boss qualifies.
        /// </summary>
        GameObject beam;

        // ---------- arene dei portali ----------
        bool arenasBuilt;

        /// <summary>
        /// Base material cached from the toon shader. While Shader.Find fails it stays null, and
        /// every Toon call searches for the shader again.
        /// </summary>
        static Material toon;
        /// <summary>
        /// Returns a new Material copied from the base on each call, so each caller can tint its
        /// own copy. It returns null when the shader is missing, and Part then leaves the
        /// primitive's default material in place.
        /// </summary>
        static Material Toon(Color c)
        {
            if (toon == null)
            {
                Shader s = Shader.Find("Custode/Toon");
                if (s != null) toon = new Material(s);
            }
            if (toon == null) return null;
            Material m = new Material(toon);
            m.SetColor("_BaseColor", c);
            // Only set where the shader exposes an outline width.
            if (m.HasProperty("_OutlineWidth")) m.SetFloat("_OutlineWidth", 0.006f);
            return m;
        }

        /// <summary>
        /// Prefers the shared glow material from ImpactFX and falls back to a toon material when
        /// none is available. Each colour property is set only if the shader has it.
        /// </summary>
        static Material Glow(Color c)
        {
            Material s = Custode.UI.ImpactFX.GlowMaterial();
            if (s == null) return Toon(c);
            Material m = new Material(s);
            if (m.HasProperty("_BaseColor")) m.SetColor("_BaseColor", c);
            if (m.HasProperty("_Color")) m.SetColor("_Color", c);
            // Color times a float scales all four channels, so an input of (1, 0.25, 0.1, 1) gives
            // an emission of (2, 0.5, 0.2, 2).
            if (m.HasProperty("_EmissionColor")) m.SetColor("_EmissionColor", c * 2f);
            return m;
        }

        /// <summary>
        /// Supplies the height for portals, herbs, house signs, the boss beacon, bolts and the
        /// bobber.
        /// </summary>
        static float Ground(float x, float z)
        {
            RaycastHit hit;
            // The ray starts at y = 200 and travels 400, so it covers ground between -200 and 200.
            // The default raycast layers leave out layer 2 (Ignore Raycast), and triggers are ignored. With no
            // hit the height falls back to 0.
            if (Physics.Raycast(new Vector3(x, 200f, z), Vector3.down, out hit, 400f,
                    Physics.DefaultRaycastLayers, QueryTriggerInteraction.Ignore)) return hit.point.y;
            return 0f;
        }

        /// <summary>
        /// Creates a primitive under parent with worldPositionStays false, so pos and scale are
        /// local to the parent. Colliders are kept only when asked for, which is the case for arena
        /// floors, pillars and cover blocks.
        /// </summary>
        static GameObject Part(PrimitiveType t, Transform parent, Vector3 pos,
                                      Vector3 scale, Material m, bool collider = false)
        {
            GameObject p = GameObject.CreatePrimitive(t);
            // Removing the collider keeps decorative parts out of later physics queries, such as
            // Ground's raycast and the pets' ground check.
            if (!collider) Destroy(p.GetComponent<Collider>());
            p.transform.SetParent(parent, false);
            p.transform.localPosition = pos;
            p.transform.localScale = scale;
            // A null material means Toon or Glow found no shader.
            if (m != null) p.GetComponent<Renderer>().sharedMaterial = m;
            return p;
        }

        // etichette di testo nel mondo
        static TextMesh Label(Transform parent, Vector3 pos, string text, Color c, float size)
        {
            // Update locates portal labels by the name "Etichetta" so it can turn them toward the
            // camera.
            GameObject go = new GameObject("Etichetta");
            go.transform.SetParent(parent, false);
            go.transform.localPosition = pos;
            TextMesh t = go.AddComponent<TextMesh>();
            Font f = Custode.UI.UIFactory.DefaultFont;
            t.font = f;
            t.text = text;
            t.fontSize = 44;
            // The on-screen size comes from characterSize, while fontSize only sets glyph
            // resolution. For example, portals use 0.05 and pet tags use 0.018.
            t.characterSize = size;
            t.anchor = TextAnchor.MiddleCenter;
            t.alignment = TextAlignment.Center;
            t.color = c;
            // Renders with the font's own material so the glyph texture matches the font. With no
            // font, the renderer keeps its default material.
            if (f != null) go.GetComponent<MeshRenderer>().sharedMaterial = f.material;
            return t;
        }

        // quattro arene fuori mappa, una accanto all'altra: pavimento, pedana,
        // sedici pilastri con gemma in cerchio e quattro blocchi di riparo
        void BuildArenas()
        {
            // Set before any building. Update calls BuildArenas only while this flag is false, so
            // the arenas are built once.
            arenasBuilt = true;
            Material wall = Toon(new Color(0.22f, 0.2f, 0.27f));
            Material plat = Toon(new Color(0.32f, 0.3f, 0.38f));
            for (uint i = 0; i < 4u; i++)
            {
                Transform a = new GameObject("Arena_Portale_" + i).transform;
                // Arenas sit side by side at x = 1000 + 150·i and z = 450. For example, i = 3
                // gives x = 1450. Because each floor is 84 wide, neighbouring floors are 66 units
                // apart.
                a.position = new Vector3(1000f + i * 150f, 0f, 450f);
                // The floor is 1 unit thick and centred at -0.5, so its top surface lies at y = 0.
                Part(PrimitiveType.Cube, a, new Vector3(0, -0.5f, 0), new Vector3(84f, 1f, 84f), wall, true);
                Part(PrimitiveType.Cylinder, a, new Vector3(0, 0.02f, 0), new Vector3(30f, 0.02f, 30f), plat, false);
                // i 16 pilastri con una gemma in cima
                System.Collections.Generic.List<Renderer> gems = new System.Collections.Generic.List<Renderer>();
                for (int k = 0; k < 16; k++)
                {
                    // Sixteen pillars are spaced 22.5 degrees apart on a radius of 38. Each pillar
                    // is 2 wide, so its outer edge at 39 stays inside the floor's 42 half-width.
                    float an = k * Mathf.PI * 2f / 16;
                    Vector3 at2 = new Vector3(Mathf.Cos(an) * 38f, 0f, Mathf.Sin(an) * 38f);
                    Part(PrimitiveType.Cube, a, at2 + new Vector3(0, 3f, 0), new Vector3(2f, 6f, 2f), wall, true);
                    // The pillar is 6 tall with its top at y = 6, so the gem at 6.8 floats just
                    // above it. The 45/45 rotation turns the cube into a diamond.
                    GameObject g = Part(PrimitiveType.Cube, a, at2 + new Vector3(0, 6.8f, 0),
                        Vector3.one * 0.9f, Glow(Color.white));
                    g.transform.localRotation = Quaternion.Euler(45, 45, 0);
                    gems.Add(g.GetComponent<Renderer>());
                }
                for (int k = 0; k < 4; k++)
                {
                    // Four cover blocks are placed 90 degrees apart on radius 18, shifted by 0.4
                    // rad so they do not line up with the world axes.
                    float an = k * Mathf.PI / 2f + 0.4f;
                    Part(PrimitiveType.Cube, a, new Vector3(Mathf.Cos(an) * 18f, 1f, Mathf.Sin(an) * 18f),
                        new Vector3(3f, 2f, 1.2f), plat, true);
                }
                // Stored per arena index so ScanPortals can show or hide the gems.
                arenaGems[i] = gems.ToArray();
            }
        }

        /// <summary>
        /// Order matters. Nothing runs until the network manager exists, the arenas come next, then
        /// the throttled scans that create and remove objects, and finally the per-frame motion and
        /// billboarding of whatever those scans produced.
        /// </summary>
        private void Update()
        {
            var nm = Custode.UI.HudKit.Net;
            if (nm == null) return;

            if (!arenasBuilt) BuildArenas();
            Transform me = Custode.UI.HudKit.Player;

            // le scansioni pesanti a ritmo ridotto
            if (Time.unscaledTime >= scanAt)
            {
                // Unscaled time keeps the scans running even when timeScale is 0.
                scanAt = Time.unscaledTime + 0.5f;
                ScanPortals(nm);
                ScanHerbs(nm, me);
                ScanHouses(nm, me);
                ScanPets(nm);
                ScanBoss(nm);
            }
            // Bolts are checked every frame, so a strike appears on the frame its row arrives
            // instead of up to half a second later.
            ScanBolts(nm);
            AnimatePets(me);
            Bobber(me);
            Camera cam = Camera.main;
            if (cam != null)
            {
                // Each LookRotation(position − camera) points the object's forward away from the
                // camera, which shows TextMesh text facing the viewer the right way round. Hidden
                // house signs are skipped.
                foreach (var kv in houses)
                    if (kv.Value != null && kv.Value.gameObject.activeSelf)
                        kv.Value.transform.rotation =
                            Quaternion.LookRotation(kv.Value.transform.position - cam.transform.position);
                foreach (var kv in portals)
                    if (kv.Value != null)
                    {
                        // Portal labels are found by name because only the gate root is stored.
                        Transform l = kv.Value.transform.Find("Etichetta");
                        if (l != null) l.rotation = Quaternion.LookRotation(l.position - cam.transform.position);
                    }
                foreach (var kv in pets)
                    if (kv.Value.label != null)
                        kv.Value.label.transform.rotation =
                            Quaternion.LookRotation(kv.Value.label.transform.position - cam.transform.position);
            }
            // anelli dei portali
            foreach (var kv in portals)
            {
                if (kv.Value == null) continue;
                Transform ring = kv.Value.transform.Find("Anello");
                // The ring points lie in the local XY plane, so rotating about local Z spins the
                // ellipse within its own plane at 40 degrees per second.
                if (ring != null) ring.Rotate(0, 0, 40f * Time.deltaTime, Space.Self);
            }
        }

        // ---------- portali ----------
        void ScanPortals(Custode.Network.NetworkManager nm)
        {
            // Collects the ids of active portals. After the loop, every stored gate whose id was
            // not collected is destroyed.
            System.Collections.Generic.HashSet<uint> seen =
                new System.Collections.Generic.HashSet<uint>();
            foreach (Portal p in nm.Conn.Db.Portal.Iter())
            {
                // Rank is clamped to 5, so any higher rank reuses the entry at index 5 for the
                // colour, rank name and difficulty.
                Color col = Custode.UI.WorldTables.RankColor[Mathf.Min(5, p.Rank)];
                // le gemme dell'arena si mostrano solo finché il portale è attivo
                if (arenaGems.TryGetValue(p.Id, out Renderer[] gs))
                    foreach (Renderer r in gs)
                        if (r != null) r.enabled = p.State != 0;
                // Inactive portals have their gems hidden by the lines above and get no gate.
                // Because they are not added to seen, any existing gate for them is removed.
                if (p.State == 0) continue;
                seen.Add(p.Id);
                // For example, site 2, rank 3 and state 1 give "2_3_1". A change in any of these
                // three fields renames the expected object and forces a full rebuild of the gate.
                string sig = p.Site + "_" + p.Rank + "_" + p.State;
                if (!portals.TryGetValue(p.Id, out GameObject go) || go == null
                    || go.name != "Portale_" + sig)
                {
                    // Destroys the stale gate before the replacement is created.
                    if (go != null) Destroy(go);
                    go = new GameObject("Portale_" + sig);
                    Vector3 at = new Vector3(p.X, Ground(p.X, p.Z), p.Z);
                    go.transform.position = at;
                    // il vortice: un anello che gira
                    Vector3 c = new Vector3(0f, 2.6f, 0f);
                    Transform ring = new GameObject("Anello").transform;
                    ring.SetParent(go.transform, false);
                    ring.localPosition = c;
                    LineRenderer lr = ring.gameObject.AddComponent<LineRenderer>();
                    lr.useWorldSpace = false;
                    lr.loop = true;
                    lr.positionCount = 40;
                    lr.widthMultiplier = 0.35f;
                    for (int i = 0; i < 40; i++)
                    {
                        float an = i * Mathf.PI * 2f / 40;
                        // Forty points trace an ellipse 4.4 wide and 4.8 tall. The loop flag
                        // closes the line back to the first point.
                        lr.SetPosition(i, new Vector3(Mathf.Cos(an) * 2.2f, Mathf.Sin(an) * 2.4f, 0));
                    }
                    lr.sharedMaterial = Glow(col);
                    lr.startColor = col;
                    lr.endColor = col;
                    // il velo dentro l'anello
                    GameObject veil = Part(PrimitiveType.Sphere, go.transform, c,
                        new Vector3(3.8f, 4.3f, 0.15f),
                        Glow(new Color(col.r * 0.5f, col.g * 0.5f, col.b * 0.6f)));
                    veil.name = "Velo";
                    // State 3 hides the veil and also adds "conquistato" to the label below.
                    if (p.State == 3) veil.SetActive(false);
                    // i pilastri e la luce alle spalle del velo
                    Part(PrimitiveType.Cube, go.transform, new Vector3(-2.6f, 1.4f, 0),
                        new Vector3(0.6f, 2.8f, 0.6f), Toon(new Color(0.3f, 0.28f, 0.33f)));
                    Part(PrimitiveType.Cube, go.transform, new Vector3(2.6f, 1.4f, 0),
                        new Vector3(0.6f, 2.8f, 0.6f), Toon(new Color(0.3f, 0.28f, 0.33f)));
                    Light l = new GameObject("Luce").AddComponent<Light>();
                    l.transform.SetParent(go.transform, false);
                    // The light sits 1 unit behind the veil, at the ring's height.
                    l.transform.localPosition = new Vector3(0, 2.6f, -1f);
                    l.color = col;
                    l.range = 14;
                    l.intensity = 2.5f;
                    Label(go.transform, new Vector3(0, 5.8f, 0),
                        "Portale di rango " + Custode.UI.WorldTables.Ranks[Mathf.Min(5, p.Rank)] + "\n"
                        + Custode.UI.WorldTables.Diff[Mathf.Min(5, p.Rank)] + " - livello " + p.Level
                        + (p.State == 3 ? "\nconquistato" : ""), col, 0.05f);
                    portals[p.Id] = go;
                }
            }
            // Ids to remove are gathered first, because removing keys from a Dictionary while
            // enumerating it throws.
            List<uint> gone = new List<uint>();
            foreach (var kv in portals)
                if (!seen.Contains(kv.Key)) gone.Add(kv.Key);
            foreach (uint id in gone)
            {
                if (portals[id] != null) Destroy(portals[id]);
                portals.Remove(id);
            }
        }

        // ---------- le erbe a terra ----------
        void ScanHerbs(Custode.Network.NetworkManager nm, Transform me)
        {
            // When there is no player, seen stays empty, so every stored herb is destroyed.
            System.Collections.Generic.HashSet<ulong> seen = new System.Collections.Generic.HashSet<ulong>();
            if (me != null)
                foreach (HerbNode n in nm.Conn.Db.HerbNode.Iter())
                {
                    if (n.Amount == 0) continue;
                    // Compares squared horizontal distance against 70² = 4900, which avoids a
                    // square root. Height is ignored.
                    if (new Vector2(n.X - me.position.x, n.Z - me.position.z).sqrMagnitude > 70f * 70f) continue;
                    seen.Add(n.Id);
                    // A tuft is built once per node id and is not refreshed while it stays in
                    // range.
                    if (!herbs.ContainsKey(n.Id)) herbs[n.Id] = Herb(n);
                }
            List<ulong> gone = new List<ulong>();
            foreach (var kv in herbs) if (!seen.Contains(kv.Key)) gone.Add(kv.Key);
            foreach (ulong id in gone)
            {
                if (herbs[id] != null) Destroy(herbs[id]);
                herbs.Remove(id);
            }
        }

        // ciuffo d'erba con il colore della specie
        GameObject Herb(HerbNode n)
        {
            // The tuft sits on the ground at the node's X and Z.
            GameObject go = new GameObject("Erba_" + n.Id);
            go.transform.position = new Vector3(n.X, Ground(n.X, n.Z), n.Z);
            Color g = new Color(0.25f, 0.55f, 0.2f), flower = new Color(0.9f, 0.85f, 0.3f);
            bool glow = false;
            // Unknown species keep the default green blades and yellow bud. Two of the three named
            // species set glow, which switches the bud to a Glow material and adds a small light.
            if (n.Herb == "radice_amara") { g = new Color(0.35f, 0.45f, 0.18f); flower = new Color(0.55f, 0.35f, 0.2f); }
            else if (n.Herb == "fiore_luna") { flower = new Color(0.55f, 0.75f, 1f); glow = true; }
            else if (n.Herb == "muschio_soglia") { g = new Color(0.15f, 0.45f, 0.42f); flower = new Color(0.3f, 1f, 0.85f); glow = true; }
            // fili d'erba
            Material stem = Toon(g);
            for (int i = 0; i < 5; i++)
            {
                GameObject b = Part(PrimitiveType.Cube, go.transform,
                    new Vector3(Mathf.Cos(i * 1.3f) * 0.18f, 0.25f, Mathf.Sin(i * 1.3f) * 0.18f),
                    new Vector3(0.06f, 0.5f, 0.12f), stem);
                // Yaw i·72 gives the five blades equal 72-degree spacing. The sine and cosine
                // terms add a fixed, non-random tilt, so every tuft looks the same.
                b.transform.localRotation = Quaternion.Euler(Mathf.Sin(i * 2.1f) * 25, i * 72, Mathf.Cos(i * 1.7f) * 25);
            }
            // bocciolo in cima
            Part(PrimitiveType.Sphere, go.transform, new Vector3(0, 0.55f, 0),
                Vector3.one * 0.22f, glow ? Glow(flower) : Toon(flower));
            // luce per le rare
            if (glow)
            {
                Light l = new GameObject("Luce").AddComponent<Light>();
                l.transform.SetParent(go.transform, false);
                l.transform.localPosition = new Vector3(0, 0.8f, 0);
                l.color = flower; l.range = 4; l.intensity = 1.2f;
            }
            return go;
        }

        // ---------- case ----------
        void ScanHouses(Custode.Network.NetworkManager nm, Transform me)
        {
            // When there is no player, the signs keep whatever visibility they had at the last
            // scan.
            if (me == null) return;
            foreach (House h in nm.Conn.Db.House.Iter())
            {
                // A sign is considered near within 45 units horizontally.
                bool near = new Vector2(h.X - me.position.x, h.Z - me.position.z).sqrMagnitude < 45f * 45f;
                // Signs are created lazily, only once their house is first near. After that they
                // persist and are shown or hidden through their parent object.
                if (!houses.TryGetValue(h.Id, out TextMesh label) || label == null)
                {
                    if (!near) continue;
                    GameObject go = new GameObject("Insegna_Casa_" + h.Id);
                    go.transform.position = new Vector3(h.X, Ground(h.X, h.Z) + 8.5f, h.Z);
                    label = Label(go.transform, Vector3.zero, "", Color.white, 0.05f);
                    houses[h.Id] = label;
                }
                // The label's parent is the "Insegna_Casa_" root placed 8.5 above the ground.
                label.transform.parent.gameObject.SetActive(near);
                bool mine = h.HasOwner && h.Owner.Equals(nm.LocalIdentity);
                label.text = h.HasOwner ? h.Name
                    : "Casa in affitto\n" + (h.Rent / 100) + " monete d'oro a settimana";
                // Green marks the local player's own house, beige a house owned by someone else,
                // and HudKit.Gold a house for rent.
                label.color = mine ? new Color(0.6f, 1f, 0.6f)
                    : (h.HasOwner ? new Color(0.9f, 0.85f, 0.7f) : Custode.UI.HudKit.Gold);
            }
        }

        /// <summary>
        /// Created on the first frame of fishing and deactivated whenever fishing stops.
        /// </summary>
        GameObject bobber;

        // ---------- faro del colosso ----------
        void ScanBoss(Custode.Network.NetworkManager nm)
        {
            WorldBoss f = null;
            // Keeps the last row the iteration yields, so with several rows the last one drives
            // the beacon.
            foreach (WorldBoss w in nm.Conn.Db.WorldBoss.Iter()) f = w;
            // The beacon shows only while the boss is alive or warned. Otherwise it is hidden and
            // kept for reuse.
            if (f == null || !(f.Alive || f.Warned)) { if (beam != null) beam.SetActive(false); return; }
            if (beam == null)
            {
                beam = new GameObject("Faro_del_Colosso");
                LineRenderer l = beam.AddComponent<LineRenderer>();
                l.positionCount = 2; l.widthMultiplier = 1.6f;
                l.sharedMaterial = Glow(new Color(1f, 0.25f, 0.1f));
                l.startColor = new Color(1f, 0.3f, 0.1f, 0.9f);
                // Alpha fades from 0.9 at the base to 0 at the top.
                l.endColor = new Color(1f, 0.3f, 0.1f, 0f);
            }
            beam.SetActive(true);
            // A warned boss uses its stored X and Z. A live boss follows the Enemy row whose Id
            // matches EnemyId, and keeps the stored position when no row matches.
            float x = f.X, z = f.Z;
            if (f.Alive)
                foreach (Enemy e in nm.Conn.Db.Enemy.Iter()) if (e.Id == f.EnemyId) { x = e.X; z = e.Z; }
            float gy = Ground(x, z);
            LineRenderer lr = beam.GetComponent<LineRenderer>();
            lr.SetPosition(0, new Vector3(x, gy, z));
            // The beam stands 90 units tall while the boss is alive and 45 while it is only
            // warned.
            lr.SetPosition(1, new Vector3(x, gy + (f.Alive ? 90f : 45f), z));
        }


        // ---------- fulmini ----------
        // i fulmini lanciati a terra, visti da tutti
        readonly System.Collections.Generic.HashSet<ulong> boltsSeen =
            new System.Collections.Generic.HashSet<ulong>();
        /// <summary>
        /// Each qualifying SpellCast row starts one Bolt coroutine, tracked by its Id.
        /// </summary>
        void ScanBolts(Custode.Network.NetworkManager nm)
        {
            foreach (SpellCast c in nm.Conn.Db.SpellCast.Iter())
            {
                if (c.Form != 0 || c.Element != 2 || c.TargetEnemy != 0) continue; // fulmine senza bersaglio
                // HashSet.Add returns false for an id already seen, so a strike is not replayed on
                // later frames.
                if (!boltsSeen.Add(c.Id)) continue;
                StartCoroutine(Bolt(new Vector3(c.X, Ground(c.X, c.Z), c.Z)));
            }
            // Clearing the whole set keeps it at roughly 200 ids or fewer.
            if (boltsSeen.Count > 200) boltsSeen.Clear();
        }

        /// <summary>
        /// Draws a jagged 8-point line from 45 units up down to the ground, with a bright light and
        /// a sound. The line flickers, visible for 0.12 s, hidden for 0.08 s, visible for 0.15 s,
        /// and the object is destroyed after 0.35 s in total.
        /// </summary>
        System.Collections.IEnumerator Bolt(Vector3 at)
        {
            GameObject go = new GameObject("Fulmine");
            LineRenderer lr = go.AddComponent<LineRenderer>();
            lr.positionCount = 8;
            lr.widthMultiplier = 0.35f;
            lr.sharedMaterial = Glow(new Color(0.85f, 0.9f, 1f));
            for (int i = 0; i < 8; i++)
            {
                // t = i/7 runs from 0 at the top point to 1 at the ground point. The two end
                // points get no sideways jitter, so the bolt starts and lands exactly above and on
                // at.
                float t = i / 7f;
                lr.SetPosition(i, at + new Vector3(
                    (i == 0 || i == 7) ? 0 : Random.Range(-1.5f, 1.5f),
                    (1f - t) * 45f,
                    (i == 0 || i == 7) ? 0 : Random.Range(-1.5f, 1.5f)));
            }
            Light l = go.AddComponent<Light>();
            l.type = LightType.Point;
            l.range = 60;
            l.intensity = 8;
            l.color = new Color(0.8f, 0.85f, 1f);
            // The light sits 5 units above the impact point.
            go.transform.position = at + Vector3.up * 5f;
            Custode.UI.SoundFX.Hit(at, true);
            yield return new WaitForSeconds(0.12f);
            lr.enabled = false;
            yield return new WaitForSeconds(0.08f);
            lr.enabled = true;
            yield return new WaitForSeconds(0.15f);
            Destroy(go);
        }

        void Bobber(Transform me)
        {
            // Fishing lasts while Time.time is below WorldHud.FishingUntil. It requires a player,
            // and the line's start point is taken from that player.
            bool fishing = me != null && Time.time < Custode.UI.WorldHud.FishingUntil;
            if (!fishing)
            {
                if (bobber != null) bobber.SetActive(false);
                return;
            }
            if (bobber == null)
            {
                bobber = new GameObject("Galleggiante");
                Part(PrimitiveType.Sphere, bobber.transform, Vector3.zero, Vector3.one * 0.18f,
                    Toon(new Color(0.9f, 0.15f, 0.1f)));
                Part(PrimitiveType.Sphere, bobber.transform, new Vector3(0, -0.08f, 0), Vector3.one * 0.16f,
                    Toon(Color.white));
                // lenza dalla punta della canna
                bobber.AddComponent<LineRenderer>().positionCount = 2;
                // The LineRenderer was added just above. Its positions are set in world space each
                // frame.
                LineRenderer lr = bobber.GetComponent<LineRenderer>();
                lr.widthMultiplier = 0.01f;
                lr.sharedMaterial = Toon(new Color(0.9f, 0.9f, 0.9f));
            }
            bobber.SetActive(true);
            Vector3 at = Custode.UI.WorldHud.FishingAt;
            float left = Custode.UI.WorldHud.FishingUntil - Time.time;
            // abbocca: nell'ultimo secondo il galleggiante affonda
            at.y = Mathf.Max(-0.3f, Ground(at.x, at.z)) + 0.05f + Mathf.Sin(Time.time * 6f) * 0.03f
                   - (left < 1f ? 0.15f : 0f);
            bobber.transform.position = at;
            LineRenderer fishingLine = bobber.GetComponent<LineRenderer>();
            // The line starts at a point in front of and above the player, standing in for the fishingLine
            // tip.
            fishingLine.SetPosition(0, me.position + Vector3.up * 1.4f + me.forward * 0.6f);
            fishingLine.SetPosition(1, at);
        }

        // ---------- compagni ----------
        static readonly Color[] PetColor = {
            new Color(0.55f, 0.38f, 0.22f), new Color(0.9f, 0.6f, 0.3f), new Color(0.45f, 0.35f, 0.28f),
            new Color(0.85f, 0.4f, 0.15f), new Color(0.7f, 0.6f, 0.45f), new Color(0.55f, 0.55f, 0.58f),
            new Color(0.92f, 0.92f, 0.95f), new Color(0.12f, 0.12f, 0.15f) };

        /// <summary>
        /// Holds handles to one pet's spawned parts. Birds have wings and an empty legs array, and
        /// other pets have four leg pivots.
        /// </summary>
        class PetView
        {
            public GameObject go;
            public Transform body, wingL, wingR;
            public Transform[] legs;
            public bool bird;
            /// <summary>
            /// Stored so ScanPets can rebuild the model when the row's Kind changes.
            /// </summary>
            public byte kind;
            public TextMesh label;
            public Vector3 vel;
        }
        /// <summary>
        /// Keyed by the owner's identity string, so at most one pet is shown per owner.
        /// </summary>
        readonly System.Collections.Generic.Dictionary<string, PetView> pets =
            new System.Collections.Generic.Dictionary<string, PetView>();

        /// <summary>
        /// Rebuilt on every scan, mapping remote player names to their scene roots.
        /// </summary>
        readonly System.Collections.Generic.Dictionary<string, Transform> remoteByName =
            new System.Collections.Generic.Dictionary<string, Transform>();
        readonly System.Collections.Generic.List<Transform> remotesCache = new System.Collections.Generic.List<Transform>();
        /// <summary>
        /// The owner transform each pet follows, refreshed by ScanPets and read by AnimatePets.
        /// </summary>
        readonly System.Collections.Generic.Dictionary<string, Transform> ownerOf =
            new System.Collections.Generic.Dictionary<string, Transform>();

        void ScanPets(Custode.Network.NetworkManager nm)
        {
            remoteByName.Clear();
            // Substring(16) strips the 16-character "GiocatoreRemoto_" prefix, leaving the player
            // name.
            Custode.UI.HudKit.Roots("GiocatoreRemoto_", remotesCache);
            foreach (Transform t in remotesCache)
                remoteByName[t.name.Substring(16)] = t;
            System.Collections.Generic.HashSet<string> seen =
                new System.Collections.Generic.HashSet<string>();
            foreach (PlayerPet p in nm.Conn.Db.PlayerPet.Iter())
            {
                if (!p.Out) continue;
                string key = p.Player.ToString();
                Transform owner = null;
                // The local player's pet follows HudKit.Player. A remote owner must be online and
                // have a scene object whose name matches its Player row.
                if (p.Player.Equals(nm.LocalIdentity)) owner = Custode.UI.HudKit.Player;
                else
                    foreach (SpacetimeDB.Types.Player pl in nm.Conn.Db.Player.Iter())
                        if (pl.Identity.Equals(p.Player) && pl.Online
                            && remoteByName.TryGetValue(pl.Name, out Transform rt)) owner = rt;
                // Pets without a visible owner are left out of seen, so they are removed below.
                if (owner == null) continue;
                seen.Add(key);
                // A model is rebuilt when it is missing, destroyed or of a different Kind. A new
                // model spawns 1.5 units behind its owner.
                if (!pets.TryGetValue(key, out PetView v) || v.go == null || v.kind != p.Kind)
                {
                    if (v != null && v.go != null) Destroy(v.go);
                    v = MakePet(p.Kind);
                    v.go.transform.position = owner.position - owner.forward * 1.5f;
                    pets[key] = v;
                }
                v.go.name = "Compagno_" + key;
                if (v.label != null) v.label.text = p.Name + " [" + p.Level + "]";
                ownerOf[key] = owner;
            }
            List<string> gone = new List<string>();
            foreach (var kv in pets)
                if (!seen.Contains(kv.Key)) gone.Add(kv.Key);
            foreach (string k in gone)
            {
                if (pets[k].go != null) Destroy(pets[k].go);
                pets.Remove(k);
                ownerOf.Remove(k);
            }
        }

        PetView MakePet(byte kind)
        {
            PetView v = new PetView { kind = kind,
                bird = kind == 2 || kind == 4 || kind == 7 };
            v.go = new GameObject("Compagno");
            // Kind is clamped to 7 to index PetColor. Light is that colour mixed 45% toward white.
            Material col = Toon(PetColor[Mathf.Min(7, kind)]);
            Material dark = Toon(new Color(0.08f, 0.07f, 0.07f));
            Material light = Toon(Color.Lerp(PetColor[Mathf.Min(7, kind)], Color.white, 0.45f));
            Transform body = new GameObject("Corpo").transform;
            body.SetParent(v.go.transform, false);
            v.body = body;

            if (v.bird)
            {
                // corpo, testa, becco, occhi, ali e coda
                Part(PrimitiveType.Sphere, body, Vector3.zero, new Vector3(0.22f, 0.24f, 0.36f), col);
                Part(PrimitiveType.Sphere, body, new Vector3(0, 0.12f, 0.18f), Vector3.one * 0.2f,
                    kind == 4 ? light : col);
                Part(PrimitiveType.Cube, body, new Vector3(0, 0.1f, 0.3f), new Vector3(0.05f, 0.05f, 0.1f),
                    Toon(new Color(0.9f, 0.7f, 0.2f)));
                Part(PrimitiveType.Sphere, body, new Vector3(0.06f, 0.16f, 0.26f), Vector3.one * 0.04f, dark);
                Part(PrimitiveType.Sphere, body, new Vector3(-0.06f, 0.16f, 0.26f), Vector3.one * 0.04f, dark);
                v.wingL = Part(PrimitiveType.Cube, body, new Vector3(-0.22f, 0.02f, 0),
                    new Vector3(0.38f, 0.03f, 0.22f), col).transform;
                v.wingR = Part(PrimitiveType.Cube, body, new Vector3(0.22f, 0.02f, 0),
                    new Vector3(0.38f, 0.03f, 0.22f), col).transform;
                Part(PrimitiveType.Cube, body, new Vector3(0, -0.02f, -0.25f),
                    new Vector3(0.14f, 0.03f, 0.2f), col);
                v.legs = new Transform[0];
            }
            else
            {
                // Body scale is 0.65 for kinds 1 and 6, 0.8 for kind 3, and 1 otherwise. The scale
                // applies to every child part.
                float s = (kind == 1 || kind == 6) ? 0.65f : (kind == 3 ? 0.8f : 1f);
                body.localScale = Vector3.one * s;
                // corpo orizzontale, muso in avanti (+Z)
                Part(PrimitiveType.Sphere, body, new Vector3(0, 0.42f, 0), new Vector3(0.32f, 0.3f, 0.62f), col);
                Part(PrimitiveType.Sphere, body, new Vector3(0, 0.6f, 0.36f), new Vector3(0.28f, 0.26f, 0.3f), col);
                // muso, più chiaro per alcune specie
                Part(PrimitiveType.Sphere, body, new Vector3(0, 0.55f, 0.52f),
                    new Vector3(0.14f, 0.12f, 0.16f),
                    (kind == 3 || kind == 5) ? light : col);
                // naso, occhi e orecchie
                Part(PrimitiveType.Sphere, body, new Vector3(0, 0.57f, 0.6f), Vector3.one * 0.05f, dark);
                Part(PrimitiveType.Sphere, body, new Vector3(0.07f, 0.66f, 0.48f), Vector3.one * 0.045f, dark);
                Part(PrimitiveType.Sphere, body, new Vector3(-0.07f, 0.66f, 0.48f), Vector3.one * 0.045f, dark);
                bool pointy = kind == 6;
                Vector3 earSz = pointy ? new Vector3(0.05f, 0.24f, 0.06f) : new Vector3(0.07f, 0.12f, 0.05f);
                Part(PrimitiveType.Cube, body, new Vector3(0.08f, 0.76f + (pointy ? 0.06f : 0), 0.34f),
                    earSz, col);
                Part(PrimitiveType.Cube, body, new Vector3(-0.08f, 0.76f + (pointy ? 0.06f : 0), 0.34f),
                    earSz, col);
                // coda
                Part(PrimitiveType.Cube, body, new Vector3(0, 0.5f, -0.36f),
                    (kind == 6) ? Vector3.one * 0.1f
                        : (kind == 3 ? new Vector3(0.12f, 0.12f, 0.34f) : new Vector3(0.06f, 0.06f, 0.3f)),
                    kind == 3 ? light : col).transform.localRotation = Quaternion.Euler(-30, 0, 0);
                // quattro zampe che si muovono
                v.legs = new Transform[4];
                for (int i = 0; i < 4; i++)
                {
                    Transform leg = new GameObject("Zampa").transform;
                    leg.SetParent(body, false);
                    // Legs go right-front, left-front, right-back, left-back for i = 0 to 3. The
                    // pivot sits at hip height 0.3 with the cube hanging below it, so rotating the
                    // pivot swings the leg from the top.
                    leg.localPosition = new Vector3(i % 2 == 0 ? 0.12f : -0.12f, 0.3f, i < 2 ? 0.2f : -0.2f);
                    Part(PrimitiveType.Cube, leg, new Vector3(0, -0.15f, 0),
                        new Vector3(0.08f, 0.3f, 0.08f), col);
                    v.legs[i] = leg;
                }
            }
            // The tag sits 0.6 above birds and 1.15 above other pets.
            v.label = Label(v.go.transform, new Vector3(0, v.bird ? 0.6f : 1.15f, 0),
                "", new Color(0.85f, 0.95f, 0.85f), 0.018f);
            return v;
        }

        void AnimatePets(Transform me)
        {
            // The floor on dt avoids a zero time step in the movement and turning math.
            float dt = Mathf.Max(0.0001f, Time.deltaTime);
            foreach (var kv in pets)
            {
                PetView v = kv.Value;
                if (v.go == null) continue;
                if (!ownerOf.TryGetValue(kv.Key, out Transform owner) || owner == null) continue;
                // gli uccelli volano sopra la spalla, gli altri seguono dietro di lato
                Vector3 spot = v.bird
                ? owner.position + owner.right * 0.7f + Vector3.up * (2.3f + Mathf.Sin(Time.time * 1.7f) * 0.15f) - owner.forward * 0.3f
                : owner.position - owner.forward * 1.3f + owner.right * 0.9f;
                Vector3 at = v.go.transform.position;
                // A pet farther than 40 units from its spot snaps there instead of walking.
                if ((spot - at).sqrMagnitude > 40f * 40f) at = spot;
                Vector3 d = spot - at;
                // Ground pets steer only in the horizontal plane, and their height comes from the
                // raycast below.
                if (!v.bird) d.y = 0;
                float dist = d.magnitude;
                // Speed is three times the distance, capped at 11, and zero within 0.3 units. For
                // example, distance 2 gives 6 units per second, and distance 5 gives the capped
                // 11.
                float spd = dist > 0.3f ? Mathf.Clamp(dist * 3f, 0f, 11f) : 0f;
                // Min stops the step at the target so a pet never overshoots it.
                Vector3 step = dist > 0.001f ? (d / dist) * Mathf.Min(dist, spd * dt) : Vector3.zero;
                at += step;
                if (!v.bird)
                {
                    // Casts from 2 units above down through 6 units. A hit on anything under an
                    // Animator is rejected, and the pet then takes its owner's height.
                    if (Physics.Raycast(at + Vector3.up * 2f, Vector3.down, out RaycastHit gh, 6f, Physics.DefaultRaycastLayers, QueryTriggerInteraction.Ignore)
                        && gh.collider.GetComponentInParent<Animator>() == null) at.y = gh.point.y; // non sopra i modelli animati
                    else at.y = owner.position.y;
                }
                v.go.transform.position = at;
                // A moving pet faces its step direction and a resting pet faces the same way as
                // its owner. Both are flattened so the pet does not tilt.
                Vector3 fwd = spd > 0.1f ? step : owner.forward; fwd.y = 0;
                if (fwd.sqrMagnitude > 0.000001f)
                    v.go.transform.rotation = Quaternion.Slerp(v.go.transform.rotation,
                        Quaternion.LookRotation(fwd), 1f - Mathf.Exp(-8f * dt));
                // Animation strength ramps from 0 at rest to 1 at a speed of 4 or more.
                float moving = Mathf.Clamp01(spd / 4f);
                for (int i = 0; i < v.legs.Length; i++)
                    if (v.legs[i] != null)
                        v.legs[i].localRotation = Quaternion.Euler(
                            Mathf.Sin(Time.time * 12f + (i == 1 || i == 2 ? Mathf.PI : 0)) * 35f * moving, 0, 0);
                if (v.body != null && !v.bird)
                    v.body.localPosition = new Vector3(0, Mathf.Abs(Mathf.Sin(Time.time * 12f)) * 0.04f * moving, 0);
                if (v.bird && v.wingL != null)
                {
                    // Wings flap ±35 degrees, at 16 rad/s above speed 0.5 and at 7 rad/s
                    // otherwise.
                    float fl = Mathf.Sin(Time.time * (spd > 0.5f ? 16f : 7f)) * 35f;
                    v.wingL.localRotation = Quaternion.Euler(0, 0, fl);
                    v.wingR.localRotation = Quaternion.Euler(0, 0, -fl);
                }
            }
        }




        /// <summary>
        /// Herb tufts by HerbNode Id, holding only the nodes within range of the player.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<ulong, GameObject> herbs = new System.Collections.Generic.Dictionary<ulong, GameObject>();
        /// <summary>
        /// House sign labels by House Id, created once the house is first near.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<uint, TextMesh> houses = new System.Collections.Generic.Dictionary<uint, TextMesh>();
        /// <summary>
        /// Next unscaled time at which Update runs the throttled scans. Starting at 0 makes the
        /// first scan happen on the first frame with a network manager.
        /// </summary>
        private float scanAt = 0f;
    }
}
