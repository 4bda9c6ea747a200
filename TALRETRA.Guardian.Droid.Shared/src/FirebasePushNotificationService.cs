/*
 * Receives Firebase Cloud Messaging pushes on Android, turns them into local notifications, and
 * stores refreshed device tokens. While handling a message, a partial wake lock is held. The title
 * and text come from the notification payload, or else from the data map's "message" key, and go
 * to the shared notification manager. New tokens are saved to the push service and registered
 * again when a user is signed in.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using TALRETRA.Guardian.Common.Extensions;
using TALRETRA.Guardian.Common.PubSub;
using Xamarin.Forms;
using TALRETRA.Guardian.Common.Services;
using TALRETRA.Guardian.Common.Services.Notifications;
using Firebase.Messaging;

namespace TALRETRA.Guardian.Droid.Shared
{
	[Service]
	[IntentFilter(new[]{"com.google.firebase.MESSAGING_EVENT"})]
	public class FirebasePushNotificationService:FirebaseMessagingService
	{
		public override void OnMessageReceived(RemoteMessage remoteMessage)
		{
			var powerManager = GetSystemService(PowerService) as PowerManager;
			// A partial wake lock keeps the CPU running with the screen off until the release at
			// the end.
			var wakeLock = powerManager?.NewWakeLock(WakeLockFlags.Partial, "FCM Broadcast Reciever Tag");
			wakeLock?.Acquire();

			Android.Util.Log.Info("PushHandlerBroadcastReceiver", "FCM Message Received!");

			string messageText;
			string messageTitle;

			var messageBody = remoteMessage.GetNotification();
			if (messageBody != null)
			{
				messageText = messageBody.Body;
				messageTitle = messageBody.Title;

			}
			else
			{
				messageTitle = "Alert";
				// For data-only messages, a missing "message" key leaves messageText null, so no
				// notification is scheduled.
				remoteMessage.Data.TryGetValue("message", out messageText);
			}

			if (!string.IsNullOrEmpty(messageText))
			{
				try
				{
					var notificationManager = DependencyService.Get<INotificationManager>();
					notificationManager.ScheduleNotification(messageTitle, messageText, remoteMessage.Data);
				}
				catch (Exception ex)
				{
					// Failures are broadcast as an error event instead of being rethrown, so the
					// wake lock release below still runs.
					new TrackErrorEvent("OnMessageReceived", ex, "FirebasePushNotificationService").Broadcast();
				}
			}

			wakeLock?.Release();
		}


		public override void OnNewToken(string token)
		{
			Android.Util.Log.Debug("FirebasePushNotificationService", "Firebase Instance Token received");
			this.PersistRegistrationId(token);
			base.OnNewToken(token);
		}


		//Persist registration ID and upadte if logged in
		void PersistRegistrationId(string regId)
		{
			var pushService = DependencyService.Get<IPushNotificationService>();
			// The token is stored before Register is called.
			pushService.SetRegistrationId(regId);
			//if user already signed in we havta register again to update push token
			if (UserService.Instance.IsLoggedIn())
				pushService.Register().FireAndForgetSafeAsync();
		}

	}
}
