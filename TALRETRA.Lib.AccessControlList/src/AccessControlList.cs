using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;

namespace TALRETRA.Lib.AccessControlList
{
    /// <summary>
    /// Provides a mechanism for checking/manipulating the list associated with an Owner.
    /// </summary>
    /// <seealso cref="Owner"/>
    [Serializable]
    public class AccessControlList : IAccessControlList, IDisposable
    {
        /// <summary>
        /// Public constructor always merges in the two built-in full-control grants for the system
        /// and administrator groups, so every list made this way lets those groups edit it and pass
        /// any permission check.
        /// </summary>
        public AccessControlList(Owner owner, IEnumerable<AccessControlEntry> aces)
        {
            Owner = owner;
            // Union already drops duplicates using the entry's equality, so an entry that equals a
            // default grant is kept once; the later Distinct repeats that and never grows the
            // list.
            _accessControlEntries = Enumerable.ToList(Enumerable.Distinct(Enumerable.Union(aces, DefaultAces)));
            AccessControlEntries = _accessControlEntries.AsReadOnly();
        }

        /// <summary>
        /// Takes the given entries exactly as passed, with no defaults and no duplicate removal;
        /// Owner is left null until the factory sets it.
        /// </summary>
        private AccessControlList(IEnumerable<AccessControlEntry> aces)
        {
            _accessControlEntries = Enumerable.ToList(aces);
            AccessControlEntries = _accessControlEntries.AsReadOnly();
        }

        /// <summary>
        /// Owner of this AccessControlList is an urn that identifies aource/entity.
        /// </summary>
        public Owner Owner { get; private set; }

        /// <summary>
        /// All access control entries that are part of this ACL.
        /// </summary>
        public IReadOnlyList<AccessControlEntry> AccessControlEntries { get; }

        /// <summary>
        /// Generate a new AccessControlList with a specified Owner and list of Access Control Entries.
        /// </summary>
        /// <param name="owner">The Owner of the AccessControlList</param>
        /// <param name="aces">The Access Control Entries for the AccessControlList</param>
        public static AccessControlList CreateAclWithoutDefaultAces(Owner owner, IEnumerable<AccessControlEntry> aces)
        {
            // Owner is set after construction through the private setter, so a list from here
            // carries only the caller's entries and no built-in grants.
            return new AccessControlList(aces) { Owner = owner };
        }
        
        /// <summary>
        /// Add an Access Control Entry to the underlying Access Control List.
        /// </summary>
        /// <param name="ace">The Entry to be added.</param>
        /// <param name="principalUrns">All possible names or entities that the AMS is currently acting on behalf of (i.e. Users, Clients, Tenants, Devices, Groups).</param>
        /// <param name="groupUrns">Group entries that should be used to validate the request (Optional).</param>
        /// <returns>True when successful and false if ace could not be added.</returns>
        public bool AddAccessControlEntry(AccessControlEntry ace, IEnumerable<string> principalUrns, IEnumerable<string> groupUrns = null)
        {
            // The upgradeable read lock keeps readers running during the permission check, and
            // only one thread can hold it, so two edits never check and write at the same time.
            _aclAccessLock.EnterUpgradeableReadLock();

            try
            {
                // The caller is checked against the entries as they stand before this change, so
                // an entry cannot grant the right to add itself.
                if (!CanEditAcl(ace, principalUrns, groupUrns))
                {
                    return false;
                }

                // If the write lock is not taken within 50 ms the method falls through and returns
                // false, the same result as a refused caller.
                if (_aclAccessLock.TryEnterWriteLock(LockTimeout))
                {
                    try
                    {
                        // Add does not check for duplicates, so adding the same entry twice stores
                        // it twice and one delete removes only the first copy.
                        _accessControlEntries.Add(ace);
                        return true;
                    }
                    finally
                    {
                        _aclAccessLock.ExitWriteLock();
                    }
                }
            }
            finally
            {
                _aclAccessLock.ExitUpgradeableReadLock();
            }

            return false;
        }

        /// <summary>
        /// Add an Access Control Entry to the underlying Access Control List.
        /// </summary>
        /// <param name="ace">The Entry to be added.</param>
        /// <param name="principalUrn">A single urn that identifies a Client, User, Device, Tenant, or Group.</param>
        /// <param name="groupUrns">Additional group entries that should be used to authorize the operation (Optional)</param>
        /// <returns>True when successful and false if ace could not be added.</returns>
        public bool AddAccessControlEntry(AccessControlEntry ace, string principalUrn, IEnumerable<string> groupUrns = null)
        {
            return AddAccessControlEntry(ace, new[] { principalUrn }, groupUrns);
        }

