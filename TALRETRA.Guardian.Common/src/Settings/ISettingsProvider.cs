/*
 * Supplies the GeoJSON and rate card request URLs, map data includes and the app variant.
 */
using TALRETRA.Guardian.Common.Models;

namespace TALRETRA.Guardian.Common.Settings;

public interface ISettingsProvider
{
    string GeoJsonRequestUrl { get; }
    string PublicRateCardRequestUrl { get; }
    string[] MapDataInclude { get; }
    AppVariant AppVariant { get; }

}
