/*
 * Describes a stored payment method by its id, type, optional card details and creation time,
 * serialized with camelCase names.
 */
using System.Text.Json.Serialization;

namespace TALRETRA.ECommerce.Types.Models;

public class PaymentMethodModel
{
    [JsonPropertyName("id")]
    public string Id { get; set; } = string.Empty;

    [JsonPropertyName("paymentType")]
    public string PaymentType { get; set; } = string.Empty;

    [JsonPropertyName("cardDetails")]
    public CardDetailsModel? CardDetails { get; set; } = null;

    /// <summary>
    /// A DateTime with no offset, unlike the DateTimeOffset dates on the other models.
    /// </summary>
    [JsonPropertyName("createdDate")]
    public DateTime CreatedDate { get; set; }
}
