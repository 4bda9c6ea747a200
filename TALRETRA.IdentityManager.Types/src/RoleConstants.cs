/*
 * Role name strings that can be compared with entries of a RoleMembership's Roles list.
 */
namespace TALRETRA.IdentityManager.Types
{
    public static class RoleConstants
    {
        public const string FleetManager = "fleet-manager";
        public const string Pilot = "pilot";
        public const string OrgManager = "org-manager";
        public const string OrgOwner = "org-owner";
    }
}
