/*
 * Routes the URL-loading decisions an Android WebView asks about through one check and reports
 * page loads. A URL equal to the return URL triggers a navigation broadcast. Other URLs go to the
 * callback, are offered to a shared event handler, and are otherwise reloaded with the stored
 * request headers.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Android.Webkit;
using TALRETRA.Guardian.Common.Renderers;
using TALRETRA.Guardian.Common.PubSub;
using Android.Views;

namespace TALRETRA.Guardian.Droid.Shared.Renderers
{
    public class LoadHandlerWebViewClient : WebViewClient
    {
        private readonly Dictionary<string, string> _requestHeaders;
        private readonly Action<string> _navigateTo;
        private readonly string _returnUrl;

        public LoadHandlerWebViewClient(string url, Dictionary<string, string> requestHeaders, Action<string> navigateTo, string returnUrl)
        {
            _requestHeaders = requestHeaders;
            _navigateTo = navigateTo;
            _returnUrl = returnUrl;
        }

        public override void OnPageFinished(WebView view, string url)
        {
            base.OnPageFinished(view, url);

            // Progress runs from 0 to 100, so a page that finishes below 95 raises no
            // loading-finished event.
            if (view.Progress >= 95)
            {
                CoverdroneStoreWebViewRendererEventHandler.OnWebViewLoadingFinished();
            }
        }

        public override bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request)
        {
            return CheckOverrideUrlLoading(view, request.Url.ToString());
        }

        [Obsolete]
        public override bool ShouldOverrideUrlLoading(WebView view, string url)
        {
            return CheckOverrideUrlLoading(view, url);
        }


        /// <summary>
        /// Both the request-based and the obsolete string-based overloads end here, so both
        /// callbacks decide the same way.
        /// </summary>
        private bool CheckOverrideUrlLoading(WebView view, string url)
        {
            // Requires an exact string match. Returning false lets the WebView load the return URL
            // itself.
            if (url == _returnUrl)
            {
                new NavigationEvent()
                {
                    GoBackOrClearLastModal = true,
                    Properties = { { "ReturningFromPayment", true.ToString() } }
                }.Broadcast();

                return false;
            }

            _navigateTo?.Invoke(url);

            // A null result means the handler made no decision.
            var overrideUrlLoading = CoverdroneStoreWebViewRendererEventHandler.OnUrlLoading(url);
            if (overrideUrlLoading.HasValue)
            {
                return overrideUrlLoading.Value;
            }

            // Loading manually and returning true cancels the WebView's own load, which would omit
            // these headers.
            view.LoadUrl(url, _requestHeaders);
            return true;
        }
    }
}
