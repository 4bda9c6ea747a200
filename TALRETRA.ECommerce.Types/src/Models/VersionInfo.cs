/*
 * Implements the version chain fields without JSON name attributes, so their serialized names
 * follow the serializer's default policy.
 */
using System.Text.Json.Serialization;

namespace TALRETRA.ECommerce.Types.Models;

public class VersionInfo : IVersionInfo
{
    public string? PreviousVersion { get; set; }
    public string? NextVersion { get; set; }
    public string EntityVersion { get; set; } = string.Empty;
}
