/*
 * Builds an authentication page in code. It binds to a new AuthenticationVM and shows only a
 * spinner with a loading message, visible while the view model reports that it is loading.
 */
using TALRETRA.Guardian.Common.Settings;
using TALRETRA.Guardian.Common.ViewModels;
using Xamarin.Forms;

namespace TALRETRA.Guardian.Common.Pages.Code
{
    public class AuthenticationPage : ContentPage
    {
        public AuthenticationPage()
        {
            AutomationId = nameof(AuthenticationPage);
            
            AuthenticationVM vm = new AuthenticationVM();
            
            BindingContext = vm;
            
            var grid = new Grid
            {
                Children = { CreateLoadingIndicator(vm) },
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Fill
            };
            
            Content = grid;
        }
        
        StackLayout CreateLoadingIndicator(AuthenticationVM vm)
        {
            // The text is set once from the view model and then kept current by the binding to
            // LoadingText.
            var loadingLabel = new Label {Text = vm.LoadingText };
            loadingLabel.SetBinding(Label.TextProperty, nameof(AuthenticationVM.LoadingText));
            loadingLabel.BindingContext = vm;


            var loadingIndicators = new StackLayout
            {
                Children = { new ActivityIndicator {IsRunning = true}, loadingLabel },
                Margin = AAStyles.ElementSpacingDouble_Padding_Top,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Center
            };
            // Visibility of the whole spinner stack follows IsLoading; the explicit BindingContext
            // ties it to the same view model the page uses.
            loadingIndicators.SetBinding(IsVisibleProperty, nameof(AuthenticationVM.IsLoading));
            loadingIndicators.BindingContext = vm;

            return loadingIndicators;
        }
    }
}
