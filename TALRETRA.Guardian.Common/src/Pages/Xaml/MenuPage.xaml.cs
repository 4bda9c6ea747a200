/*
 * Backs a menu page with a NavigationVM built from the shared drone registration, user and
 * navigation service instances. Each appearance is forwarded to the view model's async
 * OnAppearing. Dispose detaches bindings, then disposes the view model.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using TALRETRA.Guardian.Common.Controls;
using TALRETRA.Guardian.Common.Services.DroneRegistrationScheme;
using TALRETRA.Guardian.Common.ViewModels;

namespace TALRETRA.Guardian.Common.Pages.Xaml
{
    public partial class MenuPage : ContentPage,IDisposable
    {
        public NavigationVM ViewModel
        {
            // The "as" cast yields null if BindingContext is replaced by anything other than a
            // NavigationVM, so OnAppearing and Dispose need it to stay one.
            get { return BindingContext as NavigationVM; }
            set { BindingContext = value; }
        }
        public MenuPage() : base()
        {
            InitializeComponent(); BindingContext = new NavigationVM(DroneRegistrationSchemeService.Instance, Services.UserService.Instance, Services.NavigationService.Instance);
        }

        protected async override void OnAppearing()
        {
             base.OnAppearing();
             await ViewModel.OnAppearing();
        }
        
        public void Dispose()
        {
            // Bindings are removed first so none still point at the view model once it is
            // disposed.
            UnapplyBindings();
            ViewModel.Dispose();
        }
    }
}
