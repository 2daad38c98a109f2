namespace Custode.Art
{
    /// <summary>
    /// Tenuta del personaggio: il sarto ne ricava abito, armi e copricapo.
    /// </summary>
    public enum Outfit
    {
        // The first ten follow the class order of Dresser.ClassOutfit (classes 0..9).
        Guerriero,
        Kalingar,
        Paladino,
        Ramingo,
        Mago,
        Incantatore,
        Sacerdote,
        Druido,
        Lama,
        Cantastorie,
        // Plain clothes: Sarto.Clothes has no case for it and dresses it as common folk.
        Tunica,
        // mestieri di paese
        Fabbro,
        Oste,
        Guardia,
        Mercante,
        Contadino,
        Nobile,
        // figure della storia e nemici con volto umano
        Elia,
        Aster,
        CavaliereNero,
        CavaliereSoglia,
        Predone,
        Ombra,
        Re,
        Rana,
        Spaventapasseri,
        Folletto
    }
}
