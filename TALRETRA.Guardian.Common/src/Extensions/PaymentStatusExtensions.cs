/*
 * Turns approval payment states into what the UI shows. ToDisplay maps an ApprovalPaymentStatus to
 * an ApprovalPaymentStatusDisplay. ToDescriptionString reads the Description attribute declared on
 * that display value's enum field. The two are used in sequence: a raw status becomes a display
 * value, and the display value becomes its text.
 */
using System;
using System.ComponentModel;
using TALRETRA.Guardian.Common.Models.ECommerce;
using TALRETRA.Lib.FlightService.PublicTypes.Approvers.FlightPlan;

namespace TALRETRA.Guardian.Common.Extensions
{
    /// <summary>
    /// ApprovalPaymentStatusDisplay extensions.
    /// </summary>
    public static class PaymentStatusExtensions
    {
        /// <summary>
        /// Get the display string for an PaymentStatusDisplay.
        /// </summary>
        /// <param name="paymentStatusDisplay">The ApprovalPaymentStatusDisplay.</param>
        /// <returns>The String.</returns>
        public static string ToDescriptionString(this ApprovalPaymentStatusDisplay paymentStatusDisplay)
        {
            // The enum field is found by the member's name, so each display member's text lives in
            // the Description attribute on its own declaration.
            var fi = paymentStatusDisplay.GetType().GetField(paymentStatusDisplay.ToString());
            var attributes = (DescriptionAttribute[]) fi.GetCustomAttributes(typeof(DescriptionAttribute), false);

            // A member declared without a Description attribute yields an empty string, not its
            // member name.
            return attributes.Length > 0 ? attributes[0].Description : string.Empty;
        }

        public static ApprovalPaymentStatusDisplay ToDisplay(this ApprovalPaymentStatus paymentStatus, bool hasRefund = false)
        {
            // A refund takes precedence over every payment state, so the status argument is
            // ignored when hasRefund is true.
            if (hasRefund) { return ApprovalPaymentStatusDisplay.Refunded; }

            // Any status not listed here maps to Unknown.
            return paymentStatus switch
            {
                ApprovalPaymentStatus.NoEnterprisePaymentRequired => ApprovalPaymentStatusDisplay.PaymentUnnecessary,
                ApprovalPaymentStatus.AwaitingEnterprisePaymentIntent => ApprovalPaymentStatusDisplay.PaymentAwaitingCreation,
                ApprovalPaymentStatus.AwaitingEnterprisePayment => ApprovalPaymentStatusDisplay.PaymentPending,
                ApprovalPaymentStatus.EnterprisePaid => ApprovalPaymentStatusDisplay.PaymentSucceeded,
                ApprovalPaymentStatus.EnterprisePaymentFailed => ApprovalPaymentStatusDisplay.PaymentFailed,
                _ => ApprovalPaymentStatusDisplay.Unknown
            };
        }
    }
}
