/*
 * Pulls a flight feature out of the navigation state, then builds a new view model each time the
 * page appears and disposes it each time the page disappears. The view model gets two callbacks
 * from the page: one unfocuses both text entries and one shows or hides the toolbar item. Pressing
 * back stops the fly-now process before the normal back handling runs.
 */
using TALRETRA.Guardian.Common.Controls;
using TALRETRA.Guardian.Common.ExtendedGeoJson;
using TALRETRA.Guardian.Common.Interfaces;
using TALRETRA.Guardian.Common.PubSub;
using TALRETRA.Guardian.Common.Resources;
using TALRETRA.Guardian.Common.Services;
using TALRETRA.Guardian.Common.Services.ExternalApis;
using TALRETRA.Guardian.Common.ViewModels;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TALRETRA.Guardian.Common.Pages.Xaml
{
    public partial class FlyNowPageV1 : ContentPage
    {
        private FlyNowVMV1 ViewModel
        {
            get => BindingContext as FlyNowVMV1;
            // A null assignment is ignored, so the current binding context stays in place.
            set
            {
                if (value != null)
                {
                    BindingContext = value;
                }
            }
        }

        private ToolbarItem _toolbarItem;

        private AAFeature FlightFeature { get; }
        public FlyNowPageV1(Dictionary<string, object> state)
        {
            // A missing key only broadcasts an error event; construction carries on and
            // FlightFeature ends up null.
            if (!state.ContainsKey("FlightFeature"))
            {
                var trackEvent = new TrackErrorEvent("FlightFeature Not Present", new ArgumentNullException("state", "Key FlightFeature not present"), "FlyNowPageV1", null);
                trackEvent.Broadcast();
            }

            // The `as` cast also gives null when the key holds a value of some other type.
            FlightFeature = state.TryGetValue("FlightFeature", out var flightFeature) ? flightFeature as AAFeature : null;
            NavigationPage.SetBackButtonTitle(this, TextResources.FlyNow_BackButton_Title);

            InitializeComponent();
        }


        protected override void OnAppearing()
        {
            base.OnAppearing();

            // A fresh instance is needed on every appearance because OnDisappearing disposes the
            // previous one.
            ViewModel = new FlyNowVMV1(new FlightReportApiService(HttpClientFactory.Instance, DependencyService.Get<IDeviceDetailsService>()), NavigationService.Instance,
                HideKeyboard, ToggleActionBarShow, FlightFeature, UserService.Instance);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            ViewModel?.Dispose();
        }

        private void ToggleActionBarShow()
        {
            //Hide Action bar item
            if (ToolbarItems.Count > 0)
            {
                // The first item is kept so a later call can add it back; any other items are
                // dropped by the Clear.
                _toolbarItem = ToolbarItems[0];
                ToolbarItems.Clear();
            }
            else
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
            // Stopping happens before the base call, which carries out the navigation back.
            ViewModel?.StopFlyNowProcess();
            return base.OnBackButtonPressed();
        }
    }
}
