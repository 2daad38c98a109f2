/*
 * Shows rain or snow particles around the main camera, depending on the weather in the
 * connection's WorldTime table. Start builds both systems with one shared material. After that,
 * LateUpdate moves them with the camera each frame and checks the weather and a roof raycast once
 * per second. LateUpdate returns early until both systems exist.
 */
using UnityEngine;
using Custode.Network;
using Custode.World;

namespace Custode.Art
{
    /// <summary>Meteo mondiale sul client. Pioggia vicino al giocatore quando fuori piove.
    /// Fiocchi bianchi (piccoli, lenti, ondeggianti)</summary>
    public class WeatherFX : MonoBehaviour
    {
        ParticleSystem rain, snow;
        float next;
        bool wantRain, wantSnow;

        /// <summary>
        /// Alpha fades out from the centre. A pixel 8 units from the centre gets d = 0.5 and alpha
        /// (1-0.5)² = 0.25, and the corners are fully transparent.
        /// </summary>
        static Texture2D Dot()
        {
            var t = new Texture2D(32, 32, TextureFormat.RGBA32, false);
            t.wrapMode = TextureWrapMode.Clamp;
            for (int y = 0; y < 32; y++)
                for (int x = 0; x < 32; x++)
                {
                    float d = Vector2.Distance(new Vector2(x, y), new Vector2(15.5f, 15.5f)) / 16f;
                    float a = Mathf.Clamp01(1f - d);
                    t.SetPixel(x, y, new Color(1, 1, 1, a * a));
                }
            t.Apply();
            return t;
        }

        ParticleSystem Make(string n, bool isRain, Material mat)
        {
            var go = new GameObject(n);
            go.transform.SetParent(transform, false);
            // A 90-degree turn on X points the box's local forward downward, so particles fall
            // toward the ground.
            go.transform.localRotation = Quaternion.Euler(90f, 0f, 0f);
            var ps = go.AddComponent<ParticleSystem>();
            // A new ParticleSystem plays by default, so stopping it here keeps it idle until
            // Toggle starts it.
            ps.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
            var m = ps.main;
            m.loop = true;
            m.startLifetime = isRain ? 1.3f : 7f;
            m.startSpeed = isRain ? 16f : 1.1f;
            m.startSize = isRain ? 0.04f : 0.10f;
            m.maxParticles = isRain ? 2500 : 1500;
            // World space leaves particles already in the air where they are when the parent moves
            // with the camera.
            m.simulationSpace = ParticleSystemSimulationSpace.World;
            m.startColor = isRain ? new Color(0.72f, 0.80f, 0.95f, 0.45f) : new Color(1, 1, 1, 0.9f);
            m.gravityModifier = isRain ? 0.6f : 0.04f;
            var e = ps.emission; e.rateOverTime = isRain ? 1800f : 450f;
            var sh = ps.shape;
            sh.shapeType = ParticleSystemShapeType.Box;
            sh.scale = new Vector3(40f, 40f, 1f);
            if (!isRain)
            {
                var noise = ps.noise;
                noise.enabled = true;
                noise.strength = 0.6f;
                noise.frequency = 0.3f;
            }
            var r = go.GetComponent<ParticleSystemRenderer>();
            r.renderMode = isRain ? ParticleSystemRenderMode.Stretch : ParticleSystemRenderMode.Billboard;
            if (isRain) { r.lengthScale = 3f; r.velocityScale = 0.05f; }
            if (mat != null)
                r.sharedMaterial = mat;
            r.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            return ps;
        }

        void Start()
        {
            var sh = Resources.Load<Material>("Art/Volto");
            Material glow = null;
            if (sh != null)
            {
                glow = new Material(sh);
                glow.name = "Meteo";
                glow.SetTexture("_BaseMap", Dot());
                glow.SetFloat("_Glow", 0.35f);
            }
            rain = Make("Pioggia", true, glow);
            snow = Make("Neve", false, glow);
        }

        void LateUpdate()
        {
            var cam = Camera.main;
            if (cam == null || rain == null) return;
            // Places the 40x40 emitter 12 units above the camera so precipitation falls into view.
            transform.position = cam.transform.position + Vector3.up * 12f;

            if (Time.time >= next)
            {
                // The wanted states are stored in fields so Toggle can apply them every frame
                // between checks.
                next = Time.time + 1f;
                int weather = 0;
                var mgr = NetworkManager.Instance;
                // The last WorldTime row read wins. Weather stays 0 while the connection is not up
                // or not subscribed.
                if (mgr != null && mgr.Conn != null && mgr.IsConnected && mgr.IsSubscribed)
                    foreach (var wt in mgr.Conn.Db.WorldTime.Iter())
                        weather = wt.Weather;

                // Any collider within 20 units above the camera counts as a roof and turns both
                // effects off.
                bool indoor = Physics.Raycast(cam.transform.position, Vector3.up, out _, 20f, ~0, QueryTriggerInteraction.Ignore);
                wantRain = !indoor && (weather == (int)Weather.Pioggia || weather == (int)Weather.Temporale);
                wantSnow = !indoor && weather == (int)Weather.Neve;
            }
            Toggle(rain, wantRain);
            Toggle(snow, wantSnow);
        }

        static void Toggle(ParticleSystem ps, bool on)
        {
            // Checking isEmitting stops a system from being restarted or cleared every frame when
            // its state already matches.
            if (on && !ps.isEmitting) ps.Play();
            else if (!on && ps.isEmitting) ps.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
        }
    }
}
