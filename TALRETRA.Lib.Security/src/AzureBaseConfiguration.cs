/*
 * Holds the nullable Instance, TenantId and ClientId settings, which subclasses such as
 * AzureMsConfiguration inherit.
 */
using System.Diagnostics.CodeAnalysis;

namespace TALRETRA.Lib.Security
{
    public abstract class AzureBaseConfiguration : IAzureBaseConfiguration
    {
        public string? Instance { get; set; }

        public string? TenantId { get; set; }

        public string? ClientId { get; set; }
    }
}
