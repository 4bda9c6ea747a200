/*
 * Android variant of the base push notification service: it supplies the Android push registration
 * URL from environment settings and passes null for all three base constructor arguments.
 */
using TALRETRA.Guardian.Common.Models.RequestModels;
using TALRETRA.Guardian.Common.Services;
using TALRETRA.Guardian.Common.Services.ExternalApis;
using TALRETRA.Guardian.Common.Services.Flight;
using TALRETRA.Guardian.Common.Services.Instructions;
using TALRETRA.Guardian.Common.Services.Notifications;
using TALRETRA.Guardian.Common.Settings;
using TALRETRA.Guardian.Common.Utilities;
using TALRETRA.Guardian.Droid.Shared.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace TALRETRA.Guardian.Droid.Shared.Services
{
    public class AndroidPushNotificationService : BasePushNotificationService
    {
        protected override string GetRegistrationUrl()
        {
            return Settings.Env.DroidPushRegistrationUrl;
        }

        /// <summary>
        /// All three base constructor arguments are passed as null; the base class decides how it
        /// treats them.
        /// </summary>
        public AndroidPushNotificationService() : base(null, null, null)
        {
        }
    }
}
