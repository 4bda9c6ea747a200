namespace TALRETRA.Lib.FlightService.PublicTypes.FlightPlan
{
    public class FlightPlanSummary
    {
    }

    public class FlightPlanSummaryWithIdentification
    {
    }

    public class FlightPlanV2Summary
    {
    }

    public class FlightPlanV2Detail
    {
    }

    public class FlightPlanGeometrySummary
    {
    }

    public class FlightPlanStatistics
    {
    }

    public class VersionInfo
    {
    }
}
