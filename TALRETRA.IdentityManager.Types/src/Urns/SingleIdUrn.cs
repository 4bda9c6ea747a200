/*
 * Base for URNs carrying one ID segment after the base ones. The constructor stores the type, sets
 * Value and builds, and parsing checks the parsed type against the stored one before reading
 * Value.
 */
using TALRETRA.Lib.UrnHandling;

namespace TALRETRA.IdentityManager.Types.Urns
{
    public abstract class SingleIdUrn<T> : AAUrn<T> where T : Urn<T>
    {
        private readonly string _urnType;

        protected SingleIdUrn(string urnType, string id) : base(urnType)
        {
            _urnType = urnType;
            Value = id;
            Build();
        }

        public string Value { get; private set; }

        protected override void BuildInternal(INamespacedUrnBuilder builder)
        {
            base.BuildInternal(builder);
            builder.AppendSegment(Value);
        }

        protected override void PopulateProperties(ISegmentParser parser)
        {
            base.PopulateProperties(parser);
            ValidateType(_urnType);
            Value = parser.GetSegment();
        }
    }
}
