/*
 * Shows the active alerts for one flight plan, whose summary must arrive in the state dictionary
 * under "FlightPlanSummaryVm". The constructor builds the API clients, takes native services from
 * DependencyService, and hands them with the summary to a toolbar-enabled view model. It then
 * starts that model's setup without waiting for it. Page lifecycle events are passed on to the
 * view model, which is disposed together with the overlay's subscriptions when the page
 * disappears.
 */
using System.Collections.Generic;
using TALRETRA.Guardian.Common.Converters;
using TALRETRA.Guardian.Common.PubSub;
using TALRETRA.Guardian.Common.Services;
using TALRETRA.Guardian.Common.Services.ExternalApis;
using TALRETRA.Guardian.Common.ViewModels;
using FFImageLoading.Forms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;
using ListView = Xamarin.Forms.ListView;
using TALRETRA.Guardian.Common.Extensions;
using TALRETRA.Guardian.Common.Interfaces;
using System;

namespace TALRETRA.Guardian.Common.Pages.Xaml
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActiveAlertPage : ContentPage
    {

        /// <summary>
        /// Kept in BindingContext so the XAML bindings see the model; the getter yields null if
        /// BindingContext holds another type, hence the null checks below.
        /// </summary>
        ActiveAlertVM ViewModel
        {
            get => BindingContext as ActiveAlertVM;
            set => BindingContext = value;
        }

        FlightPlanSummaryVm Summary { get; set; }

        public ActiveAlertPage(Dictionary<string, object> state)
        {
            if (!state.ContainsKey("FlightPlanSummaryVm"))
            {
                // Reports the missing summary as a tracked error event; the constructor does not
                // return here.
                var err = new System.ArgumentNullException("state", "Flight report summary not present");
                var expectedStateHasNotBeenPassedIn = new TrackErrorEvent("Flight report summary not present", err, nameof(ActiveAlertPage));
                expectedStateHasNotBeenPassedIn.Broadcast();
            }
            InitializeComponent();
            // The "as" cast gives null when the entry is not a FlightPlanSummaryVm.
            Summary = state["FlightPlanSummaryVm"] as FlightPlanSummaryVm;
            var alertsApiService = new AlertsApiService(HttpClientFactory.Instance);
            var clockApiService = new ApiClockService(HttpClientFactory.Instance);
            var flightReportApi = new FlightReportApiService(HttpClientFactory.Instance, DependencyService.Get<IDeviceDetailsService>());
            var pushService = DependencyService.Get<INativePushService>();
            var externalAppHandler = DependencyService.Get<IExternalAppHandler>();
            var locationService = new GeoLocationService();
            var localClockService = LocalClockService.Instance;
            ViewModel = new ActiveAlertWithToolBarVM(alertsApiService, flightReportApi, clockApiService, pushService, localClockService, Summary, externalAppHandler, locationService);
            // The constructor returns before setup finishes, so OnAppearing may run while setup is
            // still in progress.
            ViewModel.SetUp().FireAndForgetSafeAsync();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Loads the plan's alerts and, while they are live, keeps polling them.
            ViewModel?.OnAppearing().FireAndForgetSafeAsync();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Releases the overlay's subscriptions before the view model itself is disposed.
            SecondaryMenuOverlayView.Subscriptions.Dispose();
            ViewModel?.Dispose();
        }
    }
}
