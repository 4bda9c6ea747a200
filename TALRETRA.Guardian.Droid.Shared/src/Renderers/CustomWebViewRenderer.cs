/*
 * Drives a native web view for CustomWebView elements with a URL source. It installs
 * LoadHandlerWebViewClient with the URL, the request headers, NavigateTo and ReturnUrl. It can
 * append the app version to the user agent, then loads the URL with the headers. Each renderer
 * also subscribes, from its constructor, to WebViewEvent on the UI thread and reloads on Refresh.
 * Dispose releases that subscription.
 */
using System.Linq;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using Android.Content;
using TALRETRA.Guardian.Common.Controls;
using TALRETRA.Guardian.Common.Extensions;
using TALRETRA.Guardian.Common.PubSub;
using TALRETRA.Guardian.Common.Settings;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace TALRETRA.Guardian.Droid.Shared.Renderers
{
    public class CustomWebViewRenderer : WebViewRenderer
    {
        /// <summary>
        /// Holds the event-bus subscription made in the constructor, so Dispose can end it with the
        /// renderer.
        /// </summary>
        private CompositeDisposable Subscriptions = new CompositeDisposable();

        public CustomWebViewRenderer(Context context) : base(context)
        {
            // Every live renderer reloads on any Refresh event. The null check covers an event
            // that arrives before the native control exists.
            PubSubEventBase<WebViewEvent>.SubscribeOnUIThreadAsync(ev =>
            {
                if (ev.Status == WebViewStatus.Refresh)
                {
                    Control?.Reload();
                }

                return Task.CompletedTask;
            }).AddToCompositeDisposable(Subscriptions);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.WebView> e)
        {
            base.OnElementChanged(e);

            CustomWebView customWebView = Element as CustomWebView;
            UrlWebViewSource source = customWebView?.Source as UrlWebViewSource;

            // Elements that are not CustomWebView, or that have no URL source, keep the base
            // renderer's behavior.
            if (customWebView == null || source == null)
            {
                return;
            }

            Control?.SetWebViewClient(new LoadHandlerWebViewClient(source.Url, customWebView.RequestHeaders, customWebView.NavigateTo, customWebView.ReturnUrl));

            if (customWebView.AddAppVersion)
            {
                var webSettings = Control.Settings;
                // Adds a space and the app version string to the existing user agent. This happens
                // before LoadUrl, so the first request already carries it.
                webSettings.UserAgentString = webSettings.UserAgentString + " " + Settings.AppVersionUserAgent;
            }

            // Loads explicitly with the element's headers, so the first request includes
            // RequestHeaders.
            Control?.LoadUrl(source.Url, customWebView.RequestHeaders);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // Disposes the collection only when it holds at least one subscription.
            if (Subscriptions != null && Subscriptions.Any())
            {
                Subscriptions.Dispose();
            }
        }
    }
}
