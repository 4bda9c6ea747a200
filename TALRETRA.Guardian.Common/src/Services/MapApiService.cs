/*
 * Fetches map features for a latitude/longitude box from the configured GeoJSON endpoint and
 * returns them as an AAFeatureCollection. GetMapData first clips the box through the region
 * limiter when one is active and then builds the query string, adding any extra parameters from
 * ExtendedDataRequests. It sends the request with an authenticated client that retries on auth
 * failure, deserialises the reply and broadcasts it as a GeoJsonReceivedEvent. Last, it appends
 * the limiter's exclusion overlay.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using TALRETRA.Guardian.Common.ExtendedGeoJson;
using TALRETRA.Guardian.Common.Interfaces;
using TALRETRA.Guardian.Common.Models;
using TALRETRA.Guardian.Common.PubSub;
using TALRETRA.Guardian.Common.Settings;
using Newtonsoft.Json;

namespace TALRETRA.Guardian.Common.Services
{
    public class MapApiService
    {
        private readonly IHttpClientFactory _clientFactory;
        private readonly IRegionLimiterService _regionLimitService;
        private readonly ISettingsProvider _settings;

        public MapApiService(IHttpClientFactory clientFactory, IRegionLimiterService regionLimitService, ISettingsProvider settings)
        {
            _clientFactory = clientFactory;
            _regionLimitService = regionLimitService;
            _settings = settings;
        }

        public async Task<AAFeatureCollection> GetMapData(MapRegionGeoJson region, CancellationToken cancellationToken)
        {
            IHttpClientWrapper client = await _clientFactory.GetUserAuthWithClientFallback();
            if (_regionLimitService.IsRegionLimited)
            {
                region = _regionLimitService.ClipRequestToAllowedRegion(region);
                // Throwing OperationCanceledException lets callers treat a region clipped to
                // nothing the same way as a cancelled request.
                if (_regionLimitService.IsClippedToZero(region)) // Nothing to query for
                {
                    throw new OperationCanceledException("Bounds clipped to non-existent areas by region limiter");
                }
            }

            // Invariant culture keeps the decimal point as '.', so 51.5 is sent as 51.5 and not as
            // 51,5; values are joined without URL encoding.
            var baseQueries = new Dictionary<string, string>
            {
                {"n", region.NorthEast.Latitude.ToString(CultureInfo.InvariantCulture) },
                {"e", region.NorthEast.Longitude.ToString(CultureInfo.InvariantCulture) },
                {"s", region.SouthWest.Latitude.ToString(CultureInfo.InvariantCulture) },
                {"w", region.SouthWest.Longitude.ToString(CultureInfo.InvariantCulture) },
                {"include", string.Join(",", _settings.MapDataInclude)},
                {"exclude", ""},
                {"isCompact", "true"},
                {"useNewFilters", "true"},
            };

            var queryStr = "?" + string.Join("&", baseQueries.Select(x => x.Key + "=" + x.Value));

            var requestUri = _settings.GeoJsonRequestUrl;
            requestUri += queryStr;
            // The query already starts with '?', so ExtendedDataRequests contributes either
            // nothing or parameters that begin with '&'.
            requestUri += this.ExtendedDataRequests();

            // Captures requestUri and the token, so the retry helper can repeat the same GET on
            // whichever HttpClient it supplies.
            async Task<HttpResponseMessage> ClientGetter(HttpClient i)
            {
                return await i.GetAsync(requestUri, cancellationToken);
            }

            var responseTask = await client.MakeRequestRetryOnAuthFailureAsync(_clientFactory, ClientGetter);
            // The body is read before the status check so that the failure message can include it.
            var content = await responseTask.Content.ReadAsStringAsync();
            cancellationToken.ThrowIfCancellationRequested();

            if (!responseTask.IsSuccessStatusCode)
            {
                throw new HttpRequestException("Failed response: " + responseTask.StatusCode + " " + content);
            }

            AAFeatureCollection collection =
                JsonConvert.DeserializeObject<AAFeatureCollection>(content,
                    new GeoJSON.Net.Converters.GeometryConverter());
            cancellationToken.ThrowIfCancellationRequested();

            // We do not wait for the subscribers to handle the events before returning the data,
                // For speed and also not to tightly couple to them
            new GeoJsonReceivedEvent { Collection = collection }.Broadcast();

            // only add the clip feature once, otherwise we get duplicates in future requests
            // because it is mutated
            if (_regionLimitService.IsRegionLimited)
            {
                // The broadcast event holds this same collection object, so the overlay is also
                // appended to what subscribers were given.
                collection.Features.Add(_regionLimitService.ExcludedOverlay);
            }

            return collection;
        }

        private string ExtendedDataRequests()
        {
            var dataRequests = string.Empty;
            // Extended data is requested only for the ZalsaVia variant when a PolicyType key is
            // stored and its value is not null; in every other case the result is an empty string.
            // The enum value is interpolated by its ToString form.
            if (_settings.AppVariant == AppVariant.ZalsaVia && LocalStorageService.Instance.HasKey("PolicyType"))
            {
                var extendedDataType = LocalStorageService.Instance.Get<FlightTypeEnum?>("PolicyType");
                if (extendedDataType != null)
                {
                    dataRequests += $"&Extended-Data-Coverdrone-Policy={extendedDataType.Value}";
                }
            }

            return dataRequests;
        }
    }
}
