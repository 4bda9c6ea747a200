/*
 * Builds the flight report detail screen from a navigation state dictionary: it takes the flight
 * plan summary, sets the map's report centroid from the plan's geometry, then makes a view model
 * from API services and shared singletons and uses it as the binding context. Appearing starts the
 * view model's load without waiting; disappearing disposes the overlay subscriptions.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;
using TALRETRA.Guardian.Common;
using TALRETRA.Guardian.Common.Extensions;
using TALRETRA.Guardian.Common.Interfaces;
using TALRETRA.Guardian.Common.Models;
using TALRETRA.Guardian.Common.PubSub;
using TALRETRA.Guardian.Common.Services;
using TALRETRA.Guardian.Common.Services.ExternalApis;
using TALRETRA.Guardian.Common.ViewModels;

namespace TALRETRA.Guardian.Common.Pages.Xaml {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FlightReportDetailPage {
        public FlightReportDetailVM ViewModel {
            get { return BindingContext as FlightReportDetailVM; }
            set { BindingContext = value; }
        }

        FlightPlanSummaryVm Summary { get; set; }

        public FlightReportDetailPage(Dictionary<string, object> state) {
            // A missing summary key is only broadcast as an error event; the constructor carries
            // on.
            if (!state.ContainsKey("FlightPlanSummaryVm")) {
                new TrackErrorEvent(
                    "Flight report summary not present",
                    new ArgumentNullException("state", "Flight report summary not present"),
                    "ActiveAlertPage",
                    null
                ).Broadcast();
            }

            // The "as" cast gives null for an entry of another type.
            Summary = state["FlightPlanSummaryVm"] as FlightPlanSummaryVm;

            // The null-conditional chain leaves the centroid null when any part of the summary is
            // absent. It is set before InitializeComponent, so it is already in place when the
            // XAML controls are built.
            Controls.CustomMap.FlightReportCentroid = Summary?.Plan?.Feature?.FeatureToGeometry()?.Centroid;

            InitializeComponent();

            var reportService = new FlightReportApiService(HttpClientFactory.Instance, DependencyService.Get<IDeviceDetailsService>());
            var alertsService = new AlertsApiService(HttpClientFactory.Instance);
            var externalApp = DependencyService.Get<IExternalAppHandler>();
            ViewModel = new FlightReportDetailVM(alertsService, reportService, Summary, externalApp,
                Services.Flight.FlightService.Instance,
                Services.Instructions.FlightInstructionService.Instance,
                NavigationService.Instance, UserService.Instance);
        }

        protected override void OnAppearing() {
            base.OnAppearing();
            // The load runs without being awaited, so the page shows at once.
            ViewModel.OnAppearing().FireAndForgetSafeAsync();
        }

        protected override void OnDisappearing() {
            base.OnDisappearing();
            // Disposed on every hide, not only when the page closes.
            SecondaryMenuOverlayView.Subscriptions.Dispose();
        }
        
        void InstructionTapped(object sender, ItemTappedEventArgs e) {
            ViewModel.InstructionTapped(sender, e);   
        }
    }
}
