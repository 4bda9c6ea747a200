// Stand-in for the Xamarin.Auth sign-in SDK (not served here): OAuth2Request's bearer-token header for an account.
using System;

namespace Xamarin.Auth
{
    public class OAuth2Request
    {
        public static string GetAuthorizationHeader(Account account)
        {
            if (!account.Properties.TryGetValue("access_token", out var accessToken))
                throw new ArgumentException("The OAuth2 account has no access_token property.", nameof(account));
            return "Bearer " + accessToken;
        }
    }
}
