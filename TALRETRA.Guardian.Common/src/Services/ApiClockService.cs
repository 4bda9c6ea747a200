/*
 * Fetches the server's timestamp over an authenticated HTTP client and deserializes the JSON body
 * into a ClockResponse. GetServerTimeStampAsync gets a client from the factory and issues a GET
 * through MakeRequestRetryOnAuthFailureAsync, which is also handed the factory. On a non-success
 * status it alerts the user through ParseErrorMsgAndAlertUser and then throws. Every exception,
 * including that one, is broadcast as a TrackErrorEvent and rethrown, so callers still receive the
 * failure.
 */
using TALRETRA.Guardian.Common.Interfaces;
using TALRETRA.Guardian.Common.Models;
using TALRETRA.Guardian.Common.PubSub;
using Humanizer;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace TALRETRA.Guardian.Common.Services
{
    public class ApiClockService
    {
        private readonly IHttpClientFactory _clientFactory;

        public ApiClockService(IHttpClientFactory clientFactory)
        {
            _clientFactory = clientFactory;
        }

        public async Task<ClockResponse> GetServerTimeStampAsync()
        {
            try
            {
                var client = await _clientFactory.GetClientAuthenticatedAsync(false);
                var url = Settings.Settings.Env.ServerTimeUrl;
                var response = await client.MakeRequestRetryOnAuthFailureAsync(_clientFactory,
                        async c => await c.GetAsync(url));

                // The user is alerted before the exception is thrown, so callers should not alert
                // again for the same failure.
                if (!response.IsSuccessStatusCode)
                {
                    var responseString = await response.Content.ReadAsStringAsync();
                    ParseErrorMsgAndAlertUser(nameof(GetServerTimeStampAsync), responseString);
                    // The body is read a second time here to add it to the exception message.
                    throw new HttpRequestException("Failed response: " + response.StatusCode.ToString() + await response.Content.ReadAsStringAsync());
                }
                var result = await response.Content.ReadAsStringAsync();
                // A body of the JSON literal null deserializes to null, so callers can get null
                // here rather than an exception.
                return JsonConvert.DeserializeObject<ClockResponse>(result);
            }
            catch (Exception e)
            {
                // The error is tracked here, and the bare throw rethrows it with its original
                // stack trace.
                new TrackErrorEvent(nameof(GetServerTimeStampAsync), e, nameof(ApiClockService)).Broadcast();
                throw;
            }
        }

        private void ParseErrorMsgAndAlertUser(string methodName, string responseString)
        {
            try
            {
                var json = JObject.Parse(responseString);
                // If the body parses but has no message key, message is null and that null is
                // still broadcast, while a body that fails to parse gets the generic text below.
                var message = (string)json.SelectToken("message");
                new UserAlertEvent
                {
                    Title = TextResources.GenericError_Title,
                    Message = message,
                }.Broadcast();
            }
            catch (Exception)
            {
                new UserAlertEvent
                {
                    Title = TextResources.GenericError_Title,
                    Message = TextResources.GenericError_Body,
                }.Broadcast();
            }
        }
    }
}
