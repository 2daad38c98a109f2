using UnityEngine;

namespace Custode.Art
{
    /// <summary>
    /// Scheletro procedurale di una bestia costruita da <see cref="BeastArt"/>: zampe che
    /// oscillano al passo, corpo che sobbalza (o salta, la lepre), coda che scodinzola, testa
    /// che annuisce, segmenti che ondeggiano (la sanguisuga), il granchio che va di traverso.
    /// Tutto segue il moto dell'oggetto: ferma la bestia respira appena, in corsa si muove.
    /// </summary>
    public class BeastRig : MonoBehaviour
    {
        public Transform Body, Head, Tail;
        /// <summary>Front left, front right, back left, back right (the crab lists six).</summary>
        public Transform[] Legs;
        /// <summary>Segmenti del corpo, dalla testa alla coda (sanguisuga).</summary>
        public Transform[] Segments;
        /// <summary>Ampiezza del passo in gradi.</summary>
        public float Swing;
        /// <summary>Sobbalzo del corpo al passo, in metri.</summary>
        public float Bob;
        /// <summary>Altezza del salto (lepre): the whole beast hops instead of bobbing.</summary>
        public float Hop;
        /// <summary>Cammina di traverso.</summary>
        public bool Crab;

        const float LungeTime = 0.4f;

        bool ready;
        Vector3 bodyPos, headPos, rootPos;
        Quaternion headRot, tailRot;
        Quaternion[] legRot;
        Vector3[] segPos;
        Vector3 last;
        float speed, phase, crabYaw, lungeAt = -10f;

        /// <summary>Scatto in avanti dell'attacco: il corpo si allunga e la testa si abbassa.</summary>
        public void Lunge() { lungeAt = Time.time; }

        /// <summary>
        /// BeastArt fills the fields after AddComponent, so the rest pose is read on the first
        /// Update rather than in Awake.
        /// </summary>
        void Ready()
        {
            ready = true;
            rootPos = transform.localPosition;
            if (Body != null) bodyPos = Body.localPosition;
            if (Head != null) { headPos = Head.localPosition; headRot = Head.localRotation; }
            if (Tail != null) tailRot = Tail.localRotation;
            legRot = new Quaternion[Legs != null ? Legs.Length : 0];
            for (int i = 0; i < legRot.Length; i++) legRot[i] = Legs[i] != null ? Legs[i].localRotation : Quaternion.identity;
            segPos = new Vector3[Segments != null ? Segments.Length : 0];
            for (int i = 0; i < segPos.Length; i++) segPos[i] = Segments[i] != null ? Segments[i].localPosition : Vector3.zero;
            last = transform.position;
        }

        void Update()
        {
            if (!ready) Ready();
            float dt = Mathf.Max(Time.deltaTime, 0.001f);

            // Ground speed from the object's own motion; jumps of 15 m/s or more are teleports.
            Vector3 d = transform.position - last;
            d.y = 0f;
            last = transform.position;
            float v = d.magnitude / dt;
            if (v > 15f) v = 0f;
            speed = Mathf.Lerp(speed, v, 1f - Mathf.Exp(-8f * dt));
            // 0 standing, 1 from a brisk walk (1.5 m/s) up.
            float move = Mathf.Clamp01(speed / 1.5f);
            // The stride advances with the distance covered, so the feet don't skate: about one
            // step cycle every 1.2 m, a little faster for small beasts.
            phase += speed * dt * (Hop > 0f ? 7f : 5.2f);
            float s = Mathf.Sin(phase);

            // Lunge: 0..1 over 0.4 s, peaking halfway.
            float u = (Time.time - lungeAt) / LungeTime;
            float lunge = u >= 0f && u <= 1f ? Mathf.Sin(u * Mathf.PI) : 0f;

            if (Legs != null && legRot != null)
                for (int i = 0; i < Legs.Length && i < legRot.Length; i++)
                {
                    if (Legs[i] == null) continue;
                    float sign;
                    // Crab legs alternate along each side; the hare moves its front pair and back
                    // pair together; the others trot, front left with back right.
                    if (Crab) sign = i % 2 == 0 ? 1f : -1f;
                    else if (Hop > 0f) sign = i < 2 ? 1f : -1f;
                    else sign = (i == 0 || i == 3) ? 1f : -1f;
                    float a = s * sign * Swing * move;
                    Legs[i].localRotation = Crab ? legRot[i] * Quaternion.Euler(0f, a, a * 0.5f)
                                                 : legRot[i] * Quaternion.Euler(a, 0f, 0f);
                }

            // Hop lifts the whole beast on each bound; Bob lifts only the body, twice per cycle.
            float lift = Hop > 0f ? Mathf.Abs(Mathf.Sin(phase * 0.5f)) * Hop * move : 0f;
            transform.localPosition = rootPos + Vector3.up * lift;
            float reach = 0.35f * Mathf.Max(0.2f, headPos.magnitude);
            if (Body != null)
            {
                float breathe = Mathf.Sin(Time.time * 2.2f) * 0.006f * (1f - move);
                Body.localPosition = bodyPos + Vector3.up * (Mathf.Abs(s) * Bob * move + breathe)
                                     + Vector3.forward * (reach * lunge);
            }

            if (Head != null)
            {
                // Nods with the step when moving, looks about slowly when standing, dips on a lunge.
                float nod = Mathf.Sin(phase * 2f) * 4f * move + 25f * lunge;
                float look = Mathf.Sin(Time.time * 0.7f) * 8f * (1f - move);
                Head.localRotation = headRot * Quaternion.Euler(nod, look, 0f);
            }

            if (Tail != null)
            {
                float wag = Mathf.Sin(Time.time * (3f + 6f * move)) * (8f + 14f * move);
                Tail.localRotation = tailRot * Quaternion.Euler(0f, wag, 0f);
            }

            if (Segments != null && segPos != null)
                for (int i = 0; i < Segments.Length && i < segPos.Length; i++)
                {
                    if (Segments[i] == null) continue;
                    // A wave runs from head to tail, wider when crawling. The segments hang
                    // from Body, so they already follow its lunge.
                    float w = Mathf.Sin(Time.time * (2.5f + 4f * move) - i * 0.8f) * (0.02f + 0.04f * move);
                    Segments[i].localPosition = segPos[i] + Vector3.right * w;
                }

            if (Crab)
            {
                // Side-on while walking, turning back to face its target when it stops.
                crabYaw = Mathf.Lerp(crabYaw, move > 0.2f ? 90f : 0f, 1f - Mathf.Exp(-5f * dt));
                transform.localRotation = Quaternion.Euler(0f, crabYaw, 0f);
            }
        }
    }
}
