namespace TALRETRA.Lib.FlightService.PublicTypes.FlightFlightPlan
{
    public class GetFlightPlanFlightResponse
    {
    }
}
