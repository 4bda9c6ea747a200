/*
 * Keeps the backend's push registration in step with the device token and the sign-in state.
 * Subscriptions made in the constructor call Register on login and on a re-register event, and
 * call UnRegister before logout and on an unregister event. All of these run fire-and-forget, so
 * failures surface only as TrackErrorEvents. The platform sets the token through
 * SetRegistrationId; it is persisted in local storage and read back lazily. A tap also loads the
 * plan summary and picks which page to open.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using TALRETRA.Guardian.Common.Extensions;
using TALRETRA.Guardian.Common.Interfaces;
using TALRETRA.Guardian.Common.Models;
using TALRETRA.Guardian.Common.Models.FlightReport;
using TALRETRA.Guardian.Common.Models.RequestModels;
using TALRETRA.Guardian.Common.Pages.Xaml;
using TALRETRA.Guardian.Common.PubSub;
using TALRETRA.Guardian.Common.Services.ExternalApis;
using TALRETRA.Guardian.Common.Services.Instructions;
using TALRETRA.Guardian.Common.ViewModels;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace TALRETRA.Guardian.Common.Services
{
    /// <summary>
    /// Registers this installation's push token with the backend for the signed-in user, so
    /// alerts and instructions reach the device, and hands incoming pushes to the app as
    /// PushNotificationEvents; a tapped one opens the page of the plan it is about. Platforms
    /// supply the registration URL. A null dependency is taken from the app's shared instances.
    /// </summary>
    public abstract class BasePushNotificationService : IPushNotificationService
    {
        /// <summary>
        /// The local storage key for the token, written by SetRegistrationId and read by
        /// DeviceRegistrationId.
        /// </summary>
        private const string RegistrationIdKey = "PushRegistrationId";

        private readonly IHttpClientFactory _clientFactory;
        private readonly IUserService _userService;
        private readonly ILocalStorageService _localStorage;
        /// <summary>
        /// The cached token: null until it is set or loaded, and read from storage again on every
        /// access while storage has none.
        /// </summary>
        private string _registrationId;

        protected BasePushNotificationService(IHttpClientFactory clientFactory, IUserService userService, ILocalStorageService localStorage)
        {
            _clientFactory = clientFactory ?? HttpClientFactory.Instance;
            _userService = userService ?? UserService.Instance;
            _localStorage = localStorage ?? LocalStorageService.Instance;

            // The service also receives its own Received and Clicked broadcasts here; only
            // Reregister and Unregister act, so those broadcasts cause no loop.
            PubSubEventBase<PushNotificationEvent>.Subscribe(e =>
            {
                if (e.Status == PushEvent.Reregister)
                {
                    Register().FireAndForgetSafeAsync();
                }
                else if (e.Status == PushEvent.Unregister)
                {
                    UnRegister().FireAndForgetSafeAsync();
                }
            });

            // The registration is removed before sign-out deletes the account it is made with.
            PubSubEventBase<AuthenticationEvent>.Subscribe(e =>
            {
                // Login registers a token that was stored while signed out, since Register does
                // nothing while no user is signed in.
                if (e.EventType == AuthenticationEventType.LoggedIn)
                {
                    Register().FireAndForgetSafeAsync();
                }
                else if (e.EventType == AuthenticationEventType.BeforeLogOut)
                {
                    UnRegister().FireAndForgetSafeAsync();
                }
            });
        }

        /// <summary>
        /// The base address of the registration endpoint; UnRegister appends the escaped token to
        /// it as a path segment.
        /// </summary>
        protected abstract string GetRegistrationUrl();

        /// <summary>
        /// ??= assigns only when the field is null, so storage is read once after a token exists,
        /// and on every call while none is stored.
        /// </summary>
        public string DeviceRegistrationId => _registrationId ??= _localStorage.Get<string>(RegistrationIdKey);

        public void SetRegistrationId(string registrationId)
        {
            _registrationId = registrationId;
            // The field is set first, so Register sees the new token at once while the storage
            // write completes in the background. Setting the token does not register it by itself.
            _localStorage.InsertOrReplace(RegistrationIdKey, registrationId).FireAndForgetSafeAsync();
        }

        public void ReceivedNotification(PushNotificationModel notification)
        {
            new PushNotificationEvent { Status = PushEvent.Received, Notification = notification }.Broadcast();
        }

        public void ClickedNotification(PushNotificationModel notification)
        {
            new PushNotificationEvent { Status = PushEvent.Clicked, Notification = notification }.Broadcast();
            // The event is broadcast before the page work starts. If the data has no flightPlanId,
            // only the event goes out.
            OpenPlanPage(notification.AdditionalData).FireAndForgetSafeAsync();
        }

        /// <summary>
        /// A tap on a push about a plan opens it: an instruction full screen, the plan's airspace
        /// alerts, an expired plan or a withdrawn approval full screen, or else the plan's details.
        /// </summary>
        private static async Task OpenPlanPage(IDictionary<string, string> data)
        {
            // Only pushes that name a flight plan open anything.
            if (data == null || !data.TryGetValue("flightPlanId", out var flightPlanId))
            {
                return;
            }

            // Uses the shared client factory rather than the injected one, because the method is
            // static.
            var reports = new FlightReportApiService(HttpClientFactory.Instance, DependencyService.Get<IDeviceDetailsService>());
            // The summary is loaded before any branch because the alert and state checks below
            // read it; if the fetch fails, nothing is opened.
            var summary = new FlightPlanSummaryVm(await reports.GetFlightReportSummaryByFlightPlanId(flightPlanId), null, reports);
            // The push carries no time of its own, so it counts as received when it is opened (the
            // full-screen pages show that time).
            var state = new Dictionary<string, object> { [nameof(FlightPlanSummaryVm)] = summary, ["Received"] = DateTime.UtcNow };
            // page stays null in the full-screen cases, and the navigation below turns that into a
            // modal.
            Type page = null;
            // An instruction id takes precedence over every other key; its instruction is fetched
            // and shown full screen.
            if (data.TryGetValue("instructionId", out var instructionId))
            {
                state["FlightInstruction"] = await FlightInstructionService.Instance.GetInstruction(instructionId);
            }
            else if (data.TryGetValue("alertId", out var alertId) && alertId == summary.Plan.RtdAlertId)
            {
                // An alertId opens the alert page only when it matches the plan's RtdAlertId. For
                // example, alertId "a2" against an RtdAlertId of "a1" falls through to the state
                // checks.
                page = typeof(ActiveAlertPage);
            }
            else if (summary.AggregatedState == AggregatedApprovalState.FlightExpired || data.IsFlightRequiresCompletionReminder())
            {
                // An expired plan, or data for which IsFlightRequiresCompletionReminder holds,
                // shows the expired alert.
                state["AlertType"] = FullScreenAlertType.FlightPlanExpired;
            }
            else if (summary.AggregatedState is AggregatedApprovalState.Withdrawn or AggregatedApprovalState.TakeoffApprovalWithdrawn)
            {
                state["AlertType"] = FullScreenAlertType.FlightApprovalWithdrawn;
            }
            else
            {
                // Settings.Settings.UseV2FlightReportPage picks between the two detail pages.
                page = Settings.Settings.UseV2FlightReportPage ? typeof(FlightReportDetailPageV2) : typeof(FlightReportDetailPage);
            }

            // A full-screen alert opens over everything else.
            new NavigationEvent
            {
                // Exactly one of NavigateToModal and NavigateToPage is set, and both targets
                // receive the same state dictionary.
                NavigateToModal = page == null ? typeof(FullScreenAlertPage) : null,
                NavigateToPage = page,
                NavigateParams = state
            }.Broadcast();
        }

        /// <summary>
        /// Does nothing until there is both a token and a signed-in user.
        /// </summary>
        public async Task Register()
        {
            // The token is read once, so the guard and the request body use the same value.
            var registrationId = DeviceRegistrationId;
            if (string.IsNullOrEmpty(registrationId) || !_userService.IsLoggedIn())
            {
                return;
            }

            try
            {
                // A platform without IDeviceDetailsService sends a null InstallId rather than
                // failing.
                var deviceDetails = DependencyService.Get<IDeviceDetailsService>();
                var body = JsonConvert.SerializeObject(new PushRegistrationRequest
                {
                    RegistrationId = registrationId,
                    InstallId = deviceDetails?.InstallId(),
                    AppVariant = Settings.Settings.AppVariant
                });

                var client = await _clientFactory.GetUserAuthenticatedAsync();
                // The JSON is built once, outside the lambda, and each call of the lambda wraps it
                // in new StringContent.
                var response = await client.MakeRequestRetryOnAuthFailureAsync(_clientFactory,
                    async c => await c.PostAsync(GetRegistrationUrl(), new StringContent(body, Encoding.UTF8, "application/json")));
                if (!response.IsSuccessStatusCode)
                {
                    // A failed request never reaches the caller: it is thrown here only so that
                    // the catch below tracks it.
                    throw new HttpRequestException("Failed response: " + response.StatusCode + await response.Content.ReadAsStringAsync());
                }
            }
            catch (Exception ex)
            {
                new TrackErrorEvent("RegisterPush", ex, nameof(BasePushNotificationService)).Broadcast();
            }
        }

        public async Task UnRegister()
        {
            var registrationId = DeviceRegistrationId;
            // The same guards as Register apply. The stored token is kept after unregistering, so
            // a later login registers it again.
            if (string.IsNullOrEmpty(registrationId) || !_userService.IsLoggedIn())
            {
                return;
            }

            try
            {
                var client = await _clientFactory.GetUserAuthenticatedAsync();
                // The token is escaped as one path segment; for example, "ab/c" becomes "ab%2Fc".
                var url = GetRegistrationUrl() + "/" + Uri.EscapeDataString(registrationId);
                var response = await client.MakeRequestRetryOnAuthFailureAsync(_clientFactory, async c => await c.DeleteAsync(url));
                if (!response.IsSuccessStatusCode)
                {
                    throw new HttpRequestException("Failed response: " + response.StatusCode + await response.Content.ReadAsStringAsync());
                }
            }
            catch (Exception ex)
            {
                // As in Register, failures are tracked and not rethrown.
                new TrackErrorEvent("UnregisterPush", ex, nameof(BasePushNotificationService)).Broadcast();
            }
        }
    }
}
