/*
 * Keeps graphics and audio options in fields, loads them from PlayerPrefs in Start, and pushes
 * them to the quality level, the URP asset, the frame-rate cap, audio volumes and the name-plate
 * limit through Apply. The O key toggles the window and the cursor lock. The sliders and toolbars
 * in OnGUI edit only the fields, and nothing takes effect or is stored until the apply button
 * calls Apply and then Save.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using Custode.Art;

namespace Custode.UI
{
    /// <summary>Finestra opzioni (O): grafica e audio. Si applica e si salva.</summary>
    public class OptionsWindow : MonoBehaviour
    {
        bool open;
        float renderScale = 1f, shadow = 60f, master = 1f, effects = 0.8f;
        /// <summary>
        /// msaa and fps are toolbar indices into Msaa and Fps, not sample counts or frame rates;
        /// Apply translates them.
        /// </summary>
        int quality, msaa = 1, fps = 1, names = 7;
        static readonly string[] Msaa = { "No", "2x", "4x" };
        static readonly string[] Fps = { "30", "60", "Senza limite" };

        void Start()
        {
            // Mobile defaults use a lower render scale, shorter shadows and no antialias. Apply
            // runs at the end so the loaded values take effect at startup.
            quality = Load("q", QualitySettings.GetQualityLevel());
            renderScale = LoadF("rs", Application.isMobilePlatform ? 0.8f : 1f);
            shadow = LoadF("sh", Application.isMobilePlatform ? 35f : 70f);
            msaa = Load("aa", Application.isMobilePlatform ? 0 : 1);
            fps = Load("fps", 1);
            master = LoadF("vol", 1f);
            effects = LoadF("fx", 0.8f);
            names = Load("nomi", 7);
            Apply();
        }
        /// <summary>
        /// Keys carry the opt_ prefix, and any exception while reading falls back to the given
        /// default.
        /// </summary>
        static int Load(string k, int d) { try { return PlayerPrefs.GetInt("opt_" + k, d); } catch { return d; } }
        static float LoadF(string k, float d) { try { return PlayerPrefs.GetFloat("opt_" + k, d); } catch { return d; } }
        void Save()
        {
            PlayerPrefs.SetInt("opt_q", quality); PlayerPrefs.SetFloat("opt_rs", renderScale);
            PlayerPrefs.SetFloat("opt_sh", shadow); PlayerPrefs.SetInt("opt_aa", msaa);
            PlayerPrefs.SetInt("opt_fps", fps); PlayerPrefs.SetFloat("opt_vol", master);
            PlayerPrefs.SetFloat("opt_fx", effects); PlayerPrefs.SetInt("opt_nomi", names);
            // Flushes the preferences to storage straight away.
            PlayerPrefs.Save();
        }

        void Apply()
        {
            // Switches only when the index is valid and differs from the current level.
            if (quality >= 0 && quality < QualitySettings.names.Length && quality != QualitySettings.GetQualityLevel())
                QualitySettings.SetQualityLevel(quality, true);
            var urp = GraphicsSettings.currentRenderPipeline as UniversalRenderPipelineAsset;
            // Clamps to the same ranges the sliders use, and maps msaa index 0, 1 or 2 to 1, 2 or
            // 4 samples. When the active pipeline is not URP, these settings are left alone.
            if (urp != null) { urp.renderScale = Mathf.Clamp(renderScale, 0.5f, 1.5f); urp.shadowDistance = Mathf.Clamp(shadow, 10f, 150f);
                urp.msaaSampleCount = msaa == 0 ? 1 : msaa == 1 ? 2 : 4; }
            // Index 0 gives 30 fps and index 1 gives 60; index 2 sets -1, which Unity treats as
            // the platform default.
            Application.targetFrameRate = fps == 0 ? 30 : fps == 1 ? 60 : -1;
            AudioListener.volume = Mathf.Clamp01(master);
            SoundFX.Volume = Mathf.Clamp01(effects);
            WorldText.MaxPlates = Mathf.Clamp(names, 0, 20);
        }

        void Update()
        {
            if (HudKit.Pressed(Key.O))
            {
                open = !open;
                // Opening frees and shows the cursor; closing locks and hides it.
                Cursor.lockState = open ? CursorLockMode.None : CursorLockMode.Locked;
                Cursor.visible = open;
            }
        }

        void OnGUI()
        {
            if (!open) return;
            GUI.depth = 1;
            float u = HudKit.U;
            // The window is 560×600 scaled by u, but is shrunk to stay at least 15 px from each
            // screen edge.
            float w = Mathf.Min(Screen.width - 30f, 560 * u), h = Mathf.Min(Screen.height - 30f, 600 * u);
            var r = new Rect((Screen.width - w) * 0.5f, (Screen.height - h) * 0.5f, w, h);
            HudKit.Box(r, new Color(0.11f, 0.08f, 0.06f, 0.97f));
            HudKit.Frame(r, HudKit.Gold, 2f * u);
            HudKit.Text(new Rect(r.x, r.y + 8 * u, w, 34 * u), "Opzioni", 26, HudKit.Gold, TextAnchor.MiddleCenter);
            GUILayout.BeginArea(new Rect(r.x + 20 * u, r.y + 50 * u, w - 40 * u, h - 66 * u));
            var lab = HudKit.Label(15, HudKit.Parchment, TextAnchor.UpperLeft);
            GUILayout.Label("Qualita' grafica", lab);
            // Clamped so that a saved index outside the current quality list still shows a valid
            // tab.
            quality = GUILayout.Toolbar(Mathf.Clamp(quality, 0, QualitySettings.names.Length - 1), QualitySettings.names, GUILayout.Height(28 * u));
            GUILayout.Label("Nitidezza: " + Mathf.RoundToInt(renderScale * 100) + "%  (meno = piu' veloce)", lab);
            renderScale = GUILayout.HorizontalSlider(renderScale, 0.5f, 1.5f);
            GUILayout.Label("Distanza delle ombre: " + Mathf.RoundToInt(shadow) + " m", lab);
            shadow = GUILayout.HorizontalSlider(shadow, 10f, 150f);
            GUILayout.Label("Bordi lisci (antialias)", lab);
            msaa = GUILayout.Toolbar(msaa, Msaa, GUILayout.Height(28 * u));
            GUILayout.Label("Limite di fotogrammi al secondo", lab);
            fps = GUILayout.Toolbar(fps, Fps, GUILayout.Height(28 * u));
            GUILayout.Space(8);
            GUILayout.Label("Volume generale: " + Mathf.RoundToInt(master * 100) + "%", lab);
            master = GUILayout.HorizontalSlider(master, 0f, 1f);
            GUILayout.Label("Volume degli effetti: " + Mathf.RoundToInt(effects * 100) + "%  (la musica si spegne con F7)", lab);
            effects = GUILayout.HorizontalSlider(effects, 0f, 1f);
            GUILayout.Label("Nomi visibili insieme: " + names, lab);
            // Rounded so names stays a whole count from 0 to 20.
            names = Mathf.RoundToInt(GUILayout.HorizontalSlider(names, 0f, 20f));
            GUILayout.Space(10);
            GUILayout.BeginHorizontal();
            // Apply runs before Save, so the stored values are the ones in use.
            if (GUILayout.Button("Applica e salva", GUILayout.Height(34 * u))) { Apply(); Save(); }
            if (GUILayout.Button("Chiudi (O)", GUILayout.Height(34 * u))) { open = false; Cursor.lockState = CursorLockMode.Locked; }
            GUILayout.EndHorizontal();
            GUILayout.EndArea();
        }
    }
}
