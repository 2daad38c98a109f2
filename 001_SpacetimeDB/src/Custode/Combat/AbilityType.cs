namespace Custode.Combat
{
    /// I tre tipi di abilita' del PC (AbilityDefinition.type).
    public enum AbilityType
    {
        Proiettile,
        AreaIntorno,
        Cura,
    }
}
