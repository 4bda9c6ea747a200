using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace TALRETRA.Guardian.Common.Models
{
    /// <summary>
    /// Service status snapshot. The lists default to empty so callers can enumerate them without
    /// null checks.
    /// </summary>
    public class ApiStatusModel
    {
        public DateTime LastUpdated { get; set; }
        public List<ApiStatusMessage> Messages { get; set; } = new List<ApiStatusMessage>();
        public List<ApiStatusFeature> Features { get; set; } = new List<ApiStatusFeature>();
    }
    
    public class ApiStatusMessage
    {
        public Guid Id { get; set; }
        
        // What is the Status Message or Header
        public string Title { get; set; }

        // What the user is going to see - Down for Maintenance
        public string Message { get; set; }

        // URL to someplace
        public string Url { get; set; }

        // override status
        public StatusAction Action { get; set; }

        /*
         * omitted keys should be treated as default
         */
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public AppliesTo AppliesTo { get; set; } = new AppliesTo();
    }

    /// <summary>
    /// Per-feature status. AppliesTo falls back to defaults in the same way as for messages.
    /// </summary>
    public class ApiStatusFeature
    {
        // Feature Name
        public string Id { get; set; }
        // Status/Message to display
        public FeatureStatus Status { get; set; }
        // Denoted status
        public string Message { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public AppliesTo AppliesTo { get; set; } = new AppliesTo();
    }
}
