using Android.App;
using Android.Content.PM;
using Xamarin.Auth;

namespace TALRETRA.Guardian.Droid.Shared.Authenticators
{
    /// <summary>
    /// The sign-in web page activity that AndroidOAuth2Authenticator opens; it takes the
    /// authenticator back from the inherited State repository by the StateKey extra.
    /// </summary>
    [Activity(Label = "Sign in", ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class AndroidWebAuthenticatorActivity : WebAuthenticatorActivity
    {
    }
}
