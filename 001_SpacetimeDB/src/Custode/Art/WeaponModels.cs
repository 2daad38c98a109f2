/*
 * Loads weapon prefabs by integer kind from Resources under "Armi/", caching each one, and returns
 * a fixed length for each kind, with 0.9 for any kind out of range.
 */
using UnityEngine;

namespace Custode.Art
{
    /// <summary>Prefab armi per kind (Resources/Armi/&lt;kind&gt;).</summary>
    public static class WeaponModels
    {
        static readonly GameObject[] cache = new GameObject[8];
        static readonly bool[] tried = new bool[8];

        public static GameObject Get(int kind)
        {
            if (kind < 0 || kind >= cache.Length) return null;
            // The tried flag keeps a missing prefab, cached as null, from being loaded again on
            // every call.
            if (!tried[kind])
            {
                cache[kind] = Resources.Load<GameObject>("Armi/" + kind);
                tried[kind] = true;
            }
            return cache[kind];
        }

        static readonly float[] Len = { 0.95f, 1.15f, 0.38f, 0.8f, 1.9f, 1.1f, 0f, 0f };
        public static float Length(int kind) => (kind >= 0 && kind < Len.Length) ? Len[kind] : 0.9f;
    }
}
