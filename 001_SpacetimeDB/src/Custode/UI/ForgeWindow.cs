/*
 * A game-master panel that lets the world keeper define creatures and spawn them through server
 * reducers. Update polls the GameMaster table every two seconds to decide whether the local
 * identity may toggle the window with F11. OnGUI draws only while the window is open: it turns the
 * grid, toolbar, slider and text choices into arguments for GmForge, and lists every CreatureDef
 * row with a button that re-summons it through GmForgeSummon. Suggest proposes a fresh name
 * whenever the base or the element changes.
 */
using Custode.Network;
using SpacetimeDB.Types;
using System;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Custode.UI
{
    /// <summary>
    /// La forgia delle creature, solo per il Custode del mondo (F11).
    /// Da una base, un elemento, un livello e un grado si forgia una creatura con un nome,
    /// evocata o lasciata nel mondo; le creature già forgiate si possono evocare di nuovo.
    /// </summary>
    public class ForgeWindow : MonoBehaviour
    {
        // Chiavi delle basi inviate al server, nello stesso ordine dei nomi mostrati.
        static readonly string[] Bases =
        {
            "drago", "scheletro", "pipistrello", "melma", "demone", "orco", "yeti", "re_fungo",
            "spettro", "imp", "puglin", "lupo_nevi", "lupo", "cervo", "uomo_rana", "folletto",
            "sanguisuga", "spaventapasseri", "contrabbandiere"
        };
        /// <summary>
        /// Must keep the same length and order as Bases, because the one index bi picks the label
        /// here and the server key there.
        /// </summary>
        static readonly string[] BaseNames =
        {
            "Drago", "Scheletro", "Pipistrello", "Melma", "Demone", "Orco", "Yeti", "Re dei Funghi",
            "Spettro", "Imp", "Puglin", "Lupo delle Nevi", "Lupo", "Cervo", "Uomo-rana", "Folletto",
            "Sanguisuga", "Spaventapasseri", "Predone"
        };
        // 0 nessuno, 1 fuoco, 2 gelo, 3 ombra, 4 veleno, 5 palude, 6 luce.
        static readonly string[] Elements = { "Nessuno", "Fuoco", "Gelo", "Ombra", "Veleno", "Palude", "Luce" };
        /// <summary>
        /// Epithets and Places are indexed like Elements, and index 0 is empty, so element 0 adds
        /// no epithet and place 0 adds nothing.
        /// </summary>
        static readonly string[] Epithets = { "", "di Brace", "del Gelo", "d'Ombra", "Velenoso", "di Palude", "di Luce" };
        static readonly string[] Places = { "", "del Kolmar", "della Soglia", "delle Colline", "del Bosco Ombroso", "dell'Altopiano", "della Torre" };

        // 0 normale, 1 veterano, 2 elite, 3 capo, 4 leggendario.
        static readonly string[] Ranks = { "Normale", "Veterano", "Elite", "Capo", "Leggendario" };

        bool open;
        /// <summary>
        /// Holds the result of the last table check, so F11 can lag up to two seconds behind the
        /// role being granted or removed.
        /// </summary>
        bool gm;
        /// <summary>
        /// bi, ei and rank are indexes into BaseNames/Bases, Elements and Ranks.
        /// </summary>
        int bi, ei, rank;
        /// <summary>
        /// level is a float only to drive the slider, and it is truncated when shown or sent.
        /// checkAt is the Time.time of the next GameMaster check.
        /// </summary>
        float level = 20f, checkAt;
        /// <summary>
        /// This is only starting text, replaced the first time the base or element changes or the
        /// random-name button is pressed.
        /// </summary>
        string nameText = "Drago di Brace";
        bool permanent;
        Vector2 scroll;

        void Update()
        {
            var net = HudKit.Net;
            if (net != null && Time.time >= checkAt)
            {
                checkAt = Time.time + 2f;
                // The flag is reset before the scan, so losing the GameMaster row disables F11.
                // Any row whose Player equals the local identity sets it back to true.
                gm = false;
                foreach (GameMaster gmRow in net.Conn.Db.GameMaster.Iter())
                {
                    if (gmRow.Player.Equals(net.LocalIdentity)) gm = true;
                }
            }
            if (gm && HudKit.Pressed(Key.F11))
            {
                open = !open;
                // The cursor is freed and shown while the panel is open so the IMGUI controls can
                // be clicked.
                Cursor.lockState = open ? CursorLockMode.None : CursorLockMode.Locked;
                Cursor.visible = open;
            }
        }

        /// <summary>Nome proposto dalla base e dall'elemento, con un luogo a caso se senza elemento.</summary>
        string Suggest()
        {
            // Example: base 0 with element 1 gives "Drago di Brace"; with element 0 no epithet is
            // added.
            string name = BaseNames[bi] + (ei > 0 ? " " + Epithets[ei] : "");
            // The integer Range excludes its upper bound, so place runs from 0 to 6. An
            // elementless name therefore gains a place six times in seven; for example, base 12,
            // element 0 and place 2 give "Lupo della Soglia".
            int place = UnityEngine.Random.Range(0, Places.Length);
            if (ei == 0 && place > 0) name += " " + Places[place];
            return name;
        }

        void OnGUI()
        {
            if (!open) return;
            var net = HudKit.Net;

            // A depth of 2 draws this panel behind OnGUI scripts that use a lower depth value.
            GUI.depth = 2;
            float s = HudKit.U;
            // The panel is 720 by 640 units scaled by HudKit.U, shrunk to leave 20 pixels on each
            // side of small screens, and centred.
            float width = Mathf.Min(Screen.width - 40f, 720f * s);
            float height = Mathf.Min(Screen.height - 40f, 640f * s);
            var rect = new Rect((Screen.width - width) * 0.5f, (Screen.height - height) * 0.5f, width, height);
            HudKit.Box(rect, new Color(0.1f, 0.07f, 0.06f, 0.96f));
            HudKit.Frame(rect, HudKit.Gold, 2f * s);
            HudKit.Text(new Rect(rect.x, rect.y + 8f * s, width, 34f * s),
                "Forgia delle Creature", 26, HudKit.Gold, TextAnchor.MiddleCenter);

            GUILayout.BeginArea(new Rect(rect.x + 16f * s, rect.y + 50f * s, width - 32f * s, height - 66f * s));
            scroll = GUILayout.BeginScrollView(scroll);

            GUIStyle lbl = HudKit.Label(15, HudKit.Parchment);
            GUILayout.Label("Base", lbl);
            // Four columns lay the 19 bases out in five rows.
            int nb = GUILayout.SelectionGrid(bi, BaseNames, 4, GUILayout.Height(150f * s));
            GUILayout.Label("Elemento: cambia colore e aura, e la forza (fuoco piu' danno, gelo piu' "
                + "difesa, ombra piu' precisione, veleno colpi piu' duri, palude piu' vita, luce piu' "
                + "esperienza)", lbl);
            int ne = GUILayout.Toolbar(ei, Elements, GUILayout.Height(30 * s));
            // The name is re-suggested only when the base or element actually changes, so hand
            // edits survive changes to the slider, rank and toggle.
            if (nb != bi || ne != ei) { bi = nb; ei = ne; nameText = Suggest(); }

            GUILayout.Label("Livello: " + (int)level + "   (Capo e Leggendario valgono il doppio)", lbl);
            // The range is 1 to 150, and both the label and the reducer truncate, so 20.9 counts
            // as 20.
            level = GUILayout.HorizontalSlider(level, 1f, 150f);

            GUILayout.Space(6f);
            rank = GUILayout.Toolbar(rank, Ranks, GUILayout.Height(30 * s));

            GUILayout.Label("Nome", lbl);
            GUILayout.BeginHorizontal();
            // The text field caps the name at 40 characters.
            nameText = GUILayout.TextField(nameText, 40, GUILayout.Height(30 * s));
            if (GUILayout.Button("Nome a caso", GUILayout.Width(140f * s), GUILayout.Height(30 * s)))
                nameText = Suggest();
            GUILayout.EndHorizontal();

            permanent = GUILayout.Toggle(permanent,
                " Resta nel mondo (rinasce come gli altri mostri); se spento e' solo evocata e non ti attacca per prima");

            GUILayout.BeginHorizontal();
            // Disabling the two buttons while there is no connection stops the clicks that
            // dereference net from running.
            GUI.enabled = net != null;
            if (GUILayout.Button("Forgia ed evoca", GUILayout.Height(36f * s)))
                net.Conn.Reducers.GmForge(nameText, Bases[bi], (byte)ei, (uint)level, (byte)rank, permanent);
            if (GUILayout.Button("Congeda le evocate", GUILayout.Height(36f * s)))
                net.Conn.Reducers.GmClearSummons();
            GUI.enabled = true;
            if (GUILayout.Button("Chiudi (F11)", GUILayout.Height(36f * s)))
            {
                open = false;
                Cursor.lockState = CursorLockMode.Locked;
            }
            GUILayout.EndHorizontal();

            GUILayout.Space(10f);
            GUILayout.Label("Creature gia' forgiate", HudKit.Label(18, HudKit.Gold));
            if (net != null)
            {
                foreach (CreatureDef def in net.Conn.Db.CreatureDef.Iter())
                {
                    GUILayout.BeginHorizontal(GUI.skin.box);
                    // Clamping stops Element or Rank values outside the known lists from indexing
                    // past the arrays.
                    GUILayout.Label(def.Name + "  -  " + Elements[Mathf.Clamp((int)def.Element, 0, 6)]
                        + ", liv. " + def.Level + ", " + Ranks[Mathf.Clamp((int)def.Rank, 0, 4)]
                        + (def.Permanent ? ", nel mondo" : ""), lbl);
                    if (GUILayout.Button("Evoca", GUILayout.Width(110f * s), GUILayout.Height(28f * s)))
                        net.Conn.Reducers.GmForgeSummon(def.Key, (uint)level, (byte)rank);
                    GUILayout.EndHorizontal();
                }
            }

            GUILayout.EndScrollView();
            GUILayout.EndArea();
        }
    }
}
