/*
 * Result of submitting a flight report: the plan id comes under "flightId" and the approval state
 * as an enum name, which is null when absent.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using TALRETRA.Guardian.Common.Models.FlightReport;

namespace TALRETRA.Guardian.Common.Models
{
    public class FlightReportResponseModel
    {
        [JsonProperty("flightId")]
        public string PlanId { get; set; }

        [JsonProperty("state")]
        [JsonConverter(typeof(StringEnumConverter))]
        public FlightReportApprovalState? ApprovalState { get; set; }

        public string Message { get; set; }

        public string OrderId { get; set; }
    }
}
