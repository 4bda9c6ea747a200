/*
 * Declares the readable and writable Instance, TenantId and ClientId settings, each nullable.
 */
namespace TALRETRA.Lib.Security
{
    public interface IAzureBaseConfiguration
    {
        string? Instance { get; set; }
        string? TenantId { get; set; }
        string? ClientId { get; set; }
    }
}
