/*
 * Declares two approval-state enums: a wide one for a flight report's overall state and a narrow
 * one for a single approval. Neither sets explicit values.
 */
namespace TALRETRA.Guardian.Common.Models.FlightReport; 

public enum AggregatedApprovalState
{
    /// <summary>
    /// Unknown is 0, so it is the value of an unset field.
    /// </summary>
    Unknown,
    Rejected,
    Withdrawn,
    PreFlightApprovalPending,
    PreFlightApproved,
    AwaitingTakeoffApproval,
    RejectedTakeoffApproval,
    InFlight,
    InFlightAirborne,
    InFlightLanded,
    Completed,
    PreFlightCancelled,
    PendingTakeoffRequest,
    NoService,
    FlightExpired,
    ManualPermissionRequired,
    TakeoffApprovalWithdrawn
}

public enum FlightReportApprovalState
{
    Pending,
    Approved,
    Rejected,
    Cancelled,
    PreliminaryApproved,
    NotRequired,
    Rescinded
}
