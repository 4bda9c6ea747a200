/*
 * Lists the stages of an enterprise payment tied to an approval, from none required through paid
 * or failed.
 */
namespace TALRETRA.Lib.FlightService.PublicTypes.Approvers.FlightPlan
{
    public enum ApprovalPaymentStatus
    {
        NoEnterprisePaymentRequired,
        AwaitingEnterprisePaymentIntent,
        AwaitingEnterprisePayment,
        EnterprisePaid,
        EnterprisePaymentFailed
    }
}
