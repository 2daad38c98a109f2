// Headless stand-in for the Unity engine: render data holders (shaders, materials, textures, meshes, renderers,
// lights, text meshes, lines, trails), the camera with a real projection, render settings and Resources.
// Nothing is drawn; each holder keeps what is set on it.
using System;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public enum LightType { Spot = 0, Directional = 1, Point = 2 }
    public enum LightShadows { None = 0, Hard = 1, Soft = 2 }
    public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
    public enum TextureFormat { RGBA32 = 4 }
    public enum RenderTextureFormat { ARGB32 = 0 }
    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
    public enum TextAlignment { Left = 0, Center = 1, Right = 2 }

    public sealed class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        /// <summary>No shader of the project is present headless.</summary>
        public static Shader Find(string name) => null;

        /// <summary>
        /// Ids here are handed out as 1, 2, 3 and so on, in the order names are first asked for.
        /// Unity uses its own values, so code should not rely on the numbers.
        /// </summary>
        public static int PropertyToID(string name)
        {
            if (!ids.TryGetValue(name, out int id)) ids[name] = id = ids.Count + 1;
            return id;
        }

        internal static readonly Dictionary<string, object> globals = new Dictionary<string, object>();

        public static void SetGlobalFloat(string name, float value) => globals[name] = value;
        public static void SetGlobalColor(string name, Color value) => globals[name] = value;
    }

    public class Material : Object
    {
        static readonly string[] LitProperties = { "_BaseColor", "_Color", "_BaseMap", "_MainTex", "_EmissionColor" };
        internal static Material Default => new Material((Shader)null) { name = "Default-Material" };

        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        readonly Shader shaderRef;

        public Material(Shader shader)
        {
            shaderRef = shader;
            foreach (string p in LitProperties) values[p] = null;
        }

        public Material(Material source)
        {
            shaderRef = source.shaderRef;
            values = new Dictionary<string, object>(source.values);
            renderQueue = source.renderQueue;
            name = source.name;
        }

        public Shader shader => shaderRef;
        /// <summary>
        /// Fixed at 2000 with no setter in this stub. In Unity, renderQueue can be set and defaults
        /// to the shader's queue.
        /// </summary>
        public int renderQueue { get; } = 2000;
        public bool enableInstancing { get; set; }

        /// <summary>
        /// A property counts as present here if it is one of the five lit names seeded by the
        /// shader constructor or was ever set. In Unity the answer depends on the material's
        /// shader.
        /// </summary>
        public bool HasProperty(string name) => values.ContainsKey(name);
        public void SetColor(string name, Color value) => values[name] = value;
        public Color GetColor(string name) => values.TryGetValue(name, out object v) && v is Color c ? c : Color.white;
        public void SetFloat(string name, float value) => values[name] = value;
        public void SetTexture(string name, Texture value) => values[name] = value;
        public Texture GetTexture(string name) => values.TryGetValue(name, out object v) ? v as Texture : null;
    }

    public sealed class MaterialPropertyBlock
    {
        readonly Dictionary<int, object> values = new Dictionary<int, object>();

        public void SetColor(int nameID, Color value) => values[nameID] = value;
    }

    public class Texture : Object
    {
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
    }

    public sealed class Texture2D : Texture
    {
        static Texture2D white;
        readonly int w, h;
        readonly Color[] pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        /// <summary>
        /// The format and mipChain arguments are ignored here.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            w = width;
            h = height;
            pixels = new Color[Math.Max(0, width * height)];
        }

        public static Texture2D whiteTexture
        {
            get
            {
                if (white == null)
                {
                    white = new Texture2D(4, 4) { name = "UnityWhite" };
                    for (int i = 0; i < white.pixels.Length; i++) white.pixels[i] = Color.white;
                }
                return white;
            }
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < w && y < h) pixels[y * w + x] = color;
        }

        public void Apply() { }
    }

    public sealed class RenderTexture : Texture
    {
        internal readonly int width, height;

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.width = width;
            this.height = height;
        }

        public int antiAliasing { get; set; } = 1;
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; internal set; }
    }

    public sealed class Mesh : Object
    {
        Vector3[] verts = Array.Empty<Vector3>();

        public Vector3[] vertices { get => verts; set => verts = value ?? Array.Empty<Vector3>(); }
        public int[] triangles { get; set; } = Array.Empty<int>();
        /// <summary>
        /// A new mesh here starts with bounds of size one. Unity's start at size zero until they
        /// are set or recalculated.
        /// </summary>
        public Bounds bounds { get; set; } = new Bounds(Vector3.zero, Vector3.one);

        public void SetVertices(List<Vector3> inVertices) => verts = inVertices.ToArray();
        public void SetTriangles(List<int> inTriangles, int submesh) => triangles = inTriangles.ToArray();
        /// <summary>
        /// UVs are dropped and normals are never computed in this stub.
        /// </summary>
        public void SetUVs(int channel, List<Vector2> uvs) { }
        public void RecalculateNormals() { }

        public void RecalculateBounds()
        {
            if (verts.Length == 0) { bounds = new Bounds(Vector3.zero, Vector3.zero); return; }
            Vector3 lo = verts[0], hi = verts[0];
            foreach (Vector3 v in verts) { lo = Vector3.Min(lo, v); hi = Vector3.Max(hi, v); }
            bounds = new Bounds((lo + hi) * 0.5f, hi - lo);
        }
    }

    public sealed class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
    }

    public class Renderer : Component
    {
        Material[] mats = Array.Empty<Material>();
        MaterialPropertyBlock block;

        public bool enabled { get; set; } = true;
        internal override bool IsEnabled => enabled;

        public Material sharedMaterial
        {
            get => mats.Length > 0 ? mats[0] : null;
            set => mats = new[] { value };
        }

        public Material[] sharedMaterials
        {
            // Unity's materials property hands out per-renderer copies. This stub returns the same
            // shared Material objects in a new array.
            get => (Material[])mats.Clone();
            set => mats = value == null ? Array.Empty<Material>() : (Material[])value.Clone();
        }

        public Material[] materials => (Material[])mats.Clone();

        public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
        public bool receiveShadows { get; set; } = true;

        /// <summary>World bounds of the mesh, scaled and moved with the transform.</summary>
        public Bounds bounds
        {
            get
            {
                Mesh m = GetComponent<MeshFilter>()?.sharedMesh;
                Bounds local = m != null ? m.bounds : new Bounds(Vector3.zero, Vector3.zero);
                Vector3 s = transform.lossyScale;
                // Rotation is ignored here: the size is only scaled. Unity's bounds are the
                // axis-aligned box around the rotated mesh.
                Vector3 size = local.extents * 2f;
                size = new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z));
                return new Bounds(transform.LocalToWorld(local.center), size);
            }
        }

        /// <summary>
        /// Left empty here, so the given block keeps its own values. Unity fills it with the block
        /// stored on the renderer.
        /// </summary>
        public void GetPropertyBlock(MaterialPropertyBlock properties) { }
        public void SetPropertyBlock(MaterialPropertyBlock properties) { block = properties; }
    }

    public sealed class MeshRenderer : Renderer { }
    public sealed class SkinnedMeshRenderer : Renderer { }

    public sealed class Light : Behaviour
    {
        public LightType type { get; set; } = LightType.Point;
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
        public float range { get; set; } = 10f;
        public LightShadows shadows { get; set; }
        public float shadowStrength { get; set; } = 1f;
    }

    public sealed class Camera : Behaviour
    {
        /// <summary>
        /// Unity answers null when no enabled camera is tagged MainCamera. This stub falls back to
        /// the first enabled camera that renders to the screen.
        /// </summary>
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Camera c in Engine.FindAll<Camera>())
                {
                    if (!c.enabled) continue;
                    if (c.gameObject.tag == "MainCamera") return c;
                    if (first == null && c.targetTexture == null) first = c;
                }
                return first;
            }
        }

        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; }
        public RenderTexture targetTexture { get; set; }
        public float depth { get; set; }
        public bool allowHDR { get; set; } = true;
        public bool allowMSAA { get; set; } = true;
        public int cullingMask { get; set; } = -1;

        /// <summary>Pixels from the bottom left; z is the depth in front of the camera (negative behind it).</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            float w = targetTexture != null ? targetTexture.width : Screen.width;
            float h = targetTexture != null ? targetTexture.height : Screen.height;
            float aspect = h > 0f ? w / h : 1f;
            Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float nx, ny;
            if (orthographic)
            {
                nx = v.x / (orthographicSize * aspect);
                ny = v.y / orthographicSize;
            }
            else
            {
                float z = Math.Abs(v.z) < 1e-6f ? 1e-6f : v.z;
                float t = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
                nx = v.x / (z * t * aspect);
                ny = v.y / (z * t);
            }
            return new Vector3((nx * 0.5f + 0.5f) * w, (ny * 0.5f + 0.5f) * h, v.z);
        }

        /// <summary>Runs the render pipeline's per-camera events, as a frame's rendering would.</summary>
        internal static void RenderAll()
        {
            foreach (Camera c in Engine.FindAll<Camera>())
            {
                if (!c.enabled) continue;
                try
                {
                    RenderPipelineManager.Begin(c);
                    RenderPipelineManager.End(c);
                }
                catch (Exception e)
                {
                    Engine.Report("camera rendering", e);
                }
            }
        }
    }

    public static class Graphics
    {
        public static void DrawTexture(Rect screenRect, Texture texture, Material mat) { }

        public static void RenderMeshInstanced(RenderParams rparams, Mesh mesh, int submeshIndex, List<Matrix4x4> instanceData,
            int instanceCount, int startInstance) { }
    }

    public struct RenderParams
    {
        public RenderParams(Material mat)
        {
            material = mat;
            shadowCastingMode = ShadowCastingMode.On;
            receiveShadows = true;
            renderingLayerMask = 1;
        }

        internal Material material;
        public ShadowCastingMode shadowCastingMode { get; set; }
        public bool receiveShadows { get; set; }
        public uint renderingLayerMask { get; set; }
    }

    public sealed class Font : Object
    {
        public Material material { get; } = new Material((Shader)null) { name = "Font Material" };
    }

    [RequireComponent(typeof(MeshRenderer))]
    public sealed class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Font font { get; set; }
        public int fontSize { get; set; }
        public float characterSize { get; set; } = 1f;
        public TextAnchor anchor { get; set; }
        public TextAlignment alignment { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public sealed class LineRenderer : Renderer
    {
        Vector3[] points = Array.Empty<Vector3>();

        public int positionCount
        {
            get => points.Length;
            set => Array.Resize(ref points, Math.Max(0, value));
        }

        public bool useWorldSpace { get; set; } = true;
        public float widthMultiplier { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public bool loop { get; set; }

        public void SetPosition(int index, Vector3 position)
        {
            if (index >= 0 && index < points.Length) points[index] = position;
        }
    }

    public sealed class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        public float minVertexDistance { get; set; } = 0.1f;
        public AnimationCurve widthCurve { get; set; }
        public Gradient colorGradient { get; set; }
        public bool emitting { get; set; } = true;
    }

    public struct GradientColorKey
    {
        internal Color color;
        internal float time;

        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    public struct GradientAlphaKey
    {
        internal float alpha, time;

        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    public sealed class Gradient
    {
        GradientColorKey[] colorKeys = Array.Empty<GradientColorKey>();
        GradientAlphaKey[] alphaKeys = Array.Empty<GradientAlphaKey>();

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            this.colorKeys = colorKeys;
            this.alphaKeys = alphaKeys;
        }
    }

    public struct Keyframe
    {
        internal float time, value;

        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    public sealed class AnimationCurve
    {
        readonly Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) =>
            new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
    }

    public static class RenderSettings
    {
        public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f);
        public static Color ambientSkyColor { get; set; } = new Color(0.2f, 0.2f, 0.2f);
        public static Color ambientEquatorColor { get; set; } = new Color(0.11f, 0.13f, 0.13f);
        public static Color ambientGroundColor { get; set; } = new Color(0.05f, 0.04f, 0.04f);
        public static float ambientIntensity { get; set; } = 1f;
        public static AmbientMode ambientMode { get; set; } = AmbientMode.Skybox;
        public static bool fog { get; set; }
        public static Color fogColor { get; set; } = Color.gray;
        public static float fogDensity { get; set; } = 0.01f;
        public static float fogEndDistance { get; set; } = 300f;
        public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;

        /// <summary>The first directional light of the scene.</summary>
        public static Light sun
        {
            get
            {
                foreach (Light l in Engine.FindAll<Light>())
                    if (l.type == LightType.Directional) return l;
                return null;
            }
        }
    }

    public static class Resources
    {
        /// <summary>The project's asset folders are not present headless: every load answers null.</summary>
        public static T Load<T>(string path) where T : Object => null;

        public static T GetBuiltinResource<T>(string path) where T : Object
        {
            // Any path gives a new font named after that path. Unity only knows its own built-in
            // names.
            if (typeof(T) == typeof(Font)) return (T)(Object)new Font { name = path };
            return null;
        }
    }

    public sealed class Terrain : Behaviour
    {
        /// <summary>No terrain is present headless.</summary>
        public static Terrain activeTerrain => null;

        /// <summary>
        /// No heightmap here: every point gets the terrain's own y.
        /// </summary>
        public float SampleHeight(Vector3 worldPosition) => transform.position.y;
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off = 0, On = 1, TwoSided = 2, ShadowsOnly = 3 }
    public enum AmbientMode { Skybox = 0, Trilight = 1, Flat = 3 }

    public struct ScriptableRenderContext { }

    public static class RenderPipelineManager
    {
        public static event Action<ScriptableRenderContext, Camera> beginCameraRendering;
        public static event Action<ScriptableRenderContext, Camera> endCameraRendering;

        internal static void Begin(Camera c) => beginCameraRendering?.Invoke(default, c);
        internal static void End(Camera c) => endCameraRendering?.Invoke(default, c);

        internal static void Reset()
        {
            beginCameraRendering = null;
            endCameraRendering = null;
        }
    }

    public class RenderPipelineAsset : ScriptableObject { }

    public static class GraphicsSettings
    {
        /// <summary>No render pipeline asset is loaded headless.</summary>
        public static RenderPipelineAsset currentRenderPipeline => null;
    }

    public class VolumeParameter<T>
    {
        internal T value;

        internal VolumeParameter(T value) { this.value = value; }

        /// <summary>
        /// Unity clamps the value of min and clamped parameters and marks the parameter as
        /// overridden. This stub stores the value as given, and its min and max arguments are
        /// ignored.
        /// </summary>
        public void Override(T x) { value = x; }
    }

    public sealed class FloatParameter : VolumeParameter<float>
    {
        public FloatParameter(float value) : base(value) { }
    }

    public sealed class MinFloatParameter : VolumeParameter<float>
    {
        public MinFloatParameter(float value, float min) : base(value) { }
    }

    public sealed class ClampedFloatParameter : VolumeParameter<float>
    {
        public ClampedFloatParameter(float value, float min, float max) : base(value) { }
    }

    public sealed class ColorParameter : VolumeParameter<Color>
    {
        public ColorParameter(Color value) : base(value) { }
    }

    public class VolumeComponent : ScriptableObject
    {
        public bool active { get; set; } = true;
    }

    public sealed class VolumeProfile : ScriptableObject
    {
        readonly List<VolumeComponent> components = new List<VolumeComponent>();

        public bool TryGet<T>(out T component) where T : VolumeComponent
        {
            foreach (VolumeComponent c in components)
                if (c is T t) { component = t; return true; }
            component = null;
            return false;
        }

        public T Add<T>(bool overrides) where T : VolumeComponent
        {
            // The overrides argument is ignored. Adding the same type twice keeps both here, while
            // Unity throws.
            var c = (T)Activator.CreateInstance(typeof(T), true);
            components.Add(c);
            return c;
        }
    }

    public sealed class Volume : Behaviour
    {
        public VolumeProfile profile { get; set; }
        public bool isGlobal { get; set; } = true;
        public float priority { get; set; }
    }
}

