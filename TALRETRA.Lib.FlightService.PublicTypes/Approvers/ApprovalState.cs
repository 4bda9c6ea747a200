/*
 * Lists an approval's states; Pending, the zero member, is the default value.
 */
namespace TALRETRA.Lib.FlightService.PublicTypes.Approvers
{
    public enum ApprovalState
    {
        Pending,
        Approved,
        Rejected,
        Cancelled,
        PreliminaryApproved,
        NotRequired,
        Rescinded
    }
}
