using TALRETRA.Lib.FlightService.PublicTypes.Flight.V2;
using TALRETRA.Lib.FlightService.PublicTypes.FlightPlan;

namespace TALRETRA.Lib.FlightService.PublicTypes.FlightFlightPlan
{
    /// <summary>
    /// A plan with its flight; Flight is null while the plan has not been flown.
    /// </summary>
    public class GetFlightPlanFlightResponse
    {
        public FlightPlanSummary FlightPlan { get; set; }

        public GetFlightResponse Flight { get; set; }
    }
}
