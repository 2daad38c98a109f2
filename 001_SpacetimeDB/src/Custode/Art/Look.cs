namespace Custode.Art
{
    /// <summary>
    /// Aspetto del personaggio: razza, capelli, pelle, occhi, corporatura, segni,
    /// colore degli abiti, seme, chiave e tenuta.
    /// </summary>
    public struct Look
    {
        public int Race, HairStyle, HairColor, Skin, Eyes, Build, Marking, ClothColor, Seed;
        public bool Female, Beard, HoodUp;
        public string Key;
        public Outfit Outfit;

        // Impronta dell'aspetto in una stringa, per accorgersi di un cambiamento.
        public string Signature() => $"{Race}|{HairStyle}|{HairColor}|{Skin}|{Eyes}|{Build}|{Marking}|{ClothColor}|{Seed}|{Female}|{Beard}|{HoodUp}|{(int)Outfit}|{Key}";
    }
}
