/*
 * A help panel, toggled with H, lists the game's controls with one label per entry in Lines.
 * Update flips the open flag on H and clears it on Escape, and OnGUI draws the centred list only
 * while the panel is open. Start also hides scene objects with a few fixed names, once at startup.
 */
using System.Linq;
using SpacetimeDB;
using SpacetimeDB.Types;
using UnityEngine;
using UnityEngine.InputSystem;
using Custode.Network;

namespace Custode.UI
{
    /// <summary>
    /// Riassunto dei comandi fissato sullo schermo. Si apre e chiude con H.
    /// E' per chi non ha mai aperto un gioco di ruolo e non sa da dove iniziare.
    /// </summary>
    public class HelpOverlay : MonoBehaviour
    {
        bool open;

        /// <summary>
        /// Each string is drawn as one wrapped label in this order. The entries are display text
        /// only and bind no keys.
        /// </summary>
        static readonly string[] Lines =
        {
            "Muoversi:  W A S D  |  Shift cammina  |  Spazio salta  |  R corsa automatica",
            "Visuale:  tasto destro tenuto per girare  |  destro + sinistro per avanzare  |  rotella per lo zoom",
            "Combattere:  tasto sinistro attacca  |  1-4 sceglie la runa  |  Q Dardo  |  F Onda",
            "Fusioni:  due rune diverse una dopo l'altra, poi subito Q",
            "Persone:  E parla  |  B bottega o barbiere  |  L dormi in locanda",
            "Zaino e libro:  I inventario  |  K libro del risvegliato (maestrie, sentieri, mestieri, grimorio, destino)",
            "Mestieri:  E vicino a una vena per estrarre (serve un piccone)",
            "Altro:  Invio per parlare nei dialoghi  |  Esc chiude  |  F3 FPS  |  F10 qualita'  |  F9 comandi a schermo",
            "Aspetto e mondo:  F6 specchio del Custode  |  F7 musica  |  F8 sonda  |  F12 potere del Custode (solo il Custode del mondo)",
            "Interfaccia:  Tab bersaglio  |  M mappa del mondo  |  J diario delle imprese  |  F11 Forgia delle Creature (solo il Custode)",
            "Finestre:  C personaggio e zaino  |  O opzioni  |  H scambi  |  T chat (/g gruppo, /invita Nome)  |  G accetta l'invito  |  V cavalcatura  |  P mestieri  |  N abilita'  |  5 Dono  |  6 Leggenda  |  U banca  |  X tomba, forgia, altare  |  Maiusc+Tab giocatore  |  Y cammino (talenti, mestieri, citta', bacheca, portali, compagno, gesta, lettere)  |  7 difesa  |  8 arte di classe  |  Z portali, case, erbe, pesca  |  F4 prima persona",
        };

        GUIStyle title, text;

        void Start()
        {
            // Il bersaglio fermo da allenamento non serviva: restava una sagoma
            // sospesa a mezz'aria al centro dell'area iniziale.
            foreach (string name in new[] { "Manichino", "Dummy", "Bersaglio" })
            {
                // GameObject.Find returns just one active object per name, so duplicates and
                // already inactive objects with these names are left as they are.
                var go = GameObject.Find(name);
                if (go != null) go.SetActive(false);
            }
        }

        void Update()
        {
            var kb = Keyboard.current;
            if (kb == null) return;
            if (kb.hKey.wasPressedThisFrame) open = !open;
            // Escape closes the panel but never opens it.
            if (open && kb.escapeKey.wasPressedThisFrame) open = false;
        }

        void OnGUI()
        {
            if (!open) return;
            GUI.skin = CustodeSkin.Skin;
            // The styles are built lazily here because GUI.skin is only usable inside OnGUI. The
            // null check on title covers both styles, since they are created together.
            if (title == null)
            {
                title = new GUIStyle(GUI.skin.label) { fontSize = 22, fontStyle = FontStyle.Bold };
                title.normal.textColor = CustodeSkin.Gold;
                text = new GUIStyle(GUI.skin.label) { fontSize = 16, wordWrap = true };
            }

            // The panel is at most 900 by 460, keeps a 20-pixel margin on smaller screens, and is
            // centred.
            float width = Mathf.Min(900f, Screen.width - 40f);
            float height = Mathf.Min(460f, Screen.height - 40f);
            GUILayout.BeginArea(new Rect((Screen.width - width) / 2, (Screen.height - height) / 2, width, height), GUI.skin.box);
            GUILayout.Label("Guida ai comandi", title);
            GUILayout.Space(8);
            foreach (string line in Lines)
            {
                GUILayout.Label(line, text);
                GUILayout.Space(4);
            }
            // Pushes the close button to the bottom of the box.
            GUILayout.FlexibleSpace();
            if (GUILayout.Button("Chiudi (H)", GUILayout.Height(34))) open = false;
            GUILayout.EndArea();
        }
    }
}
