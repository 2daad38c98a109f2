/*
 * Renders looping background music entirely in code. Render picks tempo and length for one of six
 * moods, and the mood routine writes notes into a shared Track buffer. Render then adds reverb,
 * folds the reverb tail back onto the loop start and normalises the result. Each mood routine
 * places accompaniment bar by bar from a fixed table of chord roots, then calls Melody, which
 * walks scale degrees over those same roots. Track holds the sample buffer and one seeded random
 * generator used by every instrument and by Melody, so the order of calls decides which random
 * values each note gets.
 */
using System;
using UnityEngine;

namespace Custode.Audio
{
    // =====================================================================
    //  COMPOSITORE IN CODICE: sei mood generati come partitura + sintesi
    //  (archi, pizzicato, flauto, ottoni, voci, campane, tamburi a membrana,
    //  piatti). Niente file audio forniti: il brano viene reso in memoria
    //  come campioni pronti per il loop.
    // =====================================================================
    public static class Composer
    {
        /// <summary>
        /// Sample rate of every buffer; all times in seconds are converted to sample indices with
        /// it.
        /// </summary>
        public const int Rate = 24000;
        public const int Moods = 6;      // 0 PRATI 1 CITTA 2 TAVERNA 3 NOTTE 4 BATTAGLIA 5 TORRE

        /// <summary>
        /// Float value of 2π, used for phase and filter coefficients.
        /// </summary>
        private const float TwoPi = 6.2831855f;

        // ---------- brani: 96000 sample di coda per il riverbero
        public static float[] Render(int mood)
        {
            float bpm;
            int bars;
            int beatsPerBar = 4;
            // Any mood outside 1..4, including negative values, gets the TORRE settings here and
            // the Torre routine below.
            switch (mood)
            {
                case 0: bpm = 76;  bars = 16; break; // PRATI
                case 1: bpm = 100; bars = 16; break; // CITTA
                case 2: bpm = 116; bars = 16; break; // TAVERNA
                case 3: bpm = 58;  bars = 12; break; // NOTTE
                case 4: bpm = 128; bars = 16; break; // BATTAGLIA
                default:bpm = 66;  bars = 12; break; // TORRE
            }
            // Seconds per beat: at 76 bpm, beat = 60 / 76 ≈ 0.789 s.
            float beat = 60f / bpm;
            // Loop length in samples, truncated. For mood 0: 16 bars × 4 beats × 0.789 s ≈ 50.5 s,
            // about 1.21 million samples.
            int loopSamples = (int)(bars * beatsPerBar * beat * Rate);
            // Extra room after the loop (4 s at Rate) so releases and reverb that run past the
            // loop end are kept rather than cut.
            const int tailCap = 96000;
            // The seed depends only on the mood, so repeated renders of a mood draw the same
            // random sequence and give the same music.
            Track tr = new Track(loopSamples + tailCap, 2207 + mood * 131);
            float bar = beatsPerBar * beat;

            switch (mood)
            {
                case 0: Prati(tr, beat, bar); break;
                case 1: Citta(tr, beat, bar); break;
                case 2: Taverna(tr, beat, bar); break;
                case 3: Notte(tr, beat, bar); break;
                case 4: Battaglia(tr, beat, bar); break;
                default: Torre(tr, beat, bar); break;
            }
            // Wet level per mood: 0.35 for BATTAGLIA, 0.22 for TAVERNA, 0.60 for all others. The
            // reverb runs over the tail too, so its decay is part of what gets folded back.
            Reverb(tr.buf, mood == 4 ? 0.35f : (mood == 2 ? 0.22f : 0.60f));

            // loop: si integra la coda in testa (suono di loop perfetto)
            float[] outp = new float[loopSamples];
            // Sample i of the tail is added to sample i of the loop, so a note still ringing at
            // the loop end continues at the loop start when playback wraps.
            for (int i = 0; i < loopSamples; i++)
                outp[i] = tr.buf[i] + (i < tailCap ? tr.buf[loopSamples + i] : 0f);
            // normalizza poi soft-clip: niente schiaccio a tappeto
            float peak = 0.0001f;
            // The peak starts at 0.0001 so a silent buffer does not divide by zero on the next
            // line.
            for (int i = 0; i < loopSamples; i++) peak = Mathf.Max(peak, Mathf.Abs(outp[i]));
            // The gain scales the loudest sample to 0.85 before the tanh curve.
            float g = 0.85f / peak;
            // The loudest sample becomes tanh(0.85 × 1.05) × 0.92 ≈ 0.66, quieter ones are shaped
            // less, and no output can reach ±0.92.
            for (int i = 0; i < loopSamples; i++) outp[i] = (float)Math.Tanh(outp[i] * g * 1.05f) * 0.92f;
            return outp;
        }

        // ===================== scale modali ================================
        private static readonly int[] Ionian = { 0, 2, 4, 5, 7, 9, 11 };
        /// <summary>
        /// Each scale lists semitone offsets from the tonic for its seven degrees.
        /// </summary>
        private static readonly int[] Dorian = { 0, 2, 3, 5, 7, 9, 10 };
        private static readonly int[] Aeolian = { 0, 2, 3, 5, 7, 8, 10 };
        private static readonly int[] Phrygian = { 0, 1, 3, 5, 7, 8, 10 };

