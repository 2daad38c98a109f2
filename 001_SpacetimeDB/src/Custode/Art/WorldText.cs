using System.Collections.Generic;
using Custode.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Custode.Art
{
    /// <summary>
    /// Nomi sopra le teste: mostra il nome dei personaggi vicini, dal più vicino, al massimo
    /// <see cref="MaxPlates"/> insieme (opzione "Nomi visibili insieme"). Characters that carry
    /// their own "Nome" label (players, villagers, Aster) keep it, but only the nearest ones stay
    /// visible; the others get their name drawn over the head.
    /// </summary>
    public class WorldText : MonoBehaviour
    {
        /// <summary>How many names show at once; OptionsWindow sets it (0..20).</summary>
        public static int MaxPlates = 7;

        /// <summary>Root names of the characters that get a name, as the rest of the game names them.</summary>
        static readonly string[] Prefixes = { "GiocatoreRemoto_", "Abitante_", "NPC_", "Paesano_", "NemicoServer_" };
        /// <summary>Names show within this many metres of the player.</summary>
        const float Range = 30f;

        class Plate
        {
            public Transform root;
            public TextMesh label;
            public string name;
            public bool enemy;
            public float dist;
        }

        readonly List<Plate> all = new List<Plate>();
        /// <summary>Names drawn by OnGUI: shown characters that have no label of their own.</summary>
        readonly List<Plate> drawn = new List<Plate>();
        readonly Dictionary<int, TextMesh> labels = new Dictionary<int, TextMesh>();
        float scanAt;

        void Update()
        {
            // Four scans a second are enough for walking characters; OnGUI follows them every
            // frame from the list.
            if (Time.time < scanAt) return;
            scanAt = Time.time + 0.25f;
            Transform player = HudKit.Player;
            Camera cam = Camera.main;
            Vector3 from = player != null ? player.position : cam != null ? cam.transform.position : Vector3.zero;

            all.Clear();
            foreach (GameObject go in SceneManager.GetActiveScene().GetRootGameObjects())
            {
                if (!go.activeInHierarchy) continue;
                string prefix = Prefix(go.name);
                if (prefix == null) continue;
                var p = new Plate { root = go.transform, label = Label(go.transform), enemy = prefix == "NemicoServer_" };
                p.name = NameOf(go.name, prefix);
                p.dist = (go.transform.position - from).magnitude;
                all.Add(p);
            }
            all.Sort((a, b) => a.dist.CompareTo(b.dist));

            drawn.Clear();
            int shown = 0;
            foreach (Plate p in all)
            {
                // A label its owner has switched off (TownLife hides far villagers' plates) takes
                // no place in the count; a drawn name needs a name to draw.
                bool can = p.label != null ? p.label.gameObject.activeInHierarchy : !string.IsNullOrEmpty(p.name);
                bool show = can && shown < MaxPlates && p.dist <= Range;
                if (show) shown++;
                if (p.label != null)
                {
                    Renderer r = p.label.GetComponent<Renderer>();
                    if (r != null && r.enabled != show) r.enabled = show;
                }
                else if (show) drawn.Add(p);
            }
        }

        void OnGUI()
        {
            // Only on Repaint, as OverheadBars does, so labels aren't repeated for input events.
            if (Event.current.type != EventType.Repaint || drawn.Count == 0) return;
            Camera cam = Camera.main;
            if (cam == null) return;
            GUI.depth = 7;
            float u = HudKit.U;
            foreach (Plate p in drawn)
            {
                if (p.root == null) continue;
                // 2.3 m over the feet, scaled with the character, like the labels of the others.
                Vector3 s = cam.WorldToScreenPoint(p.root.position + Vector3.up * (2.3f * Mathf.Abs(p.root.lossyScale.y)));
                if (s.z <= 0f) continue;
                // Farther names are a little smaller, down to 75 % at the edge of the range.
                int size = Mathf.RoundToInt(Mathf.Lerp(16f, 12f, p.dist / Range));
                var rect = new Rect(s.x - 120f * u, Screen.height - s.y - 14f * u, 240f * u, 24f * u);
                HudKit.Text(rect, p.name, size, p.enemy ? new Color(1f, 0.55f, 0.45f) : HudKit.Parchment, TextAnchor.MiddleCenter);
            }
        }

        static string Prefix(string n)
        {
            foreach (string p in Prefixes) if (n.StartsWith(p)) return p;
            return null;
        }

        /// <summary>
        /// The name to show: the enemy's name from the server rows, or what follows the prefix
        /// with underscores as spaces (a villager's id or name).
        /// </summary>
        static string NameOf(string rootName, string prefix)
        {
            if (prefix == "NemicoServer_")
            {
                ulong.TryParse(rootName.Substring(prefix.Length), out ulong id);
                return CreatureWatcher.Rows.TryGetValue(id, out var e) && !e.Dead ? e.Name : null;
            }
            return rootName.Substring(prefix.Length).Replace('_', ' ');
        }

        /// <summary>
        /// The character's own "Nome" TextMesh, searched depth first once and cached; null when it
        /// has none.
        /// </summary>
        TextMesh Label(Transform root)
        {
            int id = root.GetInstanceID();
            if (labels.TryGetValue(id, out TextMesh tm) && tm != null) return tm;
            Transform t = Find(root, "Nome");
            tm = t != null ? t.GetComponent<TextMesh>() : null;
            labels[id] = tm;
            return tm;
        }

        static Transform Find(Transform t, string n)
        {
            if (t.name == n) return t;
            for (int i = 0; i < t.childCount; i++) { var f = Find(t.GetChild(i), n); if (f != null) return f; }
            return null;
        }
    }
}
