/*
 * Keeps the scene lively around the player. Two particle systems follow the player and switch
 * between night and day. A fixed pool of warm point lights is moved every half second onto the
 * nearest lamp and fire spots, which are found by object name. A rise in player level triggers a
 * banner, a camera shake, a chime and a short rising burst sequence. Update drives all of this in
 * order: periodic rescan, night check, light assignment, flicker, then the level check; OnGUI only
 * draws the banner that Level sets.
 */
using System.Collections.Generic;
using Custode.UI;
using UnityEngine;
// Animazione viva del mondo: lucciole di notte, pulviscolo di giorno,
// luce calda a lampioni, torce e bracieri; a ogni livello, un annuncio
// con chime e coriandoli. Tutto a budget fisso: luci riciclate (massimo 10).
namespace Custode.Art
{
    public class WorldFX : MonoBehaviour
    {
        ParticleSystem flies, motes;
        /// <summary>
        /// Candidate light positions, rebuilt from scratch by each Scan.
        /// </summary>
        readonly List<Spot> spots = new List<Spot>();
        readonly List<Light> pool = new List<Light>();
        /// <summary>
        /// Indices into spots that are in range, sorted nearest first; cleared and refilled at each
        /// assignment.
        /// </summary>
        readonly List<int> order = new List<int>();
        Light sun;
        /// <summary>
        /// scanAt starts at 3, so the first scan runs three seconds in; assignAt starts at 0, so
        /// lights are assigned on the first Update with a player.
        /// </summary>
        float scanAt = 3f, assignAt;
        /// <summary>
        /// -1 means no level seen yet, so the first valid reading is only recorded, never
        /// announced.
        /// </summary>
        int lastLevel = -1;
        string banner = "";
        float bannerUntil;
        int celebrate;
        float celebrateAt;
        /// <summary>
        /// always is true for fire sources, which stay lit by day; lamps are lit only at night.
        /// </summary>
        struct Spot { public Vector3 pos; public bool always; }
        static readonly string[] LampWords = { "lantern", "lanterna", "lampione", "torch", "torcia" };
        static readonly string[] FireWords = { "candle", "candela", "candelabr",
            "brazier", "braciere", "fireplace", "camino", "campfire", "falo" };

        void Start()
        {
            // This count caps how many spots can be lit at once.
            int k = Application.isMobilePlatform ? 5 : 10;
            for (int i = 0; i < k; i++)
            {
                var go = new GameObject("LuceCalda");
                go.transform.SetParent(transform, false);
                var l = go.AddComponent<Light>();
                l.type = LightType.Point; l.range = 6.5f;
                l.color = new Color(1f, 0.70f, 0.38f);
                l.intensity = 0f; l.shadows = LightShadows.None;
                l.enabled = false;
                pool.Add(l);
            }
            flies = ImpactFX.MakeSystem("Lucciole", transform, 120);
            var fm = flies.main;
            fm.startLifetime = 6f; fm.startSpeed = 0.15f;
            fm.startSize = new ParticleSystem.MinMaxCurve(0.05f, 0.09f);
            fm.startColor = new Color(0.85f, 1f, 0.45f, 1f);
            Shape(flies, new Vector3(28, 3, 28));
            var fno = flies.noise; fno.enabled = true;
            fno.strength = 0.6f; fno.frequency = 0.35f;
            flies.Play();
            motes = ImpactFX.MakeSystem("Pulviscolo", transform, 160);
            var mm = motes.main;
            mm.startLifetime = 8f; mm.startSpeed = 0.05f;
            mm.startSize = new ParticleSystem.MinMaxCurve(0.02f, 0.045f);
            mm.startColor = new Color(1f, 0.97f, 0.85f, 0.35f);
            // A slight negative gravity makes the motes drift upward.
            mm.gravityModifier = -0.004f;
            Shape(motes, new Vector3(18, 5, 18));
            var mno = motes.noise; mno.enabled = true;
            mno.strength = 0.25f; mno.frequency = 0.2f;
            motes.Play();
        }

        static void Shape(ParticleSystem p, Vector3 box)
        {
            var s = p.shape;
            s.shapeType = ParticleSystemShapeType.Box;
            s.scale = box;
        }

        bool Night()
        {
            // The cached sun is searched for again once it is destroyed or inactive; the brightest
            // directional light wins.
            if (!sun || !sun.isActiveAndEnabled)
            {
                sun = null;
                foreach (var l in FindObjectsByType<Light>(FindObjectsSortMode.None))
                    if (l.type == LightType.Directional &&
                        (!sun || l.intensity > sun.intensity)) sun = l;
            }
            // Night means the sun's forward vector is not pointing down by more than 0.06, so the
            // sun is near or below the horizon; with no directional light, it always counts as
            // day.
            return sun && sun.transform.forward.y > -0.06f;
        }

