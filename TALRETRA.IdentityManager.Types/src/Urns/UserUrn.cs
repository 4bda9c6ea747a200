/*
 * Single-segment URN of type user holding a user ID; a string converts to it implicitly through
 * Parse.
 */
using TALRETRA.Lib.UrnHandling;

namespace TALRETRA.IdentityManager.Types.Urns
{
    public class UserUrn : SingleIdUrn<UserUrn>
    {
        public const string UrnType = "user";
        protected UserUrn() : this(string.Empty) { }

        public UserUrn(string userId) : base(UrnType, userId) { }

        public static implicit operator UserUrn(string urn) => Parse(urn);
    }
}
