namespace TALRETRA.Lib.FlightService.PublicTypes.Flight.V2
{
    public class StartFlightRequest
    {
        public string FlightPlanId { get; set; }

        /// <summary>
        /// Where the pilot can be reached during the flight.
        /// </summary>
        public string MobileNumber { get; set; }
    }

    /// <summary>
    /// The flight just started.
    /// </summary>
    public class StartFlightResponse : GetFlightResponse
    {
    }

    public class StartEmergencyRequest
    {
        public string FlightPlanId { get; set; }

        public string ReasonId { get; set; }

        public string Reason { get; set; }
    }
}
