/*
 * Describes one named rate within a public rate card, with its own id, version, amount and ordinal
 * position.
 */
using System.Text.Json.Serialization;

namespace TALRETRA.ECommerce.Types.Models;

public class PublicRateDetailsModel
{
    [JsonPropertyName("id")]
    public string Id { get; set; } = string.Empty;
    
    /// <summary>
    /// Serialized as version, the same JSON name the versioned models use for their entity version.
    /// </summary>
    [JsonPropertyName("version")]
    public string EntityVersion { get; set; } = string.Empty;
    
    [JsonPropertyName("name")]
    public string Name { get; set; } = string.Empty;

    [JsonPropertyName("rate")]
    public decimal Rate { get; set; }

    [JsonPropertyName("ordinal")]
    public int Ordinal { get; set; }
}
