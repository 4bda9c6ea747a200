using Newtonsoft.Json;

namespace TALRETRA.Lib.Geo.Types
{
    /// <summary>
    /// Represents the UTM coordinate system. The coordinates contained
    /// within this object exist in 2-dimensional space per earth zone.
    /// </summary>
    public struct UtmCoordinate : IPositionValue
    {
        /// <summary>
        /// The tolerance applies to each axis separately, and both bounds are inclusive.
        /// </summary>
        private const double ErrorMargin = 0.01;

        public double X { get; }

        public double Y { get; }

        [JsonConstructor]
        public UtmCoordinate(double x, double y)
        {
            X = x;
            Y = y;
        }

        public override string ToString()
        {
            return $"X: {X}, Y: {Y}";
        }

        #region Equatability

        public bool Equals(UtmCoordinate other)
        {
            // For example, (100, 200) equals (100.005, 200) but not (100.02, 200). Chained near
            // values need not all be equal to each other.
            return
                (X >= (other.X - ErrorMargin) && X <= (other.X + ErrorMargin))
                && (Y >= (other.Y - ErrorMargin) && Y <= (other.Y + ErrorMargin));
        }

        public override bool Equals(object obj)
        {
            if (obj is UtmCoordinate utmCoordinate)
            {
                return Equals(utmCoordinate);
            }

            return false;
        }

        public override int GetHashCode()
        {
            // Equality is tolerance based and not transitive, so the hash must not depend on X or Y.
            return 0;
        }

        public static bool operator ==(UtmCoordinate left, UtmCoordinate right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(UtmCoordinate left, UtmCoordinate right)
        {
            return !left.Equals(right);
        }

        #endregion
    }
}
