using TALRETRA.Guardian.Common.PubSub;

namespace TALRETRA.Guardian.Common.Renderers
{
    /// <summary>
    /// What the platform store web view reports to the shared code.
    /// </summary>
    public static class CoverdroneStoreWebViewRendererEventHandler
    {
        public static void OnWebViewLoadingFinished()
        {
            new WebViewEvent { Status = WebViewStatus.Loaded }.Broadcast();
        }

        /// <summary>
        /// Null leaves the decision to the web view, which loads the address with the store headers.
        /// </summary>
        public static bool? OnUrlLoading(string url)
        {
            return null;
        }
    }
}
