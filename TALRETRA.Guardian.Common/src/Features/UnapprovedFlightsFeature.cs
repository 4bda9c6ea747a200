namespace TALRETRA.Guardian.Common.Features
{
    /// <summary>
    /// Defines the unapproved flights feature.
    /// </summary>
    internal class UnapprovedFlightsFeature : IFeature
    {
        /// <summary>
        /// Gets the default value.
        /// </summary>
        /// <value>
        /// The default value.
        /// </value>
        public bool DefaultValue => false;

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name => "unapproved_flights";

        /// <summary>
        /// Off by default; a saved per-device value is keyed by Name and is lost if Name changes.
        /// </summary>
        public string DisplayName => TextResources.Feature_UnapprovedFlights;
    }
}
