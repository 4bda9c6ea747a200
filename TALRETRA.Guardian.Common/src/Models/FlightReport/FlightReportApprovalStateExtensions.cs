/*
 * Gives localized text for flight report approval states: a short display name and a longer
 * description, both read from the resource strings. GetLocalizedDescription falls back to
 * GetLocalizedDisplayName for states with no description, so every state yields some text.
 */
using TALRETRA.Lib.FlightService.PublicTypes.Approvers;

namespace TALRETRA.Guardian.Common.Models.FlightReport
{
    /// <summary>
    /// Extensions for FlightReportApprovalState
    /// </summary>
    public static class FlightReportApprovalStateExtensions
    {
        /// <summary>
        /// Converts approval state to the localized version of its display name.
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        public static string GetLocalizedDisplayName(this FlightReportApprovalState state)
        {
            // A state without an entry here shows its enum member name, which is not localized.
            return state switch
            {
                FlightReportApprovalState.Pending => TextResources.ApprovalState_Pending,
                FlightReportApprovalState.Approved => TextResources.ApprovalState_Approved,
                FlightReportApprovalState.Rejected => TextResources.ApprovalState_Rejected,
                FlightReportApprovalState.Cancelled => TextResources.ApprovalState_Cancelled,
                FlightReportApprovalState.PreliminaryApproved => TextResources.ApprovalState_PreliminaryApproved,
                FlightReportApprovalState.NotRequired => TextResources.ApprovalState_NotRequired,
                FlightReportApprovalState.Rescinded => TextResources.ApprovalState_Rescinded,
                _ => state.ToString()
            };
        }
        
        /// <summary>
        /// Gets a localized description of the flight state
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        public static string GetLocalizedDescription(this FlightReportApprovalState state)
        {
            // PreliminaryApproved has no description entry, so it shows its localized display
            // name. Any other unlisted state reaches the enum name through the display-name
            // fallback.
            return state switch
            {
                FlightReportApprovalState.Pending => TextResources.ApprovalState_Pending_Description,
                FlightReportApprovalState.Approved => TextResources.ApprovalState_Approved_Description,
                FlightReportApprovalState.Rejected => TextResources.ApprovalState_Rejected_Description,
                FlightReportApprovalState.Cancelled => TextResources.ApprovalState_Cancelled_Description,
                FlightReportApprovalState.NotRequired => TextResources.ApprovalState_NotRequired_Description,
                FlightReportApprovalState.Rescinded => TextResources.ApprovalState_Rescinded_Description,
                _ => GetLocalizedDisplayName(state)
            };
        }
    }
}
