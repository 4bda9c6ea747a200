/*
 * Extension methods read client, user and tenant ids from an identity's claims, returning null
 * when it isn't a ClaimsIdentity or lacks the claim.
 */
using System.Security.Claims;
using System.Security.Principal;

namespace TALRETRA.Lib.Security
{
    public static class ClaimsIdentityExtensions
    {

	    public static string AAClientId(this IIdentity identity) => (identity as ClaimsIdentity)?.FindFirst("urn:aa:client_id")?.Value;
	    /// <summary>
	    /// Falls back to a "nameid" claim when NameIdentifier is absent.
	    /// </summary>
	    public static string AAUserId(this IIdentity identity) => (identity as ClaimsIdentity)?.FindFirst(ClaimTypes.NameIdentifier)?.Value ?? (identity as ClaimsIdentity)?.FindFirst("nameid")?.Value;
	    public static string AATenantId(this IIdentity identity) => (identity as ClaimsIdentity)?.FindFirst("urn:aa:tenant_id")?.Value;
	}
}