        /// <summary>
        /// Equal-tempered MIDI-to-frequency conversion: 69 gives 440 Hz, and 62 gives about 293.7
        /// Hz.
        /// </summary>
        private static float Hz(int midi) { return 440f * Mathf.Pow(2f, (midi - 69) / 12f); }

        // triade maggiore o minore sulla fondamentale
        private static int[] Triad(int root, bool minor)
        {
            // The third is 3 or 4 semitones above the root and the fifth is 7. Notes are not
            // wrapped, so callers may pass roots in any octave.
            return new int[] { root, root + (minor ? 3 : 4), root + 7 };
        }

        // melodia: salti di grado piccoli, cadenza a fine frase, sul battere
        private static void Melody(Track tr, int tonic, int[] scale, int[] roots, bool[] minor, int bpb,
            float beat, int fromBar, int toBar, int inst, float amp, float rest, bool busy)
        {
            // deg is a scale degree over two octaves, 0..13 above the tonic. It carries over
            // between bars, so each phrase starts from where the last one ended. It starts at 7,
            // one octave up.
            int deg = 7;
            // Bars past the end of roots are skipped, so toBar may safely exceed the progression
            // length.
            for (int b = fromBar; b < Mathf.Min(toBar, roots.Length); b++)
            {
                float start = b * bpb * beat;
                float stop = start + bpb * beat;
                bool first = true;
                // Every fourth bar (3, 7, 11, 15) ends a phrase.
                bool cadence = (b % 4) == 3;
                // The 0.01 s margin stops float rounding from producing a tiny leftover note at
                // the bar end.
                while (start < stop - 0.01f)
                {
                    double r = tr.rnd.NextDouble();
                    // Busy lines use 0.5, 1 or 1.5 beats (45/40/15 %); calm lines use 1, 2 or 1.5
                    // beats (50/35/15 %).
                    float len = beat * (busy
                        ? (r < 0.45 ? 0.5f : (r < 0.85 ? 1f : 1.5f))
                        : (r < 0.5 ? 1f : (r < 0.85 ? 2f : 1.5f)));
                    // In a cadence bar, a note starting in the second half holds to the bar end.
                    if (cadence && start > stop - bpb * beat * 0.5f) len = stop - start; // cadenza alla fine della frase
                    if (start + len > stop) len = stop - start;
                    // A rest still uses up its length, and the first note of a bar is never a
                    // rest, so each bar sounds at least once.
                    if (!first && tr.rnd.NextDouble() < rest) { start += len; continue; }
                    if (first)
                    {
                        // arriva sulla nota del nuovo accordo, la piu vicina
                        int[] ch = Triad(roots[b] % 12, minor[b]);
                        // If no degree within ±3 matches a chord tone, best stays at deg and the
                        // note is unchanged.
                        int best = deg, bestd = 99;
                        // Candidates are tried from low to high and only a strictly smaller
                        // distance replaces the best, so ties go to the lower degree. Example:
                        // tonic 62 in Ionian, deg 7 is D, and B minor (B, D, F♯) contains D, so
                        // deg stays 7.
                        for (int c = deg - 3; c <= deg + 3; c++)
                        {
                            // Degrees outside the two-octave range 0..13 are not considered.
                            if (c < 0 || c > 13) continue;
                            int pc = (tonic + scale[c % 7]) % 12;
                            foreach (int cc in ch)
                                if (cc % 12 == pc && Mathf.Abs(c - deg) < bestd) { bestd = Mathf.Abs(c - deg); best = c; }
                        }
                        deg = best;
                        first = false;
                    }
                    else
                    {
                        // Random step of −2..+2 degrees (Next's upper bound is exclusive), clamped
                        // to the two-octave range.
                        deg = Mathf.Clamp(deg + tr.rnd.Next(-2, 3), 0, 13);
                    }
                    // Degree 9 with tonic 62 in Ionian gives 62 + 4 + 12 = 78.
                    int midi = tonic + scale[deg % 7] + 12 * (deg / 7);
                    // Each note sounds for 92 % of its slot, leaving a short gap before the next.
                    float l = len * 0.92f;
                    // inst selects the voice: 0 flute, 1 a single string line with three voices, 2
                    // bright brass, and any other value brass an octave lower and darker.
                    if (inst == 0) tr.Flute(start, l, midi, amp);
                    else if (inst == 1) tr.Strings(start, l, new int[] { midi }, amp, 0.08f, 0.25f, 3200f, 3);
                    else if (inst == 2) tr.Brass(start, l, midi, amp, 1f);
                    else tr.Brass(start, l, midi - 12, amp, 0.45f);
                    start += len;
                }
            }
        }

