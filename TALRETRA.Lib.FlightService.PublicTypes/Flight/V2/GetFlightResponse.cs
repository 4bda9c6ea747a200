using NodaTime;
using TALRETRA.Lib.FlightService.PublicTypes.Approvers;

namespace TALRETRA.Lib.FlightService.PublicTypes.Flight.V2
{
    public class GetFlightResponse
    {
        public string Id { get; set; }

        public string FlightPlanId { get; set; }

        /// <summary>
        /// Null until the flight has started; Completed is null until it has ended.
        /// </summary>
        public Instant? Started { get; set; }

        public Instant? Completed { get; set; }

        /// <summary>
        /// Null until the take-off request has been answered.
        /// </summary>
        public PermissionState? PermissionStatus { get; set; }

        /// <summary>
        /// True while the pilot has to confirm a permission obtained outside the service.
        /// </summary>
        public bool ManualPermissionRequired { get; set; }

        public FlightStates FlightStates { get; set; }
    }
}
