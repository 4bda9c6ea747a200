using System.Collections.Generic;
using System.Globalization;
using TALRETRA.Guardian.Common.Features;

namespace TALRETRA.Guardian.Common
{
    /// <summary>
    /// The culture the app's text and formats use, chosen from the variant's supported cultures.
    /// </summary>
    public static class AppCulture
    {
        public static IList<CultureInfo> SupportedCultures => Settings.Settings.SupportedCultures;

        public static bool MultiLanguageEnabled => FeatureToggles.Feature<MultiLanguageFeature>().IsEnabled;

        public static CultureInfo CurrentCulture => CultureInfo.CurrentUICulture;

        /// <summary>
        /// Time format for pickers: 24-hour when the variant forces it, else the culture's short time.
        /// </summary>
        public static string CultureTimePattern =>
            Settings.Settings.Current.Force24HourFormat ? "HH:mm" : CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;

        /// <summary>
        /// Switches formats and text lookups, on this thread and on threads started later.
        /// </summary>
        public static void SetCulture(CultureInfo culture)
        {
            CultureInfo.CurrentCulture = culture;
            CultureInfo.CurrentUICulture = culture;
            CultureInfo.DefaultThreadCurrentCulture = culture;
            CultureInfo.DefaultThreadCurrentUICulture = culture;
        }
    }
}
