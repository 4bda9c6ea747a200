/*
 * Group URNs have type group, then the group type segment from GroupTypeUrn, then the group ID;
 * for example, new GroupUrn(t, g) appends t and then g after the base segments.
 */
using TALRETRA.Lib.UrnHandling;
using System;

namespace TALRETRA.IdentityManager.Types.Urns
{
    public class GroupUrn : GroupTypeUrn<GroupUrn>
    {
        public const string UrnType = "group";
        protected GroupUrn() : this(string.Empty, string.Empty) { }

        public GroupUrn(string groupType, string groupId) : base(UrnType, groupType)
        {
            GroupId = groupId;
            // Build runs here, after GroupId is set, because the GroupTypeUrn constructor does not
            // build.
            Build();
        }

        public static implicit operator GroupUrn(string urn) => Parse(urn);

        public string GroupId { get; private set; }

        protected override void BuildInternal(INamespacedUrnBuilder builder)
        {
            base.BuildInternal(builder);
            builder.AppendSegment(GroupId);
        }

        protected override void PopulateProperties(ISegmentParser parser)
        {
            base.PopulateProperties(parser);

            if (UrnType != Type)
            {
                throw new InvalidOperationException($"The URN is not of the correct type, expected '{UrnType}' found '{Type}'");
            }

            GroupId = parser.GetSegment();
        }
    }
}
