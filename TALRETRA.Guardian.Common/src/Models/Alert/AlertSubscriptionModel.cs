/*
 * Plain data shapes for an alert subscription. A subscription covers an area given by a center
 * point and a radius in meters, and an altitude band whose bounds each carry a datum. Its alert
 * definition lists subscription types and the hook and client pairs to act on.
 */
namespace TALRETRA.Guardian.Common.Models.Alert
{

    public class AlertSubscriptionModel
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string Uri { get; set; }

        public string Timezone { get; set; }

        public LatLon TraversalCenter { get; set; }

        /// <summary>
        /// Radius around TraversalCenter, in whole meters.
        /// </summary>
        public int TraversalRadiusMeters { get; set; }

        public Altitude ActivationMinAlt { get; set; }

        public Altitude ActivationMaxAlt { get; set; }

        public Alertdefinition AlertDefinition { get; set; }

        public bool IsActive { get; set; }
    }

    public class LatLon
    {
        public double Lat { get; set; }

        public double Lng { get; set; }
    }

    public class Altitude
    {
        /// <summary>
        /// Names the reference that Meters is measured from.
        /// </summary>
        public string Datum { get; set; }

        public double Meters { get; set; }
    }

    public class Alertdefinition
    {
        public string[] SubscriptionTypes { get; set; }

        public SubAction[] Actions { get; set; }
    }

    public class SubAction
    {
        public string HookName { get; set; }

        public string ClientId { get; set; }
    }

}
