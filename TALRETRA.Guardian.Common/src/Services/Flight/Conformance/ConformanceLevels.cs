namespace TALRETRA.Guardian.Common.Services.Flight.Conformance
{
    /// <summary>
    /// The conformance levels the flight service reports in a plan's Conformance.ConformanceLevel.
    /// </summary>
    public static class ConformanceLevels
    {
        public const string Conformant = "Conformant";
        public const string Nonconformant = "Nonconformant";
        public const string Contingent = "Contingent";
    }
}
