/*
 * Builds a screen-space combat HUD at runtime and refreshes it every frame from the components on
 * the player object. Start finds the first PlayerMovement, caches its Health, Mana, RuneCaster and
 * MeleeAttack, subscribes ShowMessage to the rune feedback event and the static network announce
 * event, then calls BuildUI. BuildUI creates bars, ability slots and cooldown overlays, keeps the
 * parts it updates later, and sets built. Update then redraws bar fills, counters, the
 * selected-rune highlight, cooldown overlays and timers, and clears the message once its four
 * seconds have passed.
 */
using Custode.Combat;
using Custode.Network;
using Custode.Player;
using SpacetimeDB.Types;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Custode.UI
{
    /// <summary>
    /// HUD di combattimento: vita, mana, runa selezionata e
    /// colpi disponibili con il tempo di ricarica animato.
    /// </summary>
    public class PlayerHUD : MonoBehaviour
    {
        private Health health;
        private Mana mana;
        private RuneCaster runes;
        private MeleeAttack melee;

        private RectTransform healthFill, manaFill;
        private Text healthText, manaText, messageText;

        private RectTransform meleeCd, boltCd, waveCd;
        private Image boltIcon, waveIcon;
        private Text boltName, waveName, boltTimer, waveTimer;

        private float messageUntil;
        private bool built;

        private void Start()
        {
            PlayerMovement player = FindFirstObjectByType<PlayerMovement>();
            // Without a player the component disables itself before BuildUI, so built stays false
            // and nothing is created.
            if (player == null) { enabled = false; return; }

            health = player.GetComponent<Health>();
            mana = player.GetComponent<Mana>();
            runes = player.GetComponent<RuneCaster>();
            melee = player.GetComponent<MeleeAttack>();

            if (runes != null) runes.Feedback += ShowMessage;
            // The announce event is static, so the handler must be removed in OnDestroy or the
            // event would keep this component referenced after it is destroyed.
            NetworkManager.Announce += ShowMessage;

            BuildUI();
        }

        private void OnDestroy()
        {
            if (runes != null) runes.Feedback -= ShowMessage;
            NetworkManager.Announce -= ShowMessage;
        }

        /// <summary>Slot abilita' quadrato con icona piena e overlay di ricarica.</summary>
        private RectTransform Slot(RectTransform panel, string name, float x, Color color, string key, string label,
            out Image border, out Image icon)
        {
            // Anchored at bottom centre with a bottom pivot, so x is the slot's centre offset from
            // the panel's middle and the slot grows upward from the panel's bottom edge.
            RectTransform slot = UIFactory.CreateRect(name, panel);
            slot.anchorMin = new Vector2(0.5f, 0f);
            slot.anchorMax = new Vector2(0.5f, 0f);
            slot.pivot = new Vector2(0.5f, 0f);
            slot.sizeDelta = new Vector2(72f, 72f);
            slot.anchoredPosition = new Vector2(x, 0f);

            border = UIFactory.CreateImage("Bordo", slot, new Color(0f, 0f, 0f, 0.85f));
            UIFactory.Stretch(border.rectTransform, 0f);

            // The icon uses 70% of the tint, the same dimming Update applies to the bolt and wave
            // icons for the selected element.
            icon = UIFactory.CreateImage("Icona", slot, new Color(color.r * 0.7f, color.g * 0.7f, color.b * 0.7f, 1f));
            UIFactory.Stretch(icon.rectTransform, 3f);

            // Tasto in alto a sinistra.
            UIFactory.Stretch(UIFactory.CreateText("Tasto", slot, key, 14, TextAnchor.UpperLeft).rectTransform, 5f);
            Text lab = UIFactory.CreateText("Nome", slot, label, 11, TextAnchor.LowerCenter);
            UIFactory.Stretch(lab.rectTransform, 4f);
            lab.horizontalOverflow = HorizontalWrapMode.Wrap;
            // The label is named "Nome" so BuildUI can later find it with Find("Nome") on the bolt
            // and wave slots and rewrite it per element.
            lab.name = "Nome";
            return slot;
        }

        /// <summary>Overlay nero sopra l'icona: la sua altezza mostra la ricarica che torna.</summary>
        private RectTransform Cooldown(RectTransform slot)
        {
            RectTransform cd = UIFactory.CreateImage("Ricarica", slot, new Color(0f, 0f, 0f, 0.65f)).rectTransform;
            UIFactory.Stretch(cd, 0f);
            // After stretching, the top anchor is moved to the bottom edge, so the overlay starts
            // with zero height; SetCd raises anchorMax.y to cover the fraction of cooldown left.
            cd.anchorMax = new Vector2(1f, 0f);
            return cd;
        }

        private Text Timer(RectTransform slot)
        {
            // Starts empty; Update fills it with seconds left or "MP".
            Text t = UIFactory.CreateText("Timer", slot, "", 22, TextAnchor.MiddleCenter);
            UIFactory.Stretch(t.rectTransform, 0f);
            return t;
        }

        private void BuildUI()
        {
            GameObject canvasGo = new GameObject("HUDCanvas", typeof(RectTransform), typeof(Canvas), typeof(CanvasScaler));
            canvasGo.transform.SetParent(transform, false);
            Canvas canvas = canvasGo.GetComponent<Canvas>();
            canvas.renderMode = RenderMode.ScreenSpaceOverlay;
            canvas.sortingOrder = 10;
            CanvasScaler scaler = canvasGo.GetComponent<CanvasScaler>();
            scaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
            scaler.referenceResolution = new Vector2(1920f, 1080f);
            // A value of 0.5 blends width and height scaling equally against the 1920x1080
            // reference.
            scaler.matchWidthOrHeight = 0.5f;
            RectTransform canvasRect = (RectTransform)canvasGo.transform;

            // Pannello centrale: barre + abilita'.
            RectTransform panel = UIFactory.CreateRect("Pannello", canvasRect);
            panel.anchorMin = new Vector2(0.5f, 0f);
            panel.anchorMax = new Vector2(0.5f, 0f);
            panel.pivot = new Vector2(0.5f, 0f);
            // The panel is 640 wide with its centre at 0, so slot offsets must stay within about
            // ±284 for a 72-wide slot to fit; the wave slot at 240 spans 204 to 276.
            panel.sizeDelta = new Vector2(640f, 150f);
            panel.anchoredPosition = new Vector2(0f, 30f);

            // Bars sit at y 122 and 96 with a height of 20, above the 72-tall slot row at y 0.
            healthFill = CreateBar(panel, "Vita", 122f, new Color(0.8f, 0.15f, 0.15f), out healthText);
            manaFill = CreateBar(panel, "Mana", 96f, new Color(0.2f, 0.4f, 0.95f), out manaText);

            // Attacco corpo a corpo (tasto sinistro).
            Image meleeBorder, meleeIcon;
            RectTransform meleeSlot = Slot(panel, "Attacco", -280f, new Color(0.75f, 0.75f, 0.75f),
                "LMB", "Attacco", out meleeBorder, out meleeIcon);
            meleeCd = Cooldown(meleeSlot);

            // Slot centres are 80 apart, leaving an 8-unit gap between 72-wide slots.
            float[] runeX = { -184f, -104f, -24f, 56f };
            for (int i = 0; i < 4; i++)
            {
                // Only the border is kept, because Update recolours the border to mark the
                // selected rune; the icon keeps its element colour.
                Slot(panel, "Runa_" + i, runeX[i], RuneCaster.ElementColors[i],
                    (i + 1).ToString(), RuneCaster.ElementNames[i], out runeBorders[i], out _);
            }

            // Colpi a distanza: icona dell'elemento + overlay ricarica + timer numerico.
            RectTransform boltSlot = Slot(panel, "Dardo", 160f, Color.white, "Q", "Dardo", out _, out boltIcon);
            boltCd = Cooldown(boltSlot);
            boltTimer = Timer(boltSlot);
            boltName = boltSlot.Find("Nome").GetComponent<Text>();

            RectTransform waveSlot = Slot(panel, "Onda", 240f, Color.white, "F", "Onda", out _, out waveIcon);
            waveCd = Cooldown(waveSlot);
            waveTimer = Timer(waveSlot);
            waveName = waveSlot.Find("Nome").GetComponent<Text>();

            messageText = UIFactory.CreateText("Messaggio", canvasRect, "", 28, TextAnchor.MiddleCenter);
            messageText.rectTransform.anchorMin = new Vector2(0.5f, 0.3f);
            messageText.rectTransform.anchorMax = new Vector2(0.5f, 0.3f);
            messageText.color = new Color(1f, 0.85f, 0.3f);

            Text help = UIFactory.CreateText("Comandi", canvasRect, "H: guida ai comandi", 16, TextAnchor.UpperLeft);
            help.rectTransform.anchorMin = new Vector2(0f, 1f);
            help.rectTransform.anchorMax = new Vector2(0f, 1f);
            help.rectTransform.pivot = new Vector2(0f, 1f);
            help.rectTransform.anchoredPosition = new Vector2(16f, -12f);
            help.color = new Color(1f, 1f, 1f, 0.7f);

            built = true;
        }

        /// <summary>
        /// Created by its initializer before Start runs, so BuildUI can fill it through the out
        /// arguments even though it is declared after that method.
        /// </summary>
        private Image[] runeBorders = new Image[4];

        private RectTransform CreateBar(RectTransform parent, string barName, float y, Color color, out Text label)
        {
            RectTransform bar = UIFactory.CreateRect(barName, parent);
            bar.anchorMin = new Vector2(0.5f, 0f);
            bar.anchorMax = new Vector2(0.5f, 0f);
            bar.pivot = new Vector2(0.5f, 0f);
            bar.sizeDelta = new Vector2(600f, 20f);
            bar.anchoredPosition = new Vector2(0f, y);

            RectTransform back = UIFactory.CreateImage("Sfondo", bar, new Color(0f, 0f, 0f, 0.7f)).rectTransform;
            UIFactory.Stretch(back, 0f);

            RectTransform fill = UIFactory.CreateImage("Riempimento", bar, color).rectTransform;
            // The fill is inset by 2 so the black background shows as a frame; SetFill then scales
            // this rect by the percentage.
            UIFactory.Stretch(fill, 2f);

            label = UIFactory.CreateText("Testo", bar, "", 14, TextAnchor.MiddleCenter);
            UIFactory.Stretch(label.rectTransform, 0f);
            return fill;
        }

        private void ShowMessage(string message)
        {
            if (messageText == null) return;
            messageText.text = message;
            // Each new message replaces the previous one and restarts the four-second window.
            messageUntil = Time.time + 4f;
        }

        private static void SetCd(RectTransform cd, float remaining, float total)
        {
            // Example: remaining 1.5 of total 3 gives 0.5, so the overlay covers the lower half; a
            // total of 0 gives 0, and values outside 0..1 are clamped.
            float p = total > 0f ? remaining / total : 0f;
            cd.anchorMax = new Vector2(1f, Mathf.Clamp01(p));
        }

        private void Update()
        {
            if (!built) return;

            if (health != null)
            {
                UIFactory.SetFill(healthFill, health.Percent);
                // Health rounds up, so 0.4 health shows as 1; mana below rounds down, so 9.8 mana
                // shows as 9.
                healthText.text = Mathf.CeilToInt(health.Current) + " / " + Mathf.CeilToInt(health.Max);
            }
            if (mana != null)
            {
                UIFactory.SetFill(manaFill, mana.Percent);
                manaText.text = Mathf.FloorToInt(mana.Current) + " / " + Mathf.FloorToInt(mana.Max);
            }
            if (melee != null) SetCd(meleeCd, melee.CooldownRemaining, melee.Cooldown);

            if (runes != null)
            {
                // The selected index also picks the colour and name below from
                // RuneCaster.ElementColors and ElementNames.
                int sel = runes.SelectedElement;
                for (int i = 0; i < 4; i++)
                {
                    // The selected slot gets a near-white border and the other three the default
                    // dark one, so only one rune looks highlighted.
                    runeBorders[i].color = (i == sel)
                        ? new Color(1f, 1f, 1f, 0.95f)
                        : new Color(0f, 0f, 0f, 0.85f);
                }

                // Icona e cornice prendono il colore dell'elemento selezionato.
                Color c = RuneCaster.ElementColors[sel];
                Color faded = new Color(c.r * 0.7f, c.g * 0.7f, c.b * 0.7f, 1f);
                boltIcon.color = faded; waveIcon.color = faded;
                boltName.text = "Dardo " + RuneCaster.ElementNames[sel];
                waveName.text = "Onda " + RuneCaster.ElementNames[sel];

                // Bolt and wave use fixed class-wide totals, so the overlay height is the fraction
                // of that fixed cooldown left.
                SetCd(boltCd, runes.BoltRemaining, RuneCaster.BoltCooldown);
                SetCd(waveCd, runes.WaveRemaining, RuneCaster.WaveCooldown);
                // Tempo restante o, se non basta il mana, quanto ne manca: cosi' il giocatore
                // capisce subito perche' l'abilita' non parte.
                boltTimer.text = runes.BoltRemaining > 0.05f ? runes.BoltRemaining.ToString("0.0")
                    : (mana != null && mana.Current < RuneCaster.Cost(0, sel)) ? "MP" : "";
                // Example: 1.26 s left shows "1.3"; at 0.05 s or less the timer shows "MP" when
                // mana is below the cost (first argument 1 for the wave, 0 for the bolt),
                // otherwise nothing.
                waveTimer.text = runes.WaveRemaining > 0.05f ? runes.WaveRemaining.ToString("0.0")
                    : (mana != null && mana.Current < RuneCaster.Cost(1, sel)) ? "MP" : "";
            }

            // messageUntil starts at 0, so before any message the text is cleared on every frame.
            if (Time.time > messageUntil) messageText.text = "";
        }
    }
}
