namespace TALRETRA.Lib.FlightService.PublicTypes.FlightPlan
{
    public class ConformanceDetails
    {
    }

    public class Conformance
    {
        public string ConformanceLevel { get; set; }

        /// <summary>
        /// E.g. "approval", "geospatial", "temporal".
        /// </summary>
        public string BreachType { get; set; }

        /// <summary>
        /// Shape depends on BreachType, so it is kept as read (a JObject with Newtonsoft.Json).
        /// </summary>
        public object BreachValue { get; set; }
    }
}
