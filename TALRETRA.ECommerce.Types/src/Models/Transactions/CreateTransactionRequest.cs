namespace TALRETRA.ECommerce.Types.Models.Transactions;

/// <summary>
/// Model for creating a transaction against a customer for the purpose of payment.
/// </summary>
/// <remarks>
/// We need to handle the case of charging one line item at once because customer
/// may not have money in the account for all units but only for say 10.  As such
/// we would want to allow them to go ahead and use those 10 units but not the rest, as
/// determined from them indicating the line items they want to pay for at this moment
/// in time.
/// </remarks>
public class CreateTransactionRequest
{
    /// <summary>
    /// The ids of the line items to execute the transaction for 
    /// </summary>
    public List<string> LineItemIds { get; set; } = new();
}