        // ---------- riverbero: 4 comb + 2 allpass
        private static void Reverb(float[] x, float wet)
        {
            // Comb and allpass delays given in samples at 44.1 kHz; they are scaled to Rate below.
            int[] combL = { 1116, 1188, 1277, 1356 };
            int[] apL = { 556, 441 };
            float scale = 0.5442177f;  // 24000 / 44100
            // Combs add into one shared wet buffer, and the allpasses then rewrite it in place.
            float[] wetBuf = new float[x.Length];
            foreach (int cL in combL)
            {
                // At Rate, 1116 becomes 607 samples. The minimum of 8 only matters if the lengths
                // are changed.
                int d = Mathf.Max(8, (int)(cL * scale));
                float[] line = new float[d];
                int idx = 0; float damp = 0f;
                for (int i = 0; i < x.Length; i++)
                {
                    float y = line[idx];
                    // One-pole low-pass inside the feedback loop, so high frequencies die out
                    // sooner in the reverb tail.
                    damp = y * 0.75f + damp * 0.25f;
                    // Feedback 0.82 below 1 keeps each comb decaying.
                    line[idx] = x[i] + damp * 0.82f;
                    wetBuf[i] += y * 0.25f;
                    if (++idx >= d) idx = 0;
                }
            }
            foreach (int aL in apL)
            {
                int d = Mathf.Max(8, (int)(aL * scale));
                float[] line = new float[d];
                int idx = 0;
                for (int i = 0; i < x.Length; i++)
                {
                    float y = line[idx];
                    // Allpass stage in series: it smears echoes in time while the feedback gain of
                    // 0.5 keeps it stable.
                    float out_ = -wetBuf[i] + y;
                    line[idx] = wetBuf[i] + y * 0.5f;
                    wetBuf[i] = out_;
                    if (++idx >= d) idx = 0;
                }
            }
            // The dry signal stays at full level and only the wet part is scaled.
            for (int i = 0; i < x.Length; i++) x[i] += wetBuf[i] * wet;
        }

        // ===================== PRATI: archi, arpeggio, ottoni + flauto =====
        private static void Prati(Track tr, float beat, float bar)
        {
            // accompagnamento arpeggiato ogni croma
            int[] roots = { 50, 45, 47, 43, 50, 43, 45, 50, 47, 43, 50, 45, 43, 45, 50, 50 };
            bool[] minor = { false, false, true, false, false, false, false, false, true, false, false, false, false, false, false, false };
            // One bar per entry in roots, so this mood lasts 16 bars, matching the length set in
            // Render.
            for (int b = 0; b < roots.Length; b++)
            {
                float st = b * bar;
                // Roots below 47 move up an octave, so the chords stay in a narrow range.
                int root = roots[b] < 47 ? roots[b] + 12 : roots[b];
                int[] tri = Triad(root, minor[b]);
                // Open voicing: the third is raised an octave. The slow 0.9 s attack and 1.1 s
                // release overlap the chords across bar lines.
                tr.Strings(st, bar, new int[] { tri[0], tri[1] + 12, tri[2] }, 0.15f, 0.9f, 1.1f, 1700f, 4);
                // Bass note an octave under the chord root, with a low 600 Hz cutoff.
                tr.Strings(st, bar, new int[] { root - 12 }, 0.10f, 0.5f, 0.8f, 600f, 3);
                // 1-3-5-8-5-3-8-5 su 8 crome
                int[] arp = { tri[0] + 12, tri[1] + 12, tri[2] + 12, tri[0] + 24,
                              tri[2] + 12, tri[1] + 12, tri[0] + 24, tri[2] + 12 };
                // Eight eighth notes, beat × 0.5 apart, cover the bar.
                for (int i = 0; i < 8; i++)
                    tr.Pluck(st + i * beat * 0.5f, arp[i], 2.2f, 0.14f, 0.5f, 0.998f);
                // Timpani every four bars, two octaves down unless that falls below 36. Root 50
                // gives 26, so it plays 38.
                if ((b % 4) == 0) tr.Timpani(st, root - 24 < 36 ? root - 12 : root - 24, 0.28f, 1.1f);
            }
            // ottoni bassi: dalla battuta 2 alla 13
            Melody(tr, 62, Ionian, roots, minor, 4, beat, 2, 14, 3, 0.14f, 0.15f, false);
            // flauto: contrappunto alto nelle ultime 8
            Melody(tr, 74, Ionian, roots, minor, 4, beat, 8, 16, 0, 0.09f, 0.45f, false);
            // The last bar ends with a cymbal swell that peaks at the loop point, plus eight
            // eighth-note timpani hits rising from 0.12 to 0.26.
            tr.Cymbal(15f * bar, 0.06f, bar, true);
            for (int i = 0; i < 8; i++) tr.Timpani(15f * bar + i * beat * 0.5f, 38, 0.12f + i * 0.02f, 0.5f);
        }

