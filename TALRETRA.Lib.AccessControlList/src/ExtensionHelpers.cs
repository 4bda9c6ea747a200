/*
 * Turns a claims identity into the principal and group URN strings that access checks compare
 * against, and holds the case-insensitive comparisons used on those URNs. GetPrincipals yields at
 * most four URNs and adds a type prefix to bare values. GetGroups keeps only role claims that
 * already carry the group prefix.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace TALRETRA.Lib.AccessControlList
{
    public static class ExtensionHelpers
    {
        /// <summary>
        /// The pattern is not anchored, so an id containing "urn:aa:user:" or "urn:aa:group:"
        /// anywhere is kept as given.
        /// </summary>
        private static readonly Regex PrincipalIdRegex = new Regex(@"urn:aa:(user|group):", RegexOptions.Compiled | RegexOptions.IgnoreCase);

        public static IEnumerable<string> GetPrincipals(this System.Security.Claims.ClaimsIdentity identity)
        {
            var id = identity.FindFirst(System.Security.Claims.ClaimTypes.NameIdentifier)?.Value;
            var clientId = identity.FindFirst("urn:aa:client_id")?.Value;
            var tenantId = identity.FindFirst("urn:aa:tenant_id")?.Value;
            var deviceId = identity.FindFirst("urn:aa:device_id")?.Value;


            if (id != null)
            {
                // For example, a NameIdentifier of "42" becomes "urn:aa:user:42". Only the first
                // claim of each type is read, and nothing is read until the sequence is
                // enumerated.
                yield return PrincipalIdRegex.IsMatch(id) ? id : $"urn:aa:user:{id}";
            }

            if (clientId != null)
            {
                yield return clientId.StartsWith("urn:aa:client:", System.StringComparison.OrdinalIgnoreCase)
                    ? clientId
                    : $"urn:aa:client:{clientId}";
            }

            if (tenantId != null)
            {
                yield return tenantId.StartsWith("urn:aa:tenant:", System.StringComparison.OrdinalIgnoreCase) ? tenantId : $"urn:aa:tenant:{tenantId}";
            }

            if (deviceId != null)
            {
                yield return deviceId.StartsWith("urn:aa:device:", System.StringComparison.OrdinalIgnoreCase) ? deviceId : $"urn:aa:device:{deviceId}";
            }
        }

        /// <summary>
        /// This StartsWith uses the current culture and is case-sensitive, so a role such as
        /// "URN:AA:GROUP:x" is skipped.
        /// </summary>
        public static IEnumerable<string> GetGroups(this System.Security.Claims.ClaimsIdentity identity)
            => identity.FindAll(claim => claim.Type == System.Security.Claims.ClaimTypes.Role && claim.Value.StartsWith("urn:aa:group:")).Select(claim => claim.Value);

        public static bool IsPrincipal(this string principal, string other) => principal.Equals(other, Constants.ComparisonTypes.PrincipalComparison);

        public static bool IsPermission(this string permission, string other) => permission.Equals(other, Constants.ComparisonTypes.PermissionComparison);

        /// <summary>
        /// Any "urn:aa:group:sys:" URN counts, in any letter case, for example
        /// "urn:aa:group:sys:administrator".
        /// </summary>
        public static bool IsSystemPrincipal(this string principal) => principal.StartsWith("urn:aa:group:sys:", Constants.ComparisonTypes.PrincipalComparison);
    }
}
