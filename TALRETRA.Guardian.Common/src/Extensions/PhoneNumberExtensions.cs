/*
 * Builds a lookup of countries the PhoneNumbers library supports, keyed by two-letter ISO region
 * code. Each entry holds the region's dialling code and its names from .NET culture data.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using TALRETRA.Guardian.Common.Models;
using PhoneNumbers;

namespace TALRETRA.Guardian.Common.Extensions
{
    public static class PhoneNumberExtensions
    {
        private static readonly PhoneNumberUtil PhoneNumberUtil = PhoneNumberUtil.GetInstance();

        /// <summary>
        /// Computed once from all specific cultures. Several cultures can map to the same region,
        /// so regions repeat in this list.
        /// </summary>
        private static readonly IEnumerable<RegionInfo> Regions = CultureInfo
            .GetCultures(CultureTypes.SpecificCultures)
            .Select(x => new RegionInfo(x.LCID))
            .ToList();

        /// <summary>
        /// Rebuilt on every get, returning a new dictionary each time.
        /// </summary>
        public static Dictionary<string, CountryLocationInfo> RegionsWithCountryCodes
        {
            get
            {
                var phoneRegions = PhoneNumberUtil.GetSupportedRegions();
                // Grouping, then taking First, keeps one entry per region code. Regions repeated
                // by several cultures therefore don't make ToDictionary throw on a duplicate key,
                // and the names come from the first culture seen.
                var alphabetised = Regions
                    .Where(x => phoneRegions.Contains(x.TwoLetterISORegionName))
                    .Select(region => new CountryLocationInfo
                    {
                        CountryCode = PhoneNumberUtil.GetCountryCodeForRegion(region.TwoLetterISORegionName),
                        EnglishName = region.EnglishName,
                        DisplayName = region.DisplayName,
                        NativeName = region.NativeName,
                        TwoLetterISORegionName = region.TwoLetterISORegionName,
                        ThreeLetterISORegionName = region.ThreeLetterISORegionName
                    })
                    .GroupBy(x => x.TwoLetterISORegionName)
                    .ToDictionary(info => info.Key, info => info.First());  
                return alphabetised;
            }
        }
    }
}