        // ===================== CITTA: Sol maggiore, archi staccati + ottoni =
        private static void Citta(Track tr, float beat, float bar)
        {
            // progressione in Sol maggiore, due giri
            int[] roots = { 55, 48, 50, 55, 52, 48, 50, 55, 48, 55, 45, 50, 55, 48, 50, 55 };
            bool[] minor = { false, false, false, false, true, false, false, false, false, false, true, false, false, false, false, false };
            // Each bar has short staccato chords on every beat (0.35 beat long), an octave above
            // the root.
            for (int b = 0; b < roots.Length; b++)
            {
                float st = b * bar;
                int[] tri = Triad(roots[b], minor[b]);
                for (int i = 0; i < 4; i++)
                    tr.Strings(st + i * beat, beat * 0.35f, new int[] { tri[0] + 12, tri[1] + 12, tri[2] + 12 }, 0.10f, 0.02f, 0.15f, 2400f, 3);
                // Bass plucks on beats 1 and 3: the root an octave down, then the fifth below the
                // root.
                tr.Pluck(st, roots[b] - 12, bar * 0.5f, 0.35f, 0.4f, 0.997f);
                tr.Pluck(st + 2 * beat, roots[b] - 5, bar * 0.5f, 0.28f, 0.4f, 0.997f);
                // Timpani 19 semitones down, or 7 if that falls below 38. Root 55 gives 36, so it
                // plays 48.
                tr.Timpani(st, roots[b] - 19 < 38 ? roots[b] - 7 : roots[b] - 19, 0.22f, 0.8f);
                // Snare-like hits on beats 2 and 4; the higher noise level gives them their
                // rattle.
                tr.Drum(st + beat, 0.16f, 230f, 180f, 0.07f, 1.1f);
                tr.Drum(st + 3 * beat, 0.16f, 230f, 180f, 0.07f, 1.1f);
                // Softer pickup a sixteenth before the next downbeat.
                tr.Drum(st + 3.75f * beat, 0.08f, 230f, 180f, 0.05f, 1.1f);
                // The cymbal at the end of bar 15 lands exactly on the loop end. It rings in the
                // tail, and Render folds it onto the loop start.
                if ((b % 8) == 7) tr.Cymbal(st + bar, 0.08f, 2.4f, false);
            }
            // ottoni: melodia in Sol maggiore
            Melody(tr, 67, Ionian, roots, minor, 4, beat, 0, 16, 2, 0.12f, 0.12f, true);
        }

        // ===================== TAVERNA: Re dorico, liuto + flauto ==========
        private static void Taverna(Track tr, float beat, float bar)
        {
            int[] roots = { 50, 48, 50, 45, 50, 48, 43, 45, 50, 48, 50, 45, 43, 48, 45, 50 };
            bool[] minor = { true, false, true, true, true, false, false, false, true, false, true, true, false, false, false, true };
            // Phrase bars 3, 7, 11 and 15 end on D, the mood's tonic.
            for (int b = 0; b < roots.Length; b++)
            {
                float st = b * bar;
                int[] tri = Triad(roots[b], minor[b]);
                tr.Pluck(st, roots[b] - 12, bar * 0.5f, 0.45f, 0.45f, 0.997f);
                // giga: terzine continue, 12 note per battuta
                for (int i = 0; i < 12; i++)
                {
                    // Index 0..2 rises through the chord and 3..5 repeats it an octave up, so each
                    // beat carries three triplets and the figure repeats every two beats.
                    int n = tri[i % 3] + (i % 6 >= 3 ? 12 : 0);
                    // The first note of each triplet group is louder to mark the beat.
                    tr.Pluck(st + i * beat / 3f, n, 0.6f, (i % 3) == 0 ? 0.15f : 0.10f, 0.7f, 0.995f);
                }
                for (int i = 0; i < 4; i++)
                {
                    // Low drum on every beat, accented on 1 and 3.
                    tr.Drum(st + i * beat, i % 2 == 0 ? 0.42f : 0.24f, 150f, 75f, 0.14f, 0.35f);
                    // Lighter, higher hit on the last triplet of each beat, giving the jig's
                    // long-short swing.
                    tr.Drum(st + i * beat + beat * 2f / 3f, 0.13f, 180f, 110f, 0.08f, 0.4f);
                }
            }
            // Single-line string melody from bar 2, with a sparse high flute (50 % rests) joining
            // for the last eight bars.
            Melody(tr, 62, Dorian, roots, minor, 4, beat, 2, 16, 1, 0.10f, 0.10f, true);
            Melody(tr, 74, Dorian, roots, minor, 4, beat, 8, 16, 0, 0.06f, 0.5f, true);
        }

        // ===================== NOTTE: La minore, stelle + campane ==========
        private static void Notte(Track tr, float beat, float bar)
        {
            int[] roots = { 45, 41, 48, 43, 45, 41, 50, 52, 41, 43, 48, 48 };
            bool[] minor = { true, false, false, false, true, false, true, false, false, false, false, false };
            // Twelve bars of roots, matching the 12 bars Render sets for this mood.
            for (int b = 0; b < roots.Length; b++)
            {
                float st = b * bar;
                int[] tri = Triad(roots[b] + 12, minor[b]);
                // Slow pad with 1.6 s attack and release, so successive chords overlap.
                tr.Strings(st, bar, tri, 0.10f, 1.6f, 1.6f, 1000f, 4);
                // Choir on even bars, held for two bars, so it sounds continuously. It sings root
                // and fifth on vowel 1.
                if ((b % 2) == 0) tr.Choir(st, bar * 2f, new int[] { tri[0], tri[2] }, 0.06f, 1);
                // arpeggio di quadriade sparso, eco lungo
                for (int i = 0; i < 4; i++)
                    tr.Pluck(st + i * beat, tri[i % 3] + (i == 3 ? 12 : 0), 3.0f, 0.10f, 0.45f, 0.999f);
                // Each bar has a 30 % chance of a bell two octaves up on beat 3. The shared seeded
                // generator fixes which bars get one.
                if (tr.rnd.NextDouble() < 0.30) tr.Bell(st + 2 * beat, tri[0] + 24, 0.05f, 1.8f);
            }
            // Flute melody from bar 2 to the end; rest 0.45 leaves many gaps.
            Melody(tr, 69, Aeolian, roots, minor, 4, beat, 2, 12, 0, 0.07f, 0.45f, false);
        }

