namespace TALRETRA.Guardian.Common.Features
{
    /// <summary>
    /// Defines the tactical services feature.
    /// </summary>
    internal class TacticalServicesFeature : IFeature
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
        public string Name => "tactical_services";

        /// <summary>
        /// Off by default; the saved per-device value is keyed by Name, so that string must stay
        /// stable.
        /// </summary>
        public string DisplayName => TextResources.Feature_TacticalServices;
    }
}
