/*
 * Drives the one-page flight report: the constructor picks the default duration and builds the
 * commands, and StartFlyNowCommand validates only when an advisory report is sent, submits a
 * request built from the form through the base SubmitAsync, then shows the approval outcome. The
 * action bar is toggled off for the submission and back only if it fails or is stopped.
 */
using System;
using System.Linq;
using System.Windows.Input;
using TALRETRA.Guardian.Common.ExtendedGeoJson;
using TALRETRA.Guardian.Common.Interfaces;
using TALRETRA.Guardian.Common.Models;
using TALRETRA.Guardian.Common.PubSub;
using TALRETRA.Guardian.Common.Services;
using TALRETRA.Guardian.Common.Services.ExternalApis;
using Xamarin.Forms;

namespace TALRETRA.Guardian.Common.ViewModels
{
    /// <summary>
    /// The one-page flight report: a flight starting now in the chosen area, optionally with an
    /// advisory report (title and description) and real-time airspace alerts.
    /// </summary>
    public class FlyNowVMV1 : FlyNowVM
    {
        /// <summary>
        /// Chosen as the initial duration when Durations has an entry with this value; otherwise
        /// SelectedDuration stays null and the end time equals the start.
        /// </summary>
        private const int DefaultDurationMinutes = 60;

        private bool _canCreateReport;
        private bool _canRealTimeMonitor;

        public FlyNowVMV1(FlightReportApiService flightReportApiService, NavigationService navigationService,
            Action hideKeyboardAction, Action toggleActionBarShow, AAFeature flightFeature, IUserService userService)
            : base(flightReportApiService, navigationService, hideKeyboardAction, toggleActionBarShow, flightFeature, userService)
        {
            SelectedDuration = Durations.FirstOrDefault(d => d.Value == DefaultDurationMinutes);

            StartFlyNowCommand = new Command(async () =>
            {
                // Without an advisory report, title, duration and start time are not checked at
                // all.
                var error = CanCreateReport ? ValidateTitleAndTiming() : null;
                if (error != null)
                {
                    ShowValidationError(TextResources.FlyNow_Submit_Error_AlertTitle, error);
                    return;
                }

                // Toggled once before the call; the null branch toggles it back, while on success
                // the outcome alert navigates away instead.
                ToggleActionBarShow?.Invoke();
                // CreateRequest runs inside the submit delegate, so times are taken when the call
                // starts; when flying now the start is that moment.
                var response = await SubmitAsync(token => FlightReportApiService.CreateFlightReport(CreateRequest(), token),
                    TextResources.FlyNow_ProcessingMessage_CreatingAlert);
                if (response == null)
                {
                    ToggleActionBarShow?.Invoke();
                }
                else
                {
                    ShowOutcome();
                }
            });

            TappedSendAdvisoryReport = new Command(() => CanCreateReport = !CanCreateReport);
            TappedToolbarItemCommand = new Command(() =>
                ShowValidationError(TextResources.FlyNow_MoreInformation, TextResources.FlyNow_AboutText));
        }

        public ICommand StartFlyNowCommand { get; }
        public ICommand TappedSendAdvisoryReport { get; }
        public ICommand TappedToolbarItemCommand { get; }

        /// <summary>
        /// Whether an advisory report is sent; its title and description can only be edited then.
        /// </summary>
        public bool CanCreateReport
        {
            get => _canCreateReport;
            set
            {
                _canCreateReport = value;
                OnPropChanged();
            }
        }

        /// <summary>
        /// Real-time airspace alerts for the flight; the classic flight report service creates
        /// them, so they are not offered while plans go to the flight service.
        /// </summary>
        public bool CanRealTimeMonitor
        {
            // The stored choice counts only when plans do not go to the flight service and
            // airspace alerts are shown. Example: chosen true with UseFlightServicePlanning on
            // reads false, so the request asks for no airspace alert.
            get => _canRealTimeMonitor && !Settings.Settings.UseFlightServicePlanning && Settings.Settings.ShowAirSpaceAlert;
            set
            {
                _canRealTimeMonitor = value;
                OnPropChanged();
            }
        }

        public string AdvisoryReportTitle
        {
            get => PublicTitle;
            set
            {
                // Writing the alias raises change for both PublicTitle and this property; writing
                // PublicTitle directly raises only PublicTitle.
                PublicTitle = value;
                OnPropChanged();
            }
        }

        public string AdvisoryReportDescription
        {
            get => PublicDescription;
            set
            {
                PublicDescription = value;
                OnPropChanged();
            }
        }

        private FlightReportRequest CreateRequest()
        {
            // A blank title falls back to the settings' FlightPlanName; the flight type comes from
            // IsCommercialFlightByDefault, read from Current because there is no static
            // pass-through for it.
            return new FlightReportRequest
            {
                FlightType = Settings.Settings.Current.IsCommercialFlightByDefault ? FlightTypeEnum.Commercial : FlightTypeEnum.Recreational,
                Name = string.IsNullOrWhiteSpace(PublicTitle) ? Settings.Settings.FlightPlanName : PublicTitle,
                Description = PublicDescription,
                AAFeature = FlightFeature,
                StartTime = StartTimeUtc,
                EndTime = EndTimeUtc,
                IcaoAddress = UserService.IcaoAddress,
                SendAdvisoryReport = CanCreateReport,
                CreateAirspaceAlert = CanRealTimeMonitor
            };
        }

        /// <summary>
        /// Tells the pilot whether the flight is approved, pending or rejected, then returns to
        /// the map.
        /// </summary>
        private void ShowOutcome()
        {
            // Approved is tested first, then Pending; any other recorded state, including one in
            // neither group, gets the rejected text.
            var (title, message) = CreateFlightReportApproved
                ? (TextResources.FlyNow_CreateFlightReportApproved_Title, TextResources.FlyNow_CreateFlightReportApproved_Message)
                : CreateFlightReportPending
                    ? (TextResources.FlyNow_CreateFlightReportPending_Title, TextResources.FlyNow_CreateFlightReportPending_Message)
                    : (TextResources.FlyNow_CreateFlightReportRejected_Title, TextResources.FlyNow_CreateFlightReportRejected_Message);

            // The NavigationEvent is broadcast from the alert's CompletedAction, so the page is
            // left only once the alert completes.
            new UserAlertEvent
            {
                Title = title,
                Message = message,
                CompletedAction = _ => new NavigationEvent { GoBackOrClearLastModal = true }.Broadcast()
            }.Broadcast();
        }
    }
}
