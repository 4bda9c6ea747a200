/*
 * JSON payload for a flight report, mapped by Newtonsoft to short snake-case keys. FlightType is
 * written as its enum name rather than a number, and start and end are left out when null. The
 * nested alert subscription goes under "alert" and the location under "loc".
 */
using System;
using TALRETRA.Guardian.Common.Models.Alert;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace TALRETRA.Guardian.Common.Models
{
    public class FlightReportModel
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("desc")]
        public string Description { get; set; }

        [JsonProperty("flight_type")]
        [JsonConverter(typeof(StringEnumConverter))]
        public FlightTypeEnum FlightType { get; set; }

        [JsonProperty("start", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? StartTime { get; set; }

        [JsonProperty("end", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? EndTime { get; set; }

        [JsonProperty("timezone")]
        public string TimeZone { get; set; }

        [JsonProperty("alert")]
        public AlertSubscriptionModel AirspaceAlert { get; set; }

        [JsonProperty("loc")]
        public LatLon Location { get; set; }

        /// <summary>
        /// Whole meters; a value that was never set is sent as 0.
        /// </summary>
        [JsonProperty("radius_meters")]
        public int RadiusMeters { get; set; }

        [JsonProperty("send_advisory_report")]
        public bool SendAdvisoryReport { get; set; }
    }
}
