/*
 * Shape of a flight record for Newtonsoft.Json: started, completed and permissionStatus map to
 * those camel-case JSON keys, while Id and FlightPlanId use default name matching.
 */
using System;
using TALRETRA.Lib.FlightService.PublicTypes.Approvers;
using Newtonsoft.Json;

namespace TALRETRA.Guardian.Common.Services.Flight.Model.Flight
{
    public class GetFlightResponse
    {
        public String Id { get; set; }
        public Guid FlightPlanId { get; set; }

        [JsonProperty("started")]
        public String Started { get; set; }

        [JsonProperty("completed")]
        public String Completed { get; set; }

        [JsonProperty("permissionStatus")]
        public PermissionState PermissionStatus { get; set; }
    }
}
