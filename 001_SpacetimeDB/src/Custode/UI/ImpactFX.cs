/*
 * Hit turns a damage or heal text into feedback. It parses the number, emits sparks through one
 * shared world-space particle system, plays a sound, and near the player adds camera shake and a
 * brief hitstop. Burst builds the particle system and a single point light on first use, then
 * moves that light to each new hit. The static FlashUntil, StopUntil and Stopped fields link these
 * calls to ImpactTicker, which sits on the light object and each frame restores the time scale and
 * switches the flash off once their times pass.
 */
using UnityEngine;
using UnityEngine.Rendering;
using Custode.Art;

namespace Custode.UI
{
    /// <summary>Effetti d'impatto leggeri: un unico sistema di scintille condiviso e un
    /// piccolo lampo di luce sul punto colpito.</summary>
    public static class ImpactFX
    {
        static ParticleSystem ps;
        static Light flash;
        static Material glow;

        public static float FlashUntil;
        public static float StopUntil;
        public static bool Stopped;

        /// <summary>Riferimento al lampo per lo smorzamento fatto dal ticker.</summary>
        public static Light Flash => flash;

        /// <summary>Il materiale luminoso comune alle scintille, ricavato da Art/Volto.</summary>
        public static Material GlowMaterial()
        {
            // Cached after the first successful build; if the Art/Volto resource is missing, every
            // call returns null and renderers keep their default material.
            if (glow != null)
            {
                return glow;
            }
            Material src = Resources.Load<Material>("Art/Volto");
            if (src == null)
            {
                return null;
            }
            // A copy, so setting the 32-pixel soft dot as base map and _Glow leaves the loaded
            // asset untouched.
            glow = new Material(src) { name = "Scintille" };
            glow.SetTexture("_BaseMap", HudKit.Dot(32));
            glow.SetFloat("_Glow", 1f);
            return glow;
        }

        /// <summary>Un sistema particellare composto a mano, senza prefab: particelle bianche
        /// che compaiono e sfumano.</summary>
        public static ParticleSystem MakeSystem(string name, Transform parent, int max)
        {
            GameObject go = new GameObject(name);
            // Parented systems live and die with their parent; unparented ones are kept across
            // scene loads.
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            else
            {
                UnityEngine.Object.DontDestroyOnLoad(go);
            }
            ParticleSystem s = go.AddComponent<ParticleSystem>();
            // Stopped and cleared at once, so nothing appears before the setup below is done.
            s.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
            var main = s.main;
            main.loop = true;
            main.playOnAwake = false;
            main.maxParticles = max;
            // World simulation leaves emitted sparks where they were born even if the parent
            // moves.
            main.simulationSpace = ParticleSystemSimulationSpace.World;
            var em = s.emission;
            // A zero rate means particles appear only through explicit Emit calls.
            em.rateOverTime = 0f;
            var col = s.colorOverLifetime;
            col.enabled = true;
            Gradient g = new Gradient();
            // Alpha rises from 0 to full by 12% of the lifetime and fades back to 0 at its end, so
            // sparks pop in and then fade out.
            g.SetKeys(
                new GradientColorKey[]
                {
                    new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f),
                },
                new GradientAlphaKey[]
                {
                    new GradientAlphaKey(0f, 0f), new GradientAlphaKey(1f, 0.12f),
                    new GradientAlphaKey(0f, 1f),
                });
            col.color = g;
            ParticleSystemRenderer rend = go.GetComponent<ParticleSystemRenderer>();
            Material glow = GlowMaterial();
            if (glow != null)
            {
                rend.sharedMaterial = glow;
            }
            rend.shadowCastingMode = ShadowCastingMode.Off;
            rend.receiveShadows = false;
            return s;
        }

        static void Ensure()
        {
            if (ps != null)
            {
                return;
            }
            // One system with up to 800 live sparks, shared by every hit.
            ps = MakeSystem("Scintille", null, 800);
            var main = ps.main;
            main.startLifetime = new ParticleSystem.MinMaxCurve(0.25f, 0.6f);
            main.startSpeed = new ParticleSystem.MinMaxCurve(2.0f, 6.5f);
            main.startSize = new ParticleSystem.MinMaxCurve(0.05f, 0.17f);
            main.gravityModifier = 0.9f;
            var shape = ps.shape;
            shape.shapeType = ParticleSystemShapeType.Sphere;
            shape.radius = 0.15f;
            var sz = ps.sizeOverLifetime;
            sz.enabled = true;
            // Each spark shrinks linearly to 15% of its start size over its life.
            sz.size = new ParticleSystem.MinMaxCurve(1f, AnimationCurve.Linear(0, 1f, 1, 0.15f));
            ps.Play();

            GameObject lg = new GameObject("LampoColpo");
            UnityEngine.Object.DontDestroyOnLoad(lg);
            flash = lg.AddComponent<Light>();
            flash.type = LightType.Point;
            flash.range = 5f;
            flash.intensity = 0f;
            flash.shadows = LightShadows.None;
            // Starts switched off; Burst enables it, and the ticker switches it off again.
            flash.enabled = false;
            lg.AddComponent<ImpactTicker>();
        }

