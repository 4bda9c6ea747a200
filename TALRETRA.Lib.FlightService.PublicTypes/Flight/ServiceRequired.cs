/*
 * Lists the services a flight may need; strategic deconfliction is the only one named.
 */
namespace TALRETRA.Lib.FlightService.PublicTypes.Flight
{
    public enum ServiceRequired
    {
        StrategicDeconflictionRequired
    }
}
