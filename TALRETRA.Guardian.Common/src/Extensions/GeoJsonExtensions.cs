/*
 * Converts between GeoJSON.Net features and AAFeature wrappers. Wrapping gives each feature the
 * Unknown draw style, and unwrapping reads GeoJsonFeature.
 */
using System.Collections.Generic;
using System.Linq;
using TALRETRA.Guardian.Common.ExtendedGeoJson;
using TALRETRA.Guardian.Common.ViewModels;
using GeoJSON.Net.Feature;

namespace TALRETRA.Guardian.Common.Extensions
{
    public static class GeoJsonExtensions
    {
        /// <summary>
        /// A null feature stays a null entry in the list, because the single-feature overload
        /// returns null for it.
        /// </summary>
        public static List<AAFeature> AsAAFeature(this IEnumerable<Feature> features) => 
            features.Select(x => x.AsAAFeature()).ToList();

        /// <summary>
        /// Null wrappers are skipped, so the result can be shorter than the input.
        /// </summary>
        public static List<Feature> AsGeoJsonFeature(this IEnumerable<AAFeature> features)
        {
            return features
                .Where(x => x != null)
                .Select(x => x.GeoJsonFeature)
                .ToList();
        }
        
        public static AAFeature AsAAFeature(this Feature feature)
        {
            if (feature == null) return null;
            return new AAFeature(feature, DrawStyleEnum.Unknown);
        }
    }
}
