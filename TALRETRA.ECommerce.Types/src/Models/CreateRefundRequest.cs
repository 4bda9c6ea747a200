using System.Text.Json.Serialization;

namespace TALRETRA.ECommerce.Types.Models;

/// <summary>
/// Model for creating a refund request for an order
/// </summary>
public class CreateRefundRequest
{
    /// <summary>
    /// The date when the refund should be processed
    /// </summary>
    [JsonPropertyName("processDate")]
    public DateTimeOffset ProcessDate { get; set; }

    /// <summary>
    /// The ID of the order containing the line items to refund
    /// </summary>
    [JsonPropertyName("orderId")]
    public string OrderId { get; set; } = "";

    /// <summary>
    /// The reason for the refund request
    /// </summary>
    [JsonPropertyName("reason")]
    public string Reason { get; set; } = "";
}
