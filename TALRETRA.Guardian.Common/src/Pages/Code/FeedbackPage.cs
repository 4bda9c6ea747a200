/*
 * Builds a feedback page that stacks a localized explanation label above a web view and wraps both
 * in a scroll view. The web view renders HTML read from the bundled "feedback.html" asset through
 * the platform's INativeAssetsFileSystem service.
 */
using TALRETRA.Guardian.Common.Controls;
using TALRETRA.Guardian.Common.Interfaces;
using Xamarin.Auth;
using Xamarin.Auth.Presenters;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace TALRETRA.Guardian.Common.Pages.Code
{
    public class FeedbackPage: ContentPage
    {
        const string Feedbackhtml = "feedback.html";
        private readonly string FeedbackPageTitle;

        public FeedbackPage()
		{
            FeedbackPageTitle = TextResources.FeedbackPage_PageTitle;
            // Sizes are fractions of App's screen size, so a height of 1000 gives a requested
            // height of 800. The asset base URL lets relative references in the HTML resolve
            // against the asset location.
            var webView = new FullWidthWebView
            {
                HorizontalOptions = LayoutOptions.Fill,
                WidthRequest = App.ScreenWidth * .6,
                HeightRequest = App.ScreenHeight * .8,
                Source = new HtmlWebViewSource
                {
                    BaseUrl = DependencyService.Get<INativeAssetsFileSystem>().GetAssetsUrl(),
                    Html = DependencyService.Get<INativeAssetsFileSystem>().ReadStringFromFile(Feedbackhtml)
                }
            };

            Title = FeedbackPageTitle;

            var explanationLabel = new Label
            {
                Margin = new Thickness(12.0),
                Text = TextResources.FeedbackPage_PageText,
                LineBreakMode = LineBreakMode.WordWrap,
                AutomationId = "FeedbackLabel"
            };

            var Layout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Fill,
                Children =
                {
                    explanationLabel,
                    webView
                }
            };

            // Scrolling lets the label plus the tall web view exceed the screen height.
            var scroll = new ScrollView
            {
                Content = Layout
            };

            Content = scroll;
        }
    }
   
}
