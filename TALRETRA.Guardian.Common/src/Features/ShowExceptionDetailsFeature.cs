namespace TALRETRA.Guardian.Common.Features
{
    /// <summary>
    /// Defines the show exception details feature.
    /// </summary>
    internal class ShowExceptionDetailsFeature : IFeature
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
        public string Name => "show_exception_details";

        /// <summary>
        /// Off unless switched on and saved on the device. The stored key comes from Name, so
        /// renaming it resets the switch.
        /// </summary>
        public string DisplayName => TextResources.Feature_ShowExceptionDetails;
    }
}
