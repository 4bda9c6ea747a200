using TALRETRA.Guardian.Common.Settings;

namespace TALRETRA.Guardian.Common.Features
{
    /// <summary>
    /// Defines the multi language feature.
    /// </summary>
    public class MultiLanguageFeature : IFeature
    {
        /// <summary>
        /// Gets the default value.
        /// </summary>
        /// <value>
        /// The default value.
        /// </value>
        public bool DefaultValue => Settings.Settings.MultiLanguageEnabledByDefault;

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name => "multi_language";
        
        /// <summary>
        /// Default comes from settings, so variants may differ; a stored value overrides it.
        /// Changing Name orphans the saved value.
        /// </summary>
        public string DisplayName => TextResources.Feature_MultiLanguage;
    }
}
