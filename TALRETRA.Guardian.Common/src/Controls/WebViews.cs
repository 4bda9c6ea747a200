using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace TALRETRA.Guardian.Common.Controls
{
    /// <summary>
    /// Web view that the platform stretches to the full width of its container.
    /// </summary>
    public class FullWidthWebView : WebView
    {
    }

    /// <summary>
    /// Web view that loads its page with extra request headers, can append the app's version to
    /// the user agent, and reports navigations (NavigateTo) and a return to ReturnUrl.
    /// </summary>
    public class CustomWebView : WebView
    {
        public Dictionary<string, string> RequestHeaders { get; set; } = new Dictionary<string, string>();

        public Action<string> NavigateTo { get; set; }

        public string ReturnUrl { get; set; }

        public bool AddAppVersion { get; set; }
    }
}
