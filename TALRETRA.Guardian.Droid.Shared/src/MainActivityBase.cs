/*
 * Hosts the Xamarin.Forms app inside an Android activity that is meant to be derived from. OnInit,
 * which is protected for derived activities, does several things in order: it registers native
 * services with DependencyService, starts push-token retrieval, records the screen size in
 * density-independent units, routes the launching intent, and only then loads App. Later intents
 * arrive through OnNewIntent. There, a web-login deep link becomes an authentication broadcast,
 * and a tapped notification's payload goes to the push service. Memory-pressure callbacks
 * broadcast device memory figures before and after forcing both .NET and Java collections, while
 * permission and resume callbacks are forwarded to Xamarin.Essentials.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;

using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Gms.Tasks;
using Firebase.Iid;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

using TALRETRA.Guardian.Common;
using TALRETRA.Guardian.Common.Interfaces;
using TALRETRA.Guardian.Common.Services;
using TALRETRA.Guardian.Common.Services.Notifications;
using TALRETRA.Guardian.Droid.Shared.NativeServices;
using TALRETRA.Guardian.Common.Models;
using TALRETRA.Guardian.Common.PubSub;

namespace TALRETRA.Guardian.Droid.Shared
{
    /// <summary>
    /// Implements IOnSuccessListener so that the Firebase instance-id task started in
    /// RegisterNotifications can report back to OnSuccess.
    /// </summary>
    public class MainActivityBase : FormsAppCompatActivity, IOnSuccessListener
    {
        /// <summary>
        /// Disposed and set to null when the activity is disposed with disposing true; the
        /// null-conditional call keeps a second Dispose from throwing.
        /// </summary>
        private CompositeDisposable _subscriptions = new CompositeDisposable();

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this._subscriptions?.Dispose();
                this._subscriptions = null;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Calls the base handler first, then brackets the forced collection with two memory
        /// reports so their event names show the effect of the collection.
        /// </summary>
        public override void OnTrimMemory([GeneratedEnum] TrimMemory level)
        {
            base.OnTrimMemory(level);

            this.TrackLowMemoryUsage("TrimMemoryEvent:BeforeGC");
            GCNetAndJava();
            this.TrackLowMemoryUsage("TrimMemoryEvent:AfterGC");
        }

        public override void OnLowMemory()
        {
            base.OnLowMemory();

            this.TrackLowMemoryUsage("LowMemoryEvent:BeforeGC");
            GCNetAndJava();
            this.TrackLowMemoryUsage("LowMemoryEvent:AfterGC");
        }

        /// <summary>
        /// Alternates the runtimes because each can keep objects alive for the other, so references
        /// released by one collection only become collectable in the next pass.
        /// </summary>
        static void GCNetAndJava()
        {
            // https://www.owasp.org/index.php/Mobile_Top_10_2016-M7-Poor_Code_Quality#Android

            // Need to call multiple times to handle if there's finalizers

            // Call .NET collection, nulled references (in .NET and Java) should allow object to be collected.
            System.GC.Collect(System.GC.MaxGeneration, GCCollectionMode.Forced);
            // Requests the systems runtime to collect the memory. and wait for finalizers
            Java.Lang.Runtime.GetRuntime().Gc();

            // Call .NET collection again to clear finalizers
            System.GC.Collect(System.GC.MaxGeneration, GCCollectionMode.Forced);
            // Requests the systems runtime to collect the memory. and wait for finalizers
            Java.Lang.Runtime.GetRuntime().Gc();
        }

        void TrackLowMemoryUsage(string eventname)
        {
            // Exception may not represent a true error 'out of memory', but
            // the customers data would have still been successfully sent to the app.
            // If this error happens regularly for all devices then something has become 
            // more memory intensive, e.g. increased data downloads.

            var manager = this.GetSystemService(Activity.ActivityService) as ActivityManager;
            // The exception is never thrown; it only carries total and available memory in bytes
            // into the tracked error's message.
            var info = new ActivityManager.MemoryInfo();
            manager.GetMemoryInfo(info);
            var exception = new OutOfMemoryException($"Total: {info.TotalMem} Available: {info.AvailMem}");
            // The event name, such as "LowMemoryEvent:AfterGC", tells the trim and low-memory
            // paths apart, and the before and after reports of each.
            new TrackErrorEvent(eventname, exception, nameof(MainActivityBase)).Broadcast();
        }


        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Essentials is initialised here so the permission and resume forwarding below has
            // something to forward to.
            Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            Forms.SetFlags("CollectionView_Experimental");
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            // Essentials receives the result before the base class so that its pending permission
            // requests complete.
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        protected override void OnResume()
        {
            base.OnResume();

            Xamarin.Essentials.Platform.OnResume();
        }

        protected void OnInit(Bundle bundle)
        {
            DependencyService.Register<IDeviceDetailsService, DeviceDetailsService>();
            DependencyService.Register<INativePushService, NativePushService>();
            DependencyService.Register<IClipboardService, ClipboardService>();
            DependencyService.Register<INativeHttpClientFactory, NativeHttpClientFactory>();
            DependencyService.Register<IExternalAppHandler, ExternalAppHandler>();
            DependencyService.Register<INativeAssetsFileSystem, NativeAssetsFileSystem>();
            DependencyService.Register<IShareImageDialog, Services.ShareImageDialog>();

            RegisterNotifications();

            Xamarin.FormsMaps.Init(this, bundle);

            var displayMetricWidth = Resources.DisplayMetrics.WidthPixels;
            var displayMetricHeight = Resources.DisplayMetrics.HeightPixels;
            var displayMetricDensity = Resources.DisplayMetrics.Density;

            // Add 0.5f to round up to avoid devcie pixel size rounding errors
            App.ScreenWidth = (displayMetricWidth - 0.5f) / displayMetricDensity;
            App.ScreenHeight = (displayMetricHeight - 0.5f) / displayMetricDensity;

            try
            {
                // Before loading the application,
                // determine if we were loaded as a result of Login via Web Browser
                this.OnNewIntent(this.Intent);

                LoadApplication(new App());
            }
            catch (Exception ex)
            {
                // The failure is broadcast for tracking and then rethrown, so a failed start still
                // stops the app.
                new TrackErrorEvent("StartingApp", ex, nameof(MainActivityBase)).Broadcast();
                throw;
            }
        }

        /// <summary>
        /// Both the first intent (from OnInit) and later ones pass through here, and the auth check
        /// comes first.
        /// </summary>
        protected override void OnNewIntent(Intent intent)
        {
            // Handle deep linking for auth-complete from web browser
            if (intent.Data?.Path == "/auth-complete")
            {
                this.HandleAuthCompleteIntent(intent);
                // Returning here keeps the auth-complete link from also being treated as a
                // notification tap.
                return;
            }

            // Otherwise, assume push notification
            if (intent?.Extras == null)
                return;

            // Extras contains data from the payload sent via the notifications.send_notification call.
            var extras = intent.Extras.KeySet().ToDictionary(s => s, intent.GetStringExtra);
            if (!extras.TryGetValue("LaunchedFromNotification", out var message))
                // Don't want to handle other intents, e.g. silent push notifications
                return;

            // alertId stays null when the payload has no alertId key.
            extras.TryGetValue("alertId", out var alertId);

            var pushService = DependencyService.Get<IPushNotificationService>();
            // The full extras dictionary is passed on, including the LaunchedFromNotification
            // entry whose value becomes Message.
            pushService.ClickedNotification(new PushNotificationModel()
            {
                AlertSubscriptionId = alertId,
                Message = message,
                AdditionalData = extras
            });
        }

        private void HandleAuthCompleteIntent(Intent intent)
        {
            // A missing extra defaults to false, which is broadcast as Unspecified rather than
            // LoggedIn.
            var isAuthenticated = intent.GetBooleanExtra("isAuthenticated", false);
            new AuthenticationEvent()
            {
                EventType = isAuthenticated ? AuthenticationEventType.LoggedIn : AuthenticationEventType.Unspecified
            }.Broadcast();
        }

        private void RegisterNotifications()
        {
            // Register notification channel
            var instanceIdResult = Firebase.Iid.FirebaseInstanceId.Instance.GetInstanceId();
            // OnSuccess runs later, once the instance-id task completes, so the token is not
            // available when this method returns.
            instanceIdResult.AddOnSuccessListener(this);
            var notificationManager = DependencyService.Get<INotificationManager>();
            // Passes the runtime type of the concrete activity, not MainActivityBase.
            notificationManager.Initialize(this.GetType());
        }

        public void OnSuccess(Java.Lang.Object result)
        {
            // Register device token. Will be re-called whenever the device token changes
            var firebaseInstanceId = result.JavaCast<IInstanceIdResult>();
            var pushService = DependencyService.Get<IPushNotificationService>();
            // If no push service is registered, the token is silently dropped.
            pushService?.SetRegistrationId(firebaseInstanceId.Token);
        }
    }
}
