/*
 * Fetches advisories, and optionally weather, for a map bounding box by posting to the configured
 * advisories URL. The bounds are first checked against the region limiter. If that check rejects
 * them, an error event is broadcast and null is returned without any request. Otherwise the bounds
 * and requested types are serialized to JSON. The JSON is posted through a client from the client
 * factory, with the retry-capable request helper. HTTP failure and cancellation both produce null
 * rather than an exception.
 */
using TALRETRA.Guardian.Common.Extensions;
using TALRETRA.Guardian.Common.Interfaces;
using TALRETRA.Guardian.Common.Models;
using TALRETRA.Guardian.Common.Settings;
using System.Security.Authentication;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using PubSub = TALRETRA.Guardian.Common.PubSub;
using Newtonsoft.Json;

namespace TALRETRA.Guardian.Common.Services
{
    public class TowerApiService
    {
        private readonly IHttpClientFactory _clientFactory;
        private readonly IRegionLimiterService _regionLimiter;

        public TowerApiService(IHttpClientFactory clientFactory, IRegionLimiterService regionLimiter)
        {
            _clientFactory = clientFactory;
            _regionLimiter = regionLimiter;
        }

        public async Task<TowerReponse> GetAvisoriesAsync(Bounds bounds, CancellationToken cancel, bool loadWeather)
        {
            var visibleRegion = new PubSub.MapVisibleRegionEvent 
                { NorthEast = new GeoJSON.Net.Geometry.Position(bounds.ne.Lat, bounds.ne.Lng), SouthWest = new GeoJSON.Net.Geometry.Position(bounds.sw.Lat, bounds.sw.Lng) };
            // Because of the null-conditional comparison, a missing limiter lets every region
            // through; only an explicit true blocks the request.
            if (_regionLimiter?.IsOutsideRegionAllowed(visibleRegion) == true)
            {
                new PubSub.TrackErrorEvent("Requested area outside allowed region", null, nameof(TowerApiService))
                    .Broadcast();
                return null;
            }

            var towerRequest = new TowerRequest
            {
                flight = new Models.Flight { bounds = bounds },
                types = GetAvisoryTypes(loadWeather)
            };

            return await GetResults(towerRequest, cancel);
        }

        private string[] GetAvisoryTypes(bool loadWeather)
        {
            // For example, loadWeather true sends types ["weather", "advisories"], while false
            // sends only ["advisories"].
            return loadWeather ? new[] { "weather", "advisories" } : new[] { "advisories" };
        }

        private async Task<TowerReponse> GetResults(TowerRequest towerRequest, CancellationToken cancel)
        {
            var towerRequestJson = JsonConvert.SerializeObject(towerRequest);
            var httpClient = await _clientFactory.GetUserAuthWithClientFallback();
            var response = await httpClient.MakeRequestRetryOnAuthFailureAsync(_clientFactory,
                async client => await client.PostAsync(Settings.Settings.Env.TowerAdvisoriesUrl, 
                    new System.Net.Http.StringContent(towerRequestJson, Encoding.UTF8, "application/json"), 
                    cancel)); 
            // A cancelled request is handled like an HTTP failure: the body is read and sent as an
            // error event, and null is returned.
            if (!response.IsSuccessStatusCode || cancel.IsCancellationRequested)
            {
                var responseBody = await response.Content.ReadAsStringAsync();

                new PubSub.TrackErrorEvent($"GettingAdvisories: {responseBody}", new System.Exception(), nameof(TowerApiService))
                    .Broadcast();
                return null;
            }
            var responseJson = await response.Content.ReadAsStringAsync();
            var responseObj = JsonConvert.DeserializeObject<TowerReponse>(responseJson);
            // Cancellation is checked again after deserializing, so a response that finishes after
            // cancel is discarded as null.
            if (cancel.IsCancellationRequested)
            {
                return null;
            }
            return responseObj;
        }
    }
}
