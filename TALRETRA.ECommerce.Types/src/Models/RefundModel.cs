using System.Text.Json.Serialization;

namespace TALRETRA.ECommerce.Types.Models;

/// <summary>
/// Contains details of a refund including the refunded order line items, the refund's processed and completion dates,
/// the transactions executed with the payment provider, as well as the link to the order containing the refunded line items.
/// </summary>
public class RefundModel : ViewModelBase
{
    /// <summary>
    /// If true the refund has been cancelled before it could be executed
    /// </summary>
    [JsonPropertyName("cancelled")]
    public bool Cancelled { get; set; }
    /// <summary>
    /// The date when the refund should be processed
    /// </summary>
    [JsonPropertyName("processDate")]
    public DateTimeOffset ProcessDate { get; set; }
    
    /// <summary>
    /// The date when the refund was actually processed
    /// </summary>
    [JsonPropertyName("completedDate")]
    public DateTimeOffset? ProcessedOn { get; set; }
    
    /// <summary>
    /// The id of the order containing the line items to be refunded
    /// </summary>
    [JsonPropertyName("orderId")]
    public string OrderId { get; set; } = "";
    
    
    /// <summary>
    /// Serialized as "lineItems", which differs from the property name. These are the line items
    /// requested for refund, while the list below holds the ones already refunded.
    /// </summary>
    [JsonPropertyName("lineItems")]
    public List<string> LineItemIds { get; set; } = new();
    /// <summary>
    /// The ids of the line items refunded
    /// </summary>
    [JsonPropertyName("refundedLineItems")]
    public List<string> RefundedLineItemIds { get; set; } = new();
    /// <summary>
    /// The reason for the refund
    /// </summary>
    [JsonPropertyName("reason")]
    public string Reason { get; set; } = "";
    
    /// <summary>
    /// The ids of the transactions associated with this refund
    /// </summary>
    [JsonPropertyName("refundedTransactions")]
    public List<string> RefundedTransactions { get; set; } = new();
}
