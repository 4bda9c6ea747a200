/*
 * Clears all of the app's notifications through the system NotificationManager; if no manager is
 * returned, nothing happens.
 */
using TALRETRA.Guardian.Common.Interfaces;
using Android.App;
using Android.Runtime;

namespace TALRETRA.Guardian.Droid.Shared.NativeServices
{
    public class NativePushService : INativePushService
    {
        public void ClearAll()
        {
            var manager = Application.Context.GetSystemService(Android.Content.Context.NotificationService) as NotificationManager;
            manager?.CancelAll();
        }
    }
}