        // ===================== BATTAGLIA: Re minore, ostinato + ottoni =====
        private static void Battaglia(Track tr, float beat, float bar)
        {
            int[] roots = { 50, 46, 53, 48, 50, 46, 43, 45, 50, 46, 53, 48, 43, 46, 45, 45 };
            bool[] minor = { true, false, false, false, true, false, true, false, true, false, false, false, true, false, false, false };
            // Eighth-note ostinato offsets: root, root, octave, root, fifth, root, minor seventh,
            // fifth.
            int[] steps = { 0, 0, 12, 0, 7, 0, 10, 7 };
            for (int b = 0; b < roots.Length; b++)
            {
                float st = b * bar;
                int[] tri = Triad(roots[b], minor[b]);
                // Ostinato notes are 0.4 beat long with a 0.01 s attack, so each one is a short,
                // separate stab.
                for (int i = 0; i < 8; i++)
                    tr.Strings(st + i * beat * 0.5f, beat * 0.40f, new int[] { roots[b] + steps[i] }, 0.10f, 0.01f, 0.08f, 2600f, 3);
                // Chord stab on the downbeat; odd bars add an off-beat stab at beat 3.5.
                foreach (int n in tri) tr.Brass(st, beat * 1.4f, n, 0.06f, 1f);
                if ((b % 2) == 1) foreach (int n in tri) tr.Brass(st + 2.5f * beat, beat * 0.4f, n, 0.05f, 1f);
                // Low kick-like hits on beats 1 and 3 and on the off-beat after 2; the pitch falls
                // from 95 to 45 Hz.
                tr.Drum(st, 0.55f, 95f, 45f, 0.38f, 0.20f);
                tr.Drum(st + 1.5f * beat, 0.35f, 95f, 45f, 0.30f, 0.20f);
                tr.Drum(st + 2 * beat, 0.5f, 95f, 45f, 0.35f, 0.20f);
                // Snare-like hits on beats 2 and 4.
                tr.Drum(st + beat, 0.18f, 230f, 180f, 0.07f, 1.2f);
                tr.Drum(st + 3 * beat, 0.18f, 230f, 180f, 0.07f, 1.2f);
                // Timpani an octave down unless that falls below 36, in which case it plays the
                // root itself.
                tr.Timpani(st, roots[b] - 12 < 36 ? roots[b] : roots[b] - 12, 0.30f, 0.9f);
                // From bar 4, choir on even bars held for two bars, on vowel 0.
                if (b >= 4 && (b % 2) == 0) tr.Choir(st, bar * 2f, new int[] { tri[0] + 12, tri[1] + 12, tri[2] + 12 }, 0.08f, 0);
                if ((b % 4) == 0) tr.Cymbal(st, 0.07f, 2.2f, false);
            }
            // Low, darker brass melody from bar 4 to the end, followed by a 16-hit sixteenth-note
            // timpani roll in the last bar rising from 0.10 to 0.28.
            Melody(tr, 62, Aeolian, roots, minor, 4, beat, 4, 16, 3, 0.13f, 0.10f, false);
            // rullo di timpani nell'ultima battuta
            for (int i = 0; i < 16; i++) tr.Timpani(15 * bar + i * beat * 0.25f, 38, 0.10f + i * 0.012f, 0.35f);
        }

        // ===================== TORRE: voci + campane =======================
        private static void Torre(Track tr, float beat, float bar)
        {
            int[] roots = { 52, 53, 52, 50, 52, 53, 55, 52, 53, 52, 50, 52 };
            bool[] minor = { true, false, true, true, true, false, false, true, false, true, true, true };
            // Drone of MIDI 40 and 47 (a fifth) for the whole loop less 1 s. Its 1.2 s release
            // lets it fade into the tail.
            tr.Choir(0f, roots.Length * bar - 1f, new int[] { 40, 47 }, 0.08f, 1);
            for (int b = 0; b < roots.Length; b++)
            {
                float st = b * bar;
                int[] tri = Triad(roots[b], minor[b]);
                tr.Strings(st, bar, tri, 0.09f, 1.2f, 1.4f, 900f, 4);
                // Beats 1 and 3 each get a deep hit followed by a lower, softer one. The 0.28 s
                // gap is fixed in seconds, not in beats.
                tr.Drum(st, 0.55f, 75f, 45f, 0.25f, 0.10f);
                tr.Drum(st + 0.28f, 0.35f, 70f, 42f, 0.20f, 0.10f);
                tr.Drum(st + 2 * beat, 0.45f, 75f, 45f, 0.25f, 0.10f);
                tr.Drum(st + 2 * beat + 0.28f, 0.28f, 70f, 42f, 0.20f, 0.10f);
                // Low brass on bars 2, 6 and 10, lasting one and a half bars, an octave under the
                // chord root.
                if ((b % 4) == 2) tr.Brass(st, bar * 1.5f, tri[0] - 12, 0.07f, 0.35f);
                if ((b % 3) == 1)
                {
                    // Bars 1, 4, 7 and 10 get two bells a semitone apart, 50 ms apart, for a
                    // clashing toll.
                    tr.Bell(st + beat, tri[0] + 24, 0.06f, 2.2f);
                    tr.Bell(st + beat + 0.05f, tri[0] + 25, 0.04f, 2.2f);
                }
            }
        }

