using System.Globalization;
using System.Resources;

namespace TALRETRA.Lib.ResourceManagement.ResourceManagers
{
    /// <summary>
    /// Texts from one set of .resx resources, with the usual culture fallback.
    /// </summary>
    public class DefaultResourceManager : IResourceManager
    {
        private readonly ResourceManager resourceManager;

        public DefaultResourceManager(ResourceManager resourceManager)
        {
            this.resourceManager = resourceManager;
        }

        public string GetString(string key) => GetString(key, CultureInfo.CurrentUICulture);

        public string GetString(string key, CultureInfo culture) => Find(resourceManager, key, culture) ?? key;

        /// <summary>
        /// Null when the resources do not hold the key or are not embedded at all.
        /// </summary>
        internal static string Find(ResourceManager resources, string key, CultureInfo culture)
        {
            try
            {
                return resources.GetString(key, culture);
            }
            catch (MissingManifestResourceException)
            {
                return null;
            }
        }
    }
}
