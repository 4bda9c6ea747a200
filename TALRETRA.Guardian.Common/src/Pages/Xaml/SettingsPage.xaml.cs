/*
 * A settings screen whose view model is built once, in the constructor, from the app's shared
 * scheme, navigation and user services, and is asked to refresh each time the page appears.
 */
using TALRETRA.Guardian.Common.Services;
using TALRETRA.Guardian.Common.Services.DroneRegistrationScheme;
using TALRETRA.Guardian.Common.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TALRETRA.Guardian.Common.Pages.Xaml
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsPage : ContentPage
    {
        private SettingsVm ViewModel => (SettingsVm)BindingContext;

        public SettingsPage()
        {
            InitializeComponent();
            BindingContext = new SettingsVm(DroneRegistrationSchemeService.Instance, NavigationService.Instance, UserService.Instance);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Awaited after base.OnAppearing, so the view model refreshes on every return to the
            // page.
            await ViewModel.OnAppearing();
        }
    }
}
