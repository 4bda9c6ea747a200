/*
 * Groups an order's line items and payment transactions under one principal and flight plan. It
 * also carries creation and update dates, a tax reference, an optional payment method and an
 * access control list.
 */
using TALRETRA.ECommerce.Types.Models.Transactions;
using TALRETRA.Lib.AccessControlList;

namespace TALRETRA.ECommerce.Types.Models;

public class OrderModel
{
    public string Id { get; set; } = string.Empty;
    public string PrincipalId { get; set; } = string.Empty;
    public string FlightPlanId { get; set; } = string.Empty;
    public DateTimeOffset OrderDate { get; set; }
    public DateTimeOffset UpdatedDate { get; set; }
    public List<LineItemModel> LineItems { get; set; } = new();
    public List<TransactionModel> Transactions { get; set; } = new();
    public string TaxReference { get; set; } = string.Empty;
    public string? PaymentMethodId { get; set; }
    public AccessControlList? Acl { get; set; }
}
