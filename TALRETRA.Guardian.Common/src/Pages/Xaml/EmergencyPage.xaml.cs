/*
 * Code-behind for an emergency screen that loads its compiled XAML layout and binds it to a view
 * model built over the flight service.
 */
using TALRETRA.Guardian.Common.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TALRETRA.Guardian.Common.Services.Flight;

namespace TALRETRA.Guardian.Common.Pages.Xaml
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmergencyPage: ContentPage
    {
        public EmergencyPage()
        {
            InitializeComponent();

            var viewModel = new EmergencyViewModel(FlightService.Instance);
            // Child elements inherit this binding context, so the XAML bindings resolve against
            // the view model.
            BindingContext = viewModel;
        }
    }
}
