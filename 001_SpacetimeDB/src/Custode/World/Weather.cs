namespace Custode.World
{
    /// Il tempo del mondo, con i numeri del byte WorldTime.Weather del server.
    public enum Weather
    {
        Sereno = 0,
        Nuvole = 1,
        Pioggia = 2,
        Nebbia = 3,
        Neve = 4,
        Temporale = 5,
    }
}
