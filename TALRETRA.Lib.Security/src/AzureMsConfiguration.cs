/*
 * Extends the inherited base settings with an aAroles collection that starts as an empty list.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using TALRETRA.Lib.Security.Permissions;

namespace TALRETRA.Lib.Security
{
    public class AzureMsConfiguration : AzureBaseConfiguration
    {
        public IEnumerable<AAroles> aAroles = new List<AAroles>();
    }
}
