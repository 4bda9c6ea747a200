/*
 * Holds one reference, the current ISettings, and exposes its members as static properties for
 * code that has no reference of its own. The derived members combine or reach into it:
 * AppVersionUserAgent joins two values, GroundLevelTileUrlTemplate goes through Env. Callers such
 * as the instruction service and the fly-now forms read these at call time rather than keeping the
 * values.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using TALRETRA.Guardian.Common.Interfaces;
using TALRETRA.Guardian.Common.Models;
using TALRETRA.Guardian.Common.Models.Emergency;
using Xamarin.Forms;

namespace TALRETRA.Guardian.Common.Settings
{
    /// <summary>
    /// Static access to the settings of the running app variant. The app's start sets Current
    /// (e.g. to a GuardianSettings) before anything reads a setting; every member reads through,
    /// so a switch of Env is seen at once.
    /// </summary>
    public static class Settings
    {
        /// <summary>
        /// The only state in this class; null until the app's start assigns it.
        /// </summary>
        private static ISettings _current;

        public static ISettings Current
        {
            // Reading before assignment throws InvalidOperationException here instead of a
            // NullReferenceException deeper in, so every property below, through this getter,
            // fails the same way.
            get => _current ?? throw new InvalidOperationException("Settings.Current has not been set by the app's start.");
            // Assigning null is accepted and makes later reads throw again.
            set => _current = value;
        }

        /// <summary>
        /// Setting Env writes into the current settings object rather than storing a value here, so
        /// it also needs Current to be set; the flight-service base URL and tile template are then
        /// read from the new value.
        /// </summary>
        public static EnvironmentSettings Env
        {
            get => Current.Env;
            set => Current.Env = value;
        }

        /// <summary>
        /// The app's User-Agent token, e.g. "AA_App/2".
        /// </summary>
        public static string AppVersionUserAgent => $"{Current.AppVersionKey}/{Current.AppVersionValue}";

        /// <summary>
        /// Reaches through Env, so it follows an environment switch on its next read.
        /// </summary>
        public static string GroundLevelTileUrlTemplate => Current.Env.GroundLevelTileUrlTemplate;

        /// <summary>
        /// From here on each property is a one-line forward to the member of the same name on
        /// Current, evaluated on every read.
        /// </summary>
        public static AccountStorageMode AccountStorageMode => Current.AccountStorageMode;
        public static int AlertHeightAboveGroundMeters => Current.AlertHeightAboveGroundMeters;
        public static int AlertTraversalRadius => Current.AlertTraversalRadius;
        public static bool AllowAlertDecline => Current.AllowAlertDecline;
        public static bool AllowApprovalInfoShortcut => Current.AllowApprovalInfoShortcut;
        public static string AppName => Current.AppName;
        public static AppVariant AppVariant => Current.AppVariant;
        public static Attribution[] Attributions => Current.Attributions;
        public static string BundleId => Current.BundleId;
        public static string ClientScopes => Current.ClientScopes;
        public static string CrashLogsEmailAddress => Current.CrashLogsEmailAddress;
        /// <summary>
        /// The View properties hand out whatever View object Current returns; this class creates
        /// none.
        /// </summary>
        public static View CreateFlightReportRegulationsPage => Current.CreateFlightReportRegulationsPage;
        public static List<EmergencyReason> EmergencyReasons => Current.EmergencyReasons;
        public static bool EnableECommerce => Current.EnableECommerce;
        public static bool EnableEditFlightPlans => Current.EnableEditFlightPlans;
        public static bool EnableFlightPlanConformance => Current.EnableFlightPlanConformance;
        public static bool EnableFlightPlanEditAfterStart => Current.EnableFlightPlanEditAfterStart;
        public static bool EnableFlightPlanning => Current.EnableFlightPlanning;
        public static bool EnableFlightEmergencies => Current.EnableFlightEmergencies;
        public static bool EnableLogin => Current.EnableLogin;
        public static bool EnableMultiTakeoff => Current.EnableMultiTakeoff;
        public static bool EnableOperationalAuthorisationId => Current.EnableOperationalAuthorisationId;
        public static bool EnableTacticalServicesSetting => Current.EnableTacticalServicesSetting;
        public static IList<NamedCommand> ExternalAbout => Current.ExternalAbout;
        public static IList<NamedCommand> ExternalResources => Current.ExternalResources;
        /// <summary>
        /// FlightPlanName serves as the default flight name when a fly-now form's title is left
        /// blank.
        /// </summary>
        public static string FlightPlanName => Current.FlightPlanName;
        public static int FlightReportRadiusMeters => Current.FlightReportRadiusMeters;
        public static string FlightReportsName => Current.FlightReportsName;
        public static string GoogleMapsApiKey => Current.GoogleMapsApiKey;
        public static bool HideFlightExpiredSystemNotification => Current.HideFlightExpiredSystemNotification;
        public static string IncidentReportingUrl => Current.IncidentReportingUrl;
        public static bool LogInBeforeSeeingMapPage => Current.LogInBeforeSeeingMapPage;
        public static string LoginNoticeDisplay => Current.LoginNoticeDisplay;
        public static string[] MapDataInclude => Current.MapDataInclude;
        /// <summary>
        /// Nullable: a null from Current passes straight through.
        /// </summary>
        public static int? MinutesBeforeStartTimeWhenTakeoffAllowed => Current.MinutesBeforeStartTimeWhenTakeoffAllowed;
        public static bool MultiLanguageEnabledByDefault => Current.MultiLanguageEnabledByDefault;
        public static bool RequireDroneRegistration => Current.RequireDroneRegistration;
        public static bool RequireProductCheck => Current.RequireProductCheck;
        /// <summary>
        /// ShowAirSpaceAlert, together with UseFlightServicePlanning below, decides whether the
        /// one-page form offers real-time airspace alerts.
        /// </summary>
        public static bool ShowAirSpaceAlert => Current.ShowAirSpaceAlert;
        public static bool ShowAirSpaceAlertPage => Current.ShowAirSpaceAlertPage;
        public static bool ShowDriveNavigationButton => Current.ShowDriveNavigationButton;
        public static bool ShowDroneRegistrationScheme => Current.ShowDroneRegistrationScheme;
        public static bool ShowIltNumberField => Current.ShowIltNumberField;
        public static bool ShowIncidentReporting => Current.ShowIncidentReporting;
        public static bool ShowOrganizationFields => Current.ShowOrganizationFields;
        public static bool ShowPilotLicenseNumberField => Current.ShowPilotLicenseNumberField;
        public static bool ShowPreFlightReport => Current.ShowPreFlightReport;
        public static bool ShowRocNumberField => Current.ShowRocNumberField;
        public static bool ShowUtmConnectivityFunctionality => Current.ShowUtmConnectivityFunctionality;
        public static bool ShowWelcomePages => Current.ShowWelcomePages;
        public static View StartFlightPageTopView => Current.StartFlightPageTopView;
        public static bool StartFlightTelemetryChecking => Current.StartFlightTelemetryChecking;
        public static IStateAggregator StateAggregator => Current.StateAggregator;
        public static bool UseFlightServiceFlying => Current.UseFlightServiceFlying;
        public static bool UseFlightServicePlanning => Current.UseFlightServicePlanning;
        public static bool UseIdentityManager => Current.UseIdentityManager;
        public static bool UseUpdatedMissionButton => Current.UseUpdatedMissionButton;
        public static bool UseV2FlightReportPage => Current.UseV2FlightReportPage;
        /// <summary>
        /// ClientScopes and UserScopes are strings returned as Current holds them; no parsing
        /// happens here.
        /// </summary>
        public static string UserScopes => Current.UserScopes;
        public static string WebsiteLink => Current.WebsiteLink;
        public static string WebsiteLinkDisplay => Current.WebsiteLinkDisplay;
        public static ResourceDictionary AppResources => Current.AppResources;
        public static IList<CultureInfo> SupportedCultures => Current.SupportedCultures;
    }
}
