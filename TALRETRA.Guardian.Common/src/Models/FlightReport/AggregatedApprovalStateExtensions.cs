/*
 * Tells whether an aggregated approval state lies beyond the submission step, meaning it is one of
 * seven in-flight, takeoff, completed or ended states.
 */
using TALRETRA.Lib.FlightService.PublicTypes.Approvers;
using System.Collections.Generic;

namespace TALRETRA.Guardian.Common.Models.FlightReport
{
    /// <summary>
    /// Extensions for the Aggregated Approval State
    /// </summary>
    public static class AggregatedApprovalStateExtensions
    {
        /// <summary>
        /// A new list is built on each call, and any state not in it returns false.
        /// </summary>
        public static bool IsPastSubmittedStep(this AggregatedApprovalState state) =>
            new List<AggregatedApprovalState>
            {
                AggregatedApprovalState.InFlight, AggregatedApprovalState.PendingTakeoffRequest,
                AggregatedApprovalState.AwaitingTakeoffApproval, AggregatedApprovalState.Completed,
                AggregatedApprovalState.PreFlightCancelled, AggregatedApprovalState.Withdrawn,
                AggregatedApprovalState.Rejected
            }.Contains(state);
    }
}
