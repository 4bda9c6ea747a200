/*
 * Carries an emergency raised on a flight: the flight plan id, the flight id and the reason, all
 * set together by the constructor.
 */
namespace TALRETRA.Guardian.Common.Models.Emergency
{
    public class ActiveEmergency
    {
        
        public string FlightPlanId { get; set; }
        
        public string FlightId { get; set; }
        
        public string Reason { get; set; }

        public ActiveEmergency(string flightPlanId, string flightId, string reason)
        {
            FlightPlanId = flightPlanId;
            FlightId = flightId;
            Reason = reason;
        }
    }
}
