/*
 * Describes one facility's rate card, with its line items and the payment status of the related
 * approval. It turns that status into display text, a lock flag and a theme color. The text comes
 * from the Description attribute on the display enum, and the color comes from the app's resource
 * dictionary.
 */
using System.Collections.Generic;
using TALRETRA.Guardian.Common.Extensions;
using TALRETRA.Lib.FlightService.PublicTypes.Approvers;
using TALRETRA.Lib.FlightService.PublicTypes.Approvers.FlightPlan;
using Xamarin.Forms;

namespace TALRETRA.Guardian.Common.Models.ECommerce
{
    /// <summary>
    /// Service - rate cards for a facility
    /// </summary>
    public class FacilityOptionViewModel : BaseRateCard
    {
        public List<Item> Items { get; set; }
        public ApprovalPaymentStatusDisplay ApprovalPaymentStatusDisplay { get; set; }
        public string ApprovalPaymentStatusDisplayText => ApprovalPaymentStatusDisplay.ToDescriptionString();
        public string RateCardId { get; set; }
        public string SelectedServiceLevelId { get; set; }
        public string TermsAndConditionsLink { get; set; }
        public string AATermsAndConditionsLink { get; set; }
        public ApprovalState AssociatedApprovalState { get; set; }

        /// <summary>
        /// True only for the succeeded and pending states; every other status, including Unknown
        /// and Refunded, gives false.
        /// </summary>
        public bool IsApprovalLockedIn =>
            ApprovalPaymentStatusDisplay == ApprovalPaymentStatusDisplay.PaymentSucceeded ||
            ApprovalPaymentStatusDisplay == ApprovalPaymentStatusDisplay.PaymentPending;
        
        public Color ApprovalPaymentStatusDisplayColor
        {
            get
            {
                // Unknown and the waiting states share the warning color, and refunds and unneeded
                // payments share the info color. Failure and any value not listed fall through to
                // the danger color.
                switch (ApprovalPaymentStatusDisplay)
                {
                    case ApprovalPaymentStatusDisplay.Unknown:
                    case ApprovalPaymentStatusDisplay.PaymentPending:
                    case ApprovalPaymentStatusDisplay.PaymentAwaitingCreation:
                        // Each key must be present in Application.Current.Resources and hold a
                        // Color, or the lookup or the cast throws.
                        return (Color) Application.Current.Resources["WarningColor"];
                    case ApprovalPaymentStatusDisplay.PaymentSucceeded:
                        return (Color) Application.Current.Resources["SuccessColor"];
                    case ApprovalPaymentStatusDisplay.Refunded:
                    case ApprovalPaymentStatusDisplay.PaymentUnnecessary:
                        return (Color) Application.Current.Resources["InfoColor"];
                    case ApprovalPaymentStatusDisplay.PaymentFailed:
                    default:
                        return (Color) Application.Current.Resources["DangerColor"];
                }
            }
        }
    }
}
