/*
 * Declares the request and response types for starting a flight, version one.
 */
namespace TALRETRA.Lib.FlightService.PublicTypes.Flight.V1
{
    public class StartFlightRequest
    {
    }

    public class StartFlightResponse
    {
    }
}