        // =====================================================================
        private sealed class Track
        {
            /// <summary>
            /// Mix buffer. Every instrument adds into it, so overlapping notes simply sum.
            /// </summary>
            public readonly float[] buf;
            public readonly int len;
            /// <summary>
            /// Shared by every instrument and by Melody. Adding or reordering any call shifts the
            /// random values of everything after it.
            /// </summary>
            public readonly System.Random rnd;
            public Track(int samples, int seed) { buf = new float[samples]; len = samples; rnd = new System.Random(seed); }
            /// <summary>
            /// Uniform noise in −1..1. R below gives 0..1.
            /// </summary>
            public float N() { return (float)rnd.NextDouble() * 2f - 1f; }
            private float R() { return (float)rnd.NextDouble(); }

            // pizzicato Karplus-Strong con cutoff e decadimento variabile
            public void Pluck(float t, int midi, float dur, float amp, float bright, float decay)
            {
                int start = (int)(t * Rate);
                // A note starting outside the buffer is skipped entirely.
                if (start >= len || start < 0) return;
                // Delay line of one pitch period, truncated to whole samples, at least 2. MIDI 62
                // gives 24000 / 293.7 ≈ 81 samples.
                int period = Mathf.Max(2, (int)(Rate / Composer.Hz(midi)));
                float[] line = new float[period];
                float st = 0f;
                for (int i = 0; i < period; i++)
                {
                    // Fills the line with low-passed noise; a smaller bright gives a smoother,
                    // darker start.
                    st += (N() - st) * bright;
                    line[i] = st;
                }
                // Never writes past the buffer and never past dur.
                int n = Mathf.Min(len - start, (int)(dur * Rate));
                int idx = 0;
                for (int i = 0; i < n; i++)
                {
                    int nx = idx + 1 == period ? 0 : idx + 1;
                    float y = line[idx];
                    // Averaging neighbours and scaling by decay makes the tone darken and fade,
                    // faster as decay falls below 1.
                    line[idx] = 0.5f * (y + line[nx]) * decay;
                    // A 40-sample fade-in avoids a click at the start.
                    float env = i < 40 ? i / 40f : 1f;
                    float rel = n - i < 300 ? (n - i) / 300f : 1f;   // rilascio extra: il pizz non tocca mai la coda
                    buf[start + i] += y * amp * env * rel;
                    idx = nx;
                }
            }

            // archi: piu voci detunate, vibrato lento, passa-basso, legato
            public void Strings(float t, float dur, int[] midis, float amp, float attack, float release, float cutoff, int voices)
            {
                int start = (int)(t * Rate);
                if (start >= len || start < 0) return;
                // The note runs for dur plus release, so release seconds are added after dur.
                int n = (int)((dur + release) * Rate);
                // One-pole coefficient for the cutoff; both filter stages below use it.
                float a = 1f - Mathf.Exp(-TwoPi * cutoff / Rate);
                // Level is divided by the oscillator count, so bigger chords and more voices do
                // not get louder.
                float gain = amp * 1.6f / (voices * midis.Length);
                foreach (int midi in midis)
                {
                    for (int v = 0; v < voices; v++)
                    {
                        // Voices spread evenly around the pitch, 0.35 % apart. With 4 voices the
                        // offsets are −1.5, −0.5, 0.5 and 1.5 steps, ±0.525 % at most.
                        float f = Composer.Hz(midi) * (1f + (v - (voices - 1) * 0.5f) * 0.0035f);
                        float ph = R(), s1 = 0f, s2 = 0f;
                        // Random start phase plus a vibrato of 5..6 Hz with its own phase, so the
                        // voices do not move together.
                        float vphase = R() * TwoPi, vrate = 5f + R();
                        for (int i = 0; i < n; i++)
                        {
                            int k = start + i;
                            if (k >= len) break;
                            float tt = i / (float)Rate;
                            // Smoothstep rise over attack, hold until dur, then a linear fall to
                            // zero over release.
                            float env = tt < attack ? Mathf.SmoothStep(0f, 1f, tt / attack)
                                                    : (tt < dur ? 1f : Mathf.Max(0f, 1f - (tt - dur) / release));
                            // Vibrato depth is ±0.3 % and fades in over the first 0.4 s.
                            float trem = 1f + 0.003f * Mathf.Sin(tt * TwoPi * vrate + vphase) * Mathf.Min(1f, tt * 2.5f);
                            ph += f * trem / Rate;
                            if (ph >= 1f) ph -= 1f;
                            float saw = 2f * ph - 1f;
                            // Two one-pole stages in series give a steeper roll-off on the
                            // sawtooth.
                            s1 += (saw - s1) * a;
                            s2 += (s1 - s2) * a;
                            buf[k] += s2 * env * gain;
                        }
                    }
                }
            }

