using System.Collections.Generic;
using System.Threading.Tasks;
using Custode.Art;
using Custode.Network;
using Custode.UI;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Custode.Audio
{
    /// <summary>
    /// Il regista della musica: sceglie il brano che il luogo e l'ora chiedono (prati, città,
    /// taverna, notte, battaglia, torre), lo fa comporre al <see cref="Composer"/> e lo suona in
    /// loop, con una dissolvenza a ogni cambio. F7 spegne e riaccende la musica.
    /// </summary>
    public class MusicDirector : MonoBehaviour
    {
        const int Prati = 0, Citta = 1, Taverna = 2, Notte = 3, Battaglia = 4, Torre = 5;
        /// <summary>Music sits under the effects.</summary>
        const float Level = 0.35f;
        /// <summary>Volume per second of the fades, so a change takes about a second each way.</summary>
        const float Fade = 0.35f;

        /// <summary>Squares of the towns (Minimap.PlacePos): Kermas, Porta Sud, the Colle, Borgomarino, Pietralta, Vallechiara.</summary>
        static readonly int[] Towns = { 0, 2, 4, 7, 8, 9 };
        /// <summary>The Unicorno Nero and the harbour tavern.</summary>
        static readonly int[] Taverns = { 1, 6 };
        const int TowerGate = 5;

        AudioSource src;
        /// <summary>
        /// Rendered clips by mood. Composing takes a while, so each mood is rendered once, the
        /// first time it is wanted, and never per frame.
        /// </summary>
        readonly Dictionary<int, AudioClip> clips = new Dictionary<int, AudioClip>();
        bool on = true;
        int wanted = -1, playing = -1;
        float checkAt;
        Task<float[]> rendering;
        int renderingMood;
        readonly List<Transform> enemies = new List<Transform>();

        void Awake()
        {
            var go = new GameObject("Musica");
            go.transform.SetParent(transform, false);
            src = go.AddComponent<AudioSource>();
            src.playOnAwake = false;
            src.loop = true;
            // Inside the head, like the wind and the crickets of SoundFX.
            src.spatialBlend = 0f;
            src.volume = 0f;
        }

        void Update()
        {
            if (HudKit.Pressed(Key.F7))
            {
                on = !on;
                NetworkManager.Say(on ? "Musica accesa (F7 per spegnerla)" : "Musica spenta (F7 per riaccenderla)");
            }

            // The place is checked twice a second; the fades run every frame.
            if (Time.time >= checkAt)
            {
                checkAt = Time.time + 0.5f;
                wanted = Mood();
            }

            bool change = wanted != playing;
            float target = on && !change && playing >= 0 ? Level : 0f;
            src.volume = Mathf.MoveTowards(src.volume, target, Fade * Time.deltaTime);
            if (src.volume > 0f) return;

            // Silent now: stop the old piece and, if music is on, start the wanted one.
            if (playing >= 0 && (change || !on))
            {
                src.Stop();
                playing = -1;
            }
            if (on && wanted >= 0 && playing < 0)
            {
                AudioClip clip = Clip(wanted);
                if (clip == null) return;
                src.clip = clip;
                src.Play();
                playing = wanted;
            }
        }

        /// <summary>
        /// The clip of a mood, or null while it is still being composed. Composing a piece takes
        /// from a quarter of a second to a few seconds, so it runs on a worker thread (Composer is
        /// plain arithmetic) and only the clip is made here, on the main thread, once it is done.
        /// </summary>
        AudioClip Clip(int mood)
        {
            if (clips.TryGetValue(mood, out AudioClip clip)) return clip;
            if (rendering == null)
            {
                renderingMood = mood;
                rendering = Task.Run(() => Composer.Render(mood));
            }
            if (!rendering.IsCompleted) return null;
            int done = renderingMood;
            Task<float[]> task = rendering;
            rendering = null;
            if (task.IsFaulted)
            {
                // A piece that cannot be composed stays silent rather than being retried forever.
                Debug.LogWarning("[Custode] Musica non composta: " + task.Exception?.GetBaseException().Message);
                clips[done] = null;
                return null;
            }
            float[] data = task.Result;
            clip = AudioClip.Create("Musica_" + done, data.Length, 1, Composer.Rate, false);
            clip.SetData(data, 0);
            clips[done] = clip;
            // Another mood may have finished first; the wanted one is started on a later frame.
            return done == mood ? clip : null;
        }

        /// <summary>
        /// The mood for here and now, -1 before the player is in the world. Battle when a living
        /// enemy is within 15 m, then the tower gate, the taverns, the night (20:00 to 6:00 of
        /// the world's clock), the towns, and the fields everywhere else.
        /// </summary>
        int Mood()
        {
            Transform p = HudKit.Player;
            if (p == null) return -1;
            Vector3 at = p.position;

            HudKit.Roots("NemicoServer_", enemies);
            foreach (Transform e in enemies)
            {
                if ((e.position - at).magnitude > 15f) continue;
                // A corpse waiting to respawn is no fight.
                if (CreatureWatcher.Rows.TryGetValue(HudKit.EnemyId(e), out var row) && row.Dead) continue;
                return Battaglia;
            }
            if (Near(at, TowerGate, 25f)) return Torre;
            foreach (int t in Taverns) if (Near(at, t, 8f)) return Taverna;
            var wt = DayNightCycle.Current();
            if (wt != null && (wt.Hour >= 20 || wt.Hour < 6)) return Notte;
            foreach (int t in Towns) if (Near(at, t, 40f)) return Citta;
            return Prati;
        }

        static bool Near(Vector3 at, int place, float radius)
        {
            Vector3 d = Minimap.PlacePos[place] - at;
            d.y = 0f;
            return d.magnitude <= radius;
        }
    }
}
