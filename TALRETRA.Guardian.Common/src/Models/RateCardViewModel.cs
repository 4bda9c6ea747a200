/*
 * Describes a rate card for display: tenant, billable event, validity window, terms texts,
 * currency, tax rate, standing charge and the list of individual rates.
 */
using System;
using System.Collections.Generic;
using TALRETRA.Guardian.Common.ViewModels;

namespace TALRETRA.Guardian.Common.Models
{
    public class RateCardViewModel : NotifyPropertyChangedBase
    {
        public string Id { get; set; }

        public string TenantId { get; set; }

        public string Name { get; set; } = string.Empty;
        
        /// <summary>
        /// Defaults to the UTC time at which the instance is created.
        /// </summary>
        public DateTimeOffset AppliesFrom { get; set; } = DateTimeOffset.UtcNow;

        public DateTimeOffset? AppliesTo { get; set; }

        public string BillableEvent { get; set; } = string.Empty;

        public string RateCardTerms { get; set; } = "";
        public string RateCardTermsVersion { get; set; } = "";
        public string AaTerms { get; set; } = "";

        public string Currency { get; set; }
        public decimal? TaxRate { get; set; }
        public decimal? StandingCharge { get; set; }

        public List<RateDetailsViewModel> Rates { get; set; } = new List<RateDetailsViewModel>();
        
        public string RateCardExplanatoryText { get; set; } = string.Empty;

        /// <summary>
        /// True only when the explanatory text is neither null nor empty; whitespace-only text
        /// still counts as present.
        /// </summary>
        public bool HasExplanatoryText => !string.IsNullOrEmpty(RateCardExplanatoryText);
    }
}
