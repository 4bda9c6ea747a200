/*
 * Routes flight-report operations either to the shared flight-plan service or to an older REST
 * flight-report API, depending on the UseFlightServicePlanning setting. The older path builds URLs
 * from the environment settings and sends JSON through a user-authenticated client that retries
 * once authentication fails. It turns failed responses into a user alert and then an exception.
 * Reports it fetches are given a map circle and a mapped plan status. New reports are given the
 * ground elevation at their centre, and can carry an airspace alert subscription.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using TALRETRA.Guardian.Common.Extensions;
using TALRETRA.Guardian.Common.Interfaces;
using TALRETRA.Guardian.Common.Models;
using TALRETRA.Guardian.Common.Models.Alert;
using TALRETRA.Guardian.Common.Models.FlightReport;
using TALRETRA.Guardian.Common.PubSub;
using TALRETRA.Guardian.Common.Services.Flight;
using TALRETRA.Guardian.Common.Services.Flight.Model.Flight;
using TALRETRA.Guardian.Common.Settings;
using TALRETRA.Lib.FlightService.PublicTypes.FlightPlan;
using GeoJSON.Net.Feature;
using GeoJSON.Net.Geometry;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Altitude = TALRETRA.Guardian.Common.Models.Alert.Altitude;

namespace TALRETRA.Guardian.Common.Services.ExternalApis
{
	/// <summary>
	/// Holds no state of its own beyond the two injected services, so every call reads the settings
	/// again and a change to UseFlightServicePlanning takes effect on the next call.
	/// </summary>
	public class FlightReportApiService : IFlightReportApiService
	{
		/// <summary>
		/// Supplies both the user-authenticated client used for the report API and the
		/// unauthenticated client used for the elevation lookup.
		/// </summary>
		private readonly IHttpClientFactory _clientFactory;
		/// <summary>
		/// Queried for the device time zone each time a report or alert model is built.
		/// </summary>
		private readonly IDeviceDetailsService _deviceDetails;

		public FlightReportApiService(IHttpClientFactory clientFactory, IDeviceDetailsService deviceDetailsService)
		{
			_clientFactory = clientFactory;
			_deviceDetails = deviceDetailsService;
		}

		#region Implement Interfaces

		/// <summary>
		/// With plan service mode off, the start and end filters are not used: the older API
		/// returns every report for the user, and each is wrapped with a null flight.
		/// </summary>
		public async Task<List<FlightPlanFlightSummary>> GetFlightReportsSummaryByUserAsync(CancellationToken token, DateTime? start = null, DateTime? end = null)
		{
			if (Settings.Settings.UseFlightServicePlanning)
			{
				return await FlightService.Instance.GetFlightPlansWithFlights(token, start, end);
			}
			var flightReports = await GetClassicFlightReportsSummaryByUserAsync(token);
			return flightReports.Select(fr => new FlightPlanFlightSummary(fr, null)).ToList();
		}

		public async Task CompleteFlightAsync(FlightReportSummary flightPlan)
		{
			if (Settings.Settings.UseFlightServicePlanning)
			{
				// Under the plan service, a plan that cannot be completed is cancelled instead, so
				// this call always ends the plan one way or the other.
				if (flightPlan.IsCompletable)
				{
					await FlightService.Instance.CompleteFlightPlan(flightPlan.FlightPlanId);
				}
				else
				{
					await FlightService.Instance.CancelFlightPlan(flightPlan.FlightPlanId);
				}
			}
			else
			{
				await CompleteClassicFlightReport(flightPlan);
			}
		}

		public async Task DeleteFlightAsync(string flightPlanId)
		{
			if (Settings.Settings.UseFlightServicePlanning)
			{
				await FlightService.Instance.CancelFlightPlan(flightPlanId);
			}
			else
			{
				await DeleteClassicFlightReport(flightPlanId);
			}
		}

		/// <summary>
		/// Calls the flight-plan service whatever the setting is, fetching the plan first and then
		/// its flight, one after the other.
		/// </summary>
		public async Task<FlightPlanFlightSummary> GetFlightReportSummaryByFlightPlanId(string flightPlanId)
		{
			var fs = FlightService.Instance;
			FlightReportSummary plan = await fs.GetFlightPlan(flightPlanId);
			FlightSummary flight = await fs.GetFlightByFlightPlanId(flightPlanId);
			return new FlightPlanFlightSummary(plan, flight);
		}

		public async Task<FlightReportSummary> GetFlightPlan(string flightPlanId)
		{
			var fs = FlightService.Instance;
			return await fs.GetFlightPlan(flightPlanId);
		}

		public async Task<FlightReportSummary> GetFlightReportSummaryBySubscription(string alertSubscriptionId)
		{
			if (Settings.Settings.UseFlightServicePlanning)
			{
				// Alert-linked reports exist only in the older API, so plan service mode yields
				// null rather than an exception, and callers must handle null.
				return null;
			}
			try
			{
				var client = await _clientFactory.GetUserAuthenticatedAsync();
				var url = Settings.Settings.Env.FlightReportAlertUrl + "/" + alertSubscriptionId + "?includeStatus=true";

				var response = await client
					.MakeRequestRetryOnAuthFailureAsync(_clientFactory, async i => await i.GetAsync(url));

				if (!response.IsSuccessStatusCode)
				{
					var responseString = await response.Content.ReadAsStringAsync();
					ParseErrorMsgAndAlertUser("GetFlightReportSummaryBySubscription", responseString);
					throw new HttpRequestException("Failed response: " + response.StatusCode + await response.Content.ReadAsStringAsync());
				}

				var json = await response.Content.ReadAsStringAsync();
				return JsonConvert.DeserializeObject<FlightReportSummary>(json);
			}
			catch (Exception ex)
			{
				new TrackErrorEvent("GetFlightReportSummaryBySubscription", ex, nameof(AlertsApiService)).Broadcast();
				throw;
			}
		}

		public async Task<FlightReportResponseModel> CreateFlightReport(FlightReportRequest createRequest, CancellationToken cancellationToken)
		{
			if (Settings.Settings.UseFlightServicePlanning)
			{
				return await FlightService.Instance.CreateFlightPlan(createRequest, cancellationToken);
			}

			return await SubmitClassicFlightReport(createRequest, cancellationToken);
		}

		public async Task<FlightReportResponseModel> UpdateFlightReport(string flightPlanId, UpdateFlightReportRequest updateFlightPlanRequest, CancellationToken cancellationToken)
		{
			// This currently only supports Flight Plan Service reports.
			return await FlightService.Instance.UpdateFlightPlan(flightPlanId, updateFlightPlanRequest, cancellationToken);
		}

		/// <summary>
		/// The caller argument is filled in by the compiler with the calling member's name when it
		/// is omitted.
		/// </summary>
		public async Task SendPreFlightCheckAsync(string summaryFlightId, [CallerMemberName] string caller = null)
		{
			if (Settings.Settings.UseFlightServicePlanning)
			{
				throw new NotSupportedException();
			}

			var client = await _clientFactory.GetUserAuthenticatedAsync();
			var url = Settings.Settings.Env.SendPreFlightReportCheckUrl + "/" + summaryFlightId;

			var response = await client
				.MakeRequestRetryOnAuthFailureAsync(_clientFactory, async i => await i.GetAsync(url));

			if (!response.IsSuccessStatusCode)
			{
				var msg = await response.Content.ReadAsStringAsync();
				ParseErrorMsgAndAlertUser("caller", msg);
				// A 400 response becomes InvalidOperationException carrying the server body, and
				// any other failure becomes HttpRequestException, so callers can treat validation
				// errors apart from transport or server errors.
				if (response.StatusCode == HttpStatusCode.BadRequest)
				{
					throw new InvalidOperationException(msg);
				}
				throw new HttpRequestException("Failed response: " + response.StatusCode + msg);
			}
		}

		#endregion


		#region Old NonPlan Service Methods

		/// <summary>
		/// Builds the GeoJSON point feature that the map draws as a guide circle around the report
		/// location. Its radius comes from FlightReportRadiusMeters and is sent as a string
		/// property along with a fixed gray fill and line width.
		/// </summary>
		private static Feature GenerateFeature(FlightReportSummary obj)
		{
			var point = new Point(new Position(obj.Location.Lat, obj.Location.Lng));
			var properties = new { sizeMeters = Settings.Settings.FlightReportRadiusMeters.ToString(), fillColor = "#808080", lineWidth = "0.35" };
			return new Feature(point, properties, "FlightReportGuideCircle");
		}

		private async Task<FlightReportSummary> GetClassicFlightReportSummaryByFlightId(string selectedItemId)
		{
			try
			{
				var client = await _clientFactory.GetUserAuthenticatedAsync();
				var url = Settings.Settings.Env.FlightReportUrl + "/flight/" + selectedItemId + "?includeStatus=true";

				var response = await client.MakeRequestRetryOnAuthFailureAsync(_clientFactory, async i => await i.GetAsync(url));
				if (!response.IsSuccessStatusCode)
				{
					var responseString = await response.Content.ReadAsStringAsync();
					ParseErrorMsgAndAlertUser("GetFlightReportSummaryBySubscription", responseString);
					throw new HttpRequestException("Failed response: " + response.StatusCode + await response.Content.ReadAsStringAsync());
				}

				var json = await response.Content.ReadAsStringAsync();
				var flightReport = JsonConvert.DeserializeObject<FlightReportSummary>(json);
				// The server does not return a map feature, so one is generated for each fetched
				// report before it is returned.
				flightReport.Feature = GenerateFeature(flightReport);
				return flightReport;
			}
			catch (Exception ex)
			{
				new TrackErrorEvent("GetFlightReportSummaryBySubscription", ex, nameof(AlertsApiService)).Broadcast();
				throw;
			}
		}

		private async Task<FlightReportResponseModel> SubmitClassicFlightReport(FlightReportRequest createRequest, CancellationToken cancellationToken)
		{
			// The centroid of the drawn area stands for the whole area in the older API: its Y
			// becomes the latitude and its X the longitude.
			var centroid = createRequest.Feature.FeatureToGeometry().Centroid;
			double lat = centroid.Y;
			double lng = centroid.X;
			var client = await _clientFactory.GetUserAuthenticatedAsync();

			var url = Settings.Settings.Env.FlightReportUrl;
			var settings = new JsonSerializerSettings();
			// Dates are written without an offset and treated as local time, matching the TimeZone
			// field that CreateFlightReportModel sends alongside them.
			settings.Converters.Add(new IsoDateTimeConverter { DateTimeFormat = "yyyy-MM-ddTHH:mm:ss", DateTimeStyles = DateTimeStyles.AssumeLocal });

			// The elevation is looked up even when no airspace alert is requested, so a failed
			// lookup stops the submission before anything is sent.
			var groundLevelMeters = await GetAltitudeAsync(lat, lng);

			// The older API has no training flight type. The description is wrapped with the
			// training qualifier first, while FlightType still reads Training; the next statement
			// then sends the flight as Commercial. Reversing these two steps would leave training
			// flights without the qualifier.
			createRequest.Description = createRequest.FlightType == FlightTypeEnum.Training
				? string.Format(TextResources.FlightReport_TrainingFlightQualifier, createRequest.Description)
				: createRequest.Description;
			createRequest.FlightType = createRequest.FlightType == FlightTypeEnum.Training
				? FlightTypeEnum.Commercial
				: createRequest.FlightType;

			var flightReport = CreateFlightReportModel(createRequest.FlightType, createRequest.Name, createRequest.Description, lat, lng, createRequest.StartTime, createRequest.EndTime, createRequest.SendAdvisoryReport);

			if (createRequest.CreateAirspaceAlert)
			{
				// The alert's altitude band starts at the ground elevation found above.
				var alertSubscriptionModel = CreateAirspaceModel(createRequest.Name, lat, lng, groundLevelMeters);
				flightReport.AirspaceAlert = alertSubscriptionModel;
			}

			var jsonToPut = JsonConvert.SerializeObject(flightReport, settings);
			var alertJson = new StringContent(jsonToPut, Encoding.UTF8, "application/json");

			// Checked once before the PUT so that a request cancelled during the elevation lookup
			// is never sent; the same token is also passed to PutAsync.
			cancellationToken.ThrowIfCancellationRequested();

			var response = await client
				.MakeRequestRetryOnAuthFailureAsync(_clientFactory, async i => await i.PutAsync(url, alertJson, cancellationToken));

			// The body is read before the status check because both paths need it: the error alert
			// and exception on failure, and the result on success.
			var responseString = await response.Content.ReadAsStringAsync();

			if (!response.IsSuccessStatusCode)
			{
				ParseErrorMsgAndAlertUser("CreateFlightReport", responseString);
				if (response.StatusCode == HttpStatusCode.BadRequest)
				{
					throw new InvalidOperationException(responseString);
				}
				throw new HttpRequestException("Failed response: " + response.StatusCode + responseString);
			}
			var result = JsonConvert.DeserializeObject<FlightReportResponseModel>(responseString);
			if (!result.ApprovalState.HasValue)
			{ // Client Must have an ApprovalState value or the client will be lost
				result.ApprovalState = FlightReportApprovalState.Approved;
			}
			return result;
		}

		private async Task<List<FlightReportSummary>> GetClassicFlightReportsSummaryByUserAsync(CancellationToken token)
		{
			try
			{
				var client = await _clientFactory.GetUserAuthenticatedAsync();
				var url = Settings.Settings.Env.FlightReportUserUrl;

				// Only this request observes the token; the authenticated-client fetch and the
				// body reads do not.
				var response = await client.MakeRequestRetryOnAuthFailureAsync(_clientFactory, async i => await i.GetAsync(url, token));
				if (!response.IsSuccessStatusCode)
				{
					var responseString = await response.Content.ReadAsStringAsync();
					ParseErrorMsgAndAlertUser("GetFlightReportsSummaryByUserAsync", responseString);
					throw new HttpRequestException("Failed response: " + response.StatusCode + await response.Content.ReadAsStringAsync());
				}

				var settings = new JsonSerializerSettings();
				settings.Converters.Add(new IsoDateTimeConverter { DateTimeFormat = "yyyy-MM-ddTHH:mm:ss", DateTimeStyles = DateTimeStyles.AssumeLocal });

				var json = await response.Content.ReadAsStringAsync();
				var flightReportSummaries = JsonConvert.DeserializeObject<List<FlightReportSummary>>(json, settings);

				foreach (var summary in flightReportSummaries)
				{
					summary.Feature = GenerateFeature(summary);

					// map the classic approval state onto the flight plan states
					summary.FlightPlanState = ClassicStatusToFlightPlanStatus(summary.ApprovalState);
				}

				return flightReportSummaries;
			}
			catch (TaskCanceledException)
			{
				if (token.IsCancellationRequested)
				{
					return new List<FlightReportSummary>();
				}
				throw;
			}
			catch (Exception ex)
			{
				new TrackErrorEvent("GetFlightReportsSummaryByUserAsync", ex, nameof(AlertsApiService)).Broadcast();
				throw;
			}
		}

		/// <summary>
		/// For example, Approved and Rejected both give Pending, Cancelled gives Cancelled, and a
		/// null state or an unlisted value also gives Pending.
		/// </summary>
		private static FlightPlanStatus ClassicStatusToFlightPlanStatus(FlightReportApprovalState? approvalState)
		{
			if (approvalState == null)
			{
				return FlightPlanStatus.Pending;
			}

			switch (approvalState.Value)
			{
				case FlightReportApprovalState.Pending:
				case FlightReportApprovalState.Approved:
				case FlightReportApprovalState.Rejected:
				case FlightReportApprovalState.PreliminaryApproved:
				case FlightReportApprovalState.NotRequired:
				case FlightReportApprovalState.Rescinded:
					return FlightPlanStatus.Pending;

				case FlightReportApprovalState.Cancelled:
					return FlightPlanStatus.Cancelled;

				default:
					return FlightPlanStatus.Pending;
			}
		}

		private async Task CompleteClassicFlightReport(FlightReportSummary summary)
		{
			var client = await _clientFactory.GetUserAuthenticatedAsync();
			var url = Settings.Settings.Env.FlightReportUpdateUrl + "/" + summary.FlightPlanId;
			// Sets the end time on the caller's own summary object to the current UTC time and
			// then sends the whole object, so the caller sees the new EndUtc even if the request
			// fails.
			summary.EndUtc = DateTime.UtcNow;
			string jsonString = JsonConvert.SerializeObject(summary);

			var response = await client
				.MakeRequestRetryOnAuthFailureAsync(_clientFactory, async i => await i.PutAsync(url, new StringContent(jsonString, Encoding.UTF8, "application/json")));

			if (!response.IsSuccessStatusCode)
			{
				var responseString = await response.Content.ReadAsStringAsync();
				ParseErrorMsgAndAlertUser("CompleteFlightAsync", responseString);
				if (response.StatusCode == HttpStatusCode.BadRequest)
				{
					throw new InvalidOperationException(responseString);
				}
				throw new HttpRequestException("Failed response: " + response.StatusCode + await response.Content.ReadAsStringAsync());
			}
		}

		private async Task DeleteClassicFlightReport(string flightId)
		{
			try
			{
				var client = await _clientFactory.GetUserAuthenticatedAsync();
				var url = Settings.Settings.Env.FlightReportUrl + "/" + flightId;

				var response = await client.MakeRequestRetryOnAuthFailureAsync(_clientFactory, async c => await c.DeleteAsync(url));
				if (!response.IsSuccessStatusCode)
				{
					var responseString = await response.Content.ReadAsStringAsync();
					ParseErrorMsgAndAlertUser("CompleteFlightAsync", responseString);
					throw new HttpRequestException("Failed response: " + response.StatusCode + await response.Content.ReadAsStringAsync());
				}
			}
			catch (Exception ex)
			{
				new TrackErrorEvent("CompleteFlightAsync", ex, nameof(AlertsApiService)).Broadcast();
				throw;
			}
		}

		/// <summary>
		/// Shows the user the "message" field of a JSON error body. If the body does not parse as
		/// JSON (for example an empty or HTML body), the generic error text is shown instead.
		/// Either way an alert is broadcast, and the calling method still throws afterwards.
		/// </summary>
		private void ParseErrorMsgAndAlertUser(string methodName, string responseString)
		{
			try
			{
				JObject errorObj = JObject.Parse(responseString);
				var errorMessage = (string)errorObj.SelectToken("message");
				new UserAlertEvent { Title = TextResources.GenericError_Title, Message = errorMessage }.Broadcast();
			}
			catch (Exception)
			{
				new UserAlertEvent { Title = TextResources.GenericError_Title, Message = TextResources.GenericError_Body }.Broadcast();
			}
		}

		/// <summary>
		/// The device time zone goes with the report so the server can read the offset-free start
		/// and end times written by the serializer in SubmitClassicFlightReport.
		/// </summary>
		private FlightReportModel CreateFlightReportModel(FlightTypeEnum type, string name, string description, double lat, double lng, DateTime startTime, DateTime endTime, bool sendAdvisoryReport)
		{
			return new FlightReportModel
			{
				Name = name,
				Description = description,
				FlightType = type,
				RadiusMeters = Settings.Settings.FlightReportRadiusMeters,
				TimeZone = _deviceDetails.GetTimeZone(),
				Location = new LatLon { Lat = lat, Lng = lng },
				StartTime = startTime,
				EndTime = endTime,
				SendAdvisoryReport = sendAdvisoryReport
			};
		}

		/// <summary>
		/// Builds an active alert subscription for aircraft positions around the report centre,
		/// sent to the system push hook. Both altitudes use the WGS84 datum. For example, with
		/// ground at 120 m and AlertHeightAboveGroundMeters set to 100, the alert covers 120 m to
		/// 220 m.
		/// </summary>
		private AlertSubscriptionModel CreateAirspaceModel(string name, double lat, double lng, double groundLevelMeters)
		{
			return new AlertSubscriptionModel
			{
				AlertDefinition = new Alertdefinition
				{
					SubscriptionTypes = new[] { "AircraftLocation" },
					Actions = new[] { new SubAction { ClientId = "System", HookName = "push" } }
				},
				TraversalRadiusMeters = Settings.Settings.AlertTraversalRadius,
				Timezone = _deviceDetails.GetTimeZone(),
				IsActive = true,
				ActivationMinAlt = new Altitude { Datum = "Wgs84", Meters = groundLevelMeters },
				ActivationMaxAlt = new Altitude { Datum = "Wgs84", Meters = groundLevelMeters + Settings.Settings.AlertHeightAboveGroundMeters },
				TraversalCenter = new LatLon { Lat = lat, Lng = lng },
				Name = name
			};
		}

		/// <summary>
		/// Asks the public Google Elevation API for the ground height at one point. The point is
		/// formatted with the invariant culture so decimal points stay dots in any locale.
		/// CancellationToken.None means a caller's cancellation does not stop this lookup.
		/// </summary>
		private async Task<double> GetAltitudeAsync(double lat, double lon)
		{
			try
			{
				var client = await _clientFactory.GetUnauthenticatedClient();
				// make request to google elevation api
				var httpResponse = await client.HttpClient
					.GetAsync(FormattableString.Invariant($"https://maps.googleapis.com/maps/api/elevation/json?locations={lat},{lon}&key={Settings.Settings.GoogleMapsApiKey}"), CancellationToken.None);
				var response = await httpResponse.Content.ReadAsStringAsync();

				// deserialize json and return value

				if (!httpResponse.IsSuccessStatusCode)
				{
					ParseErrorMsgAndAlertUser("GetAltitudeAsync", response);
					throw new HttpRequestException("Failed response: " + httpResponse.StatusCode + response);
				}

				// Takes the elevation of the first result. If there is no such value, the
				// resulting exception is tracked by the general catch below and rethrown.
				return JObject.Parse(response).SelectToken("results[0].elevation").Value<double>();
			}
			catch (WebException ex)
			{
				new TrackErrorEvent("GettingAltitudeFromGoogleElevationApi", ex, nameof(FlightReportApiService)).Broadcast();
				throw;
			}
			catch (HttpRequestException ex)
			{
				new TrackErrorEvent("GettingAltitudeFromGoogleElevationApi", ex, nameof(FlightReportApiService)).Broadcast();
				throw;
			}
			catch (Exception ex)
			{
				new TrackErrorEvent("GettingAltitudeFromGoogleElevationApi", ex, nameof(FlightReportApiService)).Broadcast();
				throw;
			}
		}

		#endregion
	}
}
