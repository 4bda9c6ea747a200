/*
 * Base for URNs whose first added segment is a group type. Subclasses append their own segments
 * after it and call Build themselves, since this constructor sets GroupType without building.
 */
using TALRETRA.Lib.UrnHandling;
using System;

namespace TALRETRA.IdentityManager.Types.Urns
{
    public abstract class GroupTypeUrn<T> : AAUrn<T> where T : Urn<T>
    {
        private readonly string _urnType;

        protected GroupTypeUrn(string urnType, string groupType) : base(urnType)
        {
            _urnType = urnType;
            GroupType = groupType;
        }

        public string GroupType { get; private set; }

        protected override void BuildInternal(INamespacedUrnBuilder builder)
        {
            base.BuildInternal(builder);
            builder.AppendSegment(GroupType);
        }

        protected override void PopulateProperties(ISegmentParser parser)
        {
            base.PopulateProperties(parser);

            // Type comes from the parsed URN; a mismatch with the type given to the constructor
            // throws before GroupType is read.
            if (_urnType != Type)
            {
                throw new InvalidOperationException($"The URN is not of the correct type, expected '{_urnType}' found '{Type}'");
            }

            GroupType = parser.GetSegment();
        }
    }
}
