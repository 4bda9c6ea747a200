/*
 * Builds the flight-start screen: it reads a flight plan id and poc phone number from the passed
 * state, binds a view model built on the shared flight and user services, and adds a configured
 * view above its layout's contents.
 */
using System.Collections.Generic;

using TALRETRA.Guardian.Common.Services;
using TALRETRA.Guardian.Common.Services.Flight;
using TALRETRA.Guardian.Common.Settings;
using TALRETRA.Guardian.Common.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TALRETRA.Guardian.Common.Pages.Xaml
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StartFlightPage : ContentPage
    {
        public StartFlightPage (Dictionary<string, object> state)
        {
            // This must run first, because it creates TopStackLayout, which is used below.
            InitializeComponent();

            // A missing key throws KeyNotFoundException, and a value that is not a string fails
            // the cast.
            var flightPlanId = (string)state["flightPlanId"];
            var pocPhoneNumber = (string)state["pocPhoneNumber"];
            BindingContext = new StartFlightViewModel(FlightService.Instance,
                                                      flightPlanId,
                                                      pocPhoneNumber,
                                                      UserService.Instance);

            // Inserting at index 0 puts the view above the children declared in XAML.
            TopStackLayout.Children.Insert(0, Settings.Settings.StartFlightPageTopView);
        }
    }
}
