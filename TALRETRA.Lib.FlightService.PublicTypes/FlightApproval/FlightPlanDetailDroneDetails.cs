using System.Collections.Generic;

namespace TALRETRA.Lib.FlightService.PublicTypes.FlightApproval
{
    public class FlightPlanDetailDroneDetails
    {
        public double MaxWeight { get; set; }

        /// <summary>
        /// Keyed by the names in FlightConsts.
        /// </summary>
        public Dictionary<string, string> RegistrationIds { get; set; }
    }
}
