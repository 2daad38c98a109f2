using UnityEngine;
using UnityEngine.Rendering;

namespace Custode.UI
{
    /// <summary>Scossone della telecamera ai colpi. La posa della telecamera è già decisa
    /// quando parte il rendering: quindi lo scostamento lo applichiamo appena prima di
    /// disegnare con i callback di rendering, e lo togliamo subito dopo, così al prossimo
    /// aggiornamento la posa vera resta intatta e lo scossone non si somma. Gli hook di
    /// rendering si agganciano la prima volta che qualcuno lo chiede.</summary>
    public static class CameraShake
    {
        static float amp;
        static Vector3 applied;
        static Camera shaken;
        static bool hooked;

        public static void Add(float a)
        {
            // Hits do not add up: the strongest one wins, capped at 0.30.
            amp = Mathf.Min(0.30f, Mathf.Max(amp, a));
            if (hooked)
            {
                return;
            }
            hooked = true;
            RenderPipelineManager.beginCameraRendering += Begin;
            RenderPipelineManager.endCameraRendering += End;
        }

        static void Begin(ScriptableRenderContext ctx, Camera c)
        {
            // Only the main camera shakes, and amplitudes under 0.002 are treated as finished.
            if (c != Camera.main || amp < 0.002f)
            {
                return;
            }
            float t = Time.time * 47f;
            // The offset lies along the camera's own right and up axes, up to plus or minus amp on
            // each.
            applied = c.transform.rotation * new Vector3(
                Mathf.PerlinNoise(t, 0.3f) - 0.5f,
                Mathf.PerlinNoise(0.7f, t) - 0.5f, 0f) * 2f * amp;
            c.transform.position += applied;
            shaken = c;
            // Decays by 0.8 per second on each main-camera render, so the 0.16 cap fades in 0.2
            // seconds.
            amp = Mathf.MoveTowards(amp, 0f, Time.deltaTime * 0.8f);
        }

        static void End(ScriptableRenderContext ctx, Camera c)
        {
            // Only the camera that was moved is restored, and the offset is cleared so it cannot
            // be undone twice.
            if (c != shaken || applied == Vector3.zero)
            {
                return;
            }
            c.transform.position -= applied;
            applied = Vector3.zero;
        }
    }
}
