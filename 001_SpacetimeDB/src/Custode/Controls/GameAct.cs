namespace Custode.Controls
{
    /// Le azioni del giocatore che GameInput unisce da tastiera, pad e touch.
    /// Attack, Jump e RuneNext non hanno un tasto: arrivano dal touch o dal pad.
    public enum GameAct
    {
        Attack,
        Jump,
        Bolt,
        Wave,
        Rune1,
        Rune2,
        Rune3,
        Rune4,
        RuneNext,
        Interact,
        Shop,
        Rest,
        Inventory,
        AutoRun,
        Back,
        Send,
        Craft,
    }
}
