/*
 * Line item of a rate card. The Currency setter converts an ISO currency code into its symbol, and
 * Cost joins that symbol with Rate plus Tax.
 */
using System.Globalization;
using System.Linq;

namespace TALRETRA.Guardian.Common.Models.ECommerce
{
    /// <summary>
    /// POCO For a single line item
    /// </summary>
    public class Item
    {
        private string _currency;
        public string Name { get; set; }
        public decimal Rate { get; set; }
        public decimal Tax { get; set; }
        public string TaxRate { get; set; }
        public string Currency
        {
            get => _currency;
            // Scans every specific culture for a region whose ISO code matches the value and
            // stores the first match's symbol; a code no region uses stores null. Culture names
            // that RegionInfo rejects become null and are filtered out.
            set => _currency = CultureInfo.GetCultures(CultureTypes.AllCultures)
                .Where(c => !c.IsNeutralCulture)
                .Select(culture => {
                    try
                    {
                        return new RegionInfo(culture.Name);
                    }
                    catch
                    {
                        return null;
                    }
                })
                .Where(ri => ri != null && ri.ISOCurrencySymbol == value)
                .Select(ri => ri.CurrencySymbol).FirstOrDefault();
        }

        /// <summary>
        /// F uses the current culture's default decimal digits and separator; for example, Rate 10
        /// and Tax 2.5 give 12.50 in a two-digit culture.
        /// </summary>
        public string Cost => $"{Currency}{Rate + Tax:F}";
    }
}
