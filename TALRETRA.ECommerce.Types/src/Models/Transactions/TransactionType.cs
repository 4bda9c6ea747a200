/*
 * Distinguishes payments from refunds; Payment, being the zero value, is the default.
 */
namespace TALRETRA.ECommerce.Types.Models.Transactions;

public enum TransactionType
{
    Payment,
    Refund
}
