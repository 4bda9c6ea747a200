/*
 * Holds ordinal case-insensitive settings for matching permission and principal URNs, so
 * "URN:AA:USER:x" equals "urn:aa:user:x".
 */
using System;

namespace TALRETRA.Lib.AccessControlList.Constants
{
    public static class ComparisonTypes
    {
        public const StringComparison PermissionComparison = StringComparison.OrdinalIgnoreCase;
        public const StringComparison PrincipalComparison = StringComparison.OrdinalIgnoreCase;
        public const System.Text.RegularExpressions.RegexOptions PrincipalRegexOptions = System.Text.RegularExpressions.RegexOptions.IgnoreCase;
        /// <summary>
        /// These comparers are static but not readonly, so an assignment elsewhere changes them for
        /// the whole process.
        /// </summary>
        public static StringComparer PermissionComparer = StringComparer.OrdinalIgnoreCase;
        public static StringComparer PrincipalComparer = StringComparer.OrdinalIgnoreCase;
    }
}
