/*
 * Checks or asks for the platform's while-in-use location permission and gets a single location
 * fix. The two methods share no state, so callers are expected to confirm permission first and
 * then request the location.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace TALRETRA.Guardian.Common.Services
{
    public class GeoLocationService
    {
        private const int DefaultGetLocationTimeoutSeconds = 5;

        /// <summary>
        /// Returns true at once if permission is already granted. Otherwise it prompts only when
        /// requestIfNotGranted is true and reports the new status. Any exception from the
        /// permission API is swallowed and read as no permission.
        /// </summary>
        public async Task<bool> HasPermissionToUseLocation(bool requestIfNotGranted = true)
        {
            try
            {
                PermissionStatus status =
                    await Permissions.CheckStatusAsync<Permissions.LocationWhenInUse>();
                if (status == PermissionStatus.Granted)
                {
                    return true;
                }

                if (requestIfNotGranted)
                {
                    status = await Permissions.RequestAsync<Permissions.LocationWhenInUse>();
                }

                return status == PermissionStatus.Granted;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// A null timeout becomes 5 seconds, so the request is always bounded.
        /// </summary>
        public Task<Location> GetLocationAsync(GeolocationAccuracy accuracy = GeolocationAccuracy.Default,
                                               TimeSpan? timeout = null) =>
            Geolocation.GetLocationAsync(new GeolocationRequest(accuracy, timeout ?? TimeSpan.FromSeconds(DefaultGetLocationTimeoutSeconds)));
    }
}
