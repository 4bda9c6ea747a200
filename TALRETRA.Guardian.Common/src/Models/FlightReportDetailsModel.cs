/*
 * Holds a flight report's display details: name, description, type, radius in meters, ownership,
 * alert summary, and its time window in UTC and local time with the time zone.
 */
using System;

namespace TALRETRA.Guardian.Common.Models
{
    public class FlightReportDetailsModel
    {
        public string Description { get; set; }
        public DateTime FromUtc { get; set; }
        public DateTime ToUtc { get; set; }
        public DateTime FromLocal { get; set; }
        public DateTime ToLocal { get; set; }
        public string TimeZone { get; set; }
        public string FlightType { get; set; }
        public int RadiusMeters { get; set; }
        public bool IsOwner { get; set; }
        public SubscriptionSummary AlertSummary { get; set; }
        public string Name { get; set; }
    }
}
