using UnityEngine;

namespace Custode.Combat
{
    /// Utility per il colore dei personaggi via MaterialPropertyBlock:
    /// niente istanziazione di materiali per entita'.
    public static class VisualUtil
    {
        private static readonly int BaseColorId = Shader.PropertyToID("_BaseColor");

        public static void SetColor(Renderer r, Color c)
        {
            if (r == null)
                return;
            // The existing block is read first so other per-renderer properties are kept; only
            // _BaseColor is replaced.
            var block = new MaterialPropertyBlock();
            r.GetPropertyBlock(block);
            block.SetColor(BaseColorId, c); // _BaseColor del materiale UniversalRP/Lit
            r.SetPropertyBlock(block);
        }
    }
}
