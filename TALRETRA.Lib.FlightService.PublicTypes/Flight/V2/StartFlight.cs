namespace TALRETRA.Lib.FlightService.PublicTypes.Flight.V2
{
    public class StartFlightRequest
    {
    }

    public class StartFlightResponse
    {
    }

    public class StartEmergencyRequest
    {
    }
}