        /// <summary>
        /// Add an Access Control Entry to the underlying Access Control List.
        /// </summary>
        /// <param name="ace">The Entry to be added.</param>
        /// <param name="identity">A claims identity contained within a claims principal.</param>
        /// <returns>True when successful and false if ace could not be added.</returns>
        public bool AddAccessControlEntry(AccessControlEntry ace, System.Security.Claims.ClaimsIdentity identity)
        {
            return AddAccessControlEntry(ace, identity.GetPrincipals(), identity.GetGroups());
        }

        /// <summary>
        /// Remove an Access Control Entry from the underlying Access Control List.
        /// </summary>
        /// <param name="ace">The Entry to be removed.</param>
        /// <param name="principalUrns">All possible names or entities that the AMS is currently acting on behalf of (i.e. Users, Clients, Tenants, Devices, Groups).</param>
        /// <param name="groupUrns">Group entries that should be used to validate the request (Optional).</param>
        /// <returns>True when successful and false if ace could not be removed.</returns>
        public bool DeleteAccessControlEntry(AccessControlEntry ace, IEnumerable<string> principalUrns, IEnumerable<string> groupUrns = null)
        {
            // Same locking rules as adding: check under the upgradeable lock, then a 50 ms try for
            // the write lock.
            _aclAccessLock.EnterUpgradeableReadLock();

            try
            {
                if (!CanEditAcl(ace, principalUrns, groupUrns))
                {
                    return false;
                }

                if (_aclAccessLock.TryEnterWriteLock(LockTimeout))
                {
                    try
                    {
                        // Matches with the == operator on the entry type, and only the first match
                        // is removed.
                        var index = _accessControlEntries.FindIndex(listAce => listAce == ace);
                        if (index != -1)
                        {
                            _accessControlEntries.RemoveAt(index);
                        }
                    }
                    finally
                    {
                        _aclAccessLock.ExitWriteLock();
                    }

                    // Returns true whenever the write lock was taken, even if no matching entry
                    // was found.
                    return true;
                }
            }
            finally
            {
                _aclAccessLock.ExitUpgradeableReadLock();
            }

            return false;
        }

        /// <summary>
        /// Remove an Access Control Entry from the underlying Access Control List.
        /// </summary>
        /// <param name="ace">The Entry to be removed.</param>
        /// <param name="principalUrn">A single urn that identifies a Client, User, Device, Tenant, or Group.</param>
        /// <param name="groupUrns">Additional group entries that should be used to authorize the operation (Optional)</param>
        /// <returns>True when successful and false if ace could not be removed.</returns>
        public bool DeleteAccessControlEntry(AccessControlEntry ace, string principalUrn,
            IEnumerable<string> groupUrns = null)
        {
            return DeleteAccessControlEntry(ace, new[] { principalUrn }, groupUrns);
        }

        /// <summary>
        /// Remove an Access Control Entry from the underlying Access Control List.
        /// </summary>
        /// <param name="ace">The Entry to be removed.</param>
        /// <param name="identity">A claims identity contained within a claims principal.</param>
        /// <returns>True when successful and false if ace could not be removed.</returns>
        public bool DeleteAccessControlEntry(AccessControlEntry ace, System.Security.Claims.ClaimsIdentity identity)
        {
            return DeleteAccessControlEntry(ace, identity.GetPrincipals(), identity.GetGroups());
        }

        /// <summary>
        /// Check to see if permission is allowed on this Access Control List.
        /// </summary>
        /// <param name="permissionUrn">Permission being requested.</param>
        /// <param name="claimsIdentity">Caller to validate against access control list.</param>
        /// <returns>True when permission is granted and false when access is NOT granted.</returns>
        public bool IsPermitted(string permissionUrn, System.Security.Claims.ClaimsIdentity claimsIdentity)
        {
            return IsPermitted(permissionUrn, claimsIdentity.GetPrincipals(), claimsIdentity.GetGroups());
        }

        /// <summary>
        /// Access is granted in this order: the caller is the owner, then any full-control entry
        /// for the caller, then an entry for the requested permission. The first match wins and
        /// there are no deny entries.
        /// </summary>
        public bool IsPermitted(string permissionUrn, IEnumerable<string> principalUrns, IEnumerable<string> groupUrns)
        {
            List<string> allPrincipals;

            try
            {
                // The lock is taken inside the try, so if EnterReadLock throws, the finally calls
                // ExitReadLock on a lock this thread never held.
                _aclAccessLock.EnterReadLock();
                // Unlike CanEditAcl, groupUrns is not replaced with an empty list, so null groups
                // throw here.
                allPrincipals = Enumerable.ToList(Enumerable.Union(principalUrns, groupUrns));

                // can access entire source/entity/resource
                if (Enumerable.Any(allPrincipals, Owner.Urn.IsPrincipal))
                {
                    return true;
                }

                // permission exists through full-control permission
                if (Enumerable.Any(AccessControlEntries, aclAce => aclAce.Equals("urn:aa:perm:std:full-control", allPrincipals)))
                {
                    return true;
                }

                // permission exists through specific entry
                if (Enumerable.Any(AccessControlEntries, aclAce => aclAce.Equals(permissionUrn, allPrincipals)))
                {
                    return true;
                }
            }
            finally
            {
                _aclAccessLock.ExitReadLock();
            }

            return false;
        }