        static bool Has(string n, string[] words)
        {
            // This is a substring match, so "candelabr" also covers longer names; callers pass
            // lowercased names, so the words must be lowercase.
            foreach (var w in words) if (n.Contains(w)) return true;
            return false;
        }

        void Scan()
        {
            spots.Clear();
            foreach (var mr in FindObjectsByType<MeshRenderer>(FindObjectsSortMode.None))
            {
                string n = mr.gameObject.name.ToLowerInvariant();
                // Lamp words are tested first, so a name that matches both lists counts as a lamp
                // and stays night-only.
                bool lamp = Has(n, LampWords), fire = !lamp && Has(n, FireWords);
                if (!lamp && !fire) continue;
                // Objects that already carry a light on themselves, their children or their
                // siblings are skipped.
                if (mr.GetComponentInChildren<Light>()) continue;
                if (mr.transform.parent && mr.transform.parent.GetComponentInChildren<Light>()) continue;
                Bounds b = mr.bounds;
                // The spot sits above the bounds centre by 40% of the half-height; for example,
                // extents.y 1 gives 0.4 above centre.
                spots.Add(new Spot { pos = b.center + Vector3.up * b.extents.y * 0.4f, always = fire });
                if (spots.Count >= 800) break;
            }
        }

        void Update()
        {
            var p = HudKit.Player;
            if (Time.time >= scanAt)
            {
                scanAt = Time.time + 12f;
                Scan();
            }
            bool night = Night();
            if (p)
            {
                flies.transform.position = p.position + Vector3.up * 1.2f;
                motes.transform.position = p.position + Vector3.up * 2f;
                // Fireflies emit only at night and motes only by day; without a player the rates
                // stay as they were.
                var e = flies.emission; e.rateOverTime = night ? 7f : 0f;
                var m = motes.emission; m.rateOverTime = night ? 0f : 9f;
            }
            // le luci vengono assegnate alle fonti più vicine, a scadenza fissa
            if (p && Time.time >= assignAt)
            {
                assignAt = Time.time + 0.5f;
                order.Clear();
                for (int i = 0; i < spots.Count; i++)
                    if ((spots[i].always || night) &&
                        (spots[i].pos - p.position).sqrMagnitude < 40f * 40f) order.Add(i);
                Vector3 pp = p.position;
                order.Sort((a, b) => (spots[a].pos - pp).sqrMagnitude.CompareTo(
                    (spots[b].pos - pp).sqrMagnitude));
                for (int i = 0; i < pool.Count; i++)
                {
                    // Pool light i takes the i-th nearest spot; surplus lights are disabled.
                    bool on = i < order.Count;
                    pool[i].enabled = on;
                    if (on) pool[i].transform.position = spots[order[i]].pos;
                }
            }
            for (int i = 0; i < pool.Count; i++)
                if (pool[i].enabled)
                    pool[i].intensity = 1.5f * (0.82f + 0.18f *
                        Mathf.PerlinNoise(Time.time * 3f, i * 1.7f)); // tremolio caldo
            Level(p);
        }

        void Level(Transform p)
        {
            // The level is polled every 30 frames; a value of zero or less is ignored and leaves
            // lastLevel unchanged.
            if (Time.frameCount % 30 == 0)
            {
                int lv = HudKit.PlayerLevel();
                if (lv > 0)
                {
                    // Going from 3 to 4 shows "Livello 4!" for 4 seconds; a jump of several levels
                    // announces only once.
                    if (lastLevel > 0 && lv > lastLevel)
                    {
                        banner = "Livello " + lv + "!";
                        bannerUntil = Time.time + 4f;
                        celebrate = 6;
                        celebrateAt = 0f;
                        CameraShake.Add(0.06f);
                        SoundFX.Chime();
                    }
                    lastLevel = lv;
                }
            }
            if (celebrate > 0 && p && Time.time >= celebrateAt)
            {
                celebrateAt = Time.time + 0.12f;
                // Six bursts fire 0.12 s apart, at heights 0.3, 0.8 and so on up to 2.8 above the
                // player.
                ImpactFX.Burst(p.position + Vector3.up * (0.3f + (6 - celebrate) * 0.5f),
                    new Color(1f, 0.85f, 0.4f), 30, true);
                celebrate--;
            }
        }

        void OnGUI()
        {
            if (Time.time >= bannerUntil) return;
            // Alpha stays full until the last 0.8 s, then fades; with 0.4 s left it is 0.5.
            float a = Mathf.Clamp01((bannerUntil - Time.time) / 0.8f);
            var c = HudKit.Gold; c.a = a;
            float u = HudKit.U;
            HudKit.Text(new Rect(0, Screen.height * 0.30f, Screen.width, 64 * u),
                banner, 46, c, TextAnchor.MiddleCenter);
        }
    }
}
