/*
 * Fetches map GeoJSON, public rate cards and place search results over HTTP, using a client from
 * the factory that prefers user auth and falls back to client auth, and retries through the
 * factory on auth failure. Map requests pass through the region limiter: the requested bounds are
 * clipped first, and the excluded-area overlay is appended to the result. Each call reads the
 * body, rechecks cancellation, throws HttpRequestException with status and body on a failed
 * status, and otherwise deserializes with Newtonsoft.Json. Map results are also broadcast as a
 * GeoJsonReceivedEvent before being returned.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using TALRETRA.Guardian.Common.ExtendedGeoJson;
using TALRETRA.Guardian.Common.Interfaces;
using TALRETRA.Guardian.Common.Models;
using TALRETRA.Guardian.Common.PubSub;
using TALRETRA.Guardian.Common.Settings;
using TALRETRA.Lib.FlightService.PublicTypes.ECommerce;
using GeoJSON.Net.Converters;
using Newtonsoft.Json;

namespace TALRETRA.Guardian.Common.Services
{
	public class PublicApiService
	{
		private readonly IHttpClientFactory _clientFactory;
		private readonly IRegionLimiterService _regionLimitService;
		private readonly ISettingsProvider _settings;

		public PublicApiService(IHttpClientFactory clientFactory, IRegionLimiterService regionLimitService, ISettingsProvider settings)
		{
			_clientFactory = clientFactory;
			_regionLimitService = regionLimitService;
			_settings = settings;
		}

		public async Task<AAFeatureCollection> GetMapData(MapRegionGeoJson region, CancellationToken cancellationToken)
		{
			var client = await _clientFactory.GetUserAuthWithClientFallback();

			if (_regionLimitService.IsRegionLimited)
			{
				region = _regionLimitService.ClipRequestToAllowedRegion(region);

				// If clipping leaves no area, no request is sent and the call throws
				// OperationCanceledException.
				if (_regionLimitService.IsClippedToZero(region))
				{
					throw new OperationCanceledException("Bounds clipped to non-existent areas by region limiter");
				}
			}

			var queryParameters = new Dictionary<string, string>
			{
				["n"] = region.NorthEast.Latitude.ToString(CultureInfo.InvariantCulture),
				["e"] = region.NorthEast.Longitude.ToString(CultureInfo.InvariantCulture),
				["s"] = region.SouthWest.Latitude.ToString(CultureInfo.InvariantCulture),
				["w"] = region.SouthWest.Longitude.ToString(CultureInfo.InvariantCulture),
				["include"] = string.Join(",", _settings.MapDataInclude),
				["exclude"] = "",
				["isCompact"] = "true",
				["useNewFilters"] = "true"
			};

			// Each pair becomes key=value joined by "&"; for example a north-east corner of (51.5,
			// 0.2) and south-west of (51.4, -0.1) gives n=51.5, e=0.2, s=51.4, w=-0.1. Invariant
			// culture keeps the decimal point a dot whatever the device locale.
			var query = "?" + string.Join("&", queryParameters.Select(x => x.Key + "=" + x.Value));

			var requestUri = _settings.GeoJsonRequestUrl + query;
			// The extended part starts with "&", so it follows the query directly, or adds
			// nothing.
			requestUri += ExtendedDataRequests();

			var response = await client.MakeRequestRetryOnAuthFailureAsync(_clientFactory,
				async i => await i.GetAsync(requestUri, cancellationToken));

			var contentString = await response.Content.ReadAsStringAsync();

			// Rechecked after the body is read, so a cancelled call stops before parsing or
			// broadcasting.
			cancellationToken.ThrowIfCancellationRequested();

			if (!response.IsSuccessStatusCode)
			{
				throw new HttpRequestException("Failed response: " + response.StatusCode + " " + contentString);
			}

			var geoJson = JsonConvert.DeserializeObject<AAFeatureCollection>(contentString, new GeometryConverter());

			cancellationToken.ThrowIfCancellationRequested();

			// The broadcast comes before the excluded overlay is added, so subscribers get only
			// the server's features.
			new GeoJsonReceivedEvent { Collection = geoJson }.Broadcast();

			if (_regionLimitService.IsRegionLimited)
			{
				geoJson.Features.Add(_regionLimitService.ExcludedOverlay);
			}

			return geoJson;
		}
		public async Task<RateCard> GetPublicRateCard(string id, CancellationToken token = default)
		{
			var client = await _clientFactory.GetUserAuthWithClientFallback();
			// Every occurrence of the literal text "rateCardId" in the configured URL is replaced
			// by the id.
			string requestUri = _settings.PublicRateCardRequestUrl.Replace("rateCardId", id);
			var response = await client.MakeRequestRetryOnAuthFailureAsync(
					 _clientFactory, async i => await i.GetAsync(requestUri, token));

			// A 404 yields null without reading the body; any other failed status throws below.
			if (response.StatusCode == HttpStatusCode.NotFound)
			{
				return null;
			}

			var contentString = await response.Content.ReadAsStringAsync();

			token.ThrowIfCancellationRequested();

			if (!response.IsSuccessStatusCode)
			{
				throw new HttpRequestException("Failed response: " + response.StatusCode + " " + contentString);
			}

			var rateCard = JsonConvert.DeserializeObject<RateCard>(contentString);
			token.ThrowIfCancellationRequested();

			return rateCard;
		}

		/// <summary>
		/// The places whose names match the text, best match first.
		/// </summary>
		public async Task<List<GeoCodingResponse>> SearchPlaces(string text, CancellationToken token = default)
		{
			var client = await _clientFactory.GetUserAuthWithClientFallback();
			// The search URL comes from the static environment settings, and the text is escaped
			// so spaces and symbols survive as one q value.
			var requestUri = Settings.Settings.Env.GeographicSearchUrl + "?q=" + Uri.EscapeDataString(text);
			var response = await client.MakeRequestRetryOnAuthFailureAsync(
					 _clientFactory, async i => await i.GetAsync(requestUri, token));

			var contentString = await response.Content.ReadAsStringAsync();
			if (!response.IsSuccessStatusCode)
			{
				throw new HttpRequestException("Failed response: " + response.StatusCode + " " + contentString);
			}

			return JsonConvert.DeserializeObject<List<GeoCodingResponse>>(contentString);
		}

		/// <summary>
		/// Returns an empty string unless the app variant is ZalsaVia and a non-null PolicyType is
		/// stored. For example a stored value Foo gives "&amp;Extended-Data-Zalsavia-Policy=Foo",
		/// with the enum's name as the value.
		/// </summary>
		private string ExtendedDataRequests()
		{
			var query = string.Empty;

			if (_settings.AppVariant == AppVariant.ZalsaVia)
			{
				if (LocalStorageService.Instance.HasKey("PolicyType"))
				{
					var policyType = LocalStorageService.Instance.Get<FlightTypeEnum?>("PolicyType");
					if (policyType.HasValue)
					{
						// We need different policies depending on which type of flight we have requested. Our map data request needs to either request all facilities or 
						// what is in scope. We are doing this by sending the user policy to the API and it will respond.
						query += $"&{"Extended-Data-"}Zalsavia-Policy={policyType.Value}";
					}
				}
			}

			return query;
		}
	}
}
