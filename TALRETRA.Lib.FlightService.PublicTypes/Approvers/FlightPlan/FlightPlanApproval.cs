using System.Collections.Generic;

namespace TALRETRA.Lib.FlightService.PublicTypes.Approvers.FlightPlan
{
    /// <summary>
    /// One zone's approval of a plan (or, in a preview, the approval it would need).
    /// </summary>
    public class FlightPlanApproval
    {
        public string ZoneName { get; set; }

        public ApprovalState State { get; set; }

        public string ZoneId { get; set; }

        public ApprovalPaymentStatus PaymentStatus { get; set; }

        /// <summary>
        /// Null when the zone does not charge for its approval.
        /// </summary>
        public string RateCardId { get; set; }

        public string Comment { get; set; }
    }

    public class ApprovalsPreview
    {
        public List<FlightPlanApproval> Approvals { get; set; }
    }
}
