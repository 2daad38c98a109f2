using UnityEngine;

namespace Custode.Art
{
    /// <summary>
    /// Caratteri del gioco: uno per i titoli, uno per il testo. Vengono da Resources
    /// ("Fonts/Titolo", "Fonts/Testo"); se mancano resta null e chi li usa tiene il proprio.
    /// </summary>
    public static class Fonts
    {
        static Font title, text;
        static bool loaded;

        public static Font Title { get { Load(); return title; } }
        public static Font Text { get { Load(); return text; } }

        static void Load()
        {
            // Loaded once: a missing font stays null and is not looked up again on every call.
            if (loaded) return;
            loaded = true;
            title = Resources.Load<Font>("Fonts/Titolo");
            text = Resources.Load<Font>("Fonts/Testo");
        }
    }
}
