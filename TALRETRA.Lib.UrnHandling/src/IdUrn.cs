/*
 * Extends the typed URN with an id segment written after the type. Parsing reads the type, throws
 * unless it equals the type given to the constructor, then reads the id. The constructor calls
 * Build once both are set.
 */
using System;

namespace TALRETRA.Lib.UrnHandling
{
    public abstract class IdUrn<T>
        : AAUrn<T>
        where T : Urn<T>
    {
        private readonly string _urnType;

        protected IdUrn(string urnType, string id)
            : base(urnType)
        {
            _urnType = urnType;
            Value = id;
            // Value must be assigned before Build runs.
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

            if (_urnType != Type)
            {
                throw new InvalidOperationException("The URN is not of the correct type, expected '" + _urnType + "' found '" + Type + "'");
            }
            Value = parser.GetSegment();
        }
    }
}