namespace UnityEngine.Rendering.Universal
{
    public enum TonemappingMode { None = 0, Neutral = 1, ACES = 2 }

    public sealed class TonemappingModeParameter : VolumeParameter<TonemappingMode>
    {
        public TonemappingModeParameter(TonemappingMode value) : base(value) { }
    }

    public sealed class Bloom : VolumeComponent
    {
        public MinFloatParameter threshold = new MinFloatParameter(0.9f, 0f);
        public MinFloatParameter intensity = new MinFloatParameter(0f, 0f);
        public ClampedFloatParameter scatter = new ClampedFloatParameter(0.7f, 0f, 1f);
        public ColorParameter tint = new ColorParameter(Color.white);
    }

    public sealed class ColorAdjustments : VolumeComponent
    {
        public FloatParameter postExposure = new FloatParameter(0f);
        public ClampedFloatParameter contrast = new ClampedFloatParameter(0f, -100f, 100f);
        public ClampedFloatParameter saturation = new ClampedFloatParameter(0f, -100f, 100f);
    }

    public sealed class Tonemapping : VolumeComponent
    {
        public TonemappingModeParameter mode = new TonemappingModeParameter(TonemappingMode.None);
    }

    public sealed class SplitToning : VolumeComponent
    {
        public ColorParameter shadows = new ColorParameter(Color.gray);
        public ColorParameter highlights = new ColorParameter(Color.gray);
        public ClampedFloatParameter balance = new ClampedFloatParameter(0f, -100f, 100f);
    }

