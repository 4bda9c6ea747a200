/*
 * Declares the flight capability and flight reason types.
 */
namespace TALRETRA.Lib.FlightService.PublicTypes.Flight
{
    public class FlightCapability
    {
    }

    public class FlightReason
    {
    }
}
