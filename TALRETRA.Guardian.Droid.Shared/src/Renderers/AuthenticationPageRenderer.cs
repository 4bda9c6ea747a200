/*
 * Signs the user in when this page is first attached. If the user service already reports a login,
 * it broadcasts a LoggedIn event and a navigation event and shows nothing. Otherwise it builds an
 * OAuth2 authenticator from environment settings and starts its sign-in activity. When sign-in
 * completes, the handler stores the account and asks for the profile. It then opens an
 * auth-complete deep link carrying the result. The launching Context is kept in
 * Application.Current.Properties, so the handler can still start that intent after this renderer
 * is disposed.
 */
using System;
using System.Threading.Tasks;
using Android.Content;
using TALRETRA.Guardian.Common.Interfaces;
using TALRETRA.Guardian.Common.Models;
using TALRETRA.Guardian.Common.PubSub;
using TALRETRA.Guardian.Common.Services;
using TALRETRA.Guardian.Common.Settings;
using TALRETRA.Guardian.Droid.Shared.Authenticators;
using Xamarin.Auth;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using TALRETRA.Guardian.Common;

namespace TALRETRA.Guardian.Droid.Shared.Renderers
{
    public class AuthenticationPageRenderer : PageRenderer
    {
        /// <summary>
        /// Key under which the launching Context is stored in the application properties, and
        /// removed again when authentication completes.
        /// </summary>
        const string CONTEXT_PROPERTY_KEY = "context";
        readonly IUserService _userService;

        OAuth2Authenticator _authenticator;
        /// <summary>
        /// Set once the sign-in activity has been requested, so a later element change never starts
        /// a second authenticator.
        /// </summary>
        bool _isShown;
        /// <summary>
        /// Set by Dispose. After that the completion handler must use the stored context, not this
        /// renderer's own Context.
        /// </summary>
        bool _isDisposed;

        /// <summary>
        /// Uses the shared UserService.Instance; the second constructor lets another IUserService
        /// be supplied.
        /// </summary>
        public AuthenticationPageRenderer(Context context)
            : this(context, UserService.Instance)
        {
        }

        public AuthenticationPageRenderer(Context context, IUserService userService)
            : base(context)
        {
            _userService = userService;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Page> e)
        {
            base.OnElementChanged(e);

            // Only the first attachment of a new element goes on, and only before sign-in has been
            // shown.
            if (e.OldElement != null || Element == null || _isShown)
            {
                return;
            }

            try
            {
                // Already logged in: the stored account is announced as LoggedIn, then navigation
                // is asked to go back or clear the last modal.
                if (_userService.IsLoggedIn())
                {
                    new AuthenticationEvent
                    {
                        EventType = AuthenticationEventType.LoggedIn,
                        Account = _userService.GetUserAccount(),
                    }.Broadcast();
                    new NavigationEvent
                    {
                        GoBackOrClearLastModal = true,
                    }.Broadcast();
                }
                else
                {
                    // Set before the authenticator is built, so a repeat call returns early even
                    // if a later step throws.
                    _isShown = true;
                    _authenticator = new AndroidOAuth2Authenticator(
                    Settings.Env.ClientId,
                    Settings.Env.ClientSecret,
                    Settings.UserScopes,
                    new Uri(Settings.Env.AuthorizeUrl),
                    new Uri(Settings.Env.RedirectUrl),
                    new Uri(Settings.Env.AccessTokenUrl));

                    _authenticator.Completed += OnAuthenticationCompleted;
                    _authenticator.Error += AuthError;
                    _authenticator.Title = TextResources.AuthenticationPage_SignInTitle;
                    Intent auth_activity = _authenticator.GetUI(Context);
                    auth_activity.AddFlags(ActivityFlags.ClearTask);
                    // Stored before the activity starts because the completion handler may run
                    // after this renderer has been disposed.
                    InsertOrReplaceApplicationProperty(CONTEXT_PROPERTY_KEY, Context);

                    Context.StartActivity(auth_activity);
                }
            }
            catch (Exception) { }
        }

        protected override void Dispose(bool disposing)
        {
            _isDisposed = true;
            base.Dispose(disposing);
        }

        void AuthError(object sender, AuthenticatorErrorEventArgs e)
        {
            // Errors are only broadcast for tracking; no completion intent or authentication event
            // follows from this handler.
            new TrackErrorEvent("Authentication error: :" + e.Message, e.Exception, nameof(AuthenticationPageRenderer)).Broadcast();
        }

        void OnAuthenticationCompleted(object sender, AuthenticatorCompletedEventArgs e)
        {
            // On success the user service is first told to ignore the next user-store clear, then
            // the account is added. The returned account is the one later updated with profile
            // data.
            if (e.IsAuthenticated)
            {
                _userService.IgnoreNextUserStoreClear(true);
                Account account = _userService.AddUserAccount(e.Account);

                //try and gather more user information
                Task getUserProfile = new Task(async () =>
                {
                    UserProfileInfo profile = await _userService.GetUserProfile();
                    _userService.UpdateUserAccountWithProfile(account, profile);
                });
                getUserProfile.RunSynchronously();
            }

            string uri = Settings.BundleId + "://local/auth-complete";
            var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(uri));
            intent.PutExtra("isAuthenticated", e.IsAuthenticated);
            intent.SetFlags(ActivityFlags.NewTask);

            try
            {
                // After Dispose, the context saved in OnElementChanged is used instead of this
                // renderer's Context.
                if (_isDisposed)
                {
                    var context = Xamarin.Forms.Application.Current.Properties[CONTEXT_PROPERTY_KEY] as Context;
                    context.StartActivity(intent);
                }
                else
                {
                    Context.StartActivity(intent);
                }
            }
            catch (ObjectDisposedException)
            {
                // If starting the activity hits a disposed object, the result is broadcast
                // instead: LoggedIn on success, otherwise Unspecified.
                new AuthenticationEvent
                {
                    EventType = e.IsAuthenticated ? AuthenticationEventType.LoggedIn : AuthenticationEventType.Unspecified,
                    Account = e.Account,
                }.Broadcast();
            }
            finally
            {
                // The stored context is removed on every path, so it is not kept past this
                // sign-in.
                Xamarin.Forms.Application.Current.Properties.Remove(CONTEXT_PROPERTY_KEY);
            }
        }

        /// <summary>
        /// Removing first makes this an upsert; Add alone would throw when the key already exists.
        /// </summary>
        void InsertOrReplaceApplicationProperty(string key, object value)
        {
            Xamarin.Forms.Application.Current.Properties.Remove(key);
            Xamarin.Forms.Application.Current.Properties.Add(key, value);
        }
    }
}
