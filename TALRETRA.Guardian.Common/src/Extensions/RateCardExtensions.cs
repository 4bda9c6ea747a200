/*
 * Copies a flight-service RateCard field by field into a RateCardViewModel, turning each rate into
 * a RateDetailsViewModel.
 */
using System.Collections.Generic;
using System.Linq;
using TALRETRA.Guardian.Common.Models;
using TALRETRA.Lib.FlightService.PublicTypes.ECommerce;

namespace TALRETRA.Guardian.Common.Extensions
{
    /// <summary>
    /// Rate card extensions.
    /// </summary>
    public static class RateCardExtensions
    {
        /// <summary>
        /// A null Rates list becomes an empty list, so the view model's Rates is never null; a null
        /// rateCard throws NullReferenceException on its first member access.
        /// </summary>
        public static RateCardViewModel ToViewModel(this RateCard rateCard) => new RateCardViewModel
        {
            Id = rateCard.Id,
            TenantId = rateCard.TenantId,
            Name = rateCard.Name,
            AppliesFrom = rateCard.AppliesFrom,
            AppliesTo = rateCard.AppliesTo,
            BillableEvent = rateCard.BillableEvent,
            Currency = rateCard.Currency,
            TaxRate = rateCard.TaxRate,
            Rates = rateCard.Rates?.Select(r => new RateDetailsViewModel
            {
                Id = r.Id,
                Name = r.Name,
                Rate = r.Rate,
                Currency = r.Currency,
                TaxRate = r.TaxRate
            }).ToList() ?? new List<RateDetailsViewModel>()
        };
    }
}
