using TALRETRA.Guardian.Common.Models;
using TALRETRA.Lib.FlightService.PublicTypes.Approvers;
using TALRETRA.Lib.FlightService.PublicTypes.Flight;

namespace TALRETRA.Guardian.Common.Services.Flight.Model.Flight
{
    /// <summary>
    /// The app's view of one flight flown under a plan: its status, the take-off permission and
    /// the states the pilot reported.
    /// </summary>
    public class FlightSummary
    {
        public string FlightId { get; set; }

        public string FlightPlanId { get; set; }

        public FlightStatus FlightStatus { get; set; }

        /// <summary>
        /// Null until the flight service has answered the take-off request.
        /// </summary>
        public FlightPermissionState? PermissionState { get; set; }

        /// <summary>
        /// The flight service's own answer to the take-off request (as the flight box shows it);
        /// null until it has answered.
        /// </summary>
        public PermissionState? PermissionStatus { get; set; }

        public FlightStates FlightStates { get; set; }

        public bool HasStarted => FlightStatus != FlightStatus.None;

        /// <summary>
        /// The first eight characters of the id, upper case and split in two, for reading out,
        /// e.g. "3F2A-91C0".
        /// </summary>
        public string FlightIdFormatted
        {
            get
            {
                var compact = FlightId?.Replace("-", string.Empty).ToUpperInvariant();
                if (string.IsNullOrEmpty(compact) || compact.Length < 8)
                {
                    return compact;
                }

                return compact.Substring(0, 4) + "-" + compact.Substring(4, 4);
            }
        }
    }
}
