using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using TALRETRA.Guardian.Common.Interfaces;
using TALRETRA.Guardian.Common.Models;
using TALRETRA.Guardian.Common.Models.Emergency;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace TALRETRA.Guardian.Common.Settings;

/// <summary>
/// App-wide configuration and feature switches; most members are read-only so each app variant
/// supplies its own values.
/// </summary>
public interface ISettings
{
    string AppName { get; }
    string BundleId { get; }
    AppVariant AppVariant { get; }
    AppTheme AppTheme { get; }
    /// <summary>
    /// Env is the only settable member, so the environment can be switched at runtime.
    /// </summary>
    EnvironmentSettings Env { get; set; }
    int AlertHeightAboveGroundMeters { get; }
    int AlertTraversalRadius { get; }
    int FlightReportRadiusMeters { get; }
    Position DefaultLocation { get; }
    string GoogleMapsApiKey { get; }
    bool ShowWelcomePages { get; }
    string AppVersionKey { get; }
    string AppVersionValue { get; }
    string TAndCsLink { get; }
    string PrivacyPolicyLink { get; }
    string WebsiteLink { get; }
    string CrashLogsEmailAddress { get; }
    IList<InsuranceLink> InsuranceLinks { get; }
    string WebsiteLinkDisplay { get; }
    string LoginNoticeDisplay { get; }
    Attribution[] Attributions { get; }
    string FlightPlanName { get; }
    string FlightReportsName { get; }
    string ApplicationFeedbackViaWebLink { get; }
    string UserScopes { get; }
    string ClientScopes { get; }
    /// <summary>
    /// Debounce delay in milliseconds for map page updates.
    /// </summary>
    int MapPageDebounceTimeMs { get; }
    bool ShowTileSelector { get; }
    bool ShowAirSpaceAlert { get; }
    bool ShowAirSpaceAlertPage { get; }
    bool ShowAdvisoryReport { get; }
    bool RequireProductCheck { get; }
    bool AllowApprovalInfoShortcut { get; }
    bool AllowAlertDecline { get; }
    bool ShowDroneRegistrationScheme { get; }
    bool EnableLogin { get; }
    bool EnableFlightOperationModeButtons { get; }
    bool EnableFlightPlanning { get; }
    bool EnableFlightEmergencies { get; }
    bool ShowResourcesLink { get; }
    bool UseIdentityManager { get; }
    bool UseFlightServicePlanning { get; }
    bool CheckZoneApprovalsRequired { get; }
    bool UseV3FlyNowPage { get; }
    bool EnableConfirmStepInFlightPlanCreationProcess { get; }
    bool ShowTransponderQuestion { get; }
    bool UseFlightServiceFlying { get; }
    /// <summary>
    /// Null means no limit on how many minutes before start time takeoff is allowed.
    /// </summary>
    int? MinutesBeforeStartTimeWhenTakeoffAllowed { get; }
    bool ComplexFlightPlans { get; }
    bool ShowDriveNavigationButton { get; }
    bool FlightApprovals { get; }
    bool EnableOperationalAuthorisationId { get; }
    bool EnableManualTakeOffRequestApproval { get; }
    bool EnableEditFlightPlans { get; }
    bool EnableECommerce { get; }
    bool EnableEditPlanAreaInCreationFlow { get; }
    bool EnableFlightPlanEditAfterStart { get; }
    /// <summary>
    /// Interval between notification polls.
    /// </summary>
    TimeSpan NotificationPollInterval { get; }
    bool HideFlightExpiredSystemNotification { get; }
    Altitude DefaultMaxAltitude { get; }
    bool SplitFiltersFromSettings { get; }
    bool IsCommercialFlightByDefault { get; }
    bool MultiLanguageEnabledByDefault { get; }
    IList<CultureInfo> SupportedCultures { get; }
    CultureInfo DefaultCountryCulture { get; }
    bool UseCoverdroneStoreWebview { get; }
    bool ShowIncidentReporting { get; }
    string IncidentReportingUrl { get; }
    bool LogInBeforeSeeingMapPage { get; }
    /// <summary>
    /// Also declared on ISettingsProvider; both should yield the same list.
    /// </summary>
    string[] MapDataInclude { get; }
    ResourceDictionary AppResources { get; }
    IList<NamedCommand> ExternalResources { get; }
    IList<NamedCommand> ExternalAbout { get; }
    IList<string> SubmitFlightDeclarations { get; }
    bool ShowUtmConnectivityFunctionality { get; }
    /// <summary>
    /// Selects where accounts are stored, including the migration mode to secure storage.
    /// </summary>
    AccountStorageMode AccountStorageMode { get; }
    /// <summary>
    /// Null means no forced logout interval.
    /// </summary>
    TimeSpan? ForceLogoutAfterInterval { get; }
    bool ShowPilotLicenseNumberField { get; }
    bool ShowRocNumberField { get; }
    bool ShowIltNumberField { get; }
    bool ShowAirframeWeightMakeAndModelFields { get; }
    bool ShowSerialNumberField { get; }
    bool RequireDroneRegistration { get; }
    bool ShowOrganizationFields { get; }
    bool ShowRegulationsPage { get; }
    bool IsOrgPhoneNumberMandatory { get; }
    /// <summary>
    /// View to be shown at the top of the "Start flight" page
    ///
    /// default value: null (no view shown)
    /// </summary>
    View StartFlightPageTopView { get; }
    /// <summary>
    /// View to be shown at the top of the "Regulations" page
    ///
    /// default value: null (no view shown)
    /// </summary>
    View CreateFlightReportRegulationsPage { get; }
    bool UseUpdatedMissionButton { get; }
    bool UseV2FlightReportPage { get; }
    string FilterOffDefaultColor { get; }
    /// <summary>
    /// Fractional hours are allowed here.
    /// </summary>
    double ShortStartTimeHours { get; }
    string CreateFlightButtonLabel { get; }
    string FlightReportDetailsName { get; }
    string MaxAltitudeValidationFailText { get; }
    bool ShowPreFlightReport { get; }
    IStateAggregator StateAggregator { get; }
    bool Force24HourFormat { get; }
    /// <summary>
    /// Only reasons in this list are offered to the pilot when declaring an emergency.
    /// </summary>
    List<EmergencyReason> EmergencyReasons { get; }
    /// <summary>
    /// Polls the BE for telemetry for a flight to make sure the airframe is sending data. Shows the aircraft status bar.
    ///
    /// default value: true
    /// </summary>
    bool StartFlightTelemetryChecking { get; }
    /// <summary>
    /// Check whether the flight plan is in conformance with its schedule. Show banner indicating non-conformance
    /// with the approval(s).
    ///
    /// default value: false
    /// </summary>
    bool EnableFlightPlanConformance { get; }
    /// <summary>
    /// Show tactical services related stuff in settings page.
    ///
    /// default value: false
    /// </summary>
    bool EnableTacticalServicesSetting { get; }
    /// <summary>
    /// Switch for allowing more than one takeoff.
    /// </summary>
    bool EnableMultiTakeoff { get; }
    bool SuppressErrorMessageForTaskCancellation { get; }
    /// <summary>
    /// Projected sunset date for this app.
    ///
    /// default value: none
    /// </summary>
    DateTimeOffset? SunsetDate { get; }

    /// <summary>
    /// Store links for the other app, in short and universal forms for each platform.
    /// </summary>
    string DroneAssistPlayStoreShortLink { get; }
    string DroneAssistPlayStoreUniversalLink { get; }
    string DroneAssistAppStoreShortLink { get; }
    string DroneAssistAppStoreUniversalLink { get; }
}
