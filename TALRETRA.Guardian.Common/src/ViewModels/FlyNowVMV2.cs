/*
 * Drives a multi-step flight plan form. The constructor picks a step sequence in a shared
 * CurrentStepSummary. The Next and Previous commands move through that sequence with ChangeStep,
 * and each forward move must first pass ValidateStep for the step being left. On the last step
 * NextAsync creates a new flight report, or, when an existing plan was passed in outside the
 * creation flow, sends an update carrying only area, altitude and times. Selected rates from the
 * facility rate cards become payment summary items and a total, and altitude or timing changes
 * feed a throttled subscription that refetches the zone approvals preview; navigation, alerts,
 * busy messages and error tracking all go out as broadcast events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NodaTime;
using TALRETRA.Guardian.Common.Extensions;
using TALRETRA.Guardian.Common.ExtendedGeoJson;
using TALRETRA.Guardian.Common.Interfaces;
using TALRETRA.Guardian.Common.Models;
using TALRETRA.Guardian.Common.Models.ECommerce;
using TALRETRA.Guardian.Common.Pages.Xaml;
using TALRETRA.Guardian.Common.PubSub;
using TALRETRA.Guardian.Common.Services;
using TALRETRA.Guardian.Common.Services.ExternalApis;
using TALRETRA.Guardian.Common.Services.Flight;
using TALRETRA.Lib.FlightService.PublicTypes.Approvers.FlightPlan;
using TALRETRA.Lib.FlightService.PublicTypes.FlightPlan;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace TALRETRA.Guardian.Common.ViewModels
{
    /// <summary>
    /// The step-by-step flight plan form: flight, pilot and aircraft details, approval services to
    /// pay for and declarations, then the plan is created (or, for an existing plan, updated).
    /// </summary>
    public class FlyNowVMV2 : FlyNowVM
    {
        /// <summary>
        /// Called with every value FlightType is set to, null included; the callback itself may be
        /// null.
        /// </summary>
        private readonly Action<FlightTypeEnum?> _flightTypeSelected;
        /// <summary>
        /// Works the same as _flightTypeSelected, but for FlightOperationMode; optional.
        /// </summary>
        private readonly Action<FlightOperationModeEnum?> _flightOperationModeSelected;
        /// <summary>
        /// Invoked after each step change, once all step-dependent properties have been notified.
        /// </summary>
        private readonly Action _currentStepChanged;
        /// <summary>
        /// Passed to ValidateTitleAndTiming on the flight detail step to decide whether a start
        /// time in the past is accepted.
        /// </summary>
        private readonly bool _allowFlightReportStartInPast;
        /// <summary>
        /// Makes IsEditing false even when a plan is passed in, so the form follows the creation
        /// path and the plan is not loaded into the fields.
        /// </summary>
        private readonly bool _isInCreationProcess;
        /// <summary>
        /// Identifies the view in which RefreshApprovalsPreview shows and hides its busy messages.
        /// </summary>
        private readonly string _userMessageViewId;
        /// <summary>
        /// Holds the step sequence and the current position; its StepMode is set once in the
        /// constructor and every step-related property reads from it.
        /// </summary>
        private readonly CurrentStepSummary _steps = new CurrentStepSummary();

        private FlightTypeEnum? _flightType;
        private FlightOperationModeEnum? _flightOperationMode;
        /// <summary>
        /// Interpreted in _altitudeUnits; null until the default setting or the user supplies a
        /// value.
        /// </summary>
        private double? _maxAltitude;
        /// <summary>
        /// Meters unless the default setting says otherwise; LoadPlan switches it to feet.
        /// </summary>
        private AltitudeUnits _altitudeUnits;
        private bool _willHaveTransponder;
        private bool _takeOffLandingSameLocation;
        private bool _localFlightObstacle;
        private string _exploitationPermit;
        private string _rocNumber;
        private string _iltNumber;
        private AirframeTypePickerItem _selectedAirframe;
        private bool _termsAccepted;
        /// <summary>
        /// Starts empty so OrderTotal and HasPaymentSummary work before any rate is picked.
        /// </summary>
        private List<Item> _paymentSummaryItems = new List<Item>();
        /// <summary>
        /// Stays null until the first successful approvals lookup; a failed lookup keeps the
        /// previous value.
        /// </summary>
        private ApprovalsPreview _approvalsPreview;

        /// <summary>
        /// Order matters here: RateCards must be filled before the step mode is chosen, and
        /// LoadPlan runs after the defaults so an edited plan's values overwrite them.
        /// </summary>
        public FlyNowVMV2(FlightReportApiService flightReportApiService, NavigationService navigationService,
            Action hideKeyboardAction, Action toggleActionBarShow, AAFeature flightfeature, IUserService _userService,
            Action<FlightTypeEnum?> flightTypeSelected,
            Action<FlightOperationModeEnum?> flightOperationModeSelected = null,
            Action currentStepChanged = null,
            FlightReportSummary plan = null,
            bool allowFlightReportStartInPast = false,
            bool isInCreationProcess = false,
            List<FacilityRateCardViewModel> rateCards = null,
            string userMessageViewId = null)
            : base(flightReportApiService, navigationService, hideKeyboardAction, toggleActionBarShow, flightfeature, _userService)
        {
            _flightTypeSelected = flightTypeSelected;
            _flightOperationModeSelected = flightOperationModeSelected;
            _currentStepChanged = currentStepChanged;
            _allowFlightReportStartInPast = allowFlightReportStartInPast;
            _isInCreationProcess = isInCreationProcess;
            _userMessageViewId = userMessageViewId;
            Plan = plan;
            // Hidden cards are dropped here, so they never count toward the e-commerce step, the
            // payment summary or UpdateOrderTotal; a null list becomes an empty one.
            RateCards = rateCards?.Where(r => r.IsVisible).ToList() ?? new List<FacilityRateCardViewModel>();

            // A missing default leaves the altitude empty, which the flight detail step then
            // rejects, and the units fall back to meters.
            var defaultAltitude = Settings.Settings.Current.DefaultMaxAltitude;
            _maxAltitude = defaultAltitude?.Value;
            _altitudeUnits = defaultAltitude?.Units ?? AltitudeUnits.Meters;
            // Preselects the airframe stored for the user; null when no picker item matches it.
            _selectedAirframe = AirframeTypes.FirstOrDefault(a => a.Value == UserService.DroneAirframe);
            Declarations = Settings.Settings.Current.SubmitFlightDeclarations.Select(d => new FlyNowDeclaration(d)).ToList();
            // Durations are in minutes (LoadPlan compares them with a minute count), so this
            // preselects one hour, or nothing if no such option exists.
            SelectedDuration = Durations.FirstOrDefault(d => d.Value == 60);

            if (IsEditing)
            {
                // The altitude is written straight to the fields, so loading raises no altitude
                // notification and no approvals refresh at this point.
                LoadPlan(plan);
                // Editing always uses StepMode.Default, whatever the rate cards or settings say.
                _steps.StepMode = StepMode.Default;
            }
            else
            {
                // The e-commerce step is added only when e-commerce is enabled and some visible
                // card actually has rates; otherwise the confirm setting decides between the two
                // plain approval flows.
                _steps.StepMode = RateCards.Any(r => r.RateCard?.Rates?.Any() == true) && Settings.Settings.EnableECommerce
                    ? StepMode.ApprovalFlowWithECommerceStep
                    : Settings.Settings.Current.EnableConfirmStepInFlightPlanCreationProcess
                        ? StepMode.ApprovalFlowWithConfirm
                        : StepMode.ApprovalFlow;
            }

            SelectRecreationalCmd = new Command(() => FlightType = FlightTypeEnum.Recreational);
            SelectCommercialCmd = new Command(() => FlightType = FlightTypeEnum.Commercial);
            // A parameter that doesn't parse clears the mode to null, which the flight detail step
            // rejects whenever the mode buttons are shown.
            SelectFlightOperationModeCmd = new Command<string>(mode =>
                FlightOperationMode = Enum.TryParse(mode, out FlightOperationModeEnum parsed) ? parsed : (FlightOperationModeEnum?)null);
            NextCmd = new Command(async () => await NextAsync());
            // Moving back never validates; only forward moves do.
            PreviousCmd = new Command(() => ChangeStep(_steps.PreviousStep));
            CancelClickedCmd = new Command(ConfirmCancel);
            EditVolumeCmd = new Command(EditVolume);
            // Back to the map the form was opened from, which keeps the area it shows and its map data.
            ReturnToMapCmd = new Command(() => new NavigationEvent { ClearModals = true, ResetNavigationStack = true }.Broadcast());
            // Opens the plan just created, using the id the base class holds; does nothing while
            // that id is empty.
            ViewMissionDetailsCmd = new Command(async () => await ShowPlanDetails(CreatedFlightPlanId, false));
            OpenTermsCmd = new Command<string>(async url =>
            {
                // Blank links are ignored; anything else goes to the platform launcher as given.
                if (!string.IsNullOrWhiteSpace(url))
                {
                    await Launcher.OpenAsync(url);
                }
            });
            OpenEmailLink = new Command<string>(async email =>
            {
                if (!string.IsNullOrWhiteSpace(email))
                {
                    // The mailto: prefix makes the launcher hand the address to a mail app.
                    await Launcher.OpenAsync("mailto:" + email);
                }
            });
            ECommerceHelpTextCmd = new Command(() =>
                ShowValidationError(TextResources.FlyNow_Alert_ECommerceTitle, TextResources.FlyNow_Alert_ECommerceText));
        }

        public FlightReportSummary Plan { get; }

        /// <summary>
        /// A plan alone isn't enough: during the creation flow it is treated as new and submitted
        /// through CreatePlan.
        /// </summary>
        public bool IsEditing => Plan != null && !_isInCreationProcess;

        public bool ForceApprovals { get; set; }

        public ApprovalsPreview ApprovalsPreview
        {
            get => _approvalsPreview;
            private set
            {
                _approvalsPreview = value;
                OnPropChanged();
            }
        }

        #region Steps

        /// <summary>
        /// Cast from the step summary's type; all the Is...Step flags derive from it and are
        /// refreshed together in ChangeStep.
        /// </summary>
        public FlyNowStep CurrentStep => (FlyNowStep)_steps.CurrentStepType;
        public bool IsFlightDetailStep => CurrentStep == FlyNowStep.FlightDetail;
        public bool IsPilotDetailStep => CurrentStep == FlyNowStep.PilotDetail;
        public bool IsAircraftDetailStep => CurrentStep == FlyNowStep.AircraftDetail;
        public bool IsECommerceStep => CurrentStep == FlyNowStep.ECommerceDetail;
        public bool IsConfirmStep => CurrentStep == FlyNowStep.Confirm;
        public bool IsFirstStep => _steps.IsFirstStep;
        public bool IsLastStep => _steps.IsLastStep;

        public string FormHeader => IsEditing ? TextResources.FlyNow_FormHeaderEdit : TextResources.FlyNow_FormHeader;

        /// <summary>
        /// The step index is zero-based, so on the second of four steps the header format receives
        /// 2 and 4.
        /// </summary>
        public string StepHeader => string.Format(CurrentStep switch
        {
            FlyNowStep.FlightDetail => TextResources.FlyNow_FlightDetailsHeaderFormat,
            FlyNowStep.PilotDetail => TextResources.FlyNow_PilotDetailsHeaderFormat,
            FlyNowStep.AircraftDetail => TextResources.FlyNow_AircraftDetailsHeaderFormat,
            FlyNowStep.Confirm => TextResources.FlyNow_ConfirmHeaderFormat,
            _ => TextResources.FlyNow_UnknownStepHeaderFormat
        }, _steps.CurrentStep + 1, _steps.AmountOfSteps);

        /// <summary>
        /// Only the last step shows Update or Submit, depending on IsEditing.
        /// </summary>
        public string NextButtonText => !IsLastStep
            ? TextResources.FlyNow_Next
            : IsEditing ? TextResources.FlyNow_Update : TextResources.FlyNow_Submit;

        public ICommand NextCmd { get; }
        public ICommand PreviousCmd { get; }
        public ICommand CancelClickedCmd { get; }
        public ICommand EditVolumeCmd { get; }
        public ICommand ReturnToMapCmd { get; }
        public ICommand ViewMissionDetailsCmd { get; }

        /// <summary>
        /// Area editing is offered only for new plans, and only when the setting allows it.
        /// </summary>
        public bool ShowEditVolume => !IsEditing && Settings.Settings.Current.EnableEditPlanAreaInCreationFlow;

        /// <summary>
        /// Computed properties don't notify on their own, so every property that depends on the
        /// current step is raised here after the move. A new step-dependent property must be added
        /// to this list, or its bindings won't update.
        /// </summary>
        private void ChangeStep(Action move)
        {
            HideKeyboardAction?.Invoke();
            move();
            foreach (var name in new[] { nameof(CurrentStep), nameof(IsFlightDetailStep), nameof(IsPilotDetailStep),
                         nameof(IsAircraftDetailStep), nameof(IsECommerceStep), nameof(IsConfirmStep), nameof(IsFirstStep),
                         nameof(IsLastStep), nameof(StepHeader), nameof(NextButtonText) })
            {
                OnPropChanged(name);
            }

            _currentStepChanged?.Invoke();
        }

        /// <summary>
        /// Validates only the step being left. Earlier steps were checked when they were passed,
        /// and Previous skips validation, so a field changed after going back is checked again on
        /// the way forward.
        /// </summary>
        private async Task NextAsync()
        {
            var error = ValidateStep(CurrentStep);
            if (error != null)
            {
                ShowValidationError(TextResources.FlyNow_Next_Error_AlertTitle, error);
                return;
            }

            if (!IsLastStep)
            {
                ChangeStep(_steps.NextStep);
                return;
            }

            if (IsEditing)
            {
                await UpdatePlan();
            }
            else
            {
                await CreatePlan();
            }
        }

        /// <summary>
        /// Returns the message of the first failing rule, or null when the step may be left; checks
        /// run in order, so only one message is shown at a time.
        /// </summary>
        private string ValidateStep(FlyNowStep step)
        {
            switch (step)
            {
                case FlyNowStep.FlightDetail:
                    // Flight type and operation mode are only required for new plans.
                    if (!IsEditing && FlightType == null)
                        return TextResources.FlyNow_ValidationError_PleaseSpecifyCommercialOrRecreational;
                    if (!IsEditing && ShowFlightOperationModeButtons && FlightOperationMode is null or FlightOperationModeEnum.Unspecified)
                        return TextResources.FlyNow_ValidationError_PleaseSpecifyOperationMode;
                    // Catches both an empty field and non-positive values: 0 fails and 0.5 passes.
                    if (MaxAltitude is null or <= 0)
                        return Settings.Settings.Current.MaxAltitudeValidationFailText;
                    // With the altitude valid, the outcome rests on the base title and timing
                    // checks.
                    return ValidateTitleAndTiming(_allowFlightReportStartInPast);
                case FlyNowStep.PilotDetail:
                    if (Settings.Settings.ShowPilotLicenseNumberField && string.IsNullOrWhiteSpace(PilotLicenseNumber))
                        return TextResources.FlyNow_ValidationError_LicenseNumberRequired;
                    if (Settings.Settings.ShowRocNumberField && string.IsNullOrWhiteSpace(RocNumber))
                        return TextResources.FlyNow_ValidationError_RocNumberRequired;
                    if (Settings.Settings.ShowIltNumberField && string.IsNullOrWhiteSpace(IltNumber))
                        return TextResources.FlyNow_ValidationError_IltNumberRequired;
                    if (ShowOrganizationFields && string.IsNullOrWhiteSpace(OrganizationName))
                        return TextResources.FlyNow_ValidationError_OrganizationNameRequired;
                    // Email is optional; when given it only has to contain an @, so a@b passes and
                    // ab fails.
                    if (ShowOrganizationFields && !string.IsNullOrWhiteSpace(OrganizationEmail) && !OrganizationEmail.Contains("@"))
                        return TextResources.FlyNow_ValidationError_OrganizationEmailInvalid;
                    if (ShowOrganizationFields && Settings.Settings.Current.IsOrgPhoneNumberMandatory && string.IsNullOrWhiteSpace(OrganizationPhone))
                        return TextResources.FlyNow_ValidationError_OrganizationPhoneInvalid;
                    return null;
                case FlyNowStep.AircraftDetail:
                    // Each aircraft rule applies only when its field is shown or required by
                    // settings.
                    if (ShowAirframeWeightMakeAndModelFields && (string.IsNullOrWhiteSpace(DroneMake) || string.IsNullOrWhiteSpace(DroneModel)))
                        return TextResources.FlyNow_ValidationError_MakeAndModelRequired;
                    if (ShowAirframeWeightMakeAndModelFields && (DroneWeight is null or <= 0))
                        return TextResources.FlyNow_ValidationError_DroneWeightRequired;
                    if (ShowAirframeWeightMakeAndModelFields && SelectedAirframe == null)
                        return TextResources.FlyNow_ValidationError_DroneAirframeRequired;
                    if (Settings.Settings.RequireDroneRegistration && string.IsNullOrWhiteSpace(DroneRegistration))
                        return TextResources.FlyNow_ValidationError_DroneRegistrationRequired;
                    return null;
                case FlyNowStep.ECommerceDetail:
                    // Terms only have to be accepted when at least one paid item is selected; with
                    // nothing selected this step passes.
                    return PaymentSummaryItems.Any() && !TermsAccepted ? TextResources.FlyNow_ECommerce_TermsAndConditionsText : null;
                case FlyNowStep.Confirm:
                    // An empty declarations list passes, since All is true when there are no
                    // items.
                    return Declarations.All(d => d.IsConfirmed) ? null : TextResources.FlyNow_ValidationError_DeclarationsNotChecked;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Nothing is stopped until the user accepts; choosing to stay leaves all state untouched.
        /// </summary>
        private void ConfirmCancel()
        {
            new UserAlertEvent
            {
                Title = TextResources.FlyNow_Cancel,
                Message = TextResources.FlyNow_Alert_ConfirmCancel,
                AcceptButtonText = TextResources.FlyNow_Alert_BackToMap,
                CancelButtonText = TextResources.FlyNow_Alert_StayOnForm,
                CompletedAction = leave =>
                {
                    if (leave)
                    {
                        // The process is stopped before the modal is closed.
                        StopFlyNowProcess();
                        new NavigationEvent { GoBackOrClearLastModal = true }.Broadcast();
                    }
                }
            }.Broadcast();
        }

        /// <summary>
        /// Back to the map to change the area; the map opens this form again when done.
        /// </summary>
        private void EditVolume()
        {
            // Closes this form first, then opens the map in area-edit mode with the current
            // feature and the creation flag set.
            new NavigationEvent { GoBackOrClearLastModal = true }.Broadcast();
            new NavigationEvent
            {
                NavigateToPage = typeof(SafetyMapPage),
                NavigateParams = new Dictionary<string, object>
                {
                    ["isEditMode"] = true,
                    ["isInCreationProcess"] = true,
                    ["isEditVolume"] = true,
                    ["aaFeature"] = FlightFeature
                }
            }.Broadcast();
        }

        #endregion

        #region Flight details

        /// <summary>
        /// The callback runs on every set, even when the value hasn't changed.
        /// </summary>
        public FlightTypeEnum? FlightType
        {
            get => _flightType;
            set
            {
                _flightType = value;
                OnPropChanged();
                _flightTypeSelected?.Invoke(value);
            }
        }

        public ICommand SelectRecreationalCmd { get; }
        public ICommand SelectCommercialCmd { get; }

        public bool ShowFlightOperationModeButtons => Settings.Settings.Current.EnableFlightOperationModeButtons;

        public FlightOperationModeEnum? FlightOperationMode
        {
            get => _flightOperationMode;
            set
            {
                _flightOperationMode = value;
                OnPropChanged();
                _flightOperationModeSelected?.Invoke(value);
            }
        }

        /// <summary>
        /// Parameter: "VLOS", "EVLOS" or "BVLOS".
        /// </summary>
        public ICommand SelectFlightOperationModeCmd { get; }

        /// <summary>
        /// Each change also goes through OnTimingChanged, so the approvals preview refreshes for
        /// the new altitude.
        /// </summary>
        public double? MaxAltitude
        {
            get => _maxAltitude;
            set
            {
                _maxAltitude = value;
                OnPropChanged();
                OnTimingChanged();
            }
        }

        /// <summary>
        /// Only a label; the number itself is never converted between units.
        /// </summary>
        public string AltitudeUnitsText => _altitudeUnits == AltitudeUnits.Feet ? "ft" : "m";

        public bool ShowTransponderQuestion => Settings.Settings.Current.ShowTransponderQuestion;

        public bool WillHaveTransponder
        {
            get => _willHaveTransponder;
            set
            {
                _willHaveTransponder = value;
                OnPropChanged();
            }
        }

        public bool TakeOffLandingSameLocation
        {
            get => _takeOffLandingSameLocation;
            set
            {
                _takeOffLandingSameLocation = value;
                OnPropChanged();
            }
        }

        public bool LocalFlightObstacle
        {
            get => _localFlightObstacle;
            set
            {
                _localFlightObstacle = value;
                OnPropChanged();
            }
        }

        public string ExploitationPermit
        {
            get => _exploitationPermit;
            set
            {
                _exploitationPermit = value;
                OnPropChanged();
            }
        }

        /// <summary>
        /// Fills the form from an existing plan and shows it as a scheduled flight, with the start
        /// converted to local time.
        /// </summary>
        private void LoadPlan(FlightReportSummary plan)
        {
            PublicTitle = plan.Name;
            PublicDescription = plan.Description;
            var localStart = plan.StartUtc.ToLocalTime();
            FlyLater = true;
            FlyDate = localStart.Date;
            FlyLaterStartTime = localStart.TimeOfDay;
            // The plan's length may match no option, so the nearest duration wins. For 50 minutes
            // with 30 and 60 on offer, the distances are 20 and 10, so 60 is chosen; on a tie the
            // earlier option in the list wins.
            var minutes = (plan.EndUtc - plan.StartUtc).TotalMinutes;
            SelectedDuration = Durations.OrderBy(d => Math.Abs(d.Value - minutes)).FirstOrDefault();
            if (plan.Altitude != null)
            {
                // The stored altitude arrives in meters and is shown in whole feet, so an edited
                // plan always uses feet; without an altitude the defaults remain.
                _maxAltitude = Math.Round(new Altitude(plan.Altitude.Meters, AltitudeUnits.Meters).Feet);
                _altitudeUnits = AltitudeUnits.Feet;
            }
        }

        #endregion

        #region Pilot and aircraft details

        public bool ShowPilotLicenseNumberField => Settings.Settings.ShowPilotLicenseNumberField;
        public bool ShowRocNumberField => Settings.Settings.ShowRocNumberField;
        public bool ShowIltNumberField => Settings.Settings.ShowIltNumberField;
        public bool ShowOperationalAuthorisationId => Settings.Settings.EnableOperationalAuthorisationId;
        public bool ShowOrganizationFields => Settings.Settings.ShowOrganizationFields;
        public bool ShowAirframeWeightMakeAndModelFields => Settings.Settings.Current.ShowAirframeWeightMakeAndModelFields;
        public bool ShowSerialNumberField => Settings.Settings.Current.ShowSerialNumberField;
        public bool ShowDroneRegistrationField => Settings.Settings.RequireDroneRegistration;

        /// <summary>
        /// These properties have no backing fields: each get reads the user service at that moment,
        /// and each set writes to it.
        /// </summary>
        public string PilotLicenseNumber { get => UserService.PilotLicenseNumber; set => SetUserValue(v => UserService.PilotLicenseNumber = v, value); }
        public string MobileNumber { get => UserService.MobileNumber; set => SetUserValue(v => UserService.MobileNumber = v, value); }
        public string IcaoAddress { get => UserService.IcaoAddress; set => SetUserValue(v => UserService.IcaoAddress = v, value); }
        public string OrganizationName { get => UserService.OrganizationName; set => SetUserValue(v => UserService.OrganizationName = v, value); }
        public string OrganizationEmail { get => UserService.OrganizationEmail; set => SetUserValue(v => UserService.OrganizationEmail = v, value); }
        public string OrganizationPhone { get => UserService.OrganizationPhone; set => SetUserValue(v => UserService.OrganizationPhone = v, value); }
        public string DroneMake { get => UserService.DroneMake; set => SetUserValue(v => UserService.DroneMake = v, value); }
        public string DroneModel { get => UserService.DroneModel; set => SetUserValue(v => UserService.DroneModel = v, value); }
        public string DroneSerialNumber { get => UserService.DroneSerialNumber; set => SetUserValue(v => UserService.DroneSerialNumber = v, value); }
        public string DroneRegistration { get => UserService.DroneRegistration; set => SetUserValue(v => UserService.DroneRegistration = v, value); }

        /// <summary>
        /// A null weight fails the aircraft step when the fields are shown, and is otherwise sent
        /// as 0.
        /// </summary>
        public double? DroneWeight
        {
            get => UserService.DroneWeight;
            set
            {
                UserService.DroneWeight = value;
                OnPropChanged();
            }
        }

        public List<AirframeTypePickerItem> AirframeTypes => AirframeTypePickerItem.AirframeTypes;

        /// <summary>
        /// Setting null keeps the stored airframe, so CreatePlan can still fall back to it.
        /// </summary>
        public AirframeTypePickerItem SelectedAirframe
        {
            get => _selectedAirframe;
            set
            {
                _selectedAirframe = value;
                if (value != null)
                {
                    UserService.DroneAirframe = value.Value;
                }
                OnPropChanged();
            }
        }

        /// <summary>
        /// Shown as an operational authorisation id, stored on the user service's Pfco number and
        /// sent as the Sfoc number.
        /// </summary>
        public string OperationalAuthorisationId { get => UserService.PfcoNumber; set => SetUserValue(v => UserService.PfcoNumber = v, value); }

        /// <summary>
        /// Unlike the pilot fields, ROC and ILT numbers live only in this instance and start empty
        /// on each new form.
        /// </summary>
        public string RocNumber
        {
            get => _rocNumber;
            set
            {
                _rocNumber = value;
                OnPropChanged();
            }
        }

        public string IltNumber
        {
            get => _iltNumber;
            set
            {
                _iltNumber = value;
                OnPropChanged();
            }
        }

        /// <summary>
        /// The pilot's and drone's details are kept in the user's local storage, so the next plan
        /// starts with them filled in.
        /// </summary>
        private void SetUserValue(Action<string> store, string value, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            // CallerMemberName fills propertyName with the calling property, so each one-line
            // setter raises its own change.
            store(value);
            OnPropChanged(propertyName);
        }

        #endregion

        #region Approval services and payment

        /// <summary>
        /// The list is fixed after construction, but the rates inside it can be toggled.
        /// </summary>
        public List<FacilityRateCardViewModel> RateCards { get; }

        /// <summary>
        /// Replaced as a whole by UpdatePaymentSummary; the setter also raises the two properties
        /// derived from it.
        /// </summary>
        public List<Item> PaymentSummaryItems
        {
            get => _paymentSummaryItems;
            private set
            {
                _paymentSummaryItems = value;
                OnPropChanged();
                OnPropChanged(nameof(OrderTotal));
                OnPropChanged(nameof(HasPaymentSummary));
            }
        }

        public bool HasPaymentSummary => PaymentSummaryItems.Any();

        /// <summary>
        /// Uses the first item's currency for the whole sum. One item with rate 100 and tax 21
        /// gives that currency followed by 121 in the culture's fixed-point format; with nothing
        /// selected it shows the free text.
        /// </summary>
        public string OrderTotal => PaymentSummaryItems.Any()
            ? $"{PaymentSummaryItems[0].Currency}{PaymentSummaryItems.Sum(i => i.Rate + i.Tax):F}"
            : TextResources.FlyNow_PaymentAmountFree;

        public bool TermsAccepted
        {
            get => _termsAccepted;
            set
            {
                _termsAccepted = value;
                OnPropChanged();
            }
        }

        public ICommand OpenTermsCmd { get; }
        public ICommand OpenEmailLink { get; }
        public ICommand ECommerceHelpTextCmd { get; }

        /// <summary>
        /// A facility takes one service level: the rate just chosen stays selected and the other
        /// rates of its card are cleared.
        /// </summary>
        public void UpdateOrderTotal(string uniqueId)
        {
            // The card is found by which one holds the rate id; an unknown id changes no selection
            // but still rebuilds the summary.
            var card = RateCards.FirstOrDefault(c => c.RateCard?.Rates?.Any(r => r.UniqueId == uniqueId) == true);
            if (card != null)
            {
                // The chosen rate's own Selected flag is left as the caller set it.
                foreach (var rate in card.RateCard.Rates.Where(r => r.UniqueId != uniqueId && r.Selected))
                {
                    rate.Selected = false;
                }
            }

            UpdatePaymentSummary();
        }

        public void UpdatePaymentSummary()
        {
            // Cards without rates are skipped, and each selected rate becomes one item named after
            // its facility and rate. Tax is the rate times the percentage: rate 100 at TaxRate 21
            // gives 21, and the text shows 0.21 formatted with P0 as about 21%. A missing tax rate
            // gives zero tax and null text.
            PaymentSummaryItems = RateCards
                .Where(c => c.RateCard?.Rates != null)
                .SelectMany(c => c.RateCard.Rates.Where(r => r.Selected).Select(r => new Item
                {
                    Name = $"{c.FacilityName}: {r.Name}",
                    Rate = r.Rate,
                    Tax = r.Rate / 100 * (r.TaxRate ?? 0),
                    TaxRate = (r.TaxRate / 100)?.ToString("P0"),
                    Currency = r.Currency
                }))
                .ToList();
        }

        /// <summary>
        /// Only shows the alert; the caller decides when forced approvals apply.
        /// </summary>
        public void ShowForcedApprovalsNotice()
        {
            ShowValidationError(TextResources.FlyNow_ECommerce_Title, TextResources.FlyNow_ECommerce_ApprovalServicesRequired);
        }

        /// <summary>
        /// Asks the flight service again which approvals the area needs whenever the altitude or
        /// the flight time changes, half a second after the last change.
        /// </summary>
        public void SetupApprovalsPreviewEventHandler()
        {
            // Without the check enabled, flight service planning on and an area to ask about, no
            // subscription is made and no preview is fetched.
            if (!Settings.Settings.Current.CheckZoneApprovalsRequired || !Settings.Settings.UseFlightServicePlanning || FlightFeature == null)
            {
                return;
            }

            // Listens to this instance's own notifications and reacts only to the inputs key.
            // Throttle waits until 500 ms pass with no further change, so typing an altitude of
            // 120 refetches once rather than three times. Each call adds another subscription,
            // which is held in Subscriptions.
            Observable.FromEventPattern<PropertyChangedEventHandler, PropertyChangedEventArgs>(
                    h => PropertyChanged += h, h => PropertyChanged -= h)
                .Where(e => e.EventArgs.PropertyName == nameof(ApprovalsPreviewInputs))
                .Throttle(TimeSpan.FromMilliseconds(500))
                .Subscribe(_ => RefreshApprovalsPreview().FireAndForgetSafeAsync())
                .AddToCompositeDisposable(Subscriptions);

            // Fetches once immediately, since the subscription only fires on later changes.
            RefreshApprovalsPreview().FireAndForgetSafeAsync();
        }

        /// <summary>
        /// Only its name is used, as the notification key; the text joins the altitude with the
        /// round-trip formatted start and end.
        /// </summary>
        private string ApprovalsPreviewInputs => $"{MaxAltitude}|{StartTimeUtc:O}|{EndTimeUtc:O}";

        /// <summary>
        /// MaxAltitude's setter calls this too, so altitude and timing changes share one
        /// notification.
        /// </summary>
        protected override void OnTimingChanged() => OnPropChanged(nameof(ApprovalsPreviewInputs));

        private async Task RefreshApprovalsPreview()
        {
            // No request is made without a positive altitude; the previous preview stays.
            if (MaxAltitude is null or <= 0)
            {
                return;
            }

            // A fresh id per refresh lets the finally block hide exactly this busy message, even
            // when refreshes overlap.
            var messageId = Guid.NewGuid();
            new UserMessageEvent(_userMessageViewId) { Id = messageId, IsBusy = true, Text = TextResources.FlyNow_UserMessage_RefreshingApprovalsData }.Broadcast();
            try
            {
                // The altitude is sent in the form's own units; the preview is replaced only on
                // success.
                ApprovalsPreview = await FlightService.Instance.GetZoneApprovalsWithRateCards(FlightFeature, MaxAltitude.Value, _altitudeUnits, StartTimeUtc, EndTimeUtc);
            }
            catch (Exception ex)
            {
                // Failures are reported as tracking events and not rethrown, since the refresh
                // runs fire-and-forget.
                new TrackErrorEvent("FlyNow.ApprovalsPreview", ex, nameof(FlyNowVMV2)).Broadcast();
            }
            finally
            {
                new UserMessageEvent(_userMessageViewId) { Id = messageId, Action = MessageAction.Hide }.Broadcast();
            }
        }

        #endregion

        #region Confirm and submit

        public List<FlyNowDeclaration> Declarations { get; }

        /// <summary>
        /// A null altitude becomes 0; by submit time the flight detail step has already required a
        /// positive value.
        /// </summary>
        private Altitude MaxAltitudeWgs84 => new Altitude(MaxAltitude ?? 0, _altitudeUnits) { Datum = "Wgs84" };

        private async Task CreatePlan()
        {
            // Toggled again only when SubmitAsync returns null, so a failed submit restores the
            // action bar.
            ToggleActionBarShow?.Invoke();
            // The terms timestamp is the current instant only when the terms were accepted,
            // otherwise null.
            var request = new FlightReportRequest
            {
                FlightType = FlightType ?? FlightTypeEnum.Recreational,
                FlightOperationMode = FlightOperationMode ?? FlightOperationModeEnum.Unspecified,
                Name = PublicTitle,
                Description = PublicDescription,
                AAFeature = FlightFeature,
                MaxAltitude = MaxAltitudeWgs84,
                StartTime = StartTimeUtc,
                EndTime = EndTimeUtc,
                IcaoAddress = IcaoAddress,
                SfocNumber = OperationalAuthorisationId,
                RocNumber = RocNumber,
                IltNumber = IltNumber,
                Drone = new DroneInfo
                {
                    AirFrameType = SelectedAirframe?.Value ?? UserService.DroneAirframe,
                    MaximumMass = DroneWeight ?? 0,
                    SerialNumber = DroneSerialNumber,
                    Make = DroneMake,
                    Model = DroneModel,
                    Registration = DroneRegistration
                },
                AircraftWillHaveTransponder = WillHaveTransponder,
                TakeOffAndLandingAtSameLocation = TakeOffLandingSameLocation,
                LocalFlightObstacle = LocalFlightObstacle,
                ExploitationPermit = ExploitationPermit,
                SendAdvisoryReport = Settings.Settings.Current.ShowAdvisoryReport,
                TermsAndConditionsAcceptedAt = TermsAccepted ? SystemClock.Instance.GetCurrentInstant() : (Instant?)null
            };

            // SubmitAsync supplies the cancellation token and shows the busy text; a null response
            // is treated as failure here.
            var response = await SubmitAsync(token => FlightReportApiService.CreateFlightReport(request, token),
                TextResources.FlyNow_Finishing_CreateFlightReport);
            if (response == null)
            {
                ToggleActionBarShow?.Invoke();
            }
        }

        private async Task UpdatePlan()
        {
            // The update request carries only the area, altitude and times.
            // Instant.FromDateTimeUtc requires DateTimeKind.Utc and throws for other kinds.
            var request = new UpdateFlightReportRequest
            {
                Feature = FlightFeature,
                Altitude = MaxAltitudeWgs84,
                StartTime = Instant.FromDateTimeUtc(StartTimeUtc),
                EndTime = Instant.FromDateTimeUtc(EndTimeUtc)
            };

            var response = await SubmitAsync(token => FlightReportApiService.UpdateFlightReport(Plan.FlightPlanId, request, token),
                TextResources.FlyNow_Finishing_UpdateFlightReport);
            // Only a successful update moves on to the detail page.
            if (response != null)
            {
                await ShowPlanDetails(Plan.FlightPlanId, true);
            }
        }

        /// <summary>
        /// Opens the plan's detail page, after an edit in place of the detail page it came from.
        /// </summary>
        private async Task ShowPlanDetails(string flightPlanId, bool afterEdit)
        {
            // An empty id, as before any plan exists, ends quietly.
            if (string.IsNullOrEmpty(flightPlanId))
            {
                return;
            }

            try
            {
                // Fetches the summary by id from the API before navigating.
                var summary = await FlightReportApiService.GetFlightReportSummaryByFlightPlanId(flightPlanId);
                new NavigationEvent
                {
                    // Clearing modals closes the form; which detail page opens depends on the V2
                    // setting.
                    ClearModals = true,
                    IsSuccessEditNavigation = afterEdit,
                    NavigateToPage = Settings.Settings.UseV2FlightReportPage ? typeof(FlightReportDetailPageV2) : typeof(FlightReportDetailPage),
                    NavigateParams = new Dictionary<string, object>
                    {
                        [nameof(FlightPlanSummaryVm)] = new FlightPlanSummaryVm(summary, null, FlightReportApiService)
                    }
                }.Broadcast();
            }
            catch (Exception ex)
            {
                // Lookup or navigation failures are tracked and shown as a generic error, and the
                // form stays open.
                new TrackErrorEvent("FlyNow.ShowPlanDetails", ex, nameof(FlyNowVMV2)).Broadcast();
                ShowValidationError(TextResources.GenericError_Title, TextResources.GenericError_Body);
            }
        }

        #endregion
    }
}