        /// <summary>Colpo andato a segno: scintille nel colore del danno, più numerose per i
        /// colpi forti, il suono, e vicino al giocatore uno scossone e un breve
        /// rallentamento per i colpi pesanti.</summary>
        public static void Hit(Vector3 pos, string text, Color color, float scale)
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            string t = text.Trim();
            bool heal = t.StartsWith("+");
            // Accepts texts such as "-37" or "+12 vita": the sign is dropped, and the first
            // space-separated word must parse as an integer, otherwise the call has no effect.
            if (!int.TryParse(t.TrimStart('-', '+').Split(' ')[0], out int dmg))
            {
                return;
            }
            // Heals always emit 10 soft sparks. Damage emits 10 + dmg / 4 with integer division,
            // clamped to 10..44, so 40 damage gives 20 and 136 or more gives 44.
            Burst(pos + Vector3.up * 0.2f, color,
                heal ? 10 : Mathf.Clamp(10 + dmg / 4, 10, 44), heal);
            if (heal)
            {
                SoundFX.Heal(pos);
            }
            else
            {
                SoundFX.Hit(pos, dmg >= 30 || scale > 1.2f);
            }
            if (heal)
            {
                return;
            }
            // Scossone solo entro otto metri dal giocatore; i colpi pesanti fermano anche il
            // tempo per un attimo.
            Transform pt = HudKit.Player;
            // A sqrMagnitude below 64 means closer than 8 metres, without a square root.
            if (pt != null && ((pt.position - pos).sqrMagnitude < 64f))
            {
                // Amplitude is 0.03 + 0.0015 per damage point, clamped to 0.03..0.16, then
                // multiplied by scale when scale exceeds 1. For example, 40 damage at scale 1
                // gives 0.09. CameraShake keeps the larger of this and any running shake, capped
                // at 0.30.
                CameraShake.Add(Mathf.Clamp(0.03f + dmg * 0.0015f, 0.03f, 0.16f)
                    * Mathf.Max(1f, scale));
            }
            if (dmg >= 25 && pt && ((pt.position - pos).sqrMagnitude < 64f))
            {
                // Unscaled time, because the ticker slows Time.timeScale during this 0.05-second
                // window.
                ImpactFX.StopUntil = Time.unscaledTime + 0.05f;
            }
        }

        public static void Burst(Vector3 pos, Color c, int n, bool soft)
        {
            Ensure();
            // applyShapeToPosition spreads the sparks over the 0.15-radius sphere set in Ensure,
            // around pos.
            ParticleSystem.EmitParams ep = new ParticleSystem.EmitParams
            {
                position = pos,
                startColor = c,
                applyShapeToPosition = true,
            };
            if (soft)
            {
                // Soft bursts override the random speed and lifetime, so sparks drift upward at
                // 1.6 and live 1.1 seconds.
                ep.velocity = Vector3.up * 1.6f;
                ep.startLifetime = 1.1f;
            }
            ps.Emit(ep, n);

            // One light serves all hits, so the latest burst moves and recolours it.
            flash.transform.position = pos + Vector3.up * 0.3f;
            flash.color = c;
            flash.intensity = soft ? 1.6f : 3.2f;
            flash.enabled = true;
            // Measured in scaled time: heals glow for 0.25 seconds and hits for 0.09.
            FlashUntil = Time.time + (soft ? 0.25f : 0.09f);
        }
    }

    /// <summary>Spegne il lampo a colpo finito e riporta il tempo alla normalità dopo il
    /// rallentamento.</summary>
    public class ImpactTicker : MonoBehaviour
    {
        void Update()
        {
            if (Time.unscaledTime < ImpactFX.StopUntil)
            {
                // Only slows time when the scale is above 0.2, so a scale already set lower, such
                // as 0, is left alone and Stopped stays false.
                if (Time.timeScale > 0.2f)
                {
                    Time.timeScale = 0.12f;
                    ImpactFX.Stopped = true;
                }
            }
            else if (ImpactFX.Stopped)
            {
                // Stopped ensures the scale is reset to 1 only after this ticker slowed it.
                Time.timeScale = 1f;
                ImpactFX.Stopped = false;
            }
            Light flash = ImpactFX.Flash;
            if (flash != null && flash.enabled && Time.time > ImpactFX.FlashUntil)
            {
                flash.intensity = 0f;
                flash.enabled = false;
            }
        }
    }
}
