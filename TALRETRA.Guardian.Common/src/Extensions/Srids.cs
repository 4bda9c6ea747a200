/*
 * Holds SRID constants and reads an SRID from a coordinate transformation's authority code.
 */
using GeoAPI.CoordinateSystems.Transformations;

namespace TALRETRA.Guardian.Common.Extensions
{
    public static class Srids
    {
        public const int Wgs84 = 4326;
        public const int None = 0;
        
        /// <summary>
        /// Also used by GeographyExtensions.ToUtm to give its output factory an SRID.
        /// </summary>
        public static int FromTransformation(ICoordinateTransformation transformation) => (int) transformation.AuthorityCode;
    }
}
