using Xamarin.Forms;

namespace TALRETRA.Guardian.Common.Pages.Starting
{
    /// <summary>
    /// The first detail page while the app starts: a spinner until the first sign-in event
    /// replaces the navigation stack (safety map, product check or sign-in).
    /// </summary>
    public class StartingPage : ContentPage
    {
        public StartingPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            Content = new ActivityIndicator
            {
                IsRunning = true,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
        }
    }
}
