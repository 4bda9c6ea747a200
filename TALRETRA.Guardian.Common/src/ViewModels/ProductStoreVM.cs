/*
 * Drives an embedded store web page for purchasing or redeeming, chosen by the mode passed in. The
 * constructor reads the login state once and builds both the request headers and the start URL
 * from it, so the two agree. Once Subscribe is called, web view events reach OnWebEvent, which
 * tracks loading, opens external links, refreshes or drops auth, completes sign-in and navigates
 * away when the page closes.
 */
using TALRETRA.Guardian.Common.Extensions;
using TALRETRA.Guardian.Common.Interfaces;
using TALRETRA.Guardian.Common.PubSub;
using TALRETRA.Guardian.Common.Pages.Xaml;
using TALRETRA.Guardian.Common.Settings;
using TALRETRA.Guardian.Common.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reactive.Disposables;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Essentials;
using static TALRETRA.Guardian.Common.Settings.Settings;

namespace TALRETRA.Guardian.Common.ViewModels
{
    public class ProductStoreVM : NotifyPropertyChangedBase
    {
        private readonly IUserService userService;
        /// <summary>
        /// Fixed at construction; selects both the page title and the relative store path.
        /// </summary>
        private readonly ProductStoreMode mode;
        private bool isStoreWebViewLoaded;
        private UrlWebViewSource storeWebViewSource;

        /// <summary>
        /// Holds at most one of the two auth headers at a time; the same instance lives for the
        /// model's lifetime and its contents change in place without a change notification.
        /// </summary>
        public Dictionary<string, string> StoreWebViewHeaders { get; } = new Dictionary<string, string>();

        public ProductStoreVM(IUserService userService, ProductStoreMode mode)
        {
            this.userService = userService;
            this.mode = mode;

            var isLoggedIn = userService.IsLoggedIn();
            SetStoreWebViewHeaders(isLoggedIn);
            SetStoreWebViewSource(isLoggedIn);

            ToolbarCmd = new Command(OnToolbarCmdExecute);
        }

        public string PageTitle
        {
            get
            {
                // Redeem gives the redeem title; Purchase and any other mode fall back to the
                // purchase title.
                switch(mode)
                {
                    case ProductStoreMode.Redeem:
                        return TextResources.ProductStoreVM_PageTitle_Redeem;
                    default:
                        return TextResources.ProductStoreVM_PageTitle_Purchase;
                }
            }
        }

        public UrlWebViewSource StoreWebViewSource
        {
            get => storeWebViewSource;
            private set
            {
                storeWebViewSource = value;
                OnPropChanged();
            }
        }

        public bool IsStoreWebViewLoaded
        {
            get => isStoreWebViewLoaded;
            private set
            {
                isStoreWebViewLoaded = value;
                OnPropChanged();
            }
        }

        internal void Unsubscribe()
        {
            // Nulling the set after disposing lets Subscribe start a fresh one; a missing or empty
            // set is left alone.
            if (Subscriptions != null && Subscriptions.Any())
            {
                Subscriptions.Dispose();
                Subscriptions = null;
            }
        }

        internal void Subscribe()
        {
            Subscriptions = new CompositeDisposable();
            PubSubEventBase<WebViewEvent>.Subscribe(OnWebEvent).AddToCompositeDisposable(Subscriptions);
        }

        public ICommand ToolbarCmd { get; private set; }

        private void SetStoreWebViewHeaders(bool isLoggedIn)
        {
            // Both keys are removed first because Dictionary.Add throws on a duplicate key, and
            // this method runs again when auth is refreshed or dropped.
            StoreWebViewHeaders.Remove("X-AA-AppAuth");
            StoreWebViewHeaders.Remove("X-AA-AccessToken");

            if (!isLoggedIn)
            {
                // Anonymous users send app-auth values: client id, redirect URL, scopes and the sr
                // flag, separated by semicolons.
                StoreWebViewHeaders.Add("X-AA-AppAuth", $"c={Env.ClientId};r={Env.RedirectUrl};s={Settings.Settings.UserScopes};sr=1");
            }
            else
            {
                var user = userService.GetUserAccount();
                // A null token is sent as an empty header value.
                StoreWebViewHeaders.Add("X-AA-AccessToken", user.Properties["access_token"] ?? "");
            }
        }

