/*
 * Replaces the client of the Forms web view renderer with one whose SSL-error handler cancels the
 * load, so pages with certificate errors are not shown.
 */
using Android.Content;
using Android.Webkit;
using Xamarin.Forms.Platform.Android;
using TALRETRA.Guardian.Droid.Shared.Renderers;

namespace TALRETRA.Guardian.Droid.Shared.Renderers
{
    public class FullWidthWebViewRender : WebViewRenderer
    {
        public FullWidthWebViewRender (Context context) : base(context)
        {
        }


        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.WebView> e)
        {
            base.OnElementChanged(e);

            // The null check skips setting the client while no native control exists.
            Control?.SetWebViewClient(new SSLTolerentWebViewClient());
        }
    }

    public class SSLTolerentWebViewClient : WebViewClient
    {
        public override void OnReceivedSslError(Android.Webkit.WebView view, SslErrorHandler handler, Android.Net.Http.SslError error)
        {
            handler.Cancel();
        }
    }
}
