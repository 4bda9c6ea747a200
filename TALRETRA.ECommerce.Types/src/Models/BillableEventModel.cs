/*
 * Pairs a billable event's machine name with its display name; both serialize in camelCase and
 * default to empty.
 */
using System.Text.Json.Serialization;

namespace TALRETRA.ECommerce.Types.Models;

public class BillableEventModel
{
    [JsonPropertyName("name")]
    public string Name { get; set; } = string.Empty;

    [JsonPropertyName("displayName")]
    public string DisplayName { get; set; } = string.Empty;
}