        /// <summary>
        /// Only the lock is released; the list stays readable after this.
        /// </summary>
        public void Dispose()
        {
            _aclAccessLock.Dispose();
        }

        /// <summary>
        /// Iterate through a number of Access Control Lists to determine if any of them allow a principal/group to perform an action.
        /// </summary>
        /// <param name="checkAccessControlLists">Access Control Lists to iterate through to see if principal/group can peform action/permission.</param>
        /// <param name="permissionUrn">Permission being requested.</param>
        /// <param name="claimsIdentity">Caller to validate against access control list.</param>
        /// <returns>True when permission is granted on any ACL listed and false when access is NOT granted.</returns>
        public static bool CheckPermission(IEnumerable<IAccessControlList> checkAccessControlLists, string permissionUrn, System.Security.Claims.ClaimsIdentity claimsIdentity)
        {
            // Returns false for an empty set of lists and stops at the first list that grants
            // access.
            return Enumerable.Any(checkAccessControlLists, checkAcl => checkAcl.IsPermitted(permissionUrn, claimsIdentity));
        }

        /// <summary>
        /// Iterate through a number of Access Control Lists to determine if any of them allow a principal/group to perform an action.
        /// </summary>
        /// <param name="checkAccessControlLists">Access Control Lists to iterate through to see if principal/group can peform action/permission.</param>
        /// <param name="permissionUrn">Permission being requested.</param>
        /// <param name="principalUrns">Array of urns that represent a Client, User, Device, or Tenant.</param>
        /// <param name="groupUrns">Array of groups associated to the caller which are used to validate if an action is permitted on the Access Control List.</param>
        /// <returns>True when permission is granted on any ACL listed and false when access is NOT granted.</returns>
        public static bool CheckPermission(IEnumerable<IAccessControlList> checkAccessControlLists, string permissionUrn, IEnumerable<string> principalUrns, IEnumerable<string> groupUrns)
        {
            return Enumerable.Any(checkAccessControlLists, checkAcl => checkAcl.IsPermitted(permissionUrn, principalUrns, groupUrns));
        }

        /// <summary>
        /// System principals are checked first: an entry for a sys group can be changed only by a
        /// caller who holds a sys group and also has edit-acl or full-control, and ownership alone
        /// is not enough.
        /// </summary>
        private bool CanEditAcl(AccessControlEntry ace, IEnumerable<string> principalUrns, IEnumerable<string> groupUrns)
        {
            // Missing groups count as none, so callers may pass null.
            var principals = Enumerable.ToList(Enumerable.Union(principalUrns, groupUrns ?? Enumerable.Empty<string>()));
            var isSystem = Enumerable.Any(principals, principalUrn => principalUrn.IsSystemPrincipal());

            if (ace.Principal.IsSystemPrincipal())
            {
                return isSystem && Enumerable.Any(AccessControlEntries, aclAce => aclAce.Equals("urn:aa:perm:std:edit-acl", principals) || aclAce.Equals("urn:aa:perm:std:full-control", principals));
            }

            if (Enumerable.Any(AccessControlEntries, aclAce => aclAce.Equals("urn:aa:perm:std:full-control", principals)))
            {
                return true;
            }

            // The owner can edit any entry that is not for a system principal, even with no entry
            // granting it.
            if (Enumerable.Any(principals, Owner.Urn.IsPrincipal))
            {
                return true;
            }

            return Enumerable.Any(AccessControlEntries, aclAce => aclAce.Equals("urn:aa:perm:std:edit-acl", principals));
        }

        private readonly List<AccessControlEntry> _accessControlEntries;

        /// <summary>
        /// The lock is not serialized; a deserialized instance gets a new lock after deserialization.
        /// </summary>
        [NonSerialized]
        private ReaderWriterLockSlim _aclAccessLock = new ReaderWriterLockSlim();

        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            _aclAccessLock = new ReaderWriterLockSlim();
        }

        /// <summary>
        /// How long an edit waits for the write lock before it gives up and returns false.
        /// </summary>
        private const int LockTimeout = 50; //ms

        private static readonly IReadOnlyCollection<AccessControlEntry> DefaultAces =
            new List<AccessControlEntry>
            {
                new AccessControlEntry("urn:aa:perm:std:full-control", "urn:aa:group:sys:system"),
                new AccessControlEntry("urn:aa:perm:std:full-control", "urn:aa:group:sys:administrator")
            }.AsReadOnly();
    }
}
