/*
 * Payment states with explicit values and Description display texts. Refunded stands apart at 150,
 * and no member has the value zero.
 */
using System.ComponentModel;

namespace TALRETRA.Guardian.Common.Models.ECommerce
{
	public enum ApprovalPaymentStatusDisplay
	{
		[Description("Unnecessary")]
		PaymentUnnecessary = 1,
		[Description("Awaiting Approval")]
		PaymentAwaitingCreation = 2,
		[Description("Pending")]
		PaymentPending = 3,
		[Description("Paid")]
		PaymentSucceeded = 4,
		[Description("Failed")]
		PaymentFailed = 5,
		[Description("Unknown")]
		Unknown = 6,
		[Description("Refunded")]
		Refunded = 150
	}
}
