using TALRETRA.Guardian.Common.Models;

namespace TALRETRA.Guardian.Common.Extensions
{
    /// <summary>
    /// Extensions for the AppVariant enum
    /// </summary>
    public static class AppVariantExtensions
    {
        /// <summary>
        /// Gets the name of the folder containing the privacy policy and terms and condition files,
        /// based on the given the client AppVariant.
        /// </summary>
        /// <param name="appVariant">The client enum.</param>
        /// <returns>The corresponding folder name.</returns>
        public static string GetTenantTsAndCsFolderName(this AppVariant appVariant)
        {
            // Folder names are lower-case strings that must match the asset folders shipped with
            // each variant.
            switch (appVariant)
            {
                case AppVariant.Alrevel:
                {
                    return "alrevel";
                }
                case AppVariant.BRALEVO:
                {
                    return "bralevo";
                }
                // Every other variant, including any added later, uses the "aa" folder.
                default:
                {
                    return "aa";
                }
            }
        }
    }
}
