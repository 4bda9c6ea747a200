/*
 * Builds the address of a tenant's legal document page by joining the environment's base URL, the
 * app variant's folder name, the file name and a language code. The code is the current culture's
 * lowercase two-letter name when that culture is supported, and "en" otherwise.
 */
using System;
using TALRETRA.Guardian.Common.Extensions;
using TALRETRA.Guardian.Common.Services;
using TALRETRA.Guardian.Common.Settings;

namespace TALRETRA.Guardian.Common.Utilities
{
    public static class TenantedUrlHelper
    {
        public const string PrivacyPolicyFileName = "PrivacyPolicy";

        public const string TsAndCsFileName = "TermsAndConditions";

        public static string GenerateUri(string fileName)
        {
            var baseUrl = Settings.Settings.Env.TsAndCsBaseUrl;
            var tenentedFolderName = Settings.Settings.AppVariant.GetTenantTsAndCsFolderName();
            var linkCultureOrDefaultCulture = GetLinkCultureOrDefaultCulture();

            // For PrivacyPolicyFileName under a supported French culture, the path ends in
            // /files/PrivacyPolicy_fr.htm.
            return $"{baseUrl}/sitebranding/styles/{tenentedFolderName}/files/{fileName}_{linkCultureOrDefaultCulture}.htm";
        }

        private static string GetLinkCultureOrDefaultCulture()
        {
            var currentCulture = AppCulture.CurrentCulture;
            var supportedCultures = AppCulture.SupportedCultures;

            return supportedCultures.Contains(currentCulture) ? currentCulture.TwoLetterISOLanguageName.ToLower() : "en";
        }
    }
}
