/*
 * Single-segment URN of type tenant holding a tenant ID; implicit conversion from a string parses
 * it.
 */
using TALRETRA.Lib.UrnHandling;

namespace TALRETRA.IdentityManager.Types.Urns
{
    public class TenantUrn : SingleIdUrn<TenantUrn>
    {
        public const string UrnType = "tenant";

        protected TenantUrn() : this(string.Empty) { }

        public TenantUrn(string TenantId) : base(UrnType, TenantId) { }

        public static implicit operator TenantUrn(string urn) => Parse(urn);
    }
}
