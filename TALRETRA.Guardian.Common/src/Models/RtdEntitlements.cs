/*
 * A user's limits for one billing window from BillingFrom to BillingTo: maximum alert duration and
 * radius, active alert and SMS totals, and whether SMS is allowed.
 */
using System;

namespace TALRETRA.Guardian.Common.Models
{
    public class RtdEntitlements
    {
        public string UserId { get; set; }

        public DateTime BillingFrom { get; set; }

        public DateTime BillingTo { get; set; }

        public TimeSpan MaxDuration { get; set; }

        public int TotalActiveAlerts { get; set; }

        public int TotalSms { get; set; }

        public bool AllowSms { get; set; }

        public int MaxRadius { get; set; }
    }
}
