using UnityEngine;
using UnityEngine.UI;

namespace Custode.UI
{
    /// <summary>
    /// Costruttori uGUI: rettangoli, immagini e testi figli di un RectTransform, più le due
    /// operazioni che servono alle barre (allargare al genitore, riempire in percentuale).
    /// </summary>
    public static class UIFactory
    {
        static Font font;

        /// <summary>
        /// The game's text font when it is in Resources, otherwise Unity's built-in one, so
        /// TextMesh labels always get a font with a material.
        /// </summary>
        public static Font DefaultFont
        {
            get
            {
                if (font == null) font = Custode.Art.Fonts.Text;
                if (font == null) font = Resources.GetBuiltinResource<Font>("LegacyRuntime.ttf");
                return font;
            }
        }

        public static RectTransform CreateRect(string name, RectTransform parent)
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            return (RectTransform)go.transform;
        }

        public static Image CreateImage(string name, RectTransform parent, Color c)
        {
            Image img = CreateRect(name, parent).gameObject.AddComponent<Image>();
            img.color = c;
            return img;
        }

        /// <summary>
        /// White text in the default font. It overflows its rect in both directions, so a label
        /// that is only anchored (no size set) still shows whole; callers that need wrapping set
        /// it after.
        /// </summary>
        public static Text CreateText(string name, RectTransform parent, string text, int fontSize, TextAnchor anchor)
        {
            Text t = CreateRect(name, parent).gameObject.AddComponent<Text>();
            t.font = DefaultFont;
            t.text = text;
            t.fontSize = fontSize;
            t.alignment = anchor;
            t.color = Color.white;
            t.horizontalOverflow = HorizontalWrapMode.Overflow;
            t.verticalOverflow = VerticalWrapMode.Overflow;
            return t;
        }

        /// <summary>Riempie il genitore lasciando <paramref name="inset"/> unità su ogni lato.</summary>
        public static void Stretch(RectTransform rt, float inset)
        {
            rt.anchorMin = Vector2.zero;
            rt.anchorMax = new Vector2(1f, 1f);
            rt.offsetMin = new Vector2(inset, inset);
            rt.offsetMax = new Vector2(-inset, -inset);
        }

        /// <summary>
        /// Bar fill from the left: 0 empty, 1 full. It moves only the right anchor, so the inset
        /// set by Stretch stays; e.g. 0.5 covers the left half of the bar.
        /// </summary>
        public static void SetFill(RectTransform fill, float percent)
        {
            fill.anchorMax = new Vector2(Mathf.Clamp01(percent), 1f);
        }
    }
}
