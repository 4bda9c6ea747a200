/*
 * Holds the optional secret for a transaction's payment intent.
 */
namespace TALRETRA.ECommerce.Types.Models.Transactions;

public class TransactionPaymentIntentModel
{
    public string? Secret { get; set; }
}
