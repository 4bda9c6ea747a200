/*
 * Records one charged or refunded item within an order. It holds quantity, unit price, net total
 * and tax in a currency, along with its removal state and an optional access control list.
 */
using TALRETRA.Lib.AccessControlList;

namespace TALRETRA.ECommerce.Types.Models;

public class LineItemModel
{
    public string Id { get; set; } = string.Empty;
    public string? RelatedId { get; set; }
    public string ExternalIdentifier { get; set; } = string.Empty;
    public string Item { get; set; } = string.Empty;
    public string TenantId { get; set; } = string.Empty;
    public DateTimeOffset AddedDate { get; set; }
    public DateTimeOffset? RemovedDate { get; set; }
    public bool IsRemoved { get; set; }
    public decimal Units { get; set; }
    public decimal PricePerUnit { get; set; }
    public decimal NetTotal { get; set; }
    public decimal Tax { get; set; }
    /// <summary>
    /// Held as text, unlike the decimal tax rates on cost units and rate cards.
    /// </summary>
    public string TaxRate { get; set; } = string.Empty;
    public string Currency { get; set; } = string.Empty;

    public AccessControlList? Acl { get; set; }
    
    public LineItemType LineItemType { get; set; }
}
