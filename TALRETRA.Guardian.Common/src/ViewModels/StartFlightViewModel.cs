/*
 * Starts a flight for one flight plan id and exposes the result to bindings. The start command
 * fetches the plan and rejects it if its end time has passed on the local clock. It then refreshes
 * and checks for another active flight, and only then asks the flight service to start the flight
 * with the mobile number. The returned permission state is stored in one private nullable field,
 * and four boolean properties are derived from it and re-announced whenever it changes. Failures
 * are turned into tracking events and, for most exception types, a user alert, and IsBusy is
 * cleared on every exit path.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using TALRETRA.Guardian.Common.Commands;
using TALRETRA.Guardian.Common.Interfaces;
using TALRETRA.Guardian.Common.Models;
using TALRETRA.Guardian.Common.PubSub;
using TALRETRA.Guardian.Common.Services;
using TALRETRA.Guardian.Common.Services.Flight;
using TALRETRA.Guardian.Common.Services.Flight.Model.Flight;
using TALRETRA.Guardian.Common.Utilities;
using TALRETRA.Guardian.Common.ViewModels.Base;
using TALRETRA.Lib.Geo.Types;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace TALRETRA.Guardian.Common.ViewModels
{
    using FlightSummary = TALRETRA.Guardian.Common.Services.Flight.Model.Flight.FlightSummary;

    public class StartFlightViewModel : ViewModelBase
    {
        private readonly IFlightService flightService;
        private readonly string flightPlanId;
        private string mobileNumber;
        private string icaoAddress;
        private bool hasStartedFlight;
        private TALRETRA.Lib.FlightService.PublicTypes.Flight.ServiceRequired serviceRequired;
        private FlightPermissionState? startFlightStatus;

        /// <summary>
        /// Builds the terms and conditions address through the tenanted helper and opens it with
        /// the Xamarin.Essentials launcher.
        /// </summary>
        public ICommand TAndCsLinkCommand { get; } = new AsyncCommand(() => Launcher.OpenAsync(TenantedUrlHelper.GenerateUri("TermsAndConditions")));

        public StartFlightViewModel(IFlightService flightService, string flightPlanId, string pocPhoneNumber, IUserService userService)
        {
            this.flightService = flightService;
            this.flightPlanId = flightPlanId;
            StartFlightCommand = new Command(async () => await OnStartFlightCommandExecute());
            MobileNumber = pocPhoneNumber;
            IcaoAddress = userService.IcaoAddress;

            // Default value only. The StartFlight call below passes just the plan id and the
            // mobile number.
            this.serviceRequired = TALRETRA.Lib.FlightService.PublicTypes.Flight.ServiceRequired.StrategicDeconflictionRequired;
        }

        public string MobileNumber
        {
            get => mobileNumber;
            set => SetProperty(ref mobileNumber, value);
        }

        public string IcaoAddress
        {
            get => icaoAddress;
            set => SetProperty(ref icaoAddress, value);
        }

        public bool HasStartedFlight
        {
            get => hasStartedFlight;
            set => SetProperty(ref hasStartedFlight, value);
        }

        public TALRETRA.Lib.FlightService.PublicTypes.Flight.ServiceRequired ServiceRequired 
        {
            get => this.serviceRequired;
            set => SetProperty(ref this.serviceRequired, value);
        }

        public bool StartFlightReportGranted => StartFlightStatus == FlightPermissionState.PermissionGranted;

        public bool StartFlightReportPending => StartFlightStatus == FlightPermissionState.PermissionPending;

        public bool StartFlightReportRejected => StartFlightStatus == FlightPermissionState.PermissionRejected;

        public bool StartFlightReportRequiredButNotIssued =>
            StartFlightStatus == FlightPermissionState.ManualPermissionRequired;

        /// <summary>
        /// Null until a flight has been started, so all four report flags read false before that.
        /// </summary>
        private FlightPermissionState? StartFlightStatus
        {
            get => startFlightStatus;
            set
            {
                // The derived flags are announced only when SetProperty reports a change, so
                // assigning the same state again raises nothing extra.
                if (SetProperty(ref startFlightStatus, value))
                {
                    OnPropertyChangedManual(nameof(StartFlightReportGranted));
                    OnPropertyChangedManual(nameof(StartFlightReportPending));
                    OnPropertyChangedManual(nameof(StartFlightReportRejected));
                    OnPropertyChangedManual(nameof(StartFlightReportRequiredButNotIssued));
                }
            }
        }

        private static void NetworkIssueMsg()
        {
            new UserAlertEvent()
            {
                Title = TextResources.NetworkNotAvailableTitle,
                Message = TextResources.NetworkNotAvailable
            }.Broadcast();
        }

        public ICommand StartFlightCommand { get; }

        private async Task OnStartFlightCommandExecute()
        {
            try
            {
                IsBusy = true;

                // Fetched again on every press, so the expiry check uses current plan data.
                var flightPlan = await flightService.GetFlightPlan(flightPlanId);

                // Example: a plan ending at 10:00 UTC with the clock at 10:05 raises the expired
                // alert and returns. The finally block still resets IsBusy.
                if (flightPlan.EndUtc < LocalClockService.Instance.GetCurrentTimeUTC())
                {
                    new UserAlertEvent()
                    {
                        Title = TextResources.StartFlight_FlightWindowExpired_Title,
                        Message = TextResources.StartFlight_FlightWindowExpired_Message
                    }.Broadcast();
                    return;
                }

                await flightService.LoadActiveFlight();

                // Checked after LoadActiveFlight so the static value reflects the load just made.
                // Any active flight blocks starting this one.
                if (TALRETRA.Guardian.Common.Services.Flight.FlightService.ActiveFlight != null)
                {
                    new UserAlertEvent()
                    {
                        Title = TextResources.StartFlight_OtherActiveFlightTitle,
                        Message = TextResources.StartFlight_OtherActiveFlightText
                    }.Broadcast();
                    return;
                }

                BusyMessage = TextResources.StartFlight_Starting;

                var flight = await flightService.StartFlight(flightPlanId, MobileNumber);

                // Assigned before HasStartedFlight so the permission flags are already set when
                // the started state is raised.
                StartFlightStatus = flight.PermissionState;

                // Waits one second with the "starting" message shown before it switches to the
                // finalizing text.
                await Task.Delay(1000);

                BusyMessage = TextResources.StartFlight_Finalizing;

                // Set only on this success path. Early returns and exceptions leave it unchanged.
                HasStartedFlight = true;
            }
            catch (WebException wex)
            {
                // The specific network exceptions are caught before the general Exception handler,
                // so they get the network alert rather than the generic one.
                new TrackErrorEvent("StartFlight.WebException", wex).Broadcast();
                NetworkIssueMsg();
            }
            catch (HttpRequestException hrex)
            {
                new TrackErrorEvent("StartFlight.HttpRequestException", hrex).Broadcast();
                NetworkIssueMsg();
            }
            catch (InvalidOperationException invalidEx)
            {
                // Tracked only, and no alert is shown to the user in this case.
                new TrackErrorEvent("StartFlight.InvalidOperationException", invalidEx).Broadcast();
            }
            catch (Exception ex)
            {
                new TrackErrorEvent("Start Flight", ex).Broadcast();
                new UserAlertEvent()
                {
                    Title = TextResources.GenericError_Title,
                    Message = TextResources.GenericError_Body
                }.Broadcast();
            }
            finally
            {
                // Runs after early returns and caught exceptions alike, so the busy state never
                // stays on.
                IsBusy = false;
            }
        }
    }
}
