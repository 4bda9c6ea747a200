/*
 * Describes a flight plan as the flight service lists it: name and description, a NodaTime start
 * and end, status, approval state, operation mode, parts, contact, drone and organisation details,
 * conformance, alert subscription and order id. Further summary, detail, geometry, statistics and
 * version types sit beside it.
 */
using System.Collections.Generic;
using NodaTime;
using TALRETRA.Lib.FlightService.PublicTypes.Approvers;
using TALRETRA.Lib.FlightService.PublicTypes.Flight;
using TALRETRA.Lib.FlightService.PublicTypes.FlightApproval;

namespace TALRETRA.Lib.FlightService.PublicTypes.FlightPlan
{
    public class FlightPlanSummary
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Instant is a struct, so a start that was never set reads as the Unix epoch.
        /// </summary>
        public Instant Start { get; set; }

        public Instant End { get; set; }

        /// <summary>
        /// This property is not nullable, so an unset status reads as Pending, the zero member,
        /// unlike State below.
        /// </summary>
        public FlightPlanStatus Status { get; set; }

        /// <summary>
        /// Null while approvals are still being worked out.
        /// </summary>
        public ApprovalState? State { get; set; }

        public FlightOperationMode OperationMode { get; set; }

        /// <summary>
        /// Has no initializer, so it is null until it is set.
        /// </summary>
        public List<FlightPart> FlightParts { get; set; }

        public string IcaoAddress { get; set; }

        public ContactDetails ContactDetails { get; set; }

        public FlightPlanDetailDroneDetails DroneDetails { get; set; }

        public FlightPlanDetailOrganization Organization { get; set; }

        public Conformance Conformance { get; set; }

        public string FlightAlertSubscriptionId { get; set; }

        public bool FlightAlertsEnabled { get; set; }

        public string OrderId { get; set; }
    }

    public class FlightPlanSummaryWithIdentification
    {
    }

    public class FlightPlanV2Summary
    {
    }

    public class FlightPlanV2Detail
    {
    }

    public class FlightPlanGeometrySummary
    {
    }

    public class FlightPlanStatistics
    {
    }

    public class VersionInfo
    {
    }
}
