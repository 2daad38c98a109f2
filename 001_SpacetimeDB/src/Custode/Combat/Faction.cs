namespace Custode.Combat
{
    /// Fazione di chi combatte: si colpisce solo chi e' di un'altra fazione (FactionRules).
    public enum Faction
    {
        Giocatore,
        Nemico,
        /// Vecchio nome di Giocatore, ancora usato da MeleeAttack.
        Player = Giocatore,
    }
}
