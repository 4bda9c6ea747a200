namespace TALRETRA.Lib.FlightService.PublicTypes.FlightPlan
{
    public class CreateFlightPlanRequest
    {
    }

    public class CreateFlightPlanResponse
    {
    }

    /// <summary>
    /// Callers extend it with the fields they change.
    /// </summary>
    public class UpdateFlightPlanRequest
    {
    }

    public class UpdateFlightPlanResponse
    {
    }

    public class ProtoFlightPlanRequest
    {
    }
}
