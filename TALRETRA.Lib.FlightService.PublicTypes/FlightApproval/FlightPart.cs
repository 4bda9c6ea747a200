using System.Collections.Generic;
using GeoJSON.Net.Feature;
using NodaTime;
using TALRETRA.Lib.FlightService.PublicTypes.FlightPlan;

namespace TALRETRA.Lib.FlightService.PublicTypes.FlightApproval
{
    /// <summary>
    /// One time and altitude slice of a plan over its own area.
    /// </summary>
    public class FlightPart
    {
        public string Id { get; set; }

        /// <summary>
        /// Meters.
        /// </summary>
        public double MinAltitude { get; set; }

        public double MaxAltitude { get; set; }

        public Instant Start { get; set; }

        public Instant End { get; set; }

        public string TimeZone { get; set; }

        public Feature Geography { get; set; }

        public HashSet<FlightPartPurpose> Purposes { get; set; }
    }
}
