/*
 * SetRegionLimit takes the allowed region, an excluded-area overlay and a user message getter. The
 * other members clip requested regions to that limit and test clipped regions or visible views
 * against it.
 */
using TALRETRA.Guardian.Common.Models;
using TALRETRA.Guardian.Common.PubSub;
using GeoJSON.Net.Feature;
using System;

namespace TALRETRA.Guardian.Common.Interfaces
{
    public interface IRegionLimiterService
    {
        Feature ExcludedOverlay { get; }
        bool IsRegionLimited { get; set; }

        MapRegionGeoJson ClipRequestToAllowedRegion(MapRegionGeoJson requestedRegion);
        bool IsClippedToZero(MapRegionGeoJson clippedRegion);
        bool IsOutsideRegionAllowed(MapVisibleRegionEvent region);
        void SetRegionLimit(MapRegionGeoJson region, Feature excludedOverlay, Func<string> userMessageGetter);
    }
}