        private void SetStoreWebViewSource(bool isLoggedIn)
        {
            string uri = null;
            // A mode other than these two leaves uri null, which Concat treats as empty.
            switch(mode)
            {
                case ProductStoreMode.Purchase:
                    uri = Env.RelativeStorePurchaseUrl;
                    break;
                case ProductStoreMode.Redeem:
                    uri = Env.RelativeStoreRedeemUrl;
                    break;
            }

            // Logged in, the store path rides on the login URL as a URL-encoded returnUrl
            // parameter; otherwise it is appended directly to the store base URL.
            StoreWebViewSource = new UrlWebViewSource
            {
                Url = isLoggedIn ?
                    string.Concat(Env.StoreLoginUrl, "?returnUrl=", WebUtility.UrlEncode(uri))
                    : string.Concat(Env.StoreUrl, uri)
            };
        }

        private void OnToolbarCmdExecute()
        {
            new NavigationEvent { GoBackOrClearLastModal = true, AnimatePageTransition = true }.Broadcast();
        }

        /// <summary>
        /// Each status is checked in turn; as async void, the broadcaster does not wait for the
        /// awaited login work.
        /// </summary>
        private async void OnWebEvent(WebViewEvent ev)
        {
            if (ev.Status == WebViewStatus.Loaded)
            {
                IsStoreWebViewLoaded = true;
            }

            if (ev.Status == WebViewStatus.ShowExternalUri)
            {
                // Description carries the URI; the launch is not awaited.
                Launcher.OpenAsync(ev.Description).FireAndForgetSafeAsync();
            }

            if (ev.Status == WebViewStatus.LoginAppError)
            {
                /*
                 * this is ok if the access_token POST call comes back as an error.
                 * the old access_token should be useable to login the user
                 * but we should refresh their store access token
                 */
                var refreshedAuth = await userService.HandleAppAuthError(ev.Description);
                // On failure the page falls back to the anonymous headers and store URL; on
                // success the token header is rebuilt and a Refresh event asks the web view to
                // reload with it.
                if (!refreshedAuth)
                {
                    SetStoreWebViewHeaders(false);
                    SetStoreWebViewSource(false);
                }
                else
                {
                    SetStoreWebViewHeaders(true);
                    new WebViewEvent { Status = WebViewStatus.Refresh }.Broadcast();
                }
            }

            if (ev.Status == WebViewStatus.Auth && !string.IsNullOrEmpty(ev.Description))
            {
                // Already logged in: the auth code is ignored and this model stops receiving
                // events.
                if (userService.IsLoggedIn())
                {
                    Subscriptions.Dispose();
                    return;
                }

                try
                {
                    // The auth code comes from the ac query parameter; after storing the account,
                    // push registration is renewed, and any failure is tracked rather than thrown.
                    var code = QueryStringParser.GetValue(ev.Description, "ac");
                    await userService.UpsertUserAccountWithAuthCode(code);
                    new PushNotificationEvent { Status = PushEvent.Reregister }.Broadcast();
                }
                catch (Exception ex)
                {
                    new TrackErrorEvent("EmbeddedWebView.GetAccessToken", ex, nameof(ProductStoreVM)).Broadcast();
                }
            }

            if (ev.Status == WebViewStatus.Closed)
            {
                try
                {
                    var error = QueryStringParser.GetValue(ev.Description, "code");
                    // Convert.ToInt32 gives 0 for a null string, so a missing code counts as an
                    // error, as do 0 and negatives; a non-numeric code throws and is tracked
                    // below. Example: code=1 with a logged-in user opens ProductCheckPage, code=0
                    // opens ProductSigninChoicePage.
                    var hasError = Convert.ToInt32(error) <= 0;
                    if (!userService.IsLoggedIn() || hasError)
                    {
                        new NavigationEvent
                        { 
                            ClearModals = true,
                            InstantiateNewNavigationStackWithPage = typeof(ProductSigninChoicePage)
                        }
                        .Broadcast();
                    }
                    else
                    {
                        new NavigationEvent
                        { 
                            ClearModals = true,
                            InstantiateNewNavigationStackWithPage = typeof(ProductCheckPage)
                        }
                        .Broadcast();
                    }
                }
                catch (Exception ex)
                {
                    new TrackErrorEvent("EmbeddedWebView.HandleFinish.Fail", ex, nameof(ProductStoreVM)).Broadcast();
                }
                // Runs whether or not navigation succeeded, ending event handling for this page.
                Subscriptions.Dispose();
            }
        }
    }
}
