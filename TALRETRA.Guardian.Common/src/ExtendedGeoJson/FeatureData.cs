/*
 * Data classes that AAFeature fills by deserializing JSON-valued feature properties, together with
 * the behaviour built on them. PhoneNumber turns its number into a tel: URI and a command that
 * tracks the tap and opens that URI. UtmStatus picks the rate card in force now from its
 * view-model cards. FeatureFilterModel decides whether a filter is a show filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TALRETRA.Lib.FlightService.PublicTypes.ECommerce;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace TALRETRA.Guardian.Common.ExtendedGeoJson
{
    public class AirspaceRegistration
    {
        [JsonProperty("navigationUrl")]
        public string NavigationUrl { get; set; }
    }


    public class Contact
    {
        [JsonProperty("phoneNumbers")]
        public PhoneNumber[] PhoneNumbers { get; set; }
    }

    public class FeatureFilterModel
    {
        public string Name { get; set; }

        public string Property { get; set; }

        public string ParentName { get; set; }

        public string DisplayName { get; set; }

        [Obsolete]
        public string Value { get; set; }

        public string Color { get; set; }

        public bool Active { get; set; }

        /// <summary>
        /// A null, empty or whitespace Property counts as a show filter, as does the literal
        /// "show".
        /// </summary>
        public bool IsShowFilter => string.IsNullOrWhiteSpace(Property) || Property == "show";
    }

    public class PhoneNumber
    {
        [JsonProperty("number")]
        public string Number { get; set; }

        [JsonProperty("facility")]
        public string Facility { get; set; }

        [JsonProperty("location")]
        public string Location { get; set; }

        /// <summary>
        /// Spaces and hyphens are stripped before the URI is built, so "12 34-56" becomes
        /// "tel:123456".
        /// </summary>
        public Uri NumberUri => new Uri($"tel:{Number.Replace(" ", "").Replace("-", "")}");

        /// <summary>
        /// A new command is created on each read. When run, it broadcasts a tracking event with the
        /// number, the facility and, only for a logged-in user, the profile id, then opens
        /// NumberUri with the platform launcher.
        /// </summary>
        public System.Windows.Input.ICommand CallNumber => new Commands.AsyncCommand(() =>
        {
            new PubSub.TrackEvent("UTMFacility.PhoneNumber.Clicked", "PhoneNumber", new Dictionary<string, string>
                {
                    { "number", Number},
                    { "facility", Facility},
                    { "userId", Services.UserService.Instance.IsLoggedIn() ? Services.UserService.Instance.GetUserAccount().Properties["profile.Id"] : null }
                }).Broadcast();

            return Xamarin.Essentials.Launcher.OpenAsync(NumberUri);
        });
    }

    public class Utm
    {
        [JsonProperty("id")]
        public string Id { get; set; }
        [JsonProperty("displayName")]
        public string DisplayName { get; set; }
        [JsonProperty("externalUrl")]
        public string ExternalUrl { get; set; }
        [JsonProperty("otherInfo")]
        public string OtherInfo { get; set; }
    }

    public class UtmStatus
    {
        [JsonProperty("utm")]
        public Utm Utm { get; set; }
        public bool Enabled { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Do not set! Use AAFeatureCollection Extension Methods.
        /// </summary>
        public Dictionary<string, List<RateCard>> RateCards { get; set; }
            = new Dictionary<string, List<RateCard>>();
        /// <summary>
        /// Do not set! Use AAFeatureCollection Extension Methods.
        /// </summary>
        public Dictionary<string, List<Models.RateCardViewModel>> RateCardViewModels { get; set; }
            = new Dictionary<string, List<Models.RateCardViewModel>>();

        public Models.RateCardViewModel DisplayRateCard => GetApplicableRateCard();

        public Models.RateCardViewModel GetApplicableRateCard()
        {
            // Every no-match path returns a new empty RateCardViewModel rather than null, so
            // DisplayRateCard is never null.
            if (!RateCardViewModels.Any())
            { 
                return new Models.RateCardViewModel();
            }

            var rateCards = RateCardViewModels.Where(rc => rc.Key == "flight-plan-approvals").SelectMany(rc => rc.Value);

            if (!rateCards.Any())
            {
                return new Models.RateCardViewModel();
            }

            var now = DateTime.UtcNow;
            // Both bounds are strict and a null AppliesTo means no end date, so a card whose
            // AppliesFrom equals now is not yet in force.
            var applicableRateCards = rateCards.Where(rc => (DateTimeOffset)now > rc.AppliesFrom
            && (DateTimeOffset)now < (rc.AppliesTo ?? DateTimeOffset.MaxValue));

            // Among the cards in force, the latest start wins: given one card starting 30 days ago
            // and one 5 days ago, both with no end, the card from 5 days ago is returned.
            return applicableRateCards.Any() 
                ? applicableRateCards.OrderByDescending(rc => rc.AppliesFrom).First()
                : new Models.RateCardViewModel();
        }
    }

    public class FeatureViewData
    {
        public string Category { get; set; }
        public string DetailedCategory { get; set; }
        public string Title { get; set; }
        public List<FeatureViewDataSection> Sections { get; set; } = new List<FeatureViewDataSection>();
        /// <summary>
        /// With NullValueHandling.Ignore, a JSON null for actions is skipped during
        /// deserialization, so Actions keeps its initial empty list.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public List<FeatureViewAction> Actions { get; set; } = new List<FeatureViewAction>();
    }
}
