/*
 * Polls the client's ChronicleEntry table once a second and queues, in id order, the text of
 * entries newer than the highest id seen so far. Entries already present at the first poll are
 * only recorded, not shown. A queued text is taken only after the current one has been up for 7
 * seconds, and it is drawn as a tilted banner that slides in from the right and fades out. Timing
 * uses unscaled time, so it keeps running when the time scale is zero.
 */
using System.Collections.Generic;
using SpacetimeDB.Types;
using UnityEngine;

namespace Custode.UI
{
    /// <summary>eco della cronaca: mostra a turno, in ordine, le nuove voci della cronaca.</summary>
    public class WorldEcho : MonoBehaviour
    {
        private ulong lastId;
        /// <summary>
        /// False until the first poll, which only records the highest id so old entries are not
        /// replayed.
        /// </summary>
        private bool primed;
        private string text;
        private float shownAt = -100f;
        private readonly Queue<string> queue = new Queue<string>();
        private float checkAt;

        private void Update()
        {
            if (Time.unscaledTime < checkAt) return;
            checkAt = Time.unscaledTime + 1f;
            var net = HudKit.Net;
            if (net == null) return;
            // Ids above lastId count as new; sorting afterwards keeps the queue in id order
            // whatever order Iter yields.
            ulong newest = lastId;
            var fresh = new List<ChronicleEntry>();
            foreach (var e in net.Conn.Db.ChronicleEntry.Iter())
            {
                if (e.Id > newest) newest = e.Id;
                if (primed && e.Id > lastId) fresh.Add(e);
            }
            fresh.Sort((x, y) => x.Id.CompareTo(y.Id));
            foreach (var entry in fresh) queue.Enqueue(entry.Text);
            lastId = newest;
            primed = true;
            // Checked only once per second, so a new text can start up to a second after the
            // previous one expires.
            if (Time.unscaledTime - shownAt > 7f && queue.Count > 0) { text = queue.Dequeue(); shownAt = Time.unscaledTime; }
        }

        private void OnGUI()
        {
            float age = Time.unscaledTime - shownAt;
            if (text == null || age > 7f) return;
            GUI.depth = 3;
            float u = HudKit.U;
            float w = Screen.width, fullH = Screen.height;
            // entra scorrendo da destra e sfuma in uscita.
            float a = Mathf.Clamp01(age / 0.4f), out_ = Mathf.Clamp01((7f - age) / 0.8f);
            // Fades in over 0.4 s and out over the last 0.8 s; e.g. at age 6.6 the alpha is 1 ×
            // (0.4 / 0.8) = 0.5.
            float vis = a * out_;
            // Slides from x = screen width to 0 over the first half second.
            float slide = Mathf.SmoothStep(w, 0, Mathf.Clamp01(age / 0.5f));
            float baseY = fullH * 0.30f;
            float bh = 92 * u;
            // inclinato un filo, come un cartellino appeso.
            var old = GUI.matrix;
            // Tilts everything below by −3 degrees about the banner centre; the saved matrix is
            // restored afterwards so later GUI stays upright.
            GUIUtility.RotateAroundPivot(-3f, new Vector2(w / 2, baseY + bh / 2));
            HudKit.Box(new Rect(slide - 40 * u, baseY - 6 * u, w + 80 * u, 6 * u), new Color(0.96f, 0.8f, 0.42f, vis));
            HudKit.Box(new Rect(slide - 40 * u, baseY, w + 80 * u, bh), new Color(0.03f, 0.02f, 0.05f, 0.86f * vis));
            HudKit.Box(new Rect(slide - 40 * u, baseY + bh, w + 80 * u, 6 * u), new Color(0.78f, 0.12f, 0.16f, vis));
            HudKit.Text(new Rect(slide + 60 * u, baseY + 6 * u, w - 120 * u, 26 * u), "ECO DELLE CRONACHE", 16, new Color(0.85f, 0.75f, 1f, vis), TextAnchor.MiddleLeft);
            HudKit.Text(new Rect(slide + 60 * u, baseY + 30 * u, w - 120 * u, 56 * u), text, 26, new Color(1f, 1f, 1f, vis), TextAnchor.MiddleLeft);
            GUI.matrix = old;
        }
    }
}
