/*
 * Ways a flight can break conformance. None is 0 and FlightPlanApproval is 1, and the rest count
 * up from there.
 */
namespace TALRETRA.Guardian.Common.Services.Flight.Conformance; 

public enum NonconformanceType
{
    None = 0,
    FlightPlanApproval = 1,
    FlightApproval,
    GeospatialContingent,
    GeospatialNonconformant,
    TemporalEarly,
    TemporalLate
}
