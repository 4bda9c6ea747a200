/*
 * Lists whether a flight is airborne or landed; Airborne is the zero default.
 */
namespace TALRETRA.Lib.FlightService.PublicTypes.Flight
{
    public enum AirborneState
    {
        Airborne,
        Landed
    }
}
