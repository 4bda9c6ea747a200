/*
 * Supplies the Android sign-in screen for a custom OAuth2 authenticator: when asked for the
 * platform UI, it builds an Intent that opens AndroidWebAuthenticatorActivity. The Intent carries
 * the cookie-clearing flag and a key under which this authenticator is stored in the activity's
 * state repository. Both constructors pass their arguments to the base class unchanged and set
 * IgnoreErrorsWhenCompleted to true.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Webkit;
using Xamarin.Auth;
using TALRETRA.Guardian.Common;

namespace TALRETRA.Guardian.Droid.Shared.Authenticators
{
    public class AndroidOAuth2Authenticator : CustomOAuth2Authenticator
    {
        public AndroidOAuth2Authenticator(string clientId, string scope, Uri authorizeUrl, Uri redirectUrl, GetUsernameAsyncFunc getUsernameAsync = null)
            : base(clientId, scope, authorizeUrl, redirectUrl, getUsernameAsync)
        {
            IgnoreErrorsWhenCompleted = true;
        }

        public AndroidOAuth2Authenticator(string clientId, string clientSecret, string scope, Uri authorizeUrl, Uri redirectUrl, Uri accessTokenUrl, GetUsernameAsyncFunc getUsernameAsync = null)
            : base(clientId, clientSecret, scope, authorizeUrl, redirectUrl, accessTokenUrl, getUsernameAsync)
        {
            IgnoreErrorsWhenCompleted = true;
        }

        /// <summary>
        /// Called when the view model is asking the UI to present the platform UI.
        /// </summary>
        /// <param name="context">The action context.</param>
        protected override Intent GetPlatformUI(Context context)
        {
            var intent = new Intent(context, typeof(AndroidWebAuthenticatorActivity));
            intent.PutExtra("ClearCookies", ClearCookiesBeforeLogin);
            // Create a new state object and save it
            var state = new AndroidWebAuthenticatorActivity.State
            {
                Authenticator = this
            };
            // The extra holds only the key returned by StateRepo.Add, not the authenticator
            // object, so the activity must look the authenticator up in that repository by this
            // key.
            intent.PutExtra("StateKey", AndroidWebAuthenticatorActivity.StateRepo.Add(state));

            return intent;
        }
    }
}
