using Newtonsoft.Json;
using System.Collections.Generic;

namespace TALRETRA.IdentityManager.Types
{
    /*
     * @typedef {Object} GroupQuery
     * @property {Array.<string>} [includeTenants] - An array of tenant IDs to include in the search
     */

    public class GroupQuery
    {
        /// <summary>
        /// Omitted from output when null.
        /// </summary>
        [JsonProperty("includeTenants", NullValueHandling = NullValueHandling.Ignore)]
        public IList<string> IncludeTenants { get; set; }

        /// <summary>
        /// Starts empty, so it is written as an empty array unless set to null, in which case it is
        /// dropped.
        /// </summary>
        [JsonProperty("externalIdentities", NullValueHandling = NullValueHandling.Ignore)]
        public IList<string> ExternalIdentities { get; set; } = new List<string>(0);
    }
}
