/*
 * Builds the flight report detail page from a navigation state dictionary. The constructor takes
 * out the flight plan summary, sets up the item templates and creates the API services. Depending
 * on settings, it also creates an active alert view model and hides the drive navigation button,
 * then sets a FlightReportDetailVM as the binding context. The lifecycle overrides and event
 * handlers forward to those view models and start their async work without awaiting it.
 */
using TALRETRA.Lib.FlightService.PublicTypes.Flight;
using TALRETRA.Guardian.Common.Controls;
using TALRETRA.Guardian.Common.Extensions;
using TALRETRA.Guardian.Common.Interfaces;
using TALRETRA.Guardian.Common.PubSub;
using TALRETRA.Guardian.Common.Services;
using TALRETRA.Guardian.Common.Services.ExternalApis;
using TALRETRA.Guardian.Common.Services.Instructions;
using TALRETRA.Guardian.Common.Services.Flight;
using TALRETRA.Guardian.Common.Settings;
using TALRETRA.Guardian.Common.ViewModels;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using GeoAPI.Geometries;
using TALRETRA.Guardian.Common.Models;
using GeoJSON.Net.Geometry;
using NetTopologySuite.Geometries;
using GeoJSON.Net.Feature;

namespace TALRETRA.Guardian.Common.Pages.Xaml
{
    public partial class FlightReportDetailPageV2 : ContentPage
    {
        /// <summary>
        /// Reads and writes BindingContext, so it is null whenever the context holds anything other
        /// than a FlightReportDetailVM.
        /// </summary>
        public FlightReportDetailVM ViewModel
        {
            get => BindingContext as FlightReportDetailVM;
            set => BindingContext = value;
        }

        private FlightPlanSummaryVm Summary { get; set; }

        /// <summary>
        /// Stays null unless ShowAirSpaceAlert is on, which is why the lifecycle calls reach it
        /// through the null-conditional operator.
        /// </summary>
        private ActiveAlertVM ActiveAlertViewVM { get; set; }

        public FlightReportDetailPageV2(Dictionary<string, object> state)
        {
            // A missing summary is reported by broadcasting a TrackErrorEvent, and construction
            // carries on afterwards.
            if(!state.ContainsKey("FlightPlanSummaryVm"))
            {
                new TrackErrorEvent("Flight report summary not present", new ArgumentNullException(nameof(state), "Flight report summary not present"), "ActiveAlertPage").Broadcast();
            }

            Summary = state["FlightPlanSummaryVm"] as FlightPlanSummaryVm;
            // Centroid of the plan's GeoJSON feature geometry. Any null link in the chain, or a
            // centroid that is not an IPoint, leaves it null. It is set before InitializeComponent
            // runs.
            CustomMap.FlightReportCentroid = Summary?.Plan?.Feature?.FeatureToGeometry()?.Centroid as IPoint;

            InitializeComponent();
            // The facility cards, their cost lines and the alert history are built by the page's
            // own templates.
            BindableLayout.SetItemTemplate(FacilityCards, new DataTemplate(new FacilitySummaryTemplate().LoadDataTemplate));
            BindableLayout.SetItemTemplate(HistoricFacilityCards, new DataTemplate(CreateFacilitySummaryView));
            BindableLayout.SetItemTemplate(AlertHistory, CreateAlertHistoryItemTemplate());

            var reportService = new FlightReportApiService(
                HttpClientFactory.Instance,
                DependencyService.Get<IDeviceDetailsService>()
            );
            var alertsService = new AlertsApiService(HttpClientFactory.Instance);
            var browserHandler = DependencyService.Get<IExternalAppHandler>();

            if (Settings.Settings.ShowAirSpaceAlert)
            {
                var clockService = new ApiClockService(HttpClientFactory.Instance);
                var locationService = new GeoLocationService();
                var localClock = LocalClockService.Instance;

                ActiveAlertViewVM = new ActiveAlertVM(alertsService, clockService, localClock, Summary, locationService);
            }

            if (!Settings.Settings.ShowDriveNavigationButton)
            {
                ToolbarItems.Remove(DriveNavigationButton);
            }

            // With the setting on, the button is still removed for cancelled or completed flights,
            // so it shows only when neither flag is set.
            if (Settings.Settings.ShowDriveNavigationButton && (Summary.IsCancelled || Summary.IsCompleted))
            {
                ToolbarItems.Remove(DriveNavigationButton);
            }

            // The alert view model is passed in through the initializer, so the report view model
            // receives null when airspace alerts are off.
            ViewModel = new FlightReportDetailVM(alertsService, reportService, Summary, browserHandler, FlightService.Instance, FlightInstructionService.Instance, NavigationService.Instance, UserService.Instance)
            {
                ActiveAlertViewVM = ActiveAlertViewVM
            };
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            
            // Neither call is awaited, so OnAppearing returns before their loading finishes.
            ViewModel.OnAppearing().FireAndForgetSafeAsync();
            ActiveAlertViewVM?.OnAppearing().FireAndForgetSafeAsync();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            ViewModel?.OnDisappearing().FireAndForgetSafeAsync();
            ActiveAlertViewVM?.OnDisappearing();
        }

        private void InstructionTapped(object sender, EventArgs eventArgs)
        {
            // Wraps the tap gesture's parameter as the item of an ItemTappedEventArgs, with a null
            // group and index 0, so the view model's list-tap handler also serves taps from the
            // gesture recognizer.
            ViewModel.InstructionTapped(sender, new ItemTappedEventArgs(null, ((TappedEventArgs)eventArgs).Parameter, 0));
        }

        private void RealTimeMonitor_OnToggled(object sender, ToggledEventArgs e)
        {
            // The toggle's async work is started and not awaited.
            ViewModel.ToggleAirspaceAlerts(sender, e).FireAndForgetSafeAsync();
        }
    }
}
