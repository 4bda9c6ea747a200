/*
 * Wraps a GeoJSON.Net Feature and exposes its string-keyed Properties as typed values for map
 * drawing, list ordering and the UTM status panel. The constructor parses the "utmStatus" and
 * "contact" properties once and keeps the results. Every other getter reads Properties again on
 * each call, so a value written by a setter shows up at once. Reads go through TryGetProperty,
 * which needs a matching runtime type, or DeserializeProperty, which parses a JSON value into a
 * class. Most read failures construct a TrackErrorEvent and fall back to a default.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TALRETRA.Guardian.Common;
using TALRETRA.Guardian.Common.Extensions;
using TALRETRA.Guardian.Common.Models;
using TALRETRA.Guardian.Common.Settings;
using TALRETRA.Guardian.Common.ViewModels;
using TALRETRA.Guardian.Common.PubSub;
using TALRETRA.Lib.FlightService.PublicTypes.ECommerce;
using GeoJSON.Net.Feature;
using GeoJSON.Net.Geometry;
using Markdig;
using Newtonsoft.Json;

namespace TALRETRA.Guardian.Common.ExtendedGeoJson
{
    public class AAFeature
    {
        private const string _guardianUtmId = "AA_GUARDIAN_UTM";
        private const string _utmBasicId = "AA_UTM_READY";

        /// <summary>
        /// GeoJsonFeature must be assigned first because every property helper, including the Name
        /// read below, goes through it.
        /// </summary>
        public AAFeature(Feature rootFeature, DrawStyleEnum drawStyle = DrawStyleEnum.Unknown)
        {
            GeoJsonFeature = rootFeature;
            if (TryDeserializeProperty("utmStatus", out UtmStatus utmStatus))
            {
                // Title and Description hold Markdown and are replaced with their HTML rendering;
                // ??= first stores an empty value in a missing one so ToHtml never receives null.
                utmStatus.Description = Markdown.ToHtml(utmStatus.Description ??= string.Empty);
                utmStatus.Title = Markdown.ToHtml(utmStatus.Title ??= string.Empty);
                // RateCardViewModels is rebuilt here from RateCards, key for key, with each card
                // converted by ToViewModel; GetApplicableRateCard reads only this view-model
                // dictionary.
                utmStatus.RateCardViewModels = utmStatus.RateCards.ToDictionary(c => c.Key, c => c.Value.Select(r => r.ToViewModel()).ToList());
                UtmStatus = utmStatus;
            }
            if (TryDeserializeProperty("contact", out Contact contact))
            {
                // PhoneNumbers stays null when the feature has no parsable "contact" property, and
                // ShouldDisplayPhoneNumbers then reports false.
                PhoneNumbers = contact.PhoneNumbers ?? Enumerable.Empty<PhoneNumber>();
                // Each phone number's Facility is overwritten with the feature's "name" property,
                // replacing any facility from the contact JSON, so the call tracking in
                // PhoneNumber reports this map feature.
                var facilityName = Name;
                foreach (PhoneNumber phoneNumber in PhoneNumbers)
                {
                    phoneNumber.Facility = facilityName;
                }
            }
            DrawStyle = drawStyle;
        }

        public Feature GeoJsonFeature { get; }

        public DrawStyleEnum? DrawStyle { get; }

        #region Wrappers for Feature
        public string Id => GeoJsonFeature.Id;
        public IDictionary<string, object> Properties => GeoJsonFeature.Properties;
        #endregion Wrappers for Feature

        #region generic properties. custom models to follow below
        public string Name => TryGetProperty("name", out string name) ? name : null;
        public string DetailedCategory => TryGetProperty("detailedCategory", out string value) ? value : null;
        public string Category => TryGetProperty("category", out string value) ? value : null;
        #endregion generic properties. custom models to follow below.

        public string FillColor
        {
            get => TryGetProperty("fillColor", out string value) ? value : null;
            set => Properties["fillColor"] = value;
        }

        public float FillOpacity
        {
            get
            {
                if (TryGetProperty("fillOpacity", out string value)
                    && float.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out float result))
                {
                    return result;
                }
                else
                {
                    // Reached when "fillOpacity" is absent, is not a string, or does not parse;
                    // each case constructs a TrackErrorEvent and uses 0.1. The setter stores an
                    // invariant-culture string, so a written value reads back through this getter.
                    new TrackErrorEvent("ParsingFillOpacity", new ArgumentException($"invalid float: {value}"), nameof(AAFeature));
                    return 0.1f;
                }
            }
            set => Properties["fillOpacity"] = value.ToString(CultureInfo.InvariantCulture);
        }

        public string BorderColor
        {
            get => TryGetProperty("borderColor", out string value) ? value : null;
            set => Properties["borderColor"] = value;
        }

        public float? BorderOpacity
        {
            // There is no fallback here: when the key exists, its value is cast to string and
            // parsed with the invariant culture, so a non-string or non-numeric value throws, and
            // only an absent key gives null.
            get => HasProperty("borderOpacity") ? float.Parse((string)GeoJsonFeature.Properties["borderOpacity"], CultureInfo.InvariantCulture) : default;
            set => Properties["borderOpacity"] = value?.ToString(CultureInfo.InvariantCulture);
        }

        public double? BorderWidth => HasProperty("borderWidth") ? double.Parse((string)GeoJsonFeature.Properties["borderWidth"], CultureInfo.InvariantCulture) : default;

        public double? Radius
        {
            get => HasProperty("radius") ? double.Parse((string)GeoJsonFeature.Properties["radius"], CultureInfo.InvariantCulture) : default;
            set { Properties["radius"] = value?.ToString(CultureInfo.InvariantCulture); }
        }

        public int ListOrderHint
        {
            get
            {
                if (TryGetProperty("listOrderHint", out string value)
                    && int.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out int result))
                {
                    return result;
                }
                else
                {
                    new TrackErrorEvent("ParsingListOrderHint", new ArgumentException($"invalid int: {value}"), nameof(AAFeature));
                    // A missing or unparsable hint yields int.MaxValue, so in an ascending sort
                    // such a feature comes after every feature that has a hint.
                    return int.MaxValue;
                }
            }
        }

        public string StrokeColor
        {
            get => TryGetProperty("strokeColor", out string value) ? value : null;
            set => Properties["strokeColor"] = value;
        }

        public bool? ShouldCache
        {
            set
            {
                // Stored as a boxed bool rather than a string, which matches the
                // TryGetProperty<bool> read in the getter.
                Properties["shouldCache"] = value;
            }
            get => TryGetProperty("shouldCache", out bool value) ? value : (bool?)null;
        }

        public double StrokeWidth
        {
            get
            {
                if (TryGetProperty("strokeWidth", out string value)
                    && double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out double result))
                {
                    return result;
                }
                else
                {
                    // Unlike FillOpacity, a missing or unparsable width falls back to 1 without
                    // constructing a TrackErrorEvent.
                    return 1;
                }
            }
            set => Properties["strokeWidth"] = value.ToString(CultureInfo.InvariantCulture);
        }

        public string StrokeOpacity
        {
            get => TryGetProperty("strokeOpacity", out string value) ? value : null;
            set => Properties["strokeOpacity"] = value;
        }

        public IEnumerable<PhoneNumber> PhoneNumbers { get; }
        public bool ShouldDisplayPhoneNumbers => IsUtmStatusVisible && (PhoneNumbers?.Any() ?? false);

        public UtmStatus UtmStatus { get; }

        /// <summary>
        /// True only when e-commerce is enabled, the UTM status is visible and the
        /// "flight-plan-approvals" entry in RateCards has at least one card; the ?? false keeps a
        /// null UtmStatus from passing.
        /// </summary>
        public bool AreRateCardsPresent => Settings.Settings.EnableECommerce 
            && IsUtmStatusVisible 
            && (UtmStatus?.RateCards.ContainsKey("flight-plan-approvals") ?? false) 
            && UtmStatus?.RateCards["flight-plan-approvals"].Count > 0;
        public bool IsUtmStatusVisible => Settings.Settings.ShowUtmConnectivityFunctionality && UtmStatus != null;
        /// <summary>
        /// The three states split on UtmStatus.Enabled and Utm.Id: disabled is legacy, enabled with
        /// an id equal to _utmBasicId is basic, and enabled with any other id, including a null
        /// Utm, is ready. While the status is visible, exactly one of them holds.
        /// </summary>
        public bool IsUtmLegacy => IsUtmStatusVisible && !UtmStatus.Enabled;
        public bool IsUtmBasic => IsUtmStatusVisible && UtmStatus.Enabled && UtmStatus.Utm?.Id == _utmBasicId;
        public bool IsUtmReady => IsUtmStatusVisible && UtmStatus.Enabled && UtmStatus.Utm?.Id != _utmBasicId;
        public string UtmImageFilename
        {
            get
            {
                if (IsUtmLegacy)
                {
                    return "utm_legacy.png";
                }
                else if (IsUtmBasic)
                {
                    return "utm_basic.png";
                }
                else if (IsUtmReady)
                {
                    return "utm_ready.png";
                }
                else
                {
                    return "warning.png";
                }
            }
        }
        public string UtmHeading
        {
            get
            {
                // The e-commerce heading is checked first because it also requires IsUtmReady, so
                // a ready facility with a current rate gets it instead of the plain ready text.
                // Legacy or hidden status falls through to the last branch.
                if (IsUtmStatusWithECommerceVisible)
                {
                    return TextResources.SafetyMapPage_UTMASReady;
                }
                else if (IsUtmReady)
                {
                    return TextResources.SafetyMapPage_UTMReady;
                }
                else if (IsUtmBasic)
                {
                    return TextResources.SafetyMapPage_UTMNotify;
                }
                else
                {
                    return TextResources.UtmConnectivity_FacilityNotUtmReady;
                }
            }
        }
        public bool IsUtmStatusReady => IsUtmReady && !IsUtmStatusWithECommerceVisible;
        public bool IsUtmStatusNotReady => IsUtmStatusVisible && IsUtmLegacy;
        public bool ShowUtmReadyIcon => IsUtmLegacy || IsUtmBasic || IsUtmReady;

        public bool IsUtmStatusWithECommerceVisible => Settings.Settings.EnableECommerce 
            && IsUtmReady 
            && UtmStatus?.DisplayRateCard?.Rates.Count > 0;

        /// <summary>
        /// IsGuardianUtm and IsOtherUtm split the ready case on whether Utm.Id equals
        /// _guardianUtmId; a null Utm counts as other.
        /// </summary>
        public bool IsGuardianUtm => IsUtmReady && UtmStatus?.Utm?.Id == _guardianUtmId;
        public bool IsOtherUtm => IsUtmReady && UtmStatus?.Utm?.Id != _guardianUtmId;

        public bool CanRegisterAirspace => HasProperty("airspaceRegistration");
        public string AirspaceRegistrationUrl => DeserializeProperty<AirspaceRegistration>("airspaceRegistration")?.NavigationUrl;
        public FeatureFilterModel[] Filters => DeserializeProperty<FeatureFilterModel[]>("filters");
        public FeatureViewData Display => DeserializeProperty<FeatureViewData>("display");
        public bool IsOwner => TryGetProperty<bool>("isOwner", out var value) && value;
        /// <summary>
        /// Checks only for the key, so a key stored with a null value still counts as present.
        /// </summary>
        public bool HasProperty(string propertyName)
        {
            return GeoJsonFeature.Properties.ContainsKey(propertyName);
        }

        private bool TryGetProperty<T>(string propertyName, out T outValue)
        {
            outValue = default;
            if (!HasProperty(propertyName))
            {
                return false;
            }
            // The is-check fails unless the stored object is a T or derives from it, so a number
            // stored as a double does not satisfy a string read. Such a mismatch constructs a
            // TrackErrorEvent naming the property and feature id, and the method returns false
            // with the default value.
            if (!(GeoJsonFeature.Properties[propertyName] is T))
            {
                new TrackErrorEvent($"GettingProperty.{propertyName}.NotExpectedTypeOn.{GeoJsonFeature.Id}", null, nameof(AAFeature));
                return false;
            }
            outValue = (T)GeoJsonFeature.Properties[propertyName];
            return true;
        }

        private T DeserializeProperty<T>(string propertyName) where T : class
        {
            // Absence is reported here as an error; callers reading an optional property go
            // through TryDeserializeProperty, which checks presence first so that no error is
            // raised.
            if (!HasProperty(propertyName))
            {
                new TrackErrorEvent($"ErrorDeserializingProperty.{propertyName}.NotPresentOn.{GeoJsonFeature.Id}", null, nameof(AAFeature));
                return null;
            }

            try
            {
                // The stored value's ToString() text is parsed as JSON, which suits values held as
                // Json.NET tokens such as JObject or JArray; any parse exception is caught and
                // becomes a null result.
                var propertyValue = GeoJsonFeature.Properties[propertyName].ToString();
                return JsonConvert.DeserializeObject<T>(propertyValue);
            }
            catch (Exception exception)
            {
                new TrackErrorEvent($"ErrorDeserializingProperty.{propertyName}.CannotBeParsedOn.{GeoJsonFeature.Id}", exception, nameof(AAFeature));
                return null;
            }
        }

        private bool TryDeserializeProperty<T>(string propertyName, out T property) where T: class
        {
            property = null;

            if (!HasProperty(propertyName))
            {
                return false;
            }

            property = DeserializeProperty<T>(propertyName);

            // True only when the property exists and parsed to a non-null object.
            return property != null;
        }
    }
}
