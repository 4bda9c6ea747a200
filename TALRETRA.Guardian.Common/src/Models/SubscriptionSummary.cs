/*
 * Summary of an alert subscription: id, name, uri, history text, active flag, the center and
 * radius in meters of its area, and its activation window, stored as DateTime values, a timezone
 * name and separate UTC strings.
 */
using System;
using TALRETRA.Guardian.Common.Models.Alert;

namespace TALRETRA.Guardian.Common.Models
{
    public class SubscriptionSummary
    {
        public Guid Id { get; set; }
        public string Name { get; set; }

        public string Uri { get; set; }

        public string AlertHistory { get; set; }

        public bool IsActive { get; set; }

        public LatLon TraversalCenter { get; set; }

        public int TraversalRadiusMeters { get; set; }

        public DateTime ActivateFrom { get; set; }

        public DateTime ActivateTo { get; set; }

        public string Timezone { get; set; }

        public string ActivateFromUtc { get; set; }

        public string ActivateToUtc { get; set; }
    }
}
