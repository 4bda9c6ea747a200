/*
 * Kinds of full-screen alert. Instruction is 0, the default.
 */
namespace TALRETRA.Guardian.Common.ViewModels;

public enum FullScreenAlertType
{
    Instruction,
    FlightPlanExpired,
    FlightApprovalWithdrawn
}
