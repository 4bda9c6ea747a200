/*
 * Declares a flight-report service contract and two Refit HTTP client interfaces, one for orders
 * and one for zone contacts. Refit builds their implementations from the attributes. Each request
 * carries an Authorization Bearer header, and the token comes from the client's configuration.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using TALRETRA.Guardian.Common.Models;
using NetTopologySuite.Geometries;
using Refit;

namespace TALRETRA.Guardian.Common.Services.ExternalApis;

public interface IFlightReportApiService
{
    Task<FlightPlanFlightSummary> GetFlightReportSummaryByFlightPlanId(string flightPlanId);
    Task<FlightReportSummary> GetFlightReportSummaryBySubscription(string alertSubscriptionId);
    Task<List<FlightPlanFlightSummary>> GetFlightReportsSummaryByUserAsync(CancellationToken token, DateTime? start = null, DateTime? end = null);
    Task CompleteFlightAsync(FlightReportSummary flightPlan);
    Task DeleteFlightAsync(string flightPlanId);
    /// <summary>
    /// CallerMemberName makes the compiler fill caller with the calling member's name when the
    /// argument is left out.
    /// </summary>
    Task SendPreFlightCheckAsync(string summaryFlightId, [CallerMemberName] string caller = null);
    Task<FlightReportSummary> GetFlightPlan(string flightPlanId);
}

[Headers("Authorization: Bearer")]
public interface IOrderClient
{
    /// <summary>
    /// Refit fills {orderId} from the orderId parameter. includeRemovedLineItems is not in the
    /// route, so it is sent as a query parameter.
    /// </summary>
    [Get("/orders/{orderId}")]
    Task<ECommerce.Types.Models.OrderModel> GetOrder(string orderId, bool includeRemovedLineItems = false, CancellationToken cancellationToken = default);
}

[Headers("Authorization: Bearer")]
public interface IZoneClient
{
    [Get("/v1/zones/{id}/public/contact")]
    Task<ZoneManagerContact> GetZoneContact(string id, CancellationToken cancellationToken = default);
}
