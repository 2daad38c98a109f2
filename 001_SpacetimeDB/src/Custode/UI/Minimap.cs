/*
 * Renders a top-down orthographic view around the player into a small render texture and draws it
 * in the HUD corner, with coloured dots for NPCs, remote players, enemies and a journal target,
 * plus a heading arrow and the nearest place name. LateUpdate moves and enables a single camera
 * and renders the minimap only every third frame (every sixth on mobile). Pressing M retargets the
 * same camera to a larger texture for a few frames to capture a world map, which OnGUI then
 * overlays with place labels. Scan refreshes the cached transform lists once a second, and the
 * render-pipeline callbacks switch fog off only while this camera renders.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.SceneManagement;
using Custode.Art;
using Custode.Network;

namespace Custode.UI
{
    /// <summary>
    /// Minimappa (M apre la mappa del mondo). Camera ortografica dall'alto sul personaggio,
    /// renderizzata solo ogni pochi fotogrammi; durante il suo render la nebbia e' spenta.
    /// </summary>
    public class Minimap : MonoBehaviour
    {
        /// <summary>
        /// Orthographic half-size of the minimap in metres. The + and - buttons change it in steps
        /// of 8 between 18 and 90, so from 42 three presses either way reach a limit exactly.
        /// </summary>
        float half = 42f;
        /// <summary>
        /// Place names matched by index with PlacePos; both arrays must keep the same length
        /// because Zone and DrawBig index them together.
        /// </summary>
        public static readonly string[] Places = { "Piazza di Kermas", "Unicorno Nero", "Porta Sud", "Prati dei lupi",
            "Colle del Palazzo", "Portone della Prima Torre", "Taverna del porto", "Borgomarino", "Pietralta",
            "Borgo di Vallechiara", "Nido di Brace" };
        /// <summary>
        /// World positions of the places. Only x and z matter, since Zone zeroes height and Mark
        /// reads only x and z.
        /// </summary>
        public static readonly Vector3[] PlacePos =
        {
            new Vector3(0,0,3), new Vector3(5.5f,0,-6f), new Vector3(0,0,-68), new Vector3(-100,0,-100),
            new Vector3(0,0,21), new Vector3(0,0,133), new Vector3(63,0,-24), new Vector3(85,0,-60),
            new Vector3(-60,0,120), new Vector3(-95,0,55), new Vector3(172,0,176)
        };
        /// <summary>
        /// Filled by Scan once a second; entries may be destroyed or deactivated in between, so
        /// Markers checks each one before drawing.
        /// </summary>
        readonly System.Collections.Generic.List<Transform> enemies = new System.Collections.Generic.List<Transform>();
        readonly System.Collections.Generic.List<Transform> npcs = new System.Collections.Generic.List<Transform>();
        readonly System.Collections.Generic.List<Transform> folk = new System.Collections.Generic.List<Transform>();
        readonly System.Collections.Generic.List<Transform> players = new System.Collections.Generic.List<Transform>();
        Camera cam;
        RenderTexture rt, bigRt;
        Material mask;
        Texture2D arrow, dot;
        /// <summary>
        /// Frames the camera has rendered the world map since M was last pressed; reset to 0 on
        /// each toggle.
        /// </summary>
        int bigFrames;
        // Mappa mondo M: ortografica sulla regione interna del disco.
        const float BigHalf = 175f;
        static readonly Vector3 BigCenter = new Vector3(0f, 0f, 10f);
        public static bool BigOpen;

        void Start()
        {
            // Smaller texture on mobile to cut render cost.
            int size = Application.isMobilePlatform ? 192 : 256;
            rt = new RenderTexture(size, size, 16, RenderTextureFormat.ARGB32) { name = "Minimappa" };
            var go = new GameObject("CameraMappa");
            go.transform.SetParent(transform, false);
            cam = go.AddComponent<Camera>();
            cam.orthographic = true; cam.orthographicSize = half;
            cam.clearFlags = CameraClearFlags.SolidColor;
            cam.backgroundColor = new Color(0.16f, 0.22f, 0.14f);
            cam.cullingMask = int.MaxValue & ~(1 << 5); // tutto tranne il layer UI e il 31
            cam.nearClipPlane = 1f; cam.farClipPlane = 400f;
            cam.targetTexture = rt; cam.depth = -50; cam.allowHDR = false; cam.allowMSAA = false;
            // la mappa non ha bisogno di ombre o post.
            var ud = cam.GetUniversalAdditionalCameraData();
            ud.renderShadows = false; ud.renderPostProcessing = false;
            ud.requiresColorTexture = false; ud.requiresDepthTexture = false;
            // Starts disabled; LateUpdate enables it only on the frames it should render.
            cam.enabled = false;
            var sh = Resources.Load<Shader>("Shaders/CerchioMappa");
            // Without the shader, mask stays null and OnGUI draws the texture unmasked.
            if (sh != null) mask = new Material(sh);
            arrow = Arrow();
            dot = HudKit.Dot(16);
            // These events fire for every camera, so Begin and End filter for this one; OnDestroy
            // unsubscribes so the static events keep no reference to a destroyed component.
            RenderPipelineManager.beginCameraRendering += Begin;
            RenderPipelineManager.endCameraRendering += End;
        }

        void OnDestroy()
        {
            RenderPipelineManager.beginCameraRendering -= Begin;
            RenderPipelineManager.endCameraRendering -= End;
        }

        /// <summary>
        /// Saves the scene fog flag and turns fog off for this camera's render only; End restores
        /// the saved value, so other cameras still render with fog.
        /// </summary>
        void Begin(ScriptableRenderContext c, Camera k) { if (k != cam) return; fogWas = RenderSettings.fog; RenderSettings.fog = false; }
        void End(ScriptableRenderContext c, Camera k) { if (k != cam) return; RenderSettings.fog = fogWas; }
        bool fogWas;

        static Texture2D Arrow()
        {
            // Builds the 32×32 arrow pixel by pixel: d runs from 0 at row 3 to 1 at row 30, and h
            // is the half-width, 12 px at the base shrinking to 0 at the tip.
            var t = new Texture2D(32, 32, TextureFormat.RGBA32, false) { wrapMode = TextureWrapMode.Clamp };
            for (int y = 0; y < 32; y++)
                for (int x = 0; x < 32; x++)
                {
                    float d = (y - 3f) / 27f, h = (1 - d) * 12f, ax = Mathf.Abs(x - 15.5f);
                    // Below d 0.28 a V notch is cut into the base: at d 0 a pixel must be at least
                    // 8.4 px from the centre column, at d 0.14 at least 4.2.
                    bool body = d >= 0 && d <= 1f && ax <= h && (d >= 0.28f || ax >= (0.28f - d) * 30f);
                    // Pixels within 2.2 px of the slanted sides, or in the lowest rows of the
                    // base, take the dark outline colour.
                    bool edge = body && (ax > h - 2.2f || d < 0.06f);
                    t.SetPixel(x, y, body ? (edge ? new Color(0.25f, 0.15f, 0.05f) : new Color(1f, 0.86f, 0.45f)) : Color.clear);
                }
            t.Apply();
            return t;
        }

        float scanAt;

        void LateUpdate()
        {
            if (HudKit.Pressed(Key.M)) { BigOpen = !BigOpen; bigFrames = 0; }
            // Runs before the camera check, so the marker lists fill even without a camera.
            if (Time.time >= scanAt) { scanAt = Time.time + 1f; Scan(); }
            if (cam == null) return;
            var t = HudKit.Player;
            // For the first three LateUpdates after opening, the shared camera renders the
            // world-map texture from 250 m above BigCenter. After that, control falls through to
            // the minimap setup and the camera stays disabled while BigOpen, so DrawBig keeps
            // showing the last captured frame.
            if (BigOpen && bigFrames < 3)
            {
                // Created on the first opening and reused afterwards.
                if (bigRt == null)
                {
                    int bs = Application.isMobilePlatform ? 512 : 1024;
                    bigRt = new RenderTexture(bs, bs, 16, RenderTextureFormat.ARGB32) { name = "MappaMondo" };
                }
                cam.targetTexture = bigRt; cam.orthographicSize = BigHalf; cam.farClipPlane = 600f;
                cam.transform.SetPositionAndRotation(BigCenter + Vector3.up * 250f, Quaternion.Euler(90, 0, 0));
                cam.enabled = true;
                bigFrames++;
                return;
            }
            // Restores the minimap settings on every pass, because the world-map branch changes
            // the same camera.
            cam.targetTexture = rt; cam.orthographicSize = half; cam.farClipPlane = 400f;
            if (t == null) { cam.enabled = false; return; }
            cam.transform.SetPositionAndRotation(t.position + Vector3.up * 150f, Quaternion.Euler(90, 0, 0));
            // Renders on frames divisible by 3 (6 on mobile). For example, frame 300 renders while
            // frames 301 and 302 do not, and the texture keeps its last image in between.
            cam.enabled = !BigOpen && Time.frameCount % (Application.isMobilePlatform ? 6 : 3) == 0;
        }

        void Scan()
        {
            // Enemies come from HudKit.Roots by name prefix; NPCs are matched by prefix among
            // active root objects of the active scene only.
            HudKit.Roots("NemicoServer_", enemies);
            npcs.Clear();
            foreach (var g in SceneManager.GetActiveScene().GetRootGameObjects())
                if (g.activeInHierarchy && (g.name.StartsWith("Abitante_") || g.name.StartsWith("NPC_")))
                    npcs.Add(g.transform);
            players.Clear();
            foreach (var p in FindObjectsByType<RemotePlayer>(FindObjectsSortMode.None)) players.Add(p.transform);
        }

        // Zona del personaggio: il luogo noto piu' vicino entro 45 m.
        public static string Zone(Vector3 p)
        {
            // Starts from the fallback region and the squared 45 m radius, and a place wins only
            // when strictly closer. For example, at (0,0,10) Piazza di Kermas is 49 away squared
            // and Colle del Palazzo is 121, so Piazza di Kermas is returned.
            string best = "Terre di Kalendur"; float bd = 45f * 45f;
            for (int i = 0; i < Places.Length; i++)
            {
                var d = PlacePos[i] - p; d.y = 0;
                if (d.sqrMagnitude < bd) { bd = d.sqrMagnitude; best = Places[i]; }
            }
            return best;
        }

        /// <summary>
        /// Dividing by the full width 2h expresses the offset in rect widths, and z is negated
        /// because GUI y grows downward. With h 42 and a 210 px rect, a point 21 m east gives 0.25,
        /// or 52.5 px right of centre. Past the limit, the dot is either skipped (returning false)
        /// or, when clamp is set, pinned at the limit in the same direction.
        /// </summary>
        bool Mark(Rect r, Vector3 c, float h, Vector3 w, Color col, float px, bool clamp, float limit)
        {
            var off = new Vector2((w.x - c.x) / (2f * h), -(w.z - c.z) / (2f * h));
            float d = off.magnitude; if (d > limit) { if (!clamp) return false; off = off / d * limit; }
            var p = r.center + off * r.width;
            var old = GUI.color; GUI.color = col;
            GUI.DrawTexture(new Rect(p.x - px * 0.5f, p.y - px * 0.5f, px, px), dot);
            GUI.color = old;
            return true;
        }

        void Markers(Rect r, Vector3 c, float h, float limit, float u)
        {
            foreach (var t in npcs)
                if (t != null && t.gameObject.activeInHierarchy)
                    Mark(r, c, h, t.position, new Color(1f, 0.85f, 0.3f), 7f * u, false, limit);
            foreach (var t in players)
                if (t != null && t.gameObject.activeInHierarchy)
                    Mark(r, c, h, t.position, new Color(0.35f, 0.8f, 1f), 8f * u, false, limit);
            foreach (var t in enemies)
                if (t != null && t.gameObject.activeInHierarchy)
                {
                    // The currently targeted enemy is drawn larger and in a lighter red.
                    bool targeted = t == TargetFrame.Target;
                    Mark(r, c, h, t.position, targeted ? new Color(1f, 0.55f, 0.5f) : new Color(0.9f, 0.18f, 0.15f), (targeted ? 10f : 7f) * u, false, limit);
                }
            if (Diario.HasTarget)
            {
                // Pulses between 8 and 14 px before UI scaling, and is clamped so it stays at the
                // rim however far away the target is.
                float pulse = 11f + 3f * Mathf.Sin(Time.time * 4f);
                Mark(r, c, h, Diario.TargetPos, HudKit.Gold, pulse * u, true, limit);
            }
        }

        void PlayerArrow(Rect r, Vector3 c, float h, Transform p, float u, float size)
        {
            var off = new Vector2((p.position.x - c.x) / (2f * h), -(p.position.z - c.z) / (2f * h));
            var o = r.center + off * r.width;
            var old = GUI.matrix;
            // Rotates the GUI matrix by the player's yaw around the arrow's centre; the saved
            // matrix is put back so later GUI draws are not rotated.
            GUIUtility.RotateAroundPivot(p.eulerAngles.y, o);
            GUI.DrawTexture(new Rect(o.x - size * 0.5f * u, o.y - size * 0.5f * u, size * u, size * u), arrow);
            GUI.matrix = old;
        }

        void OnGUI()
        {
            if (rt == null) return;
            GUI.depth = 5;
            float u = HudKit.U;
            float s = (Application.isMobilePlatform ? 170f : 210f) * u;
            var r = new Rect(Screen.width - s - 18 * u, 18 * u, s, s);
            var t = HudKit.Player;
            // Graphics.DrawTexture is issued only during Repaint events.
            if (Event.current.type == EventType.Repaint)
            {
                if (mask != null) Graphics.DrawTexture(r, rt, mask);
                else GUI.DrawTexture(r, rt);
            }
            if (t != null)
            {
                // A limit of 0.44 keeps markers just inside the 0.5 edge; with half at 42 that is
                // about 37 m from the player.
                Markers(r, t.position, half, 0.44f, u);
                PlayerArrow(r, t.position, half, t, u, 20f);
                HudKit.Text(new Rect(r.x - 40 * u, r.yMax + 2 * u, r.width + 80 * u, 24 * u), Zone(t.position), 17, HudKit.Gold);
            }
            HudKit.Text(new Rect(r.center.x - 10 * u, r.y + 2 * u, 20 * u, 18 * u), "N", 14, HudKit.Parchment);
            if (GUI.Button(new Rect(r.xMax - 24 * u, r.yMax - 24 * u, 24 * u, 24 * u), "+")) half = Mathf.Max(18f, half - 8f);
            if (GUI.Button(new Rect(r.x, r.yMax - 24 * u, 24 * u, 24 * u), "-")) half = Mathf.Min(90f, half + 8f);
            // Drawn last in the same OnGUI, so the overlay covers the minimap.
            if (BigOpen) DrawBig(t, u);
        }

        void DrawBig(Transform p, float u)
        {
            if (bigRt == null) return;
            // A square 82% of the screen height, centred, over a dimmed full-screen box.
            float s = Screen.height * 0.82f;
            var r = new Rect((Screen.width - s) * 0.5f, (Screen.height - s) * 0.5f, s, s);
            HudKit.Box(new Rect(0, 0, Screen.width, Screen.height), new Color(0, 0, 0, 0.55f));
            GUI.DrawTexture(r, bigRt);
            HudKit.Frame(r, HudKit.Gold, 3f * u);
            HudKit.Text(new Rect(r.x, r.y - 38 * u, r.width, 34 * u), "Mappa di Kalendur", 26, HudKit.Gold, TextAnchor.MiddleCenter);
            HudKit.Text(new Rect(r.x, r.yMax + 4 * u, r.width, 26 * u), "M per chiudere", 15, HudKit.Parchment, TextAnchor.MiddleCenter);
            // Place dots use limit 0.5, the circle inscribed in the square, and are skipped
            // outside it. For example, Pietralta at (-60,120) maps to (-0.171,-0.314), length
            // 0.36, so both its dot and its label are drawn.
            for (int i = 0; i < Places.Length; i++)
                if (Mark(r, BigCenter, BigHalf, PlacePos[i], HudKit.Parchment, 9f * u, false, 0.5f))
                {
                    // 2 × BigHalf is the same normalisation that Mark uses. It is repeated here so
                    // the label can sit under the dot Mark has just drawn.
                    var off = new Vector2((PlacePos[i].x - BigCenter.x) / (2f * BigHalf), -(PlacePos[i].z - BigCenter.z) / (2f * BigHalf));
                    var o = r.center + off * r.width;
                    HudKit.Text(new Rect(o.x - 110 * u, o.y + 6 * u, 220 * u, 22 * u), Places[i], 15, HudKit.Parchment);
                }
            // Live markers are drawn over the captured image, centred on BigCenter rather than on
            // the player.
            Markers(r, BigCenter, BigHalf, 0.5f, u);
            if (p != null) PlayerArrow(r, BigCenter, BigHalf, p, u, 24f);
        }
    }
}
