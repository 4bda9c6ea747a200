/*
 * Opens a URI in whichever installed app handles a view intent for it, and reports through the
 * returned task whether an activity was started. The intent is started only when the package
 * manager resolves at least one activity for it. Any exception instead broadcasts a generic error
 * alert and an error-tracking event, then yields false. All work runs synchronously, so the task
 * is already complete when it is returned.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TALRETRA.Guardian.Common;
using TALRETRA.Guardian.Common.Interfaces;
using TALRETRA.Guardian.Common.PubSub;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Xamarin.Forms;
using Application = Android.App.Application;
using Uri = Android.Net.Uri;

namespace TALRETRA.Guardian.Droid.Shared.NativeServices
{
    public class ExternalAppHandler : IExternalAppHandler
    {
        public Task<bool> LaunchExternalApp(string uri)
        {
            bool returnResult = false;
            try
            {
                Uri parsedUri = Uri.Parse(uri);
                Intent intent = new Intent(Intent.ActionView, parsedUri);
                // NewTask is required because the intent is started from the application context
                // rather than from an activity.
                intent.AddFlags(ActivityFlags.NewTask);
                IList<ResolveInfo> activities = Application.Context.PackageManager.QueryIntentActivities(intent, PackageInfoFlags.Activities);
                if (activities.Count > 0)
                {
                    Application.Context.StartActivity(intent);
                    returnResult = true;
                }
            }

            catch (Exception ex)
            {
                new UserAlertEvent()
                {
                    Title = TextResources.GenericError_Title,
                    Message = TextResources.GenericError_Body
                }.Broadcast();

                new TrackErrorEvent("LaunchExternalApp", ex, nameof(ExternalAppHandler)).Broadcast();
                returnResult = false;
            }
            return Task.FromResult(returnResult);
        }
    }
}
