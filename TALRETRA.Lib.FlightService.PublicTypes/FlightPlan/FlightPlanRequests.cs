using System.Collections.Generic;
using GeoJSON.Net.Feature;
using NodaTime;
using TALRETRA.Lib.FlightService.PublicTypes.Approvers;
using TALRETRA.Lib.FlightService.PublicTypes.Flight;
using TALRETRA.Lib.FlightService.PublicTypes.FlightApproval;

namespace TALRETRA.Lib.FlightService.PublicTypes.FlightPlan
{
    public class CreateFlightPlanRequest
    {
        public string Name { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// E.g. "Recreational", "Commercial".
        /// </summary>
        public string FlightType { get; set; }

        public FlightOperationMode OperationMode { get; set; }

        public List<FlightPart> FlightParts { get; set; }

        public ContactDetails ContactDetails { get; set; }

        public FlightPlanDetailDroneDetails DroneDetails { get; set; }

        public string IcaoAddress { get; set; }

        /// <summary>
        /// Asks for airspace alerts to be subscribed for the plan.
        /// </summary>
        public bool CreateFlightAlert { get; set; }

        public Instant? TermsAndConditionsAcceptedAt { get; set; }
    }

    public class CreateFlightPlanResponse
    {
        public string Id { get; set; }

        public ApprovalState? State { get; set; }

        public string Message { get; set; }

        /// <summary>
        /// Set when the plan's approvals have to be paid for.
        /// </summary>
        public string OrderId { get; set; }
    }

    /// <summary>
    /// Callers extend it with the fields they change.
    /// </summary>
    public class UpdateFlightPlanRequest
    {
        /// <summary>
        /// Each member left null keeps the plan's current value.
        /// </summary>
        public Feature Geography { get; set; }

        /// <summary>
        /// Meters.
        /// </summary>
        public double? MaxAltitude { get; set; }

        public Instant? Start { get; set; }

        public Instant? End { get; set; }
    }

    public class UpdateFlightPlanResponse : CreateFlightPlanResponse
    {
    }

    /// <summary>
    /// A plan not yet filed, to see which approvals it would need.
    /// </summary>
    public class ProtoFlightPlanRequest
    {
        public Feature Geography { get; set; }

        /// <summary>
        /// Meters.
        /// </summary>
        public double MaxAltitude { get; set; }

        public Instant? Start { get; set; }

        public Instant? End { get; set; }
    }
}
