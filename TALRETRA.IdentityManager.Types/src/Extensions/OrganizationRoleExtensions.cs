/*
 * Answers role checks against a map from organization ID to RoleMembership, such as
 * UserProfile.OrgMemberships.
 */
using System.Collections.Generic;
using System.Linq;

namespace TALRETRA.IdentityManager.Types.Extensions
{
    public static class OrganizationRoleExtensions
    {
        public static bool IsInRole(this Dictionary<string, RoleMembership> organizationRoles, string role,
            string organizationId)
        {
            // ContainsKey is checked first so an unknown organization yields false instead of a
            // KeyNotFoundException from the indexer.
            return organizationRoles.ContainsKey(organizationId) && organizationRoles[organizationId].Roles.Contains(role);
        }

        public static bool IsInRole(this Dictionary<string, RoleMembership> organizationRoles, string role,
            IEnumerable<string> organizationIds)
        {
            // Matches map keys to the given IDs and is true if any matched organization lists the
            // role; an empty ID list gives false.
            return organizationRoles.Join(organizationIds, orgRole => orgRole.Key, orgId => orgId, (orgRole, orgId) => orgRole)
                .Any(orgRole => orgRole.Value.Roles.Contains(role));
        }

        public static bool IsInAnyRole(this Dictionary<string, RoleMembership> organizationRoles, IEnumerable<string> roles,
            string organizationId)
        {
            // True when the roles share at least one entry, e.g. ["pilot"] against a membership of
            // ["pilot","org-owner"].
            return organizationRoles.ContainsKey(organizationId) && organizationRoles[organizationId].Roles.Intersect(roles).Any();
        }
    }
}
