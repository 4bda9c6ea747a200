/*
 * Single-segment URN of type org holding an organization ID; strings convert implicitly through
 * Parse.
 */
using TALRETRA.Lib.UrnHandling;

namespace TALRETRA.IdentityManager.Types.Urns
{
    public class OrgUrn : SingleIdUrn<OrgUrn>
    {
        public const string UrnType = "org";

        protected OrgUrn() : this(string.Empty) { }

        public OrgUrn(string orgId) : base(UrnType, orgId) { }

        public static implicit operator OrgUrn(string urn) => Parse(urn);
    }
}
