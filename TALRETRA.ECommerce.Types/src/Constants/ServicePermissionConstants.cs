/*
 * Holds the permission identifier string for reading summaries as a compile-time constant.
 */
namespace TALRETRA.ECommerce.Types.Constants;

public static class ServicePermissionConstants
{
    public const string ReadSummary = "urn:aa:perm:extended:read-summary";
}
