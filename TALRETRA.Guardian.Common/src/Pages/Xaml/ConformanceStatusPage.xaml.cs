/*
 * Binds the conformance status view model, created with the shared FlightService instance. It
 * forwards every appearance of the page to the view model's OnAppearing, so that work runs again
 * each time the page is shown.
 */
using TALRETRA.Guardian.Common.Services.Flight;
using TALRETRA.Guardian.Common.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TALRETRA.Guardian.Common.Pages.Xaml
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConformanceStatusPage : ContentPage
    {
        private readonly ConformanceStatusVm _viewModel = new ConformanceStatusVm(FlightService.Instance);

        public ConformanceStatusPage()
        {
            InitializeComponent();
            BindingContext = _viewModel;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await _viewModel.OnAppearing();
        }
    }
}
