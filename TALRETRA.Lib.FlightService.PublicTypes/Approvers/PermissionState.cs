/*
 * Lists a permission's states; an unset value reads as Pending, the zero member.
 */
namespace TALRETRA.Lib.FlightService.PublicTypes.Approvers
{
    public enum PermissionState
    {
        Pending,
        Granted,
        Rejected,
        Withdrawn
    }
}
