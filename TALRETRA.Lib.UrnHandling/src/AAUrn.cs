/*
 * Holds a type name as a URN segment under the fixed string "aa" passed to the base constructor.
 * BuildInternal appends Type, PopulateProperties reads it back from the parser, and ValidateType
 * lets subclasses reject a mismatched type.
 */
using System;

namespace TALRETRA.Lib.UrnHandling
{
    public abstract class AAUrn<T>
        : Urn<T> where T : Urn<T>
    {
        public string Type { get; private set; }

        protected AAUrn()
            : this(string.Empty)
        {
        }

        protected AAUrn(string type)
            : base("aa")
        {
            Type = type;
        }

        protected override void BuildInternal(INamespacedUrnBuilder builder)
        {
            builder.AppendSegment(Type);
        }

        protected override void PopulateProperties(ISegmentParser parser)
        {
            // A null segment becomes empty, so Type is never null.
            Type = parser.GetSegment() ?? string.Empty;
        }

        protected void ValidateType(string expectedType)
        {
            if (Type != expectedType)
            {
                throw new InvalidOperationException("The URN is not of the correct type, expected '" + expectedType + "' found '" + Type + "'");
            }
        }
    }
}