            // ottoni: dente di sega con una quota di quadra (0.22),
            // doppio passa-basso il cui cutoff segue l'attacco della nota
            public void Brass(float t, float dur, int midi, float amp, float bright)
            {
                int start = (int)(t * Rate);
                if (start >= len || start < 0) return;
                float rel = 0.18f;
                int n = (int)((dur + rel) * Rate);
                float fc = Composer.Hz(midi);
                float ph = 0f, s1 = 0f, s2 = 0f;
                for (int i = 0; i < n; i++)
                {
                    int k = start + i;
                    if (k >= len) break;
                    float tt = i / (float)Rate;
                    // 50 ms linear attack, then a 12 % sag to 0.88 at dur. The release starts from
                    // that same 0.88, so there is no jump.
                    float env = tt < 0.05f ? tt / 0.05f
                                : (tt < dur ? (1f - 0.12f * (tt / Mathf.Max(dur, 0.01f))) : Mathf.Max(0f, 0.88f - (tt - dur) / rel));
                    // Brightness curve: rises to 1 in 80 ms, then relaxes toward 0.72.
                    float ma = tt < 0.08f ? tt / 0.08f : 0.72f + 0.28f * Mathf.Exp(-(tt - 0.08f) * 3f);
                    // With bright 1 the cutoff peaks near 3180 Hz and settles toward about 2370
                    // Hz. With 0.45 it peaks near 1585 Hz.
                    float cutoff = 280f + bright * 2900f * ma;
                    float a = 1f - Mathf.Exp(-TwoPi * cutoff / Rate);
                    float vib = tt > 0.3f ? 0.003f * Mathf.Sin(tt * TwoPi * 5.2f) : 0f;
                    ph += fc * (1f + vib) / Rate;
                    if (ph >= 1f) ph -= 1f;
                    // Sawtooth plus a 0.22 square wave. The filter coefficient is recomputed every
                    // sample because the cutoff moves.
                    float saw = 2f * ph - 1f + 0.22f * (ph < 0.5f ? 1f : -1f);
                    s1 += (saw - s1) * a;
                    s2 += (s1 - s2) * a;
                    buf[k] += s2 * env * amp;
                }
            }

            // voci: tre formanti passa-banda, vocale 0 = a, 1 = o
            public void Choir(float t, float dur, int[] midis, float amp, int vowel)
            {
                int start = (int)(t * Rate);
                if (start >= len || start < 0) return;
                // Three formant centres and gains per vowel: 0 for an "a"-like sound, anything
                // else the "o"-like set.
                float[] fmt = vowel == 0 ? new float[] { 800f, 1150f, 2900f } : new float[] { 430f, 800f, 2830f };
                float[] gn = vowel == 0 ? new float[] { 1f, 0.55f, 0.22f } : new float[] { 1f, 0.6f, 0.18f };
                float a = 0.6f, rel = 1.2f;
                int n = (int)((dur + rel) * Rate);
                float[] b0 = new float[3], a1 = new float[3], a2 = new float[3], a0 = new float[3];
                for (int k = 0; k < 3; k++)
                {
                    float w = TwoPi * fmt[k] / Rate;
                    // Band-pass biquad with Q 9 (alpha = sin w / 18), normalised by a0, with zero
                    // b1 coefficient and b2 = −b0.
                    float al = Mathf.Sin(w) / 18f;
                    a0[k] = 1f + al;
                    b0[k] = al / a0[k];
                    a1[k] = -2f * Mathf.Cos(w) / a0[k];
                    a2[k] = (1f - al) / a0[k];
                }
                // Level is spread over three voices per note and over the number of notes.
                float gain = amp * 4f / (3 * midis.Length);
                foreach (int midi in midis)
                {
                    for (int v = 0; v < 3; v++)
                    {
                        // Three voices per note, at −0.4 %, 0 and +0.4 %.
                        float f = Composer.Hz(midi) * (1f + (v - 1) * 0.004f);
                        float ph = R(), vp = R() * TwoPi;
                        // Fresh filter state for each voice, so the voices do not share history.
                        float[] y1 = new float[3], y2 = new float[3], x1 = new float[3], x2 = new float[3];
                        for (int i = 0; i < n; i++)
                        {
                            int k = start + i;
                            if (k >= len) break;
                            float tt = i / (float)Rate;
                            float env = tt < a ? Mathf.SmoothStep(0f, 1f, tt / a) : (tt < dur ? 1f : Mathf.Max(0f, 1f - (tt - dur) / rel));
                            ph += f * (1f + 0.005f * Mathf.Sin(tt * TwoPi * 5.4f + vp)) / Rate;
                            if (ph >= 1f) ph -= 1f;
                            float saw = 2f * ph - 1f;
                            float fin = 0f;
                            for (int o = 0; o < 3; o++)
                            {
                                float x = b0[o] * saw - b0[o] * x2[o] - a1[o] * y1[o] - a2[o] * y2[o]; // biquad
                                x2[o] = x1[o]; x1[o] = saw; y2[o] = y1[o]; y1[o] = x;
                                fin += x * gn[o];
                            }
                            buf[k] += fin * env * gain;
                        }
                    }
                }
            }

            // flauto: sine + 2a armonica + fruscio filtrato, ataco 70ms
            public void Flute(float t, float dur, int midi, float amp)
            {
                int start = (int)(t * Rate);
                if (start >= len || start < 0) return;
                float rel = 0.12f;
                int n = (int)((dur + rel) * Rate);
                float fc = Composer.Hz(midi);
                float ph = 0f, e = 0f;
                for (int i = 0; i < n; i++)
                {
                    int k = start + i;
                    if (k >= len) break;
                    float tt = i / (float)Rate;
                    // 70 ms attack, hold to dur, then a 0.12 s linear release.
                    float env = tt < 0.07f ? tt / 0.07f : (tt < dur ? 1f : Mathf.Max(0f, 1f - (tt - dur) / rel));
                    float vib = tt > 0.25f ? 0.004f * Mathf.Sin(tt * TwoPi * 5.5f) : 0f;
                    ph += fc * (1f + vib) / Rate;
                    if (ph >= 1f) ph -= 1f;
                    // Slowly low-passed noise adds a breath sound under the tone.
                    e += (N() - e) * 0.05f;
                    // Sine with a quiet second harmonic plus breath; vibrato is added to the phase
                    // only after 0.25 s.
                    float v = Mathf.Sin(ph * TwoPi) + 0.15f * Mathf.Sin(ph * 2f * TwoPi) + e * 0.18f;
                    buf[k] += v * env * amp;
                }
            }

