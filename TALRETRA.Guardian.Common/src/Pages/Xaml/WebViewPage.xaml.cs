using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TALRETRA.Guardian.Common.Pages.Xaml
{
    /// <summary>
    /// Shows state["url"]; reaching state["returnUrl"] closes the page (the platform web view
    /// reports it with a NavigationEvent carrying "ReturningFromPayment").
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WebViewPage : ContentPage
    {
        public WebViewPage(Dictionary<string, object> state)
        {
            InitializeComponent();

            if (state.TryGetValue("returnUrl", out var returnUrl))
            {
                WebView.ReturnUrl = (string)returnUrl;
            }
            WebView.Source = new UrlWebViewSource { Url = (string)state["url"] };
        }
    }
}
