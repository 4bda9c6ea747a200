using System;
using Xamarin.Auth;

namespace TALRETRA.Guardian.Common
{
    /// <summary>
    /// The app's OAuth2 sign-in; each platform derives from it to present its own sign-in UI.
    /// </summary>
    public class CustomOAuth2Authenticator : OAuth2Authenticator
    {
        public CustomOAuth2Authenticator(string clientId, string scope, Uri authorizeUrl, Uri redirectUrl, GetUsernameAsyncFunc getUsernameAsync = null)
            : base(clientId, scope, authorizeUrl, redirectUrl, getUsernameAsync)
        {
        }

        public CustomOAuth2Authenticator(string clientId, string clientSecret, string scope, Uri authorizeUrl, Uri redirectUrl, Uri accessTokenUrl, GetUsernameAsyncFunc getUsernameAsync = null)
            : base(clientId, clientSecret, scope, authorizeUrl, redirectUrl, accessTokenUrl, getUsernameAsync)
        {
        }
    }
}
