namespace TALRETRA.Lib.FlightService.PublicTypes.Flight.V2
{
    public class GetFlightResponse
    {
    }
}
