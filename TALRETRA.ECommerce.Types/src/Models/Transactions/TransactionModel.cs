/*
 * Records one payment or refund transaction against a set of line items. It holds the current
 * payment status, gateway intent and refund references, free-form status properties, and a log of
 * every status transition with its time.
 */
namespace TALRETRA.ECommerce.Types.Models.Transactions;

public class TransactionModel
{
    public string Id { get; set; } = string.Empty;
    public List<string> LineItemIds { get; set; } = new List<string>();
    public Dictionary<string, object> StatusProperties { get; set; } = [];
    public TransactionType TransactionType { get; set; }
    public DateTimeOffset Created { get; set; }
    public PaymentStatus PaymentStatus { get; set; }
    public string? PaymentIntentId { get; set; }
    public string PaymentMethod { get; set; } = "";
    public string? RefundReference { get; set; }
    public string? RefundId { get; set; }
    
    public List<TransactionStatusTransitionModel> TransactionLog { get; set; } = new ();
}
