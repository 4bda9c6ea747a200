/*
 * Builds and parses identity URNs of identity type default-acl that carry one extra id segment.
 * The constructor sets Id and then calls Build, and parsing runs the base checks, then
 * ValidateIdentityType, then reads Id.
 */
using TALRETRA.Lib.UrnHandling;

namespace TALRETRA.IdentityManager.Types.Urns
{
    public class DefaultAclUrn : IdentityUrn<DefaultAclUrn>
    {
        public const string UrnType = "default-acl";
        public string Id { get; set; }

        protected DefaultAclUrn() : base(UrnType) { }

        public DefaultAclUrn(string id)
            : base(UrnType)
        {
            Id = id;
            Build();
        }

        protected override void BuildInternal(INamespacedUrnBuilder builder)
        {
            base.BuildInternal(builder);
            builder.AppendSegment(Id);
        }

        protected override void PopulateProperties(ISegmentParser parser)
        {
            base.PopulateProperties(parser);
            // Rejects an identity URN whose identity type is not default-acl before Id is read.
            ValidateIdentityType(UrnType);
            Id = parser.GetSegment();
        }

        public static implicit operator DefaultAclUrn(string urn) => Parse(urn);
    }
}
