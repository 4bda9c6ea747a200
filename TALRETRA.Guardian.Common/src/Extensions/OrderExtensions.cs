using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TALRETRA.ECommerce.Types.Models;
using TALRETRA.ECommerce.Types.Models.Transactions;

namespace TALRETRA.Guardian.Common.Extensions
{
    /// <summary>
    /// OrderModel extensions.
    /// </summary>
    public static class OrderExtensions
    {
        /// <summary>
        /// Gets the total incl. taxes of all non-removed line items in the order.
        /// </summary>
        /// <remarks>The currency on response is based on the last present currency in the list of line items.</remarks>
        /// <param name="lineItems">The line items.</param>
        /// <returns>A string formatted total incl. taxes of all non-removed line items in the order.</returns>
        public static string GetOrderTotalIncludingTax(this List<LineItemModel> lineItems)
        {
            // With no remaining items the total is 0 and the currency empty, giving "0.00" without
            // a symbol.
            var total = default(decimal);
            var currency = string.Empty;
            
            foreach (var lineItem in lineItems.Where(li => !li.IsRemoved))
            {
                total += lineItem.Tax + lineItem.NetTotal;
                // The last item wins, so mixed currencies are summed as one and shown with the
                // last symbol.
                currency = lineItem.Currency;
            }

            // Example: items of 10 and 5 plus 3 tax in "EUR" give "€18.00".
            return $"{GetCurrencyFromCode(currency)}{total:F}";
        }

        /// <summary>
        /// Gets the Outstanding total incl. taxes of all non-refunded line items in the order.
        /// </summary>
        /// <param name="order">The Order.</param>
        /// <returns>A string formatted total incl. taxes of all non-refunded (non-cancelled) line items in the order.</returns>
        public static string GetOutstandingOrderTotalIncludingTax(this OrderModel order)
        {
            // Gather up already paid for Line Item Ids
            var paidLineItemIds = order.Transactions
                .Where(t => t.PaymentStatus == PaymentStatus.Succeeded || t.PaymentStatus == PaymentStatus.Processing)
                .SelectMany(t => t.LineItemIds);

            // Get those line items for un-paid items
            var outstandingLineItems = order.LineItems.Where(li => !paidLineItemIds.Contains(li.Id)).ToList();

            // And base total on all items that remain
            return GetOrderTotalIncludingTax(outstandingLineItems);
        }

        /// <summary>
        /// First region whose ISO code matches gives the symbol; an unknown or empty code yields
        /// null, which interpolates as nothing.
        /// </summary>
        public static string GetCurrencyFromCode(this string isoCurrencySymbol)
        {
            var currencySymbol = CultureInfo.GetCultures(CultureTypes.AllCultures)
                .Where(c => !c.IsNeutralCulture)
                .Select(culture =>
                {
                    try
                    {
                        return new RegionInfo(culture.Name);
                    }
                    catch
                    {
                        return null;
                    }
                })
                .Where(ri => ri != null && ri.ISOCurrencySymbol == isoCurrencySymbol)
                .Select(ri => ri.CurrencySymbol).FirstOrDefault();

            return currencySymbol;
        }
    }
}
