// Stand-in for the Xamarin.Auth sign-in SDK (not served here): the login presenter, which runs an authenticator's browser step.
namespace Xamarin.Auth.Presenters
{
    public class OAuthLoginPresenter
    {
        public void Login(Authenticator authenticator)
        {
            if (authenticator is WebAuthenticator web)
                _ = web.BrowseAsync();
        }
    }
}
