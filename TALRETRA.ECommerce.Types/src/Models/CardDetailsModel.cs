namespace TALRETRA.ECommerce.Types.Models;

/// <summary>
/// The card behind a payment method.
/// </summary>
public class CardDetailsModel
{
}
