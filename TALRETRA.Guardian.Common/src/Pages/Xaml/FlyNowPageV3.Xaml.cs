/*
 * Builds a flight-report creation page from a state dictionary handed over at navigation and hands
 * the form logic to a FlyNowVMV2 view model. The view model gets callbacks into this page, for
 * hiding the keyboard, toggling the toolbar, restyling the flight type and operation mode buttons,
 * and scrolling to the top when the step changes. An optional regulations view from settings is
 * placed at the top of the form. The back button, the appearing event and the e-commerce switches
 * call back into the view model. Controls are created by InitializeComponent, so it must run
 * before the view model, whose callbacks touch them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TALRETRA.Guardian.Common.ExtendedGeoJson;
using TALRETRA.Guardian.Common.Interfaces;
using TALRETRA.Guardian.Common.Models;
using TALRETRA.Guardian.Common.Pages.Xaml;
using TALRETRA.Guardian.Common.PubSub;
using TALRETRA.Guardian.Common.Services;
using TALRETRA.Guardian.Common.Services.ExternalApis;
using TALRETRA.Guardian.Common.Settings;
using TALRETRA.Guardian.Common.ViewModels;
using TALRETRA.Lib.FlightService.PublicTypes.Approvers.FlightPlan;
using Humanizer;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TALRETRA.Guardian.Common.Pages.Xaml
{
    public partial class FlyNowPageV3 : ContentPage
    {
        private ToolbarItem _toolbarItem;
        private readonly View _regulationsPage;
        private bool _forcedApprovalsDisplayed;
        private bool _eCommerceAlertDisplayed;

        /// <summary>
        /// Readonly, so it can only be set in the constructor from the optional
        /// "isInCreationProcess" state key; it is then passed on to the view model.
        /// </summary>
        private readonly bool _isInCreationProcess = false;
        /// <summary>
        /// The setter ignores null, so the page keeps its previous binding context. It binds both
        /// the page and the regulations view to the same view model, then has the view model set up
        /// its approvals preview handler.
        /// </summary>
        private FlyNowVMV2 ViewModel {
            get => BindingContext as FlyNowVMV2;
            set
            {
                if (value == null)
                    return;
                BindingContext = value;
                // The constructor assigns _regulationsPage only after setting ViewModel, so during
                // construction this branch is skipped.
                if (_regulationsPage != null)
                    _regulationsPage.BindingContext = value;

                (BindingContext as FlyNowVMV2).SetupApprovalsPreviewEventHandler();
            }
        }
        private AAFeature FlightFeature { get;  }
        /// <summary>
        /// "ExpectedApprovals" and "RateCards" are optional state keys. When they are absent, these
        /// initializers leave empty lists, so the Any() calls below find nothing instead of
        /// failing.
        /// </summary>
        private List<FlightPlanApproval> ExpectedApprovals { get; } = new List<FlightPlanApproval>();
        private List<FacilityRateCardViewModel> ExternalFacilityRateCards { get; } = new List<FacilityRateCardViewModel>();
        public FlyNowPageV3(Dictionary<string,object> state)
        {
            if (!state.ContainsKey("FlightFeature"))
                new TrackErrorEvent(performingAction: "FlightFeature Not Present",
                        ex: new ArgumentNullException(paramName: nameof(state), "Key FlightFeature not present"),
                        callingClass: nameof(FlyNowPageV2),
                        plainErrorReason: null)
                    .Broadcast();
            
            // The missing-key check above only broadcasts an error and does not return; an absent
            // "FlightFeature" yields a null FlightFeature. "Plan" is read below with no check at all.
            FlightFeature = state.TryGetValue("FlightFeature", out var flightFeature) ? flightFeature as AAFeature : null;
            if (state.ContainsKey("ExpectedApprovals"))
            {
                ExpectedApprovals = state["ExpectedApprovals"] as List<FlightPlanApproval>;
            }

            if (state.ContainsKey(key: "RateCards"))
            {
                ExternalFacilityRateCards = state[key: "RateCards"] as List<FacilityRateCardViewModel>;
            }

            if (state.ContainsKey(key: "isInCreationProcess"))
            {
                // This is an unboxing cast, so the stored value must be a bool. Any other type
                // throws InvalidCastException.
                _isInCreationProcess = (bool)state[key: "isInCreationProcess"];
            }
            InitializeComponent();

            // The lambdas capture this page, so the view model drives page-only UI without holding
            // references to controls. "allowFlightReportStartInPast" counts as false when the key
            // is missing.
            ViewModel = new FlyNowVMV2(flightReportApiService: new FlightReportApiService(HttpClientFactory.Instance, deviceDetailsService: DependencyService.Get<IDeviceDetailsService>()),
                navigationService: NavigationService.Instance,
                hideKeyboardAction: () => HideKeyboard(),
                toggleActionBarShow: () => ToggleActionBarShow(),
                flightfeature: FlightFeature,
                _userService: UserService.Instance,
                flightTypeSelected: t => FlightTypeSelected(t),
                flightOperationModeSelected: o => FlightOperationModeSelected(o),
                currentStepChanged: () => CurrentStepChanged(),
                plan: state["Plan"] as FlightReportSummary,
                allowFlightReportStartInPast: state.ContainsKey(key: "allowFlightReportStartInPast") && (bool) state[key: "allowFlightReportStartInPast"],
                isInCreationProcess: _isInCreationProcess,
                rateCards: ExternalFacilityRateCards,
                userMessageViewId: UserMessageView.UserMessageViewId)
            {
                // ForceApprovals is true as soon as the caller passed at least one expected
                // approval.
                WillHaveTransponder = true,
                ForceApprovals = ExpectedApprovals.Any()
            };
            
            // When settings supply a regulations view, it goes first in RegulationsStackLayout.
            // ForceLayout makes the scroll view measure its content again after the insert.
            _regulationsPage = Settings.Settings.CreateFlightReportRegulationsPage;
            
            if (_regulationsPage != null)
            {
                RegulationsStackLayout.Children.Insert(index: 0, item: _regulationsPage);
                MainScrollView.ForceLayout();
            }
        }
        
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // When the pilot licence field setting is off, the entry's placeholder marks it as
            // optional.
            if (!Settings.Settings.ShowPilotLicenseNumberField)
            {
                PilotLicenseNumberEntry.Placeholder = TextResources.FlyNow_Optional;
            }
            // OnAppearing fires each time the page becomes visible again, for example after a
            // pushed page is popped. The flag makes the forced approvals notice appear at most
            // once per page instance.
            if (Settings.Settings.AllowApprovalInfoShortcut && 
                ExpectedApprovals.Any() && 
                !_forcedApprovalsDisplayed)
            {
                ViewModel.ShowForcedApprovalsNotice();
                _eCommerceAlertDisplayed = true;
                _forcedApprovalsDisplayed = true;
            }
        }
        
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }


        /// <summary>
        /// The "Success" style marks the chosen button and "LightInfo" the other one. Choosing
        /// Recreational, for example, gives RecreationalBtn "Success" and CommercialBtn "LightInfo"
        /// and shows the details form. Null clears both buttons and hides the form. Any other enum
        /// value matches no case, so nothing changes.
        /// </summary>
        private void FlightTypeSelected(FlightTypeEnum? newFlightType)
        {
            switch (newFlightType)
            {
                case FlightTypeEnum.Recreational:
                    RecreationalBtn.StyleClass = new List<string>() { "Success" };
                    CommercialBtn.StyleClass = new List<string>() { "LightInfo" };
                    FlightDetailsForm.IsVisible = true;
                    break;
                case FlightTypeEnum.Commercial:
                    RecreationalBtn.StyleClass = new List<string>() { "LightInfo" };
                    CommercialBtn.StyleClass = new List<string>() { "Success" };
                    FlightDetailsForm.IsVisible = true;
                    break;
                case null:
                    RecreationalBtn.StyleClass = new List<string>() { "LightInfo" };
                    CommercialBtn.StyleClass = new List<string>() { "LightInfo" };
                    FlightDetailsForm.IsVisible = false;
                    break;
            }
        }

        /// <summary>
        /// It works like FlightTypeSelected with three buttons. Unspecified and null hide the
        /// details form but leave the visibility of the same-location toggle as it was.
        /// </summary>
        private void FlightOperationModeSelected(FlightOperationModeEnum? newFlightOperationMode)
        {
            switch (newFlightOperationMode)
            {
                case FlightOperationModeEnum.VLOS:
                    VLOSBtn.StyleClass = new List<string>() { "Success" };
                    EVLOSBtn.StyleClass = new List<string>() { "LightInfo" };
                    BVLOSBtn.StyleClass = new List<string>() { "LightInfo" };
                    FlightDetailsForm.IsVisible = true;
                    TakeOffLandingSameLocationToggle.IsVisible = true;
                    break;
                case FlightOperationModeEnum.EVLOS:
                    VLOSBtn.StyleClass = new List<string>() { "LightInfo" };
                    EVLOSBtn.StyleClass = new List<string>() { "Success" };
                    BVLOSBtn.StyleClass = new List<string>() { "LightInfo" };
                    FlightDetailsForm.IsVisible = true;
                    TakeOffLandingSameLocationToggle.IsVisible = true;
                    break;
                case FlightOperationModeEnum.BVLOS:
                    VLOSBtn.StyleClass = new List<string>() { "LightInfo" };
                    EVLOSBtn.StyleClass = new List<string>() { "LightInfo" };
                    BVLOSBtn.StyleClass = new List<string>() { "Success" };
                    FlightDetailsForm.IsVisible = true;
                    TakeOffLandingSameLocationToggle.IsVisible = true;
                    break;
                case FlightOperationModeEnum.Unspecified:
                case null:
                    VLOSBtn.StyleClass = new List<string>() { "LightInfo" };
                    EVLOSBtn.StyleClass = new List<string>() { "LightInfo" };
                    BVLOSBtn.StyleClass = new List<string>() { "LightInfo" };
                    FlightDetailsForm.IsVisible = false;
                    break;
            }
        }

        private void CurrentStepChanged()
        {
            // The scroll is a UI call, so it is marshalled to the main thread. The returned task
            // is not awaited.
            Device.BeginInvokeOnMainThread(() => MainScrollView.ScrollToAsync(0, 0, true));
        }

        /// <summary>
        /// Each call flips the toolbar. If items exist, the first one is stored and all are
        /// removed. With two items, only the first comes back on the next call. If the toolbar is
        /// empty, the stored item is added again.
        /// </summary>
        private void ToggleActionBarShow()
        {
            if (ToolbarItems.Count > 0)
            {
                _toolbarItem = ToolbarItems[0];
                ToolbarItems.Clear();
            }
            else if (_toolbarItem != null)
                ToolbarItems.Add(_toolbarItem);
        }

        private void HideKeyboard()
        {
            DescriptionEntry.Unfocus();

            TitleEntry.Unfocus();
        }

        protected override bool OnBackButtonPressed()
        {
	        // While the creation form is showing, back cancels the form and disposes the view
	        // model. Returning true consumes the press, so the page is not popped. Otherwise the
	        // fly-now process is stopped and the default back handling runs.
	        if (ViewModel?.ShowCreationForm ?? false)
	        {
		        ViewModel?.CancelClickedCmd.Execute(null);
                ViewModel?.Dispose();
		        return true;
	        }
	        else
	        {
		        ViewModel?.StopFlyNowProcess();
		        return base.OnBackButtonPressed();
	        }
        }
        
        /// <summary>
        /// Each rate row's switch has a parent bound to that row's RateDetailsViewModel. Turning it
        /// on updates the order total using the row's UniqueId. Turning it off recomputes the
        /// payment summary.
        /// </summary>
        private void ECommerceSwitchToggled(object sender, ToggledEventArgs e)
        {
	        Switch switchComponent = sender as Switch;
	        RateDetailsViewModel rateDetails = switchComponent.Parent.BindingContext as RateDetailsViewModel;
	        if (e.Value)
	        {
		        ViewModel.UpdateOrderTotal(rateDetails.UniqueId);
	        }
	        else
	        {
		        ViewModel.UpdatePaymentSummary();
	        }
        }
    }
}
