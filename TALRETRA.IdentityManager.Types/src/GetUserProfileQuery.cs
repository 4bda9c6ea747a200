using Newtonsoft.Json;
using System.Collections.Generic;

namespace TALRETRA.IdentityManager.Types
{
    /*
     * @typedef {Object} GetUserProfileQuery
     * @property {Array.<string>} [includeTenants] - An array of tenant IDs to be included
     */
    public class GetUserProfileQuery
    {
        /// <summary>
        /// Carries no JsonProperty attribute, so it serializes under the default name
        /// IncludeTenants.
        /// </summary>
        public IList<string> IncludeTenants { get; set; }
    }
}
