/*
 * Holds one immutable pairing of a permission URN with a principal URN, both required at
 * construction to be non-empty and to start with "urn:aa:" in any letter case. Entries compare
 * equal ignoring case, and the string overloads test whether this entry grants a permission to a
 * principal, with the builtin everyone group matching any principal.
 */
namespace TALRETRA.Lib.AccessControlList;

using System;
using System.Collections.Generic;
using System.Linq;

[Serializable]
public class AccessControlEntry : IEquatable<AccessControlEntry>
{
    public AccessControlEntry(string permissionUrn, string principalUrn)
    {
        if (string.IsNullOrEmpty(permissionUrn) || string.IsNullOrEmpty(principalUrn))
        {
            // Null and empty values both fail here, before the prefix check runs, so StartsWith is
            // never called on null.
            throw new ArgumentException($"The permission URN and principal URN must be supplied");
        }
        // The prefix check ignores case, so "URN:TALRETRA:x" is accepted and stored as given.
        if (!permissionUrn.StartsWith("urn:aa:", StringComparison.OrdinalIgnoreCase) 
         || !principalUrn.StartsWith("urn:aa:", StringComparison.OrdinalIgnoreCase))
        {
            throw new ArgumentException($"Permission ({permissionUrn}) and principal ({principalUrn}) must be TALRETRA URNs.");
        }
        Permission = permissionUrn;
        Principal  = principalUrn;
    }
    public string Permission { get; }
    public string Principal  { get; }

    public bool Equals(AccessControlEntry other)
    {
        if (other is null) return false;
        if (ReferenceEquals(this, other)) return true;
        
        return   string.Equals(Permission, other.Permission, StringComparison.OrdinalIgnoreCase)
              && string.Equals(Principal,  other.Principal,  StringComparison.OrdinalIgnoreCase);
    }

    public override bool Equals(object obj)
        => ReferenceEquals(this, obj) 
        || (obj is AccessControlEntry aclEntry && Equals(aclEntry));

    /// <summary>
    /// The permission hash is multiplied by 397 before the XOR, so swapping permission and
    /// principal usually gives a different hash.
    /// </summary>
    public override int GetHashCode()
        => (Constants.ComparisonTypes.PermissionComparer.GetHashCode(Permission) * 397)
        ^   Constants.ComparisonTypes.PrincipalComparer .GetHashCode(Principal);

    /// <summary>
    /// The static object.Equals returns true for two nulls and false when only one side is null;
    /// otherwise it calls the override.
    /// </summary>
    public static bool operator ==(AccessControlEntry left, AccessControlEntry right)
        => Equals(left, right);

    public static bool operator !=(AccessControlEntry left, AccessControlEntry right)
        => !Equals(left, right);

     // case insensitive comparisons
    public bool Equals(string permission, string principal)
        =>     string.Equals(Permission, permission, StringComparison.OrdinalIgnoreCase)
            && (   string.Equals(Principal, principal,                         StringComparison.OrdinalIgnoreCase)
                || string.Equals(Principal, "urn:aa:group:builtin:everyone", StringComparison.OrdinalIgnoreCase));

    /// <summary>
    /// The sequence is enumerated before the everyone check, so a null sequence throws even for an
    /// everyone entry. An everyone entry with the right permission still matches an empty sequence.
    /// </summary>
    public bool Equals(string permission, IEnumerable<string> principals)
       => string.Equals(Permission, permission, StringComparison.OrdinalIgnoreCase)
           && (principals.Any(principal => string.Equals(Principal, principal, StringComparison.OrdinalIgnoreCase))
                || string.Equals(Principal, "urn:aa:group:builtin:everyone", StringComparison.OrdinalIgnoreCase));
}
