/*
 * Receives the broadcasts that AndroidNotificationManager schedules through AlarmManager and turns
 * each into a visible notification. It reads the title, message and up to four known keys from the
 * intent extras. Then it hands them to Show on the notification manager obtained from
 * DependencyService.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using System.Collections.Generic;
using TALRETRA.Guardian.Common.Services.Notifications;
using Xamarin.Forms;

namespace TALRETRA.Guardian.Droid.Shared.Services.Notifications
{
    [BroadcastReceiver(Label = "Local Notifications Broadcast Receiver", Enabled = true)]
    public class AlarmHandler : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            // An intent with no extras produces no notification.
            if (intent != null && intent.Extras != null)
            {
                string title = intent.GetStringExtra("title");
                string message = intent.GetStringExtra("message");

                Dictionary<string, string> additionalData = new Dictionary<string, string>();
                var action = intent.GetStringExtra("action");
                var flightId = intent.GetStringExtra("flightId");
                var flightPlanId = intent.GetStringExtra("flightPlanId");
                var instructionId = intent.GetStringExtra("instructionId");
                // Only action, flightId, flightPlanId and instructionId are forwarded, and only
                // when present. Other extras put on the alarm intent are dropped.
                if (action != null)
                {
                    additionalData.Add("action", action);
                }
                if (flightId != null)
                {
                    additionalData.Add("flightId", flightId);
                }
                if (flightPlanId != null)
                {
                    additionalData.Add("flightPlanId", flightPlanId);
                }
                if (instructionId != null)
                {
                    additionalData.Add("instructionId", instructionId);
                }

                // The cast gives the AndroidNotificationManager registered with DependencyService;
                // Show is specific to that class, not part of the interface.
                var notificationManager = DependencyService.Get<INotificationManager>() as AndroidNotificationManager;
                notificationManager.Show(title, message, additionalData);
            }
        }
    }
}
