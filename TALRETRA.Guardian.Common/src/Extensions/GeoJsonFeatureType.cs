/*
 * Distinguishes map GeoJSON features from flight report features.
 */
using TALRETRA.Guardian.Common.ExtendedGeoJson;
using Newtonsoft.Json.Linq;

namespace TALRETRA.Guardian.Common.Extensions
{
    public enum GeoJsonFeatureType
    {
        MapFeature,
        FlightReportFeature
    }
}
