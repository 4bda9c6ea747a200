using System.Text.Json.Serialization;

namespace TALRETRA.ECommerce.Types.Models;

/// <summary>
/// Previous and next version strings link the records of one entity into a chain of versions.
/// </summary>
public abstract class VersionedViewModelBase : ViewModelBase, IVersionInfo
{
    /// <summary>
    /// The EntityVersion of the previous entity
    /// </summary>
    [JsonPropertyName("previousVersion")]
    public string? PreviousVersion { get; set; }

    /// <summary>
    /// The EntityVersion of the next entity
    /// </summary>
    [JsonPropertyName("nextVersion")]
    public string? NextVersion { get; set; }

    /// <summary>
    /// Serialized as "version" and defaults to empty rather than null, so it is always present in
    /// the JSON.
    /// </summary>
    [JsonPropertyName("version")]
    public string EntityVersion { get; set; } = string.Empty;
}