            // timpano: fondamentale + parziali inarmonici, colpo di rumore
            public void Timpani(float t, int midi, float amp, float decay)
            {
                int start = (int)(t * Rate);
                if (start >= len || start < 0) return;
                // Four decay time constants are written, by which point the main partial is below
                // 2 % of its start.
                int n = (int)(decay * 4f * Rate);
                float fc = Composer.Hz(midi);
                float lp = 0f;
                for (int i = 0; i < n; i++)
                {
                    int k = start + i;
                    if (k >= len) break;
                    float tt = i / (float)Rate;
                    // Three partials at 1, 1.5 and 1.99 times the pitch; the higher ones fade
                    // faster.
                    float v = Mathf.Sin(TwoPi * fc * tt) * Mathf.Exp(-tt / decay)
                            + 0.35f * Mathf.Sin(TwoPi * fc * 1.5f * tt) * Mathf.Exp(-tt / (decay * 0.6f))
                            + 0.18f * Mathf.Sin(TwoPi * fc * 1.99f * tt) * Mathf.Exp(-tt / (decay * 0.4f));
                    // The noise strike fades with a time constant of about 17 ms, giving the
                    // mallet hit.
                    lp += (N() - lp) * 0.30f;
                    v += lp * 0.6f * Mathf.Exp(-tt * 60f);
                    // A 70-sample ramp softens the attack.
                    float att = i < 70 ? i / 70f : 1f;
                    buf[k] += v * amp * att;
                }
            }

            // tamburo a membrana: sine discendente + fruscio
            public void Drum(float t, float amp, float f0, float f1, float decay, float noise)
            {
                int start = (int)(t * Rate);
                if (start >= len || start < 0) return;
                // The hit lasts five decay time constants.
                int n = (int)(decay * 5f * Rate);
                float ph = 0f, lp = 0f;
                for (int i = 0; i < n; i++)
                {
                    int k = start + i;
                    if (k >= len) break;
                    float tt = i / (float)Rate;
                    // Pitch falls exponentially from f0 to f1, most of the way within about 0.1 s.
                    float f = f1 + (f0 - f1) * Mathf.Exp(-tt * 30f);
                    ph += f / Rate;
                    lp += (N() - lp) * 0.25f;
                    // The tone fades with decay. The noise part fades much faster and is scaled by
                    // noise.
                    float v = Mathf.Sin(ph * TwoPi) * Mathf.Exp(-tt / decay) + lp * noise * Mathf.Exp(-tt * 40f);
                    buf[k] += v * amp;
                }
            }

            // piatto: rumore ad alto passaggio con inviluppo
            public void Cymbal(float t, float amp, float dur, bool swell)
            {
                int start = (int)(t * Rate);
                // Unlike the other instruments, a negative start is clamped to 0. A start past the
                // end writes nothing, because the loop breaks at once.
                if (start < 0) start = 0;
                int n = (int)(dur * Rate);
                float last = 0f, hp = 0f;
                for (int i = 0; i < n; i++)
                {
                    int k = start + i;
                    if (k >= len) break;
                    float tt = i / (float)Rate;
                    float x = N();
                    // Differencing successive noise samples removes low frequencies, and the
                    // smoothing on the next lines softens the hiss.
                    float hpm = x - last;
                    last = x;
                    hp += (hpm - hp) * 0.6f;
                    // A swell rises as (t/dur)^2.2 to full at the end. Otherwise the hit fades
                    // with a time constant of 35 % of dur.
                    float env = swell ? Mathf.Pow(tt / dur, 2.2f) : Mathf.Exp(-tt / (dur * 0.35f));
                    buf[k] += hp * env * amp;
                }
            }

            // campana: partiali inarmonici a decadimento differente
            public void Bell(float t, int midi, float amp, float decay)
            {
                int start = (int)(t * Rate);
                if (start >= len || start < 0) return;
                // Length is four decay time constants.
                int n = (int)(decay * 4f * Rate);
                float fc = Composer.Hz(midi);
                // Partial frequency ratios and gains. Partial j fades with time constant decay /
                // (1 + 0.6 j), so the higher ones die first.
                float[] k = { 1f, 2f, 2.76f, 5.4f };
                float[] g = { 1f, 0.5f, 0.35f, 0.2f };
                for (int i = 0; i < n; i++)
                {
                    int s = start + i;
                    if (s >= len) break;
                    float tt = i / (float)Rate;
                    float v = 0f;
                    // After a 30-sample attack ramp, the partials' sum is written at half level.
                    for (int j = 0; j < 4; j++)
                        v += g[j] * Mathf.Sin(TwoPi * fc * k[j] * tt) * Mathf.Exp(-tt / decay * (1f + j * 0.6f));
                    float att = i < 30 ? i / 30f : 1f;
                    buf[s] += v * amp * att * 0.5f;
                }
            }
        }
    }
}
