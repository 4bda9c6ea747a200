/*
 * Describes a versioned rate card for a billable event, optionally tied to a tenant. It holds a
 * name, an applicability window, terms text with its version and link, explanatory text and a list
 * of rate details.
 */
using System.Text.Json.Serialization;

namespace TALRETRA.ECommerce.Types.Models;

public class RateCardModel : VersionedViewModelBase
{
    [JsonPropertyName("tenantId")]
    public string? TenantId { get; set; }

    [JsonPropertyName("billableEvent")]
    public string BillableEvent { get; set; } = string.Empty;

    [JsonPropertyName("name")]
    public string Name { get; set; } = string.Empty;
    
    [JsonPropertyName("appliesTo")]
    public DateTimeOffset? AppliesTo { get; set; }

    [JsonPropertyName("terms")]
    public string? TermsAndConditions { get; set; }

    [JsonPropertyName("termsVersion")]
    public string? TermsAndConditionsVersion { get; set; }
    
    [JsonPropertyName("termsLink")]
    public string? TermsAndConditionsUrl { get; set; }

    [JsonPropertyName("explanatoryText")]
    public string? ExplanatoryText { get; set; }
    
    /// <summary>
    /// Initialized empty, so JSON that omits rates leaves an empty list instead of null.
    /// </summary>
    [JsonPropertyName("rates")]
    public List<RateDetailsModel> Rates { get; set; } = new List<RateDetailsModel>();

    /// <summary>
    /// Initialized at construction, so a missing appliesFrom takes the creation time.
    /// </summary>
    [JsonPropertyName("appliesFrom")]
    public DateTimeOffset AppliesFrom { get; set; } = DateTimeOffset.UtcNow;
}
