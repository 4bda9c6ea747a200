namespace TALRETRA.ECommerce.Types.Models;

/// <summary>
/// One rate of a rate card.
/// </summary>
public class RateDetailsModel
{
}
