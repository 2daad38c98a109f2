using Custode.Network;
using UnityEngine;

namespace Custode.Art
{
    /// Compone il personaggio: classe -> abito specifico, razza -> forme / pelle,
    /// looks -> pezzi anatomici. Idempotente: ricostruisce solo se cambia la firma.
    public static class Dresser
    {
        /// Abito proprio di ogni classe, così due classi con silhouette vicine
        /// (cantastorie/guerriero, ramingo/paladino) si distinguono a colpo d'occhio.
        public static Outfit ClassOutfit(int cls)
        {
            switch (cls)
            {
                case 0: return Outfit.Guerriero;
                case 1: return Outfit.Kalingar;
                case 2: return Outfit.Paladino;
                case 3: return Outfit.Ramingo;
                case 4: return Outfit.Mago;
                case 5: return Outfit.Incantatore;
                case 6: return Outfit.Sacerdote;
                case 7: return Outfit.Druido;
                case 8: return Outfit.Lama;
                case 9: return Outfit.Cantastorie;
                default: return Outfit.Tunica;
            }
        }

        /// Specie limitata all'altezza: vedere l'altro in scala diversa fa parte della
        /// storia, ma i limiti della telecamera si reggono entro uno scarto prudente.
        public static float RaceScale(int race)
        {
            // Race heights stay within 0.66..1.05 of the base height. Unknown races keep 1.
            switch (race)
            {
                case 1: return 1.04f;
                case 2: return 0.97f;
                case 4: return 1.05f;
                case 5: return 0.8f;
                case 6: return 0.7f;
                case 7: return 1.04f;
                case 8: return 0.66f;
                default: return 1f;
            }
        }

        private static DressState State(Animator a)
        {
            DressState st = a.GetComponent<DressState>();
            if (st == null) st = a.gameObject.AddComponent<DressState>();
            return st;
        }

        /// Vestizione: il modello anatomico ha la precedenza; se non viene applicato
        /// resta la vestizione procedurale del sarto.
        public static void Dress(Animator a, Look look)
        {
            if (a == null || !a.isHuman) return;
            DressState st = State(a);
            string want = look.Signature();
            // Same signature means the same look, so nothing is rebuilt.
            if (st.Signature == want) return;
            st.Clear();
            // Set before building, so a dressing that throws is not retried every call until the
            // look changes.
            st.Signature = want;
            try
            {
                // The procedural tailor runs only when the anatomical swap is not applied.
                if (!VrmSwap.Apply(a, st, look)) new Sarto(a, st, look).Run();
            }
            catch (System.Exception ex)
            {
                Debug.LogWarning("[Custode] Vestizione non riuscita: " + ex.Message);
            }
        }

        /// Veste il modello di bestia della specie indicata. Firma legata a specie e
        /// seme: se cambiano, il personaggio si ricompone.
        public static void DressBeast(Animator a, string species, int seed)
        {
            if (a == null) return;
            DressState st = State(a);
            string sig = "bestia|" + species + "|" + seed;
            if (st.Signature == sig) return;
            st.Clear();
            // Set before building, as in Dress, so a failing species is not retried with the same
            // seed.
            st.Signature = sig;
            try
            {
                BeastArt.Build(a, st, species, seed);
            }
            catch (System.Exception ex)
            {
                Debug.LogWarning("[Custode] Bestia non riuscita: " + ex.Message);
            }
        }
    }
}
