/*
 * Presents a versioned rate card for public display. It covers the billable event, name,
 * applicability window, currency, tax rate and standing charge, plus a list of named rates and
 * links to terms. A cost unit can be referenced by both id and version, which pins one specific
 * version of it.
 */
using System.Text.Json.Serialization;

namespace TALRETRA.ECommerce.Types.Models;

public class PublicRateCardModel : VersionedViewModelBase
{
    [JsonPropertyName("tenantId")]
    public string? TenantId { get; set; }

    [JsonPropertyName("billableEvent")]
    public string BillableEvent { get; set; } = string.Empty;

    [JsonPropertyName("name")]
    public string Name { get; set; } = string.Empty;
    
    [JsonPropertyName("appliesTo")]
    public DateTimeOffset? AppliesTo { get; set; }

    [JsonPropertyName("currency")]
    public string? Currency { get; set; }

    [JsonPropertyName("taxRate")]
    public decimal? TaxRate { get; set; }

    [JsonPropertyName("standingCharge")]
    public decimal? StandingCharge { get; set; }

    /// <summary>
    /// Serialized as publicRates and initialized empty, so JSON that omits it leaves an empty list
    /// rather than null.
    /// </summary>
    [JsonPropertyName("publicRates")]
    public List<PublicRateDetailsModel> PublicRateDetails { get; set; } = new List<PublicRateDetailsModel>();

    [JsonPropertyName("termsVersion")]
    public string? TermsAndConditionsVersion { get; set; }
    
    [JsonPropertyName("termsLink")]
    public string? TermsAndConditionsUrl { get; set; }
    
    [JsonPropertyName("aaTermsLink")]
    public string? AaTermsUrl { get; set; }
    
    [JsonPropertyName("explanatoryText")]
    public string? ExplanatoryText { get; set; }
    
    [JsonPropertyName("costUnitId")]
    public string? CostUnitId { get; set; }

    /// <summary>
    /// Paired with CostUnitId to pick out one exact version of the cost unit rather than whichever
    /// is current.
    /// </summary>
    [JsonPropertyName("costUnitVersion")]
    public string? CostUnitEntityVersion { get; set; }

    /// <summary>
    /// Initialized at construction, so JSON that omits appliesFrom yields the object's creation
    /// time.
    /// </summary>
    [JsonPropertyName("appliesFrom")]
    public DateTimeOffset AppliesFrom { get; set; }  = DateTimeOffset.UtcNow;

    [JsonPropertyName("hasCostUnit")]
    public bool HasCostUnit { get; set; }
}
