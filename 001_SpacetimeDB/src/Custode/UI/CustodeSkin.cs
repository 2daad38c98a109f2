/*
 * Builds one shared IMGUI skin lazily on the first read of Skin, by cloning the current GUI.skin
 * and restyling its box, button, toggle, text fields and label. Tex generates small bordered
 * textures in code, and Style maps three of them onto a style's states with common padding, font
 * size and text colours.
 */
using UnityEngine;

namespace Custode.UI
{
    /// <summary>Skin grafica unica per le finestre IMGUI: palette oro/ardesia, niente piu' stile di default.</summary>
    public static class CustodeSkin
    {
        public static readonly Color Gold = new Color(0.93f, 0.78f, 0.45f);
        public static readonly Color Ink = new Color(0.93f, 0.93f, 0.96f);
        private static GUISkin skin;
        public static GUISkin Skin { get { if (skin == null) Build(); return skin; } }

        private static Texture2D Tex(Color fill, Color border, int bw)
        {
            // HideAndDontSave keeps the generated texture out of the hierarchy and out of saved
            // scenes.
            var t = new Texture2D(16, 16, TextureFormat.RGBA32, false) { hideFlags = HideFlags.HideAndDontSave };
            for (int y = 0; y < 16; y++)
                for (int x = 0; x < 16; x++)
                {
                    // A pixel is border when it lies within bw of any side; with bw 2, columns and
                    // rows 0-1 and 14-15 take the border colour.
                    bool edge = x < bw || y < bw || x >= 16 - bw || y >= 16 - bw;
                    t.SetPixel(x, y, edge ? border : fill);
                }
            // Point filtering keeps the thin border sharp when the texture is stretched.
            t.filterMode = FilterMode.Point;
            t.Apply();
            return t;
        }

        private static void Style(GUIStyle s, Texture2D normal, Texture2D hover, Texture2D active, int fontSize)
        {
            // The on* states, used by a toggle that is on, reuse the pressed texture, so a
            // selected tab looks pressed.
            s.normal.background = normal; s.hover.background = hover; s.active.background = active; s.focused.background = hover;
            s.onNormal.background = active; s.onHover.background = active; s.onActive.background = active;
            // A 4-pixel border slice keeps the 1-2 pixel frame unstretched while the middle
            // scales.
            s.border = new RectOffset(4, 4, 4, 4);
            s.padding = new RectOffset(10, 10, 6, 6);
            s.fontSize = fontSize;
            s.normal.textColor = Ink; s.hover.textColor = Color.white; s.active.textColor = Color.white;
            s.focused.textColor = Color.white;
            // The dark text suits the light gold "on" texture.
            s.onNormal.textColor = new Color(0.12f, 0.1f, 0.06f); s.onHover.textColor = new Color(0.12f, 0.1f, 0.06f);
        }

        private static void Build()
        {
            // Working on a clone leaves the skin it was copied from unchanged.
            skin = Object.Instantiate(GUI.skin);
            skin.hideFlags = HideFlags.HideAndDontSave;
            var frame = new Color(0.72f, 0.58f, 0.30f);
            var panel = Tex(new Color(0.05f, 0.06f, 0.09f, 0.93f), frame, 2);
            var btn = Tex(new Color(0.15f, 0.15f, 0.21f, 0.96f), new Color(0.45f, 0.38f, 0.22f), 2);
            var btnHot = Tex(new Color(0.24f, 0.22f, 0.32f, 0.98f), frame, 2);
            var btnOn = Tex(new Color(0.85f, 0.70f, 0.40f), new Color(1f, 0.90f, 0.60f), 2);
            var field = Tex(new Color(0.02f, 0.02f, 0.04f, 0.95f), new Color(0.40f, 0.36f, 0.30f), 1);
            Style(skin.box, panel, panel, panel, 15);
            // Overrides the padding Style set, giving panels wider margins than buttons.
            skin.box.padding = new RectOffset(16, 16, 12, 12);
            Style(skin.button, btn, btnHot, btnOn, 15);
            skin.button.alignment = TextAnchor.MiddleCenter;
            Style(skin.toggle, btn, btnHot, btnOn, 15);
            Style(skin.textField, field, field, field, 16);
            Style(skin.textArea, field, field, field, 16);
            skin.textField.alignment = TextAnchor.MiddleLeft;
            skin.label.fontSize = 15; skin.label.normal.textColor = Ink; skin.label.wordWrap = true;
        }
    }
}
