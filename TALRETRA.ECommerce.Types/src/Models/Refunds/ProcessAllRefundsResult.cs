namespace TALRETRA.ECommerce.Types.Models.Refunds;

/// <summary>
/// Represents the result of processing all outstanding refunds.
/// </summary>
public class ProcessAllRefundsResult
{
    /// <summary>
    /// These are public fields rather than properties, so serializers that handle only properties
    /// will skip them.
    /// </summary>
    public List<string> SuccessfulRefunds = new();
    public List<string> FailedRefunds = new();
}
