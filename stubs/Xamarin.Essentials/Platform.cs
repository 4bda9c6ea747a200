// Stand-in for Xamarin.Essentials (the projects reference this instead of the served package, whose netstandard build throws off-device): the Android Platform members, keeping the activity and app context they are handed.
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace Xamarin.Essentials
{
    public static class Platform
    {
        public static Activity CurrentActivity { get; private set; }

        public static Context AppContext { get; private set; }

        public static void Init(Activity activity, Bundle bundle)
        {
            CurrentActivity = activity;
            AppContext = activity.ApplicationContext;
        }

        // The stand-in device grants every permission when asked, so no request waits for this answer.
        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }

        public static void OnResume(Activity activity = null)
        {
            if (activity != null)
                CurrentActivity = activity;
        }
    }
}
