/*
 * Describes a tenant's prices for one billable event over a window from AppliesFrom to an optional
 * AppliesTo. The card has its own currency and tax rate, and each RateDetails entry also carries
 * its own rate, currency and tax rate.
 */
using System;
using System.Collections.Generic;

namespace TALRETRA.Lib.FlightService.PublicTypes.ECommerce
{
    /// <summary>
    /// A zone's prices for one billable event, as the map data's utmStatus.rateCards carries them.
    /// </summary>
    public class RateCard
    {
        public string Id { get; set; }
        public string TenantId { get; set; }
        public string Name { get; set; }
        public DateTimeOffset AppliesFrom { get; set; }
        public DateTimeOffset? AppliesTo { get; set; }
        public string BillableEvent { get; set; }
        public string Currency { get; set; }
        public decimal? TaxRate { get; set; }
        /// <summary>
        /// Starts as an empty list, so a new card can be enumerated without a null check.
        /// </summary>
        public List<RateDetails> Rates { get; set; } = new List<RateDetails>();
    }

    public class RateDetails
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public decimal Rate { get; set; }
        public string Currency { get; set; }
        public decimal? TaxRate { get; set; }
    }
}
