/*
 * Represents one selectable rate. Its displayed cost adds tax to the stored pre-tax rate, and it
 * raises a change notification when the selection toggles.
 */
using TALRETRA.Guardian.Common.ViewModels;

namespace TALRETRA.Guardian.Common.Models
{
    public class RateDetailsViewModel : NotifyPropertyChangedBase
    {
        private bool _selected;

        public string Id { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
        public decimal Rate { get; set; }
        public string Currency { get; set; }
        public decimal? TaxRate { get; set; }

        public string Cost
        {
            // Example: Currency "USD", Rate 10 and TaxRate 20 give a Price of 12 and "USD12.00"
            // under a culture with two decimal digits.
            get { return $"{Currency}{Price:F}"; }
        }

        /// <summary>
        /// A fresh GUID per instance tells items apart even when their Id values repeat.
        /// </summary>
        public string UniqueId { get; } = System.Guid.NewGuid().ToString();

        /// <summary>
        /// Note that the rate is stored excluding tax, but
        /// is displayed including tax.
        /// </summary>
        private decimal Price
        {
            get { return Rate + CalculateTax(); }
        }

        public bool Selected
        {
            get { return _selected; }
            set
            {
                // Skips the notification when the value is unchanged.
                if (_selected == value) return;
                _selected = value;

                OnPropChanged(nameof(Selected));
            }
        }

        private decimal CalculateTax()
        {
            var tax = 0m;
            if (TaxRate.HasValue)
            {
                tax = Rate / 100 * TaxRate.Value;
            }
            return tax;
        }
    }
}
