/*
 * Reports details of the running Android device and app: the default locale's country, the
 * ANDROID_ID setting, the installed package's version name, the default time-zone ID, a fixed
 * Android device type and the app variant read from shared settings.
 */
using Android.App;
using TALRETRA.Guardian.Common.Interfaces;
using TALRETRA.Guardian.Common.Models;

namespace TALRETRA.Guardian.Droid.Shared.NativeServices
{
    public class DeviceDetailsService : IDeviceDetailsService
    {
        public string GetCurrentCountryCode()
        {
            var androidLocale = Java.Util.Locale.Default;
            // The country comes from the default Java locale and is an empty string when that
            // locale has no region.
            return androidLocale.Country;
        }

        public string InstallId()
        {
            // ANDROID_ID is unique per device, user and app signing key, so devices on the same
            // OS build return different values.
            return Android.Provider.Settings.Secure.GetString(Application.Context.ContentResolver, Android.Provider.Settings.Secure.AndroidId);
        }

        public string VersionNumber()
        {
            // Flags of 0 request no extra package data, since only VersionName is read.
            return Application.Context.PackageManager.GetPackageInfo(Application.Context.PackageName, 0).VersionName;
        }

        public string GetTimeZone()
        {
            return Java.Util.TimeZone.Default.ID;
        }

        public DeviceType GetDeviceType()
        {
            return DeviceType.Android;
        }

        public AppVariant GetAppVariant()
        {
            return TALRETRA.Guardian.Common.Settings.Settings.AppVariant;
        }
    }
}
