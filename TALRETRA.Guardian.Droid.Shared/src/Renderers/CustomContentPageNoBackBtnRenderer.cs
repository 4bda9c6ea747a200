/*
 * Clears every cookie in the Android WebView cookie store each time this page's view is detached
 * from its window. Any exception from the cookie manager is ignored.
 */
using System;
using Android.Content;
using Android.Webkit;
using TALRETRA.Guardian.Common.Pages.Code;
using TALRETRA.Guardian.Droid.Shared.Renderers;
using Java.Lang;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace TALRETRA.Guardian.Droid.Shared.Renderers
{
    public class CustomContentPageNoBackBtnRenderer : PageRenderer
    {
        public CustomContentPageNoBackBtnRenderer(Context context) : base(context)
        {
        }

        protected override void OnDetachedFromWindow()
        {
            base.OnDetachedFromWindow();

            try
            {
                // The null callback means completion of the removal is not awaited or reported.
                CookieManager.Instance.RemoveAllCookies(null);
            }
            catch(System.Exception)
            {
                //no op
            }
        }
    }
}
