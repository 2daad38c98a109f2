using UnityEngine;
using UnityEngine.InputSystem;

namespace Custode.UI
{
    /// <summary>
    /// Rende il gioco fluido e gestisce il numero di fotogrammi.
    /// Mette la qualità grafica bassa se manca una scheda video, fissa il tetto a 60 FPS e
    /// mostra la qualità attuale e la velocità di visualizzazione (F3); F10 cambia la qualità.
    /// </summary>
    public class GamePerformance : MonoBehaviour
    {
        bool showFps;
        float smoothDt = 0.016f;
        GUIStyle style;

        void Start()
        {
            // Niente sincronia verticale, con un tetto fisso di 60 fotogrammi al secondo.
            QualitySettings.vSyncCount = 0;
            // With vSyncCount at 0, Unity uses targetFrameRate; with vsync on, it would be
            // ignored.
            Application.targetFrameRate = 60;

            string adapter = SystemInfo.graphicsDeviceName ?? "";
            // A name check plus a low reported video memory, under 256 MB, counts as a weak GPU;
            // the name can be empty when unknown, so it becomes "" to keep Contains from being
            // called on null.
            bool weakGpu = adapter.Contains("Basic Render") || adapter.Contains("Microsoft")
                           || SystemInfo.graphicsMemorySize < 256;
            if (weakGpu)
            {
                QualitySettings.SetQualityLevel(0, true);
                // Meno luci dinamiche ombreggiate, di solito è questo che rallenta di più
                foreach (Light l in FindObjectsByType<Light>(FindObjectsSortMode.None))
                {
                    l.shadows = LightShadows.None;
                }
                Debug.Log("[Custode] Nessuna scheda video dedicata: qualita' ridotta per la fluidita' (" + adapter + ")");
            }
        }

        void Update()
        {
            // An exponential average of 5% per frame smooths the readout, so it doesn't jump each
            // frame. It uses unscaled time, so pausing with timeScale doesn't skew it.
            smoothDt = Mathf.Lerp(smoothDt, Time.unscaledDeltaTime, 0.05f);
            var kb = Keyboard.current;
            if (kb == null) return;
            if (kb.f3Key.wasPressedThisFrame) showFps = !showFps;
            if (kb.f10Key.wasPressedThisFrame)
            {
                // It cycles through every quality level and goes back to 0 after the last.
                int level = (QualitySettings.GetQualityLevel() + 1) % QualitySettings.names.Length;
                QualitySettings.SetQualityLevel(level, true);
            }
        }

        void OnGUI()
        {
            if (!showFps) return;
            if (style == null)
            {
                style = new GUIStyle(GUI.skin.label);
                style.fontSize = 18;
                style.normal.textColor = Color.yellow;
            }
            // The floor on the divisor keeps a zero frame time from dividing by zero.
            float fps = 1f / Mathf.Max(0.0001f, smoothDt);
            string q = QualitySettings.names[QualitySettings.GetQualityLevel()];
            GUI.Label(new Rect(16, 40, 520, 26), Mathf.RoundToInt(fps) + " FPS  |  qualita': " + q + "  |  " + SystemInfo.graphicsDeviceName, style);
        }
    }
}
