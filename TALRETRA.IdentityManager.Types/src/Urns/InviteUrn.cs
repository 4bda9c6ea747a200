/*
 * Single-segment URN of type invite whose value is the invite ID; a string converts to it
 * implicitly through Parse.
 */
using TALRETRA.Lib.UrnHandling;

namespace TALRETRA.IdentityManager.Types.Urns
{
    public class InviteUrn : SingleIdUrn<InviteUrn>
    {
        public const string UrnType = "invite";

        protected InviteUrn() : this(string.Empty) { }

        public InviteUrn(string inviteId) : base(UrnType, inviteId) { }

        public static implicit operator InviteUrn(string urn) => Parse(urn);
    }
}