    public sealed class Vignette : VolumeComponent
    {
        public ColorParameter color = new ColorParameter(new Color(0f, 0f, 0f));
        public ClampedFloatParameter intensity = new ClampedFloatParameter(0f, 0f, 1f);
        public ClampedFloatParameter smoothness = new ClampedFloatParameter(0.2f, 0.01f, 1f);
    }

    public sealed class UniversalAdditionalCameraData : Component
    {
        public bool renderPostProcessing { get; set; }
        public bool renderShadows { get; set; } = true;
        public bool requiresColorTexture { get; set; }
        public bool requiresDepthTexture { get; set; }
    }

    public sealed class UniversalRenderPipelineAsset : RenderPipelineAsset
    {
        public float renderScale { get; set; } = 1f;
        public float shadowDistance { get; set; } = 50f;
        public int msaaSampleCount { get; set; } = 1;
    }

    public static class CameraExtensions
    {
        /// <summary>The URP data beside the camera, added on first request as the pipeline does.</summary>
        public static UniversalAdditionalCameraData GetUniversalAdditionalCameraData(this Camera camera)
        {
            var d = camera.GetComponent<UniversalAdditionalCameraData>();
            return d != null ? d : camera.gameObject.AddComponent<UniversalAdditionalCameraData>();
        }
    }
}
