/*
 * Hosts the fly-now flow for one flight feature, which it reads from a navigation state
 * dictionary. Each time the page appears it builds a new view model and passes it the feature
 * along with three page callbacks. One callback removes keyboard focus from two entries, one hides
 * or restores the first toolbar item, and one restyles the flight type buttons and shows or hides
 * the details form. When the page disappears it disposes that view model, and the back button asks
 * the view model to stop the process first.
 */
using System;
using System.Collections.Generic;
using TALRETRA.Guardian.Common.ExtendedGeoJson;
using TALRETRA.Guardian.Common.Interfaces;
using TALRETRA.Guardian.Common.Models;
using TALRETRA.Guardian.Common.PubSub;
using TALRETRA.Guardian.Common.Services;
using TALRETRA.Guardian.Common.Services.ExternalApis;
using TALRETRA.Guardian.Common.Settings;
using TALRETRA.Guardian.Common.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TALRETRA.Guardian.Common.Pages.Xaml
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FlyNowPageV2 : ContentPage
    {
        private ToolbarItem _toolbarItem;

        /// <summary>
        /// The setter ignores null, so BindingContext is never cleared through this property; the
        /// getter returns null whenever the context is not a FlyNowVMV2.
        /// </summary>
        private FlyNowVMV2 ViewModel
        {
            get => BindingContext as FlyNowVMV2;
            set
            {
                if (value != null)
                    BindingContext = value;
            }
        }

        private AAFeature FlightFeature { get; }

        public FlyNowPageV2(Dictionary<string, object> state)
        {
            if (!state.ContainsKey("FlightFeature"))
                new TrackErrorEvent("FlightFeature Not Present",
                    new ArgumentNullException(nameof(state), "Key FlightFeature not present"), nameof(FlyNowPageV2))
                    .Broadcast();
            // The missing-key check above only broadcasts an error and does not return; an absent
            // key or a value of another type yields a null FlightFeature.
            FlightFeature = state.TryGetValue("FlightFeature", out var flightFeature) ? flightFeature as AAFeature : null;
            NavigationPage.SetBackButtonTitle(this, TextResources.FlyNow_BackButton_Title);
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // A new view model is built on every appearance, replacing the one disposed in
            // OnDisappearing, so no state carries over between appearances.
            ViewModel = new FlyNowVMV2(new FlightReportApiService(HttpClientFactory.Instance,
                    DependencyService.Get<IDeviceDetailsService>()), NavigationService.Instance, HideKeyboard,
                ToggleActionBarShow, FlightFeature, UserService.Instance, FlightTypeSelected);

            // When this setting is off, the entry stays on screen but its placeholder marks it as
            // optional.
            if (Settings.Settings.ShowPilotLicenseNumberField == false)
            {
                PilotLicenseNumberEntry.Placeholder = TextResources.FlyNow_Optional;
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            ViewModel?.Dispose();
        }

        /// <summary>
        /// Recreational or Commercial marks that button "Success" and the other "Info", then shows
        /// the form; null resets both buttons to "Info" and hides the form; any other value leaves
        /// the page unchanged.
        /// </summary>
        private void FlightTypeSelected(FlightTypeEnum? newFlightType)
        {
            switch (newFlightType)
            {
                case FlightTypeEnum.Recreational:
                    RecreationalBtn.StyleClass = new List<string>() { "Success" };
                    CommercialBtn.StyleClass = new List<string>() { "Info" };
                    FlightDetailsForm.IsVisible = true;
                    break;
                case FlightTypeEnum.Commercial:
                    RecreationalBtn.StyleClass = new List<string>() { "Info" };
                    CommercialBtn.StyleClass = new List<string>() { "Success" };
                    FlightDetailsForm.IsVisible = true;
                    break;
                case null:
                    RecreationalBtn.StyleClass = new List<string>() { "Info" };
                    CommercialBtn.StyleClass = new List<string>() { "Info" };
                    FlightDetailsForm.IsVisible = false;
                    break;
            }
        }

        /// <summary>
        /// Toggles a single saved item: if any items are present, the first is saved and all are
        /// cleared; if none are present, the saved item is added back. Until an item has been
        /// saved, the restore branch does nothing.
        /// </summary>
        private void ToggleActionBarShow()
        {
            if (ToolbarItems.Count > 0)
            {
                _toolbarItem = ToolbarItems[0];
                ToolbarItems.Clear();
            }
            else if (_toolbarItem != null)
            {
                ToolbarItems.Add(_toolbarItem);
            }
        }

        private void HideKeyboard()
        {
            DescriptionEntry.Unfocus();
            TitleEntry.Unfocus();
        }

        protected override bool OnBackButtonPressed()
        {
            // Stopping is requested before the default back handling runs.
            ViewModel?.StopFlyNowProcess();
            return base.OnBackButtonPressed();
        }
    }
}
