/*
 * Builds every sound effect in code at startup and plays it through a fixed pool of positioned
 * AudioSources, plus two looping ambient sources. Awake renders each clip by sampling a function
 * of time through Make, then creates the pool. The static methods let other scripts trigger sounds
 * through the stored instance, and they do nothing until that instance exists. Update drives the
 * ambience from the scene's brightest directional light and from the player's movement: wind and
 * crickets cross-fade between day and night, birds chirp at random intervals by day, and footsteps
 * fire per distance walked.
 */
using System;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Custode.UI
{
    /// <summary>
    /// Effetti sonori generati in codice: niente file esterni da importare,
    /// tutto costruito come campioni PCM al primo avvio.
    /// Lo script si aggiunge come componente a un GameObject in scena.
    /// </summary>
    public class SoundFX : MonoBehaviour
    {
        /// <summary>
        /// The instance whose Awake ran last; the static entry points reach clips and the pool
        /// through it.
        /// </summary>
        static SoundFX inst;
        /// <summary>
        /// Scales every one-shot and the ambient volume targets; Update reads it each frame, so a
        /// change reaches the loops gradually through the volume ramp.
        /// </summary>
        public static float Volume = 0.8f;

        const int Rate = 22050;
        AudioClip hit, heavy, swing, step, chime, soft, bird, wind, crickets;
        readonly AudioClip[] spells = new AudioClip[4];

        AudioSource[] pool;
        int next;
        AudioSource windSrc, nightSrc;
        float birdAt = 0f;
        float stepDist = 0f;
        Vector3 lastP;
        Light sun;

        /// <summary>
        /// Uniform noise sample in [-1, 1).
        /// </summary>
        static float Noise(System.Random r) { return (float)(r.NextDouble() * 2 - 1); }

        /// <summary>
        /// Renders f over sec seconds at Rate samples per second into a mono clip, clamping each
        /// sample to [-1, 1]; e.g. 0.16 s gives 3528 samples, and a zero length still yields one
        /// sample. f gets the time in seconds and is called once per sample in ascending order,
        /// which the stateful filters in Awake rely on.
        /// </summary>
        static AudioClip Make(string name, float sec, Func<float, float> f)
        {
            int n = Mathf.Max(1, (int)(Rate * sec));
            var data = new float[n];
            for (int i = 0; i < n; i++) data[i] = Mathf.Clamp(f(i / (float)Rate), -1f, 1f);
            var c = AudioClip.Create(name, n, 1, Rate, false);
            c.SetData(data, 0);
            return c;
        }

        void Awake()
        {
            inst = this;
            // Fixed seed, so every clip comes out the same on each run; all generators share this
            // one source, so adding or reordering a Make call changes the noise of every clip
            // after it.
            var r = new System.Random(7);
            float lp = 0f; // filtro a un polo, stato tenuto dalla chiusura

            // un tono netto tagliato nel tempo: niente clic sul finale
            hit = Make("colpo", 0.16f, t => (Noise(r) * Mathf.Exp(-t * 30f) * 0.7f)
                                          + Mathf.Sin(6.2832f * 140f * t) * Mathf.Exp(-t * 25f) * 0.5f);
            // Same recipe as hit at half the pitch with slower decay, giving a longer, deeper
            // blow.
            heavy = Make("colpo_pesante", 0.35f, t => (Noise(r) * Mathf.Exp(-t * 14f) * 0.6f)
                                          + Mathf.Sin(6.2832f * 70f * t) * Mathf.Exp(-t * 10f) * 0.8f);
            swing = Make("fendente", 0.28f, t =>
            {
                // Each sample keeps 85% of the previous output and adds 15% fresh noise, smoothing
                // the hiss into a whoosh.
                lp = lp * 0.85f + Noise(r) * 0.15f;
                // Half a sine over the clip's 0.28 s, squared below, so the sound rises from zero
                // and returns to zero at both ends.
                float env = Mathf.Sin(Mathf.PI * t / 0.28f);
                return lp * env * env * 2.2f;                                 // soffio del colpo a vuoto
            });
            step = Make("passo", 0.1f, t => Mathf.Sin(6.2832f * 90f * t) * Mathf.Exp(-t * 40f) * 0.6f
                                           + Noise(r) * Mathf.Exp(-t * 60f) * 0.25f);
            // Each later note stays silent until its start time, then decays from there as if
            // freshly struck.
            chime = Make("campanella", 1.4f,                                   // tre note sfalsate nel tempo
                t => (Mathf.Sin(6.2832f * 784f * t) * Mathf.Exp(-t * 3.0f)
                    + (t > 0.12f ? Mathf.Sin(6.2832f * 988f * (t - 0.12f)) * Mathf.Exp(-(t - 0.12f) * 3.0f) : 0f)
                    + (t > 0.24f ? Mathf.Sin(6.2832f * 1175f * (t - 0.24f)) * Mathf.Exp(-(t - 0.24f) * 2.5f) : 0f)) * 0.3f);
            soft = Make("cura", 0.8f, t => (Mathf.Sin(6.2832f * 660f * t) + Mathf.Sin(6.2832f * 990f * t) * 0.5f)
                                          * Mathf.Exp(-t * 4f) * 0.25f);
            bird = Make("uccello", 0.35f, t =>                                // due cinguettii ascendenti
            {
                // Restarts every 0.17 s: the 0.35 s clip holds two full chirps and a 0.01 s tail
                // of a third.
                float loc = t % 0.17f;
                // Pitch sweeps from 2500 Hz to 4000 Hz across each chirp, while the half-sine on
                // the next line fades it in and out.
                float fq = 2500f + 1500f * (loc / 0.17f);
                return Mathf.Sin(6.2832f * fq * loc) * Mathf.Sin(Mathf.PI * loc / 0.17f) * 0.25f;
            });
            float wl = 0f;
            wind = Make("vento", 4f, t =>                                     // soffio continuo, ondeggia
            {
                // Far heavier smoothing than the swing (3% fresh noise per sample) leaves a low
                // rumble; the ×4 on the next line restores its level.
                wl = wl * 0.97f + Noise(r) * 0.03f;
                // Amplitude swings between 0.2 and 1 over exactly one period across the 4 s clip,
                // so it has the same value where the loop restarts.
                return wl * (0.6f + 0.4f * Mathf.Sin(6.2832f * t / 4f)) * 4f;
            });
            crickets = Make("grilli", 2f, t =>                                // trill ritmico, a scatti
            {
                // Sound only in the first 0.15 s of every 0.5 s, and within that window switched
                // on and off 30 times a second at half duty: four bursts over the 2 s clip.
                bool on = ((t % 0.5f) < 0.15f) && (((t * 30f) % 1f) < 0.5f);
                return Mathf.Sin(6.2832f * 4600f * t) * (on ? 1f : 0f) * 0.12f;
            });
            // filo di fiamma, filo di gelo che tintinna, accordo luminoso, tono vibrato
            float fl = 0f;
            spells[0] = Make("fuoco", 0.7f, t =>                              // crepitio a bassa frequenza
            {
                // Lighter smoothing than the wind, kept in its own state, over a 60 Hz hum, all
                // decaying together.
                fl = fl * 0.8f + Noise(r) * 0.2f;
                return (fl * 2.5f + Mathf.Sin(6.2832f * 60f * t) * 0.4f) * Mathf.Exp(-t * 4f);
            });
            spells[1] = Make("gelo", 0.8f, t => (Mathf.Sin(6.2832f * 1500f * t)
                                               + Mathf.Sin(6.2832f * 2250f * t) * 0.6f)
                                               * (0.6f + 0.4f * Mathf.Sin(6.2832f * 18f * t))
                                               * Mathf.Exp(-t * 4f) * 0.25f);
            spells[2] = Make("luce", 1f, t => (Mathf.Sin(6.2832f * 880f * t)
                                             + Mathf.Sin(6.2832f * 1320f * t) * 0.6f
                                             + Mathf.Sin(6.2832f * 1760f * t) * 0.3f)
                                             * Mathf.Exp(-t * 3.5f) * 0.25f);
            // The frequency term swings between 100 and 500 eight times a second, giving the
            // vibrato.
            spells[3] = Make("arcano", 0.8f, t => Mathf.Sin(6.2832f *
                                             (300f + 200f * Mathf.Sin(6.2832f * 8f * t)) * t)
                                             * Mathf.Exp(-t * 4f) * 0.4f);

            // Fourteen one-shot voices reused in turn by PlayAt; with more than 14 overlapping
            // sounds the oldest is cut off.
            pool = new AudioSource[14];
            for (int i = 0; i < pool.Length; i++)
            {
                var go = new GameObject("Suono");
                go.transform.SetParent(transform, false);
                var s = go.AddComponent<AudioSource>();
                s.playOnAwake = false;
                // Mostly 3D; with linear rolloff a sound plays at full level within 3 m and is
                // silent from 45 m.
                s.spatialBlend = 0.85f;
                s.minDistance = 3f;
                s.maxDistance = 45f;
                s.rolloffMode = AudioRolloffMode.Linear;
                pool[i] = s;
            }
            windSrc = Loop(wind);
            nightSrc = Loop(crickets);
        }

        /// <summary>
        /// Creates a non-spatial child source that loops c; it starts silent and is only heard once
        /// Update raises its volume.
        /// </summary>
        AudioSource Loop(AudioClip c)
        {
            var go = new GameObject("Ambiente");
            go.transform.SetParent(transform, false);
            var s = go.AddComponent<AudioSource>();
            s.clip = c;
            s.loop = true;
            s.spatialBlend = 0f;       // voce interna: senza prospettiva
            s.volume = 0f;
            s.Play();
            return s;
        }

        /// <summary>
        /// Takes the next voice round robin, whether or not it is still playing, and restarts it at
        /// pos. Returns quietly if the clip is missing or Awake has not built the pool.
        /// </summary>
        void PlayAt(AudioClip c, Vector3 pos, float vol, float pitch)
        {
            if (c == null || pool == null) return;
            var s = pool[next];
            next = (next + 1) % pool.Length;
            s.transform.position = pos;
            s.pitch = pitch;
            s.volume = vol * Volume;
            s.clip = c;
            s.Play();
        }

        // ---- chiamate dal resto del gioco ----
        public static void Hit(Vector3 p, bool strong)
        {
            if (inst == null) return;
            // Strong hits use the heavier clip at a higher level; pitch varies ±10% so repeats
            // differ.
            inst.PlayAt(strong ? inst.heavy : inst.hit, p, strong ? 0.9f : 0.7f, UnityEngine.Random.Range(0.9f, 1.1f));
        }
        public static void Heal(Vector3 p)
        {
            if (inst == null) return;
            inst.PlayAt(inst.soft, p, 0.5f, 1f);
        }
        public static void Swing(Vector3 p)
        {
            if (inst == null) return;
            inst.PlayAt(inst.swing, p, 0.5f, UnityEngine.Random.Range(0.9f, 1.15f));
        }
        public static void Spell(int element, Vector3 p)
        {
            if (inst == null) return;
            // Abs and %4 keep any element in range, e.g. 5 and -5 both select spells[1].
            inst.PlayAt(inst.spells[Mathf.Abs(element) % 4], p, 0.75f, UnityEngine.Random.Range(0.95f, 1.05f));
        }
        public static void Chime()
        {
            if (inst == null || Camera.main == null) return;
            // Played at the camera, so the 3D voice is heard at full level, like an interface cue.
            inst.PlayAt(inst.chime, Camera.main.transform.position, 0.8f, 1f);
        }

        /// <summary>
        /// Rescans for the brightest directional light only when the cached one is missing or
        /// disabled; with none found it reports day.
        /// </summary>
        bool Night()
        {
            if (sun == null || !sun.isActiveAndEnabled)
            {
                sun = null;
                foreach (var l in FindObjectsByType<Light>(FindObjectsSortMode.None))
                    if (l.type == LightType.Directional && (sun == null || l.intensity > sun.intensity)) sun = l;
            }
            // A light's forward is the direction it shines; y above -0.06 means it barely points
            // down or points up, so the sun is at or below the horizon.
            return sun != null && sun.transform.forward.y > -0.06f;
        }

        void Update()
        {
            var pl = HudKit.Player;
            // Without a player position nothing below runs and the loops hold their current
            // volume.
            if (pl == null) return;

            // ambiente: transizioni lente e morbide tra giorno e notte
            bool night = (Time.frameCount % 30 == 0) ? Night() : (sun != null && sun.transform.forward.y > -0.06f);
            // Volume moves at most 0.1 per second: with Volume 0.8, wind drops from 0.072 by day
            // to 0.04 at night in about 0.32 s, and crickets take about 1.1 s to reach 0.112.
            windSrc.volume = Mathf.MoveTowards(windSrc.volume, (night ? 0.05f : 0.09f) * Volume, Time.deltaTime * 0.1f);
            nightSrc.volume = Mathf.MoveTowards(nightSrc.volume, (night ? 0.14f : 0f) * Volume, Time.deltaTime * 0.1f);

            // uccelli di giorno, a intervalli
            if (!night && Time.time >= birdAt)
            {
                // Next chirp 3 to 9 s later, within 15 m horizontally and 4 to 9 m above the
                // player.
                birdAt = Time.time + UnityEngine.Random.Range(3f, 9f);
                Vector3 off = new Vector3(UnityEngine.Random.Range(-15f, 15f), UnityEngine.Random.Range(4f, 9f),
                                          UnityEngine.Random.Range(-15f, 15f));
                PlayAt(bird, pl.position + off, 0.35f, UnityEngine.Random.Range(0.85f, 1.2f));
            }

            // passi: spazio percorso, non tempo
            Vector3 d = pl.position - lastP; d.y = 0f;
            lastP = pl.position;
            float spd = d.magnitude / Mathf.Max(Time.deltaTime, 0.001f);
            // Below 0.6 m/s counts as standing; above 15 m/s as a teleport rather than walking.
            if (spd > 0.6f && spd < 15f)
            {
                stepDist += d.magnitude;
                // At 5 m/s the 2.6 m stride gives a step about every 0.52 s; at 3 m/s the 1.6 m
                // stride gives one about every 0.53 s.
                float stride = spd > 4f ? 2.6f : 1.6f;          // di corsa passi più radi
                if (stepDist >= stride)
                {
                    // Distance past the stride is dropped, not carried into the next step.
                    stepDist = 0f;
                    PlayAt(step, pl.position, 0.45f, UnityEngine.Random.Range(0.85f, 1.1f));
                }
            }

            // click a vuoto: fendente nell'aria
            var m = Mouse.current;
            // The swing plays one unit above the player, only while the cursor is locked and no
            // text is being typed.
            if (m != null && m.leftButton.wasPressedThisFrame && Cursor.lockState == CursorLockMode.Locked
                && !HudKit.Typing())
                Swing(pl.position + Vector3.up);
        }
    }
}
