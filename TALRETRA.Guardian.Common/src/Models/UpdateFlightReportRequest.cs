/*
 * Extends the plan update request with geometry, altitude and optional NodaTime start and end
 * instants, which may be left unset.
 */
using TALRETRA.Guardian.Common.ExtendedGeoJson;
using TALRETRA.Lib.FlightService.PublicTypes.FlightPlan;
using TALRETRA.Lib.FlightService.PublicTypes.Measures;
using NodaTime;

namespace TALRETRA.Guardian.Common.Models
{
    public class UpdateFlightReportRequest : UpdateFlightPlanRequest
    {
        public AAFeature Feature { get; set; }

        public Altitude Altitude { get; set; }

        public Instant? StartTime { get; set; }

        public Instant? EndTime { get; set; }
    }
}
