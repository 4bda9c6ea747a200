/*
 * Describes a versioned set of charging terms for one billable event and tenant. These cover
 * country, currency and tax rate, optional standing and percentage charges, billable amount bounds
 * and an applicability window. The version chain fields come from the base class.
 */
using System.Text.Json.Serialization;

namespace TALRETRA.ECommerce.Types.Models;

public class CostUnitModel : VersionedViewModelBase
{
    [JsonPropertyName("billableEvent")]
    public string BillableEvent { get; set; }

    [JsonPropertyName("tenantId")]
    public string TenantId { get; set; }

    [JsonPropertyName("country")]
    public string Country { get; set; }

    [JsonPropertyName("currency")]
    public string Currency { get; set; }

    [JsonPropertyName("taxRate")]
    public decimal? TaxRate { get; set; }

    [JsonPropertyName("standingCharge")]
    public decimal? StandingCharge { get; set; }

    [JsonPropertyName("percentageCharge")]
    public decimal? PercentageCharge { get; set; }

    /// <summary>
    /// Unlike the other charges this is not nullable, so it serializes as 0 when never set.
    /// </summary>
    [JsonPropertyName("minBillableAmount")]
    public decimal MinBillableAmount { get; set; }

    [JsonPropertyName("maxBillableAmount")]
    public decimal? MaxBillableAmount { get; set; }

    [JsonPropertyName("appliesTo")]
    public DateTimeOffset? AppliesTo { get; set; }

    [JsonPropertyName("aaTaxEntity")]
    public string AATaxEntity { get; set; } = "Example Trading Ltd";

    [JsonPropertyName("aaTaxReference")]
    public string AATaxReference { get; set; } = "GB000000000";

    /// <summary>
    /// Initialized at construction, so JSON that omits appliesFrom yields the time the object was
    /// created rather than the default date.
    /// </summary>
    [JsonPropertyName("appliesFrom")]
    public DateTimeOffset AppliesFrom { get; set; }  = DateTimeOffset.UtcNow;

    [JsonPropertyName("termsLink")]
    public string TermsLink { get; set; } = "";
}
