// Headless stand-in for the Unity engine: particle systems, animators and audio as inert holders that keep what is
// set on them (no simulation, no sound).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }
    public enum ParticleSystemSimulationSpace { Local = 0, World = 1, Custom = 2 }
    public enum ParticleSystemShapeType { Sphere = 0, Box = 5, Circle = 10 }
    public enum ParticleSystemRenderMode { Billboard = 0, Stretch = 1 }
    public enum AudioRolloffMode { Logarithmic = 0, Linear = 1 }

    public enum HumanBodyBones
    {
        Hips = 0, LeftUpperLeg = 1, RightUpperLeg = 2, LeftLowerLeg = 3, RightLowerLeg = 4, LeftFoot = 5, RightFoot = 6,
        Spine = 7, Chest = 8, Neck = 9, Head = 10, LeftShoulder = 11, RightShoulder = 12, LeftUpperArm = 13,
        RightUpperArm = 14, LeftLowerArm = 15, RightLowerArm = 16, LeftHand = 17, RightHand = 18, LeftToes = 19,
        RightToes = 20, UpperChest = 54,
    }

    [RequireComponent(typeof(ParticleSystemRenderer))]
    public sealed class ParticleSystem : Component
    {
        bool playing;
        internal MinMaxCurve startLifetime = new MinMaxCurve(5f), startSpeed = new MinMaxCurve(5f), startSize = new MinMaxCurve(1f);
        internal MinMaxGradient startColor = Color.white;
        internal MinMaxCurve gravityModifier, rateOverTime = new MinMaxCurve(10f), size = new MinMaxCurve(1f);
        internal int maxParticles = 1000;
        internal bool loop = true, playOnAwake = true, emissionOn = true, colorOn, sizeOn, noiseOn;
        internal ParticleSystemSimulationSpace simulationSpace;
        internal ParticleSystemShapeType shapeType = ParticleSystemShapeType.Sphere;
        internal float shapeRadius = 1f, noiseStrength = 1f, noiseFrequency = 0.5f;
        internal Vector3 shapeScale = Vector3.one, shapeRotation;
        internal MinMaxGradient lifetimeColor;
        internal int emitted;

        public bool isEmitting => playing && emissionOn;

        public void Play() { playing = true; }
        /// <summary>
        /// Stop only clears the playing flag, whatever the arguments; there are no particles to
        /// stop or clear in this stub, unlike Unity.
        /// </summary>
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior) { playing = false; }
        /// <summary>
        /// Emit only adds count to a tally and ignores the parameters, where Unity spawns that many
        /// particles.
        /// </summary>
        public void Emit(EmitParams emitParams, int count) { emitted += count; }

        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);
        public ShapeModule shape => new ShapeModule(this);
        public ColorOverLifetimeModule colorOverLifetime => new ColorOverLifetimeModule(this);
        public SizeOverLifetimeModule sizeOverLifetime => new SizeOverLifetimeModule(this);
        public NoiseModule noise => new NoiseModule(this);

        public struct MinMaxCurve
        {
            internal float min, max;
            internal AnimationCurve curve;

            public MinMaxCurve(float constant) { min = max = constant; curve = null; }
            public MinMaxCurve(float min, float max) { this.min = min; this.max = max; curve = null; }
            public MinMaxCurve(float multiplier, AnimationCurve curve) { min = max = multiplier; this.curve = curve; }

            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        public struct MinMaxGradient
        {
            internal Color color;
            internal Gradient gradient;

            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient { color = color };
            public static implicit operator MinMaxGradient(Gradient gradient) => new MinMaxGradient { gradient = gradient, color = Color.white };
        }

        public struct EmitParams
        {
            public Vector3 position { get; set; }
            public Vector3 velocity { get; set; }
            public float startLifetime { get; set; }
            public Color32 startColor { get; set; }
            public bool applyShapeToPosition { get; set; }
        }

        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }

            public MinMaxCurve startLifetime { get => ps.startLifetime; set => ps.startLifetime = value; }
            public MinMaxCurve startSpeed { get => ps.startSpeed; set => ps.startSpeed = value; }
            public MinMaxCurve startSize { get => ps.startSize; set => ps.startSize = value; }
            public MinMaxGradient startColor { get => ps.startColor; set => ps.startColor = value; }
            public MinMaxCurve gravityModifier { get => ps.gravityModifier; set => ps.gravityModifier = value; }
            public int maxParticles { get => ps.maxParticles; set => ps.maxParticles = value; }
            public bool loop { get => ps.loop; set => ps.loop = value; }
            public bool playOnAwake { get => ps.playOnAwake; set => ps.playOnAwake = value; }
            public ParticleSystemSimulationSpace simulationSpace { get => ps.simulationSpace; set => ps.simulationSpace = value; }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem ps;
            internal EmissionModule(ParticleSystem ps) { this.ps = ps; }

            public bool enabled { get => ps.emissionOn; set => ps.emissionOn = value; }
            public MinMaxCurve rateOverTime { get => ps.rateOverTime; set => ps.rateOverTime = value; }
        }

        public struct ShapeModule
        {
            readonly ParticleSystem ps;
            internal ShapeModule(ParticleSystem ps) { this.ps = ps; }

            public ParticleSystemShapeType shapeType { get => ps.shapeType; set => ps.shapeType = value; }
            public float radius { get => ps.shapeRadius; set => ps.shapeRadius = value; }
            public Vector3 scale { get => ps.shapeScale; set => ps.shapeScale = value; }
            public Vector3 rotation { get => ps.shapeRotation; set => ps.shapeRotation = value; }
        }

        public struct ColorOverLifetimeModule
        {
            readonly ParticleSystem ps;
            internal ColorOverLifetimeModule(ParticleSystem ps) { this.ps = ps; }

            public bool enabled { get => ps.colorOn; set => ps.colorOn = value; }
            public MinMaxGradient color { get => ps.lifetimeColor; set => ps.lifetimeColor = value; }
        }

        public struct SizeOverLifetimeModule
        {
            readonly ParticleSystem ps;
            internal SizeOverLifetimeModule(ParticleSystem ps) { this.ps = ps; }

            public bool enabled { get => ps.sizeOn; set => ps.sizeOn = value; }
            public MinMaxCurve size { get => ps.size; set => ps.size = value; }
        }

        public struct NoiseModule
        {
            readonly ParticleSystem ps;
            internal NoiseModule(ParticleSystem ps) { this.ps = ps; }

            public bool enabled { get => ps.noiseOn; set => ps.noiseOn = value; }
            /// <summary>
            /// The setter keeps only value.max, so a range's minimum or a curve is lost and reads
            /// back as a constant, while Unity keeps the whole MinMaxCurve.
            /// </summary>
            public MinMaxCurve strength { get => ps.noiseStrength; set => ps.noiseStrength = value.max; }
            public float frequency { get => ps.noiseFrequency; set => ps.noiseFrequency = value; }
        }
    }

    public sealed class ParticleSystemRenderer : Renderer
    {
        public ParticleSystemRenderMode renderMode { get; set; }
        public float lengthScale { get; set; } = 2f;
        public float velocityScale { get; set; }
    }

    public sealed class Avatar : Object { }
    public class RuntimeAnimatorController : Object { }
    public sealed class AnimationEvent { }

    public sealed class AnimatorControllerParameter
    {
        public string name { get; internal set; }
        public int nameHash => Animator.StringToHash(name);
    }

    public sealed class Animator : Behaviour
    {
        readonly Dictionary<int, object> values = new Dictionary<int, object>();

        /// <summary>A stable hash of the name (FNV-1a).</summary>
        public static int StringToHash(string name)
        {
            unchecked
            {
                uint h = 2166136261;
                foreach (char c in name ?? "") { h ^= c; h *= 16777619; }
                return (int)h;
            }
        }

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public Avatar avatar { get; set; }
        public bool applyRootMotion { get; set; }

        /// <summary>Headless animators carry no humanoid rig.</summary>
        public bool isHuman => false;

        /// <summary>No controller asset is loaded, so no parameters are declared.</summary>
        public AnimatorControllerParameter[] parameters => Array.Empty<AnimatorControllerParameter>();

        public Transform GetBoneTransform(HumanBodyBones humanBoneId) => null;

        public void SetFloat(string name, float value) => values[StringToHash(name)] = value;
        public void SetFloat(int id, float value) => values[id] = value;
        public void SetBool(string name, bool value) => values[StringToHash(name)] = value;
        public void SetBool(int id, bool value) => values[id] = value;
        public void SetTrigger(string name) => values[StringToHash(name)] = true;
        public void SetTrigger(int id) => values[id] = true;
    }

    public sealed class AudioClip : Object
    {
        float[] data;

        /// <summary>
        /// Frequency and stream are ignored; the clip keeps only its name and a zero-filled buffer
        /// of lengthSamples × channels floats.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, data = new float[Math.Max(0, lengthSamples * channels)] };

        public bool SetData(float[] samples, int offsetSamples)
        {
            Array.Copy(samples, 0, data, offsetSamples, Math.Min(samples.Length, data.Length - offsetSamples));
            return true;
        }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public AudioRolloffMode rolloffMode { get; set; }

        /// <summary>
        /// Play and Stop do nothing in this stub, where Unity starts and stops the clip.
        /// </summary>
        public void Play() { }
        public void Stop() { }
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
    }
}
