/*
 * Both calls use the user-authenticated HTTP client with a retry on auth failure, and turn a
 * non-success status into an HttpRequestException that carries the status and the body. Failures
 * are reported as TrackErrorEvents and then rethrown, so callers must handle errors themselves.
 * Fetching alerts can be cancelled, while stopping alerts uses one of two back ends chosen by a
 * setting.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using TALRETRA.Guardian.Common.Interfaces;
using TALRETRA.Guardian.Common.Models;
using TALRETRA.Guardian.Common.PubSub;
using TALRETRA.Lib.FlightService.Client;
using TALRETRA.Lib.FlightService.PublicTypes.FlightPlan;
using Newtonsoft.Json;

namespace TALRETRA.Guardian.Common.Services.ExternalApis
{
    /// <summary>
    /// The airspace (traffic) alerts of a flight report: the alerts raised for its subscription,
    /// and switching the subscription off.
    /// </summary>
    public class AlertsApiService
    {
        private readonly IHttpClientFactory _clientFactory;

        public AlertsApiService(IHttpClientFactory clientFactory)
        {
            _clientFactory = clientFactory;
        }

        /// <summary>
        /// A report without an alert subscription has no alerts, so no request is made for it.
        /// </summary>
        public async Task<List<AirspaceAlertItemVM>> GetAirSpaceAlerts(string alertSubscriptionId, CancellationToken cancellationToken)
        {
            // A null id and an empty id both count as having no subscription.
            if (string.IsNullOrEmpty(alertSubscriptionId))
            {
                return new List<AirspaceAlertItemVM>();
            }

            try
            {
                var client = await _clientFactory.GetUserAuthenticatedAsync();
                // The subscription id is escaped into a single path segment under
                // AirspaceAlertsUrl.
                var url = Settings.Settings.Env.AirspaceAlertsUrl + "/" + Uri.EscapeDataString(alertSubscriptionId);

                // The token is passed only to the GET; a cancelled request throws
                // OperationCanceledException.
                var response = await client.MakeRequestRetryOnAuthFailureAsync(_clientFactory, async c => await c.GetAsync(url, cancellationToken));
                var json = await response.Content.ReadAsStringAsync();
                if (!response.IsSuccessStatusCode)
                {
                    throw new HttpRequestException("Failed response: " + response.StatusCode + json);
                }

                // A body of JSON null deserializes to null and is returned as an empty list, so a
                // successful call never returns null.
                return JsonConvert.DeserializeObject<List<AirspaceAlertItemVM>>(json) ?? new List<AirspaceAlertItemVM>();
            }
            catch (Exception ex) when (!(ex is OperationCanceledException))
            {
                // The when filter lets cancellation skip this catch, so it propagates without
                // being tracked; every other failure is tracked and rethrown.
                new TrackErrorEvent("GetAirSpaceAlerts", ex, nameof(AlertsApiService)).Broadcast();
                throw;
            }
        }

        /// <summary>
        /// With the flight service the plan's alert definition is switched off; otherwise the
        /// classic report's alert subscription is deleted.
        /// </summary>
        public async Task StopAlertsAsync(string flightPlanId)
        {
            try
            {
                // The flag is read on every call, so a change to it takes effect on the next stop.
                if (Settings.Settings.UseFlightServicePlanning)
                {
                    // The client is built per call against FlightServiceBaseUrl, and the return
                    // skips the DELETE path.
                    var planClient = RefitClientFactory.ForUser<IFlightPlanClient>(Settings.Settings.Env.FlightServiceBaseUrl);
                    await planClient.UpdateFlightAlertDefinition(flightPlanId, new FlightAlertDefinition { Enabled = false });
                    return;
                }

                var client = await _clientFactory.GetUserAuthenticatedAsync();
                // On the other path, a DELETE goes to FlightReportAlertUrl with the escaped plan
                // id as the last segment.
                var url = Settings.Settings.Env.FlightReportAlertUrl + "/" + Uri.EscapeDataString(flightPlanId);
                var response = await client.MakeRequestRetryOnAuthFailureAsync(_clientFactory, async c => await c.DeleteAsync(url));
                if (!response.IsSuccessStatusCode)
                {
                    throw new HttpRequestException("Failed response: " + response.StatusCode + await response.Content.ReadAsStringAsync());
                }
            }
            catch (Exception ex)
            {
                // Failures from both paths land here, including those from the plan client, and
                // are rethrown after tracking.
                new TrackErrorEvent("StopAlerts", ex, nameof(AlertsApiService)).Broadcast();
                throw;
            }
        }
    }
}
