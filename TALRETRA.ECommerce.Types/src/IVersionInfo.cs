namespace TALRETRA.ECommerce.Types;
/// <summary>
/// Links an entity's version to optional previous and next versions, so versions form a chain.
/// </summary>
public interface IVersionInfo
{
    string EntityVersion { get; set; }
    string? PreviousVersion { get; set; }
    string? NextVersion { get; set; }
}
