/*
 * Records one change of payment status: the status entered, when it happened, and an optional
 * event id.
 */
using System.Text.Json.Serialization;

namespace TALRETRA.ECommerce.Types.Models.Transactions;

public class TransactionStatusTransitionModel
{
    public PaymentStatus To { get; set; }
    public DateTimeOffset At { get; set; }
    public string? EventId { get; set; }
}
