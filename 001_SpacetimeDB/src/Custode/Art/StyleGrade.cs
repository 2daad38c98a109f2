/*
 * Drives the world's post-processing look from the server hour. Start finds the first Volume in
 * the scene, or creates a global one at priority 10, and makes sure its profile holds bloom, color
 * adjustments, ACES tonemapping, split toning and vignette, keeping those components in fields.
 * Update then, once a second, turns the hour and the player's position into a darkness value from
 * 0 to 1 and blends each graded setting and the global rim tint between a day and a night
 * endpoint.
 */
using Custode.Network;
using SpacetimeDB.Types;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;

namespace Custode.Art
{
    /// <summary>
    /// Color grading del mondo.
    /// - Volume globale: bloom + contrasto + split toning (ombre fredde, luci calde),
    ///   vignettatura, ACES.
    /// - Luce SOLO dall'ora server: giorno neutro→alba/sera→notte blu+bloom; nel dungeon sempre notte.
    /// </summary>
    public class StyleGrade : MonoBehaviour
    {
        VolumeProfile profile;
        Bloom bloom;
        ColorAdjustments color;
        SplitToning split;
        Vignette vignette;
        float next;

        /// <summary>
        /// Returns the profile's existing component of type T, or adds one with all its parameters
        /// overridable, and forces it active so a disabled component in a reused profile still
        /// takes effect.
        /// </summary>
        T Get<T>() where T : VolumeComponent
        {
            if (!profile.TryGet<T>(out var c)) c = profile.Add<T>(true);
            c.active = true;
            return c;
        }

        void Start()
        {
            Shader.SetGlobalFloat("_CustodeShadeHard", 0.6f);
            Shader.SetGlobalColor("_CustodeRimTint", new Color(0.85f, 0.92f, 1f, 1f));

            // An existing Volume is reused as it is; only a newly created one is made global with
            // priority 10.
            var vol = Object.FindFirstObjectByType<Volume>();
            if (vol == null)
            {
                var go = new GameObject("StileCustode");
                vol = go.AddComponent<Volume>();
                vol.isGlobal = true;
                vol.priority = 10f;
            }
            profile = vol.profile;
            if (profile == null)
            {
                profile = ScriptableObject.CreateInstance<VolumeProfile>();
                vol.profile = profile;
            }

            bloom = Get<Bloom>();
            bloom.threshold.Override(1.15f);
            bloom.scatter.Override(0.72f);
            color = Get<ColorAdjustments>();
            Get<Tonemapping>().mode.Override(TonemappingMode.ACES);
            split = Get<SplitToning>();
            vignette = Get<Vignette>();
            vignette.smoothness.Override(0.45f);
            vignette.color.Override(new Color(0.03f, 0.03f, 0.08f));
        }

        void Update()
        {
            // il post-processing va abilitato sulla camera
            var cam = Camera.main;
            if (cam != null)
            {
                var ucd = CameraExtensions.GetUniversalAdditionalCameraData(cam);
                if (ucd != null && !ucd.renderPostProcessing) ucd.renderPostProcessing = true;
            }

            // Everything below runs at most once per second, while the camera check above runs
            // every frame.
            if (profile == null || Time.time < next) return;
            next = Time.time + 1f;

            // Noon is the fallback, so without a connected, subscribed session the grade stays
            // full day; if WorldTime holds several rows, the last one iterated wins.
            int h = 12;
            var nm = NetworkManager.Instance;
            if (nm != null && nm.Conn != null && nm.IsConnected && nm.IsSubscribed)
                foreach (var wt in nm.Conn.Db.WorldTime.Iter()) h = wt.Hour;

            bool inDungeon = false;
            var local = Object.FindFirstObjectByType<Custode.Player.PlayerMovement>();
            // A local player more than 400 units from x = 0 on either side counts as in the
            // dungeon, which forces full night.
            if (local != null && Mathf.Abs(local.transform.position.x) > 400f) inDungeon = true;

            // temperatura luce: 0 giorno .. 1 notte
            float target = inDungeon ? 1f
                : h >= 20 || h < 5 ? 0.85f
                : h >= 18 || h < 7 ? 0.45f
                : 0f;
            // dark starts at -1, so the first tick jumps straight to the target; after that it
            // moves at most 0.15 per tick. For example, hour 19 gives 0.45, hour 22 gives 0.85,
            // and going from day 0 to dungeon 1 takes seven one-second ticks.
            dark = dark < 0 ? target : Mathf.MoveTowards(dark, target, 0.15f);

            bloom.intensity.Override(Mathf.Lerp(0.55f, 1.35f, dark));
            bloom.tint.Override(Color.Lerp(new Color(1f, 0.95f, 0.88f), new Color(0.6f, 0.75f, 1f), dark));
            color.contrast.Override(Mathf.Lerp(14f, 24f, dark));
            color.saturation.Override(Mathf.Lerp(18f, 6f, dark));
            color.postExposure.Override(Mathf.Lerp(0.1f, 0.05f, dark));
            split.shadows.Override(Color.Lerp(new Color(0.45f, 0.5f, 0.68f), new Color(0.22f, 0.3f, 0.7f), dark));
            split.highlights.Override(Color.Lerp(new Color(1f, 0.9f, 0.74f), new Color(0.72f, 0.82f, 1f), dark));
            split.balance.Override(Mathf.Lerp(-10f, -35f, dark));
            vignette.intensity.Override(Mathf.Lerp(0.18f, 0.36f, dark));
            // tinta del bordo: calda di giorno, lunare di notte
            Shader.SetGlobalColor("_CustodeRimTint",
                Color.Lerp(new Color(1f, 0.95f, 0.85f, 1f), new Color(0.55f, 0.75f, 1f, 1f), dark));
        }

        float dark = -1f;
    }
}
