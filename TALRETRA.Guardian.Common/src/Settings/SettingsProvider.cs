/*
 * Implements ISettingsProvider by forwarding each read to Settings and its Env, so values reflect
 * whatever is current at call time.
 */
using TALRETRA.Guardian.Common.Models;
using TALRETRA.Guardian.Common.Settings;

namespace TALRETRA.Guardian.Common.Settings
{
    public class SettingsProvider : ISettingsProvider
    {
        public string GeoJsonRequestUrl => Settings.Env.GeoJsonRequestUrl;

        public string PublicRateCardRequestUrl => Settings.Env.PublicRateCardRequestUrl;

        public string[] MapDataInclude => Settings.MapDataInclude;

        public AppVariant AppVariant => Settings.AppVariant;

    }

}
