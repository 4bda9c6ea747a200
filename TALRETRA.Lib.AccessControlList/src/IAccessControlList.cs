using System.Collections.Generic;

namespace TALRETRA.Lib.AccessControlList
{
    /// <summary>
    /// Adding or deleting needs full-control, edit-acl or ownership, checked against the list
    /// before the change; checking a permission succeeds for the owner, full-control, or a matching
    /// entry.
    /// </summary>
    public interface IAccessControlList
    {
        /// <summary>
        /// All access control entries that are part of the access control list.
        /// </summary>
        IReadOnlyList<AccessControlEntry> AccessControlEntries { get; }

        /// <summary>
        /// Owner of the Access Control List (i.e. resource/source/entity/container that this AccessControlEntry relates to).
        /// </summary>
        Owner Owner { get; }

        /// <summary>
        /// Add an Access Control Entry to the underlying Access Control List.
        /// </summary>
        /// <param name="ace">The Entry to be added.</param>
        /// <param name="principalUrn">A single urn that identifies a Client, User, Device, Tenant, or Group.</param>
        /// <param name="groupUrns">Additional group entries that should be used to authorize the operation (Optional)</param>
        /// <returns>True when successful and false if ace could not be added.</returns>
        bool AddAccessControlEntry(AccessControlEntry ace, string principalUrn, IEnumerable<string> groupUrns = null);

        /// <summary>
        /// Add an Access Control Entry to the underlying Access Control List.
        /// </summary>
        /// <param name="ace">The Entry to be added.</param>
        /// <param name="principalUrns">All possible names or entities that the AMS is currently acting on behalf of (i.e. Users, Clients, Tenants, Devices, Groups).</param>
        /// <param name="groupUrns">Group entries that should be used to validate the request (Optional).</param>
        /// <returns>True when successful and false if ace could not be added.</returns>
        bool AddAccessControlEntry(AccessControlEntry ace, IEnumerable<string> principalUrns, IEnumerable<string> groupUrns = null);

        /// <summary>
        /// Add an Access Control Entry to the underlying Access Control List.
        /// </summary>
        /// <param name="ace">The Entry to be added.</param>
        /// <param name="identity">A claims identity contained within a claims principal.</param>
        /// <returns>True when successful and false if ace could not be added.</returns>
        bool AddAccessControlEntry(AccessControlEntry ace, System.Security.Claims.ClaimsIdentity identity);

        /// <summary>
        /// Remove an Access Control Entry from the underlying Access Control List.
        /// </summary>
        /// <param name="ace">The Entry to be removed.</param>
        /// <param name="principalUrn">A single urn that identifies a Client, User, Device, Tenant, or Group.</param>
        /// <param name="groupUrns">Additional group entries that should be used to authorize the operation (Optional)</param>
        /// <returns>True when successful and false if ace could not be removed.</returns>
        bool DeleteAccessControlEntry(AccessControlEntry ace, string principalUrn, IEnumerable<string> groupUrns = null);

        /// <summary>
        /// Remove an Access Control Entry from the underlying Access Control List.
        /// </summary>
        /// <param name="ace">The Entry to be removed.</param>
        /// <param name="principalUrns">All possible names or entities that the AMS is currently acting on behalf of (i.e. Users, Clients, Tenants, Devices, Groups).</param>
        /// <param name="groupUrns">Group entries that should be used to validate the request (Optional).</param>
        /// <returns>True when successful and false if ace could not be removed.</returns>
        bool DeleteAccessControlEntry(AccessControlEntry ace, IEnumerable<string> principalUrns, IEnumerable<string> groupUrns = null);


        /// <summary>
        /// Remove an Access Control Entry from the underlying Access Control List.
        /// </summary>
        /// <param name="ace">The Entry to be removed.</param>
        /// <param name="identity">A claims identity contained within a claims principal.</param>
        /// <returns>True when successful and false if ace could not be removed.</returns>
        bool DeleteAccessControlEntry(AccessControlEntry ace, System.Security.Claims.ClaimsIdentity identity);

        /// <summary>
        /// Check to see if permission is allowed on this Access Control List.
        /// </summary>
        /// <param name="permissionUrn">Permission being requested.</param>
        /// <param name="claimsIdentity">Caller to validate against access control list.</param>
        /// <returns>True when permission is granted and false when access is NOT granted.</returns>
        bool IsPermitted(string permissionUrn, System.Security.Claims.ClaimsIdentity claimsIdentity);

        /// <summary>
        /// Check to see if permission is allowed on this Access Control List.
        /// </summary>
        /// <param name="permissionUrn">Permission being requested.</param>
        /// <param name="principalUrns">Array of urns that represent a Client, User, Device, or Tenant.</param>
        /// <param name="groupUrns">Array of groups associated to the caller which are used to validate if an action is permitted on the Access Control List.</param>
        bool IsPermitted(string permissionUrn, IEnumerable<string> principalUrns, IEnumerable<string> groupUrns);
    }
}
