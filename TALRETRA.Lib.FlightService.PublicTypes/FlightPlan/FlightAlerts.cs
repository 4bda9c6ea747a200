/*
 * Holds the enabled flag of an alert definition, and the id and enabled flag of an alert
 * subscription.
 */
namespace TALRETRA.Lib.FlightService.PublicTypes.FlightPlan
{
    public class FlightAlertDefinition
    {
        public bool Enabled { get; set; }
    }

    public class FlightAlertSubscription
    {
        public string Id { get; set; }

        public bool Enabled { get; set; }
    }
}
