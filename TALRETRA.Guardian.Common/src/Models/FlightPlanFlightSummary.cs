/*
 * Pairs a flight report summary with its flight summary; both are set once in the constructor and
 * are read-only.
 */
using TALRETRA.Guardian.Common.Services.Flight.Model.Flight;

namespace TALRETRA.Guardian.Common.Models
{
    public class FlightPlanFlightSummary
    {
        public FlightPlanFlightSummary(FlightReportSummary plan, FlightSummary flight)
        {
            FlightPlan = plan;
            Flight = flight;
        }

        public FlightReportSummary FlightPlan { get;  }

        public FlightSummary Flight { get;  }
    }
}
