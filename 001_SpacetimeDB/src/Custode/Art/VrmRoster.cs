using System.Collections.Generic;
using UnityEngine;

namespace Custode.Art
{
    /// <summary>
    /// Catalogo dei modelli anatomici (VRM/VRoid) messi nel gioco: each lives in Resources under
    /// "VRM/" + key. A key without a model simply isn't there, and the tailor dresses the body.
    /// </summary>
    public static class VrmRoster
    {
        /// <summary>Race keys in the creation order (0 Umano .. 9 Nato dalla Nebbia).</summary>
        static readonly string[] Races =
        {
            "umano", "elfo_alto", "elfo_colline", "mezzelfo", "kalingar",
            "nano", "mezzuomo", "daruk", "gnomo", "nebbia"
        };

        /// <summary>
        /// Loaded models by key. Missing ones are cached as null too, so a key is looked up in
        /// Resources only once.
        /// </summary>
        static readonly Dictionary<string, GameObject> models = new Dictionary<string, GameObject>();

        public static bool Has(string key) { return Model(key) != null; }

        /// <summary>Il modello per la chiave, o null.</summary>
        internal static GameObject Model(string key)
        {
            if (string.IsNullOrEmpty(key)) return null;
            if (!models.TryGetValue(key, out GameObject go))
            {
                go = Resources.Load<GameObject>("VRM/" + key);
                models[key] = go;
            }
            return go;
        }

        /// <summary>
        /// Chiave del corpo per razza e sesso, e.g. "nano_donna"; races outside the list use the
        /// human one.
        /// </summary>
        public static string RaceKey(int race, bool female)
        {
            string r = race >= 0 && race < Races.Length ? Races[race] : Races[0];
            return r + (female ? "_donna" : "_uomo");
        }
    }
}
