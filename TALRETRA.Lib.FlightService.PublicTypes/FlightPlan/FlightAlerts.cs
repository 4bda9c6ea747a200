namespace TALRETRA.Lib.FlightService.PublicTypes.FlightPlan
{
    public class FlightAlertDefinition
    {
    }

    public class FlightAlertSubscription
    {
    }
}
