/*
 * Lets the player pick one of four elements and cast a bolt or a wave by calling server reducers,
 * with local cooldown and mana checks. While the owner is alive, Update reads input each frame.
 * Rune keys call Select, which arms a fusion when a different element is picked within 1.5
 * seconds. Form keys call Cast only when AbilityBar.IsRuneMage is set. Cast checks connection,
 * cooldown and mana, faces the camera's yaw, then sends a bolt at the TargetFrame target or the
 * best enemy in front, a brazier ignition when there is no target, or a wave. Messages for the
 * player go out through Feedback.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using Custode.Combat;
using Custode.UI;

namespace Custode.Network
{
    /// <summary>
    /// Magia delle rune: quattro elementi e due forme (Dardo e Onda).
    /// Due rune diverse scelte a breve distanza si fondono nel Dardo.
    /// </summary>
    public class RuneCaster : MonoBehaviour
    {
        /// <summary>
        /// Indexes 0–3 match SelectedElement and the element byte sent to the server; both arrays
        /// share that order.
        /// </summary>
        public static readonly string[] ElementNames = { "Fuoco", "Gelo", "Luce", "Arcano" };
        public static readonly Color[] ElementColors =
        {
            new Color(1.0f, 0.45f, 0.10f),
            new Color(0.50f, 0.80f, 1.0f),
            new Color(1.0f, 0.95f, 0.55f),
            new Color(0.70f, 0.40f, 1.0f),
        };

        /// <summary>
        /// Cooldowns in seconds; BoltRange in world units, used for both the enemy and the brazier
        /// search.
        /// </summary>
        public const float BoltCooldown = 1.2f;
        public const float WaveCooldown = 6f;
        public const float BoltRange = 22f;

        Health self;
        Mana mana;
        float boltReadyAt;
        float waveReadyAt;
        /// <summary>
        /// Reused by every FindTarget call; CombatQuery.FindTargets fills it.
        /// </summary>
        readonly List<Health> buffer = new(32);

        /// <summary>Elemento selezionato (0-3).</summary>
        public int SelectedElement { get; private set; }

        /// <summary>
        /// Seconds until ready, 0 once ready.
        /// </summary>
        public float BoltRemaining => Mathf.Max(0f, boltReadyAt - Time.time);
        public float WaveRemaining => Mathf.Max(0f, waveReadyAt - Time.time);

        /// <summary>Runa precedente della fusione, -1 se non vi e' fusione in corso.</summary>
        int fusionWith = -1;
        /// <summary>
        /// Starting at -10 puts the first Select more than 1.5 s later, so it never fuses.
        /// </summary>
        float lastSelectAt = -10f;

        public event System.Action<string> Feedback;

        /// <summary>Costo in mana: l'Arcano costa di piu'.</summary>
        public static int Cost(int form, int element)
        {
            if (form == 0) return element == 3 ? 20 : 12;
            return element == 3 ? 35 : 25;
        }

        void Awake()
        {
            self = GetComponent<Health>();
            mana = GetComponent<Mana>();
        }

        void Say(string message)
        {
            Feedback?.Invoke(message);
        }

        void Update()
        {
            // No input at all while dead; without a Health component this check never stops it.
            if (self != null && self.IsDead) return;

            // Elementi.
            if (Controls.GameInput.Down(Controls.GameAct.Rune1)) Select(0);
            if (Controls.GameInput.Down(Controls.GameAct.Rune2)) Select(1);
            if (Controls.GameInput.Down(Controls.GameAct.Rune3)) Select(2);
            if (Controls.GameInput.Down(Controls.GameAct.Rune4)) Select(3);

            // Forme.
            if (Controls.GameInput.Down(Controls.GameAct.Bolt) && AbilityBar.IsRuneMage) Cast(0);
            if (Controls.GameInput.Down(Controls.GameAct.Wave) && AbilityBar.IsRuneMage) Cast(1);

            // Passa alla runa successiva.
            if (Controls.GameInput.Down(Controls.GameAct.RuneNext))
                Select((SelectedElement + 1) % 4);
        }

        void Select(int element)
        {
            // Due elementi diversi vicini nel tempo = fusione: il Dardo li combina.
            if (Time.time - lastSelectAt < 1.5f && element != SelectedElement)
            {
                fusionWith = SelectedElement;
                Say("Fusione " + ElementNames[SelectedElement] + " + " + ElementNames[element] + ": lancia il Dardo");
            }
            else fusionWith = -1;
            lastSelectAt = Time.time;

            SelectedElement = element;
            // One message per pick: the fusion message already names both runes.
            if (fusionWith < 0) Say("Runa del " + ElementNames[element]);
        }

        void Cast(int form)
        {
            var net = NetworkManager.Instance;
            if (net == null || !net.IsConnected)
            {
                Say("Le rune richiedono la connessione al server");
                return;
            }

            // Cooldown is checked before mana, so a bolt on cooldown reports that even when mana
            // is short.
            if (form == 0 && BoltRemaining > 0) { Say("Il dardo non e' pronto"); return; }
            if (form == 1 && WaveRemaining > 0) { Say("L'onda non e' pronta"); return; }

            if (mana != null && mana.Current < Cost(form, SelectedElement)) { Say("Mana insufficiente"); return; }

            // Faces the camera yaw first, so FindTarget's in-front test uses the new facing.
            CombatQuery.FaceCameraYaw(transform);

            if (form == 0)
            {
                // Dardo: colpisce il bersaglio scelto, o il nemico davanti a te.
                var t = FindTarget();
                // A TargetFrame target wins even if it is out of range or behind; 0 means no
                // target.
                ulong targetId = TargetFrame.TargetId != 0 ? TargetFrame.TargetId : (t != null ? t.Id : 0);

                // Senza nemici, il Dardo accende un braciere.
                if (targetId == 0)
                {
                    // If no brazier is in front either, the bolt still goes out with target 0.
                    var b = FindBrazier();
                    if (b != null)
                    {
                        boltReadyAt = Time.time + BoltCooldown;
                        // Igniting starts the bolt cooldown but leaves any armed fusion in place.
                        net.Conn.Reducers.IgniteBrazier(b.index, (byte)SelectedElement);
                        return;
                    }
                }

                // The cooldown starts on sending, whatever the server then does.
                boltReadyAt = Time.time + BoltCooldown;
                // Due rune scelte insieme si combinano.
                if (fusionWith >= 0)
                {
                    net.Conn.Reducers.CastFusion((byte)fusionWith, (byte)SelectedElement, targetId);
                    // One bolt uses up the fusion.
                    fusionWith = -1;
                }
                else
                {
                    net.Conn.Reducers.CastSpell(0, (byte)SelectedElement, targetId);
                }
            }
            else
            {
                // The wave has no target and ignores the fusion, which stays armed for the next
                // bolt.
                waveReadyAt = Time.time + WaveCooldown;
                net.Conn.Reducers.CastSpell(1, (byte)SelectedElement, 0);
            }
        }

        /// <summary>
        /// Horizontal test: within 60° of facing and BoltRange. Score is distance plus 0.05 per
        /// degree, so 10 units at 20° scores 11 and loses to 8 units at 50°, which scores 10.5.
        /// </summary>
        bool InFront(Vector3 pos, out float score)
        {
            Vector3 to = pos - transform.position;
            to.y = 0;
            float ang = Vector3.Angle(transform.forward, to);
            score = to.magnitude + ang * 0.05f;
            return ang <= 60f && to.magnitude <= BoltRange;
        }

        ServerEnemy FindTarget()
        {
            // Only hits that carry a ServerEnemy and pass InFront count; the lowest score wins.
            CombatQuery.FindTargets(transform.position, BoltRange, Faction.Giocatore, buffer);
            ServerEnemy best = null;
            float bestScore = float.MaxValue;
            foreach (var h in buffer)
            {
                var se = h.GetComponent<ServerEnemy>();
                if (se == null) continue;
                if (!InFront(h.transform.position, out float score)) continue;
                if (score < bestScore) { bestScore = score; best = se; }
            }
            return best;
        }

        BrazierView FindBrazier()
        {
            BrazierView best = null;
            float bestScore = float.MaxValue;
            // Same scoring over every BrazierView.All entry.
            foreach (var b in BrazierView.All)
            {
                if (!InFront(b.transform.position, out float score)) continue;
                if (score < bestScore) { bestScore = score; best = b; }
            }
            return best;
        }
    }
}
