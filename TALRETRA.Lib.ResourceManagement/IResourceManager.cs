using System.Globalization;

namespace TALRETRA.Lib.ResourceManagement
{
    /// <summary>
    /// Looks up texts by key. A key the resources do not hold comes back as the key itself.
    /// </summary>
    public interface IResourceManager
    {
        /// <summary>
        /// Uses the current UI culture.
        /// </summary>
        string GetString(string key);

        string GetString(string key, CultureInfo culture);
    }
}
