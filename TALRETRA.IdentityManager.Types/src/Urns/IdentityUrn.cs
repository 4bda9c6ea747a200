/*
 * Base for URNs of type identity whose first added segment is an identity type. Parsing reads that
 * segment and leaves subclasses to call ValidateIdentityType before reading their own segments, as
 * DefaultAclUrn does.
 */
using TALRETRA.Lib.UrnHandling;
using System;

namespace TALRETRA.IdentityManager.Types.Urns
{
    public abstract class IdentityUrn<T> : AAUrn<T> where T : Urn<T>
    {
        public const string UrnType = "identity";
        public string IdentityType { get; private set; }

        protected IdentityUrn() : base(UrnType) { }

        protected IdentityUrn(string identityType) : base(UrnType)
        {
            IdentityType = identityType;
            Build();
        }

        protected override void BuildInternal(INamespacedUrnBuilder builder)
        {
            base.BuildInternal(builder);
            builder.AppendSegment(IdentityType);
        }

        protected override void PopulateProperties(ISegmentParser parser)
        {
            base.PopulateProperties(parser);
            ValidateType(UrnType);
            IdentityType = parser.GetSegment();
        }

        /// <summary>
        /// Throws InvalidOperationException when the parsed identity type differs from
        /// expectedType, so it must be called after base.PopulateProperties has set IdentityType.
        /// </summary>
        protected void ValidateIdentityType(string expectedType)
        {
            if (IdentityType != expectedType)
            {
                throw new InvalidOperationException($"The parsed identity {IdentityType} URN type does not match the expected {expectedType}");
            }
        }
    }
}
