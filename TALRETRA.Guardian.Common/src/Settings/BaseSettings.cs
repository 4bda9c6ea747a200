/*
 * Holds the shared default configuration for app variants. A subclass must supply the variant, app
 * name and bundle identifier, and may override any virtual default: feature switches, map and
 * alert limits, cultures, links, access scopes and UI pieces. The constructor sets the
 * environment. It starts at Production and switches to an environment named in local storage under
 * "environmentSettings" when that name is a key of EnvironmentSettings.AvailableEnvironments.
 * CheckSecureStorageForSelectedEnvironment can later replace Env again from secure storage, using
 * up the stored value. Expression-bodied members build a fresh value on each read, while
 * auto-properties with initializers are created once per instance.
 */
using System;
using TALRETRA.Guardian.Common.Aggregators;
using TALRETRA.Guardian.Common.Interfaces;
using TALRETRA.Guardian.Common.Models;
using TALRETRA.Guardian.Common.Models.Emergency;
using TALRETRA.Guardian.Common.PubSub;
using TALRETRA.Guardian.Common.Services;
using TALRETRA.Guardian.Common.Views;
using TALRETRA.Guardian.Common.Views.Xaml;
using System.Collections.Generic;
using System.Globalization;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace TALRETRA.Guardian.Common.Settings
{
    public abstract class BaseSettings : ISettings
    {
        /// <summary>
        /// Resources are built before the environment is chosen. If building the resource
        /// dictionary throws, the exception is swallowed, AppResources stays null and construction
        /// carries on.
        /// </summary>
        protected BaseSettings()
        {
            try
            {
                AppResources = new Views.Xaml.Resources();
            }
            catch
            {

            }


            // Production is assigned before the lookup, so Env has a value when
            // LocalStorageService.Instance is null, the key is absent, the stored name is unknown
            // or the lookup throws.
            Env = EnvironmentSettings.Production;

            try
            {
                var localStorageService = LocalStorageService.Instance;

                if (localStorageService != null)
                {
                    if (localStorageService.HasKey("environmentSettings"))
                    {
                        var environmentKey = localStorageService.Get<string>("environmentSettings");

                        // An unknown stored name is ignored and Production remains. For example, a
                        // stored name that is not in AvailableEnvironments changes nothing.
                        if (EnvironmentSettings.AvailableEnvironments.ContainsKey(environmentKey))
                        {
                            Env = EnvironmentSettings.AvailableEnvironments[environmentKey];
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure is broadcast as a TrackErrorEvent instead of being rethrown, so the
                // constructor still completes and Env stays Production.
                new TrackErrorEvent("Configuring environment settings", ex, nameof(BaseSettings), null).Broadcast();
            }
        }

        /// <summary>
        /// These three members have no default, so each concrete variant must provide them.
        /// </summary>
        public abstract AppVariant AppVariant
        {
            get;
        }

        public abstract string AppName
        {
            get;
        }

        public abstract string BundleId
        {
            get;
        }

        /// <summary>
        /// Desired setting for light or dark app theme.
        /// </summary>
        public virtual AppTheme AppTheme => AppTheme.Light;

        public virtual Position DefaultLocation { get; } = new Position(51.46381969037241, -0.7855049711670281);

        public virtual string[] MapDataInclude { get; } = new[] { "flight_report" };

        /// <summary>
        /// This member is not virtual, so every variant shares the 30-second interval.
        /// </summary>
        public TimeSpan NotificationPollInterval { get; } = TimeSpan.FromSeconds(30);

        /// <summary>
        /// The setter is public, so CheckSecureStorageForSelectedEnvironment or any holder of the
        /// instance can change the environment after construction.
        /// </summary>
        public EnvironmentSettings Env { get; set; }

        public virtual int FlightReportRadiusMeters => 500;

        public virtual int AlertHeightAboveGroundMeters => 800;

        public virtual int AlertTraversalRadius => 5000;

        /// <summary>
        /// This member is not virtual, so the 400-foot default cannot be overridden by a variant.
        /// </summary>
        public Altitude DefaultMaxAltitude { get; } = new Altitude(400, AltitudeUnits.Feet);

        public virtual string GoogleMapsApiKey => "YOUR_GOOGLE_MAPS_API_KEY";

        public virtual bool ShowWelcomePages => true;

        public virtual string AppVersionKey => "AA_App";

        /// <summary>
        /// The list is created once per settings instance and returned as a mutable IList, so a
        /// change made by one reader is seen by every other reader of the same instance.
        /// </summary>
        public virtual IList<CultureInfo> SupportedCultures { get; } =
            new List<CultureInfo>
            {
                new CultureInfo("en-GB"),
                new CultureInfo("nl"),
                new CultureInfo("no"),
                new CultureInfo("de"),
                new CultureInfo("es"),
                new CultureInfo("fr"),
                new CultureInfo("it"),
                new CultureInfo("lt"),
            };

        /// <summary>
        /// This is the neutral "en" culture, while the first supported culture is the specific
        /// "en-GB".
        /// </summary>
        public virtual CultureInfo DefaultCountryCulture { get; } = new CultureInfo("en");

        public virtual bool UseCoverdroneStoreWebview => false;

        public virtual string AppVersionValue => "2";

        public virtual string TAndCsLink => "https://www.droneops.example/TermsAndPolicies/Terms";

        public virtual string PrivacyPolicyLink => "https://www.droneops.example/TermsAndPolicies/Privacy";

        public virtual string WebsiteLink => "https://www.droneops.example/";

        public virtual bool ShowIncidentReporting => true;

        public virtual string IncidentReportingUrl => "https://www.droneops.example/operators-pilots/incident-reporting/?utm_source=app&utm_medium=guardian&utm_campaign=ops&utm_content=flight%20report";

        public virtual bool LogInBeforeSeeingMapPage => false;

        /// <summary>
        /// Each read returns a new empty list, so items added to a returned list are not kept.
        /// </summary>
        public virtual IList<InsuranceLink> InsuranceLinks => new List<InsuranceLink>();

        /// <summary>
        /// The text is read from TextResources on every access rather than cached.
        /// </summary>
        public virtual string WebsiteLinkDisplay => TextResources.SigninChoicePage_WebsiteLink_Btn;

        public virtual string CrashLogsEmailAddress => "iosapplogs@droneops.example";

        /// <summary>
        /// Unlike InsuranceLinks, these lists are created once per instance and then reused.
        /// </summary>
        public virtual IList<NamedCommand> ExternalResources { get; } = new List<NamedCommand>();

        public virtual IList<NamedCommand> ExternalAbout { get; } = new List<NamedCommand>();

        public virtual IList<string> SubmitFlightDeclarations { get; } = new List<string>();

        public virtual bool ShowUtmConnectivityFunctionality { get; } = true;

        public virtual string LoginNoticeDisplay => string.Empty;

        public virtual string CreateFlightButtonLabel => TextResources.SafetyMap_CreateFlightButton_Title;

        public virtual string FlightPlanName => TextResources.FlightReportDetailPage_FlightPlan;

        public virtual string FlightReportsName => TextResources.Menu_FlightReports;

        public virtual string FlightReportDetailsName => TextResources.FlightReportDetailPage_Title;

        public virtual string MaxAltitudeValidationFailText => TextResources.FlyNow_ValidationError_AltitudeRequired;

        public virtual string ApplicationFeedbackViaWebLink => "https://www.droneops.example/contact/";

        public virtual string FlyNowRealtimeAlertsKey => "guardian";

        public virtual bool ShowTileSelector => false;

        public virtual bool ShowAirSpaceAlert => true;

        public virtual bool ShowAirSpaceAlertPage => false;

        public virtual bool ShowAdvisoryReport => true;

        public virtual bool ShowDriveNavigationButton => false;

        public virtual bool EnableFlightOperationModeButtons => false;

        public virtual bool RequireProductCheck => false;

        public virtual bool AllowApprovalInfoShortcut => true;

        public virtual bool AllowAlertDecline => false;

        public virtual bool ShowDroneRegistrationScheme => false;

        public virtual bool ShowRegulationsPage => false;

        public virtual bool EnableLogin => true;

        public virtual bool EnableFlightPlanning => true;

        /// <summary>
        /// Besides acting as a switch, this value feeds UserScopes: when it is true,
        /// "request_flightapprovals" is added to the scope string.
        /// </summary>
        public virtual bool FlightApprovals => true;

        public virtual bool HideFlightExpiredSystemNotification => false;

        public virtual bool EnableFlightEmergencies => true;
        
        public virtual bool ShowResourcesLink => true;

        public virtual bool UseIdentityManager => true;

        public virtual bool UseFlightServicePlanning => true;

        public virtual bool CheckZoneApprovalsRequired => true;

        public virtual bool UseV3FlyNowPage => true;

        public virtual bool EnableConfirmStepInFlightPlanCreationProcess => false;
        
        public virtual bool ShowTransponderQuestion => false;

        public virtual bool UseFlightServiceFlying => true;

        /// <summary>
        /// The default allows 30. The type is nullable, so an override may return null instead of a
        /// number.
        /// </summary>
        public virtual int? MinutesBeforeStartTimeWhenTakeoffAllowed => 30;

        public virtual bool EnableManualTakeOffRequestApproval => false;
        
        public virtual bool IsCommercialFlightByDefault => false;
        
        public virtual bool ComplexFlightPlans => true;

        public virtual bool ShowPilotLicenseNumberField => false;

        public virtual bool ShowRocNumberField => false;

        public virtual bool ShowIltNumberField => false;

        public virtual bool EnableOperationalAuthorisationId => false;
        
        public virtual bool ShowAirframeWeightMakeAndModelFields => true;

        /// <summary>
        /// This follows the airframe fields flag unless overridden, so a variant that hides those
        /// fields also hides the serial number field by default.
        /// </summary>
        public virtual bool ShowSerialNumberField => ShowAirframeWeightMakeAndModelFields;
        
        public virtual bool RequireDroneRegistration => false;

        public virtual bool ShowOrganizationFields => false;

        public virtual bool IsOrgPhoneNumberMandatory => false;

        public virtual bool SplitFiltersFromSettings => false;

        public virtual bool ShowPreFlightReport => true;

        public virtual bool EnableEditFlightPlans => false;

        public virtual bool EnableECommerce => false;

        public virtual bool EnableEditPlanAreaInCreationFlow => false;
        
        public virtual bool EnableFlightPlanEditAfterStart => false;
        
        /// <summary>
        /// Each read builds a new view, so every caller gets its own element instead of sharing one
        /// instance between pages.
        /// </summary>
        public virtual View StartFlightPageTopView => new StartFlightPageDefaultTop();

        public virtual View CreateFlightReportRegulationsPage => new DefaultRegulationsPage();
        
        public virtual bool MultiLanguageEnabledByDefault => false;

        /// <summary>
        /// This is set only in the constructor. It is null if creating the resource dictionary
        /// failed.
        /// </summary>
        public virtual ResourceDictionary AppResources { get; }

        public virtual string UserScopes
        {
            get
            {
                // A flag that is off contributes an empty string, but its separating space is
                // still kept. With the defaults (FlightApprovals true,
                // EnableTacticalServicesSetting false) the result ends "talk_tower
                // request_flightapprovals " with a trailing space. With both flags off it ends
                // "talk_tower  " with two spaces.
                var flyApprovalScope = FlightApprovals ? "request_flightapprovals" : "";
                var tacticalServicesSetting = EnableTacticalServicesSetting ? "tactical_crs" : "";

                return $"query_mapdata query_mapairdata query_userinfo manage_alertsubs manage_flightreports talk_tower {flyApprovalScope} {tacticalServicesSetting}";
            }
        }

        /// <summary>
        /// These client scopes are fixed and do not depend on any feature flag. The interpolated
        /// string has no placeholders.
        /// </summary>
        public virtual string ClientScopes => $"query_mapdata query_mapairdata talk_tower provision_user";

        public virtual int MapPageDebounceTimeMs => 300;

        /// <summary>
        /// By default, legacy account storage is migrated to secure storage. A variant may choose
        /// another mode.
        /// </summary>
        public virtual AccountStorageMode AccountStorageMode { get; } = AccountStorageMode.MigrateLegacyToSecureStorage;

        /// <summary>
        /// The default is null. The type lets a variant return an interval instead.
        /// </summary>
        public virtual TimeSpan? ForceLogoutAfterInterval { get; } = null;
        
        public virtual bool UseUpdatedMissionButton => true;

        public virtual bool UseV2FlightReportPage => true;

        public virtual string FilterOffDefaultColor => AAStyles.FilterOffDefaultColor;

        public virtual double ShortStartTimeHours => 0;

        /// <summary>
        /// If set to false, date and time will be displayed according to 12/24h regional settings on user's device 
        /// </summary>
        public virtual bool Force24HourFormat => false;
        
        /// <summary>
        /// The list is rebuilt on every read with the same 13 reasons in this order, so callers may
        /// reorder or trim their copy without affecting later reads.
        /// </summary>
        public virtual List<EmergencyReason> EmergencyReasons => new List<EmergencyReason>
        {
            EmergencyReason.LostC2Uplink,
            EmergencyReason.LostC2Downlink,
            EmergencyReason.LostNav,
            EmergencyReason.LostSAA,
            EmergencyReason.LowFuel,
            EmergencyReason.NoFuel,
            EmergencyReason.MechanicalProblem,
            EmergencyReason.SoftwareProblem,
            EmergencyReason.Environmental,
            EmergencyReason.Security,
            EmergencyReason.Traffic,
            EmergencyReason.LostUSS,
            EmergencyReason.Other

        };
        
        public virtual bool StartFlightTelemetryChecking => false; 

        public virtual bool EnableFlightPlanConformance => false; 

        /// <summary>
        /// This value also drives UserScopes: when it is true, "tactical_crs" is added to the
        /// requested scopes.
        /// </summary>
        public virtual bool EnableTacticalServicesSetting => false;

        public virtual bool EnableMultiTakeoff => false;

        /// <summary>
        /// Calling this can override the environment chosen in the constructor. A stored value
        /// replaces Env only when it names an entry in AvailableEnvironments, but the value is
        /// removed from storage whenever one exists, even if it is unknown. Only
        /// NotImplementedInReferenceAssemblyException is caught, which Xamarin.Essentials raises
        /// where it has no platform implementation; in that case Env is left unchanged. Any other
        /// exception reaches the caller.
        /// </summary>
        public virtual void CheckSecureStorageForSelectedEnvironment()
        {
            try
            {
                // The call waits on the task's Result, so it blocks the calling thread until
                // secure storage answers.
                var selectedEnv = SecureStorage.GetAsync("env").Result;

                if (selectedEnv != null)
                {
                    if (EnvironmentSettings.AvailableEnvironments.ContainsKey(selectedEnv))
                    {
                        Env = EnvironmentSettings.AvailableEnvironments[selectedEnv];
                    }
                    // The key is removed after it is read, so the choice takes effect only once
                    // and later calls keep the current Env.
                    SecureStorage.Remove("env");
                }
            }
            catch (NotImplementedInReferenceAssemblyException) { }
        }
        
        public virtual bool SuppressErrorMessageForTaskCancellation => false;
        
        /// <summary>
        /// The default is null. A variant can return a date instead.
        /// </summary>
        public virtual DateTimeOffset? SunsetDate => null;

        /// <summary>
        /// To be overridden by app variants only!
        /// </summary>
        /// <remarks>
        /// Used for generating app upsell deep links
        /// </remarks>
        public virtual string DroneAssistPlayStoreShortLink => "market://details?id=com.example.flightapp";

        /// <summary>
        /// To be overridden by app variants only!
        /// </summary>
        public virtual string DroneAssistPlayStoreUniversalLink => "https://play.google.com/store/apps/details?id=com.example.flightapp";
        
        /// <summary>
        /// To be overridden by app variants only!
        /// </summary>
        public virtual string DroneAssistAppStoreShortLink => "itms-apps://itunes.apple.com/app/idYOUR_APP_STORE_ID";
        
        /// <summary>
        /// To be overridden by app variants only!
        /// </summary>
        public virtual string DroneAssistAppStoreUniversalLink => "https://apps.apple.com/gb/app/example-flight-app/idYOUR_APP_STORE_ID";

        /// <summary>
        /// The array is filled once, when the instance is created, so its eight labels are read
        /// from TextResources at construction time. The expression-bodied text properties above
        /// read theirs on every access.
        /// </summary>
        public virtual Attribution[] Attributions { get; } = {
            new Attribution(TextResources.Attribution_Label1),
            new Attribution(TextResources.Attribution_Label2),
            new Attribution(TextResources.Attribution_Label3),
            new Attribution(TextResources.Attribution_Label4),
            new Attribution(TextResources.Attribution_Label5),
            new Attribution(TextResources.Attribution_Label6),
            new Attribution(TextResources.Attribution_Label7),
            new Attribution(TextResources.Attribution_Label8)
        };
        
        /// <summary>
        /// Each settings instance creates and keeps its own DefaultStateAggregator. Variants may
        /// override it to supply a different IStateAggregator.
        /// </summary>
        public virtual IStateAggregator StateAggregator { get; } = new DefaultStateAggregator();
    }
}
