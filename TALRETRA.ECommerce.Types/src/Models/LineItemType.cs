/*
 * Marks a line item as a charge or a refund; Charge, being the zero value, is the default.
 */
namespace TALRETRA.ECommerce.Types.Models;

public enum LineItemType
{
    Charge,
    Refund
}
