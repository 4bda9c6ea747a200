/*
 * Exposes the app's user-facing texts as static string properties, each of which reads one named
 * entry from a shared resource manager at the moment it is read. The manager comes from a single
 * TextResources object that a thread-safe Lazy creates on first use. That object is the one handed
 * to SetInstance beforehand or, failing that, a default built by the private constructor over this
 * assembly's embedded TextResources resources. The public constructor instead wires a
 * VariantResourceManager from a variant factory and a selector, for callers that want lookups
 * routed through variants. Because the Lazy fixes its value only once, SetInstance must run before
 * the first read of any string property or of ResourceManager.
 */
using System;
using System.Reflection;
using TALRETRA.Lib.ResourceManagement;
using TALRETRA.Lib.ResourceManagement.Factories;
using TALRETRA.Lib.ResourceManagement.ResourceManagers;
using TALRETRA.Lib.ResourceManagement.VariantSelectors;

namespace TALRETRA.Guardian.Common
{
    /// <summary>
    /// Every static property has the same shape: resolve Instance.Value, pass a key literal to
    /// resourceManager.GetString, and return whatever comes back, with no caching, defaulting or
    /// formatting in between. Instances matter only as holders of a manager. An instance built with
    /// the public constructor changes no static property unless it is passed to SetInstance before
    /// the first read.
    /// </summary>
    public class TextResources
    {
        /// <summary>
        /// Root namespace used as the prefix of the resource base name. The private constructor
        /// joins it to ResourceFile with a dot, while the public constructor passes both values
        /// separately to AssemblyVariantFactory, so editing this value moves the lookup target on
        /// both paths at once.
        /// </summary>
        private const string Namespace = "TALRETRA.Guardian.Common";

        /// <summary>
        /// This is the resource file's base name with no culture suffix or extension. Combined with
        /// Namespace it gives "TALRETRA.Guardian.Common.TextResources".
        /// </summary>
        private const string ResourceFile = "TextResources";
        /// <summary>
        /// Holds the one TextResources whose manager every static member uses. The Lazy is given
        /// only a factory, so it runs in LazyThreadSafetyMode.ExecutionAndPublication: concurrent
        /// first reads run the factory once and all see the same object. The factory reads the
        /// static instance field at that moment, and Value never re-runs it. Example:
        /// SetInstance(a) followed by a read of Menu_Settings uses a's manager. A read of
        /// Menu_Settings followed by SetInstance(a) keeps the default manager for the rest of the
        /// process.
        /// </summary>
        private static readonly Lazy<TextResources> Instance = new Lazy<TextResources>(() => instance ?? new TextResources());

        /// <summary>
        /// Candidate instance stored by SetInstance and consulted only once, by the Lazy factory. A
        /// null value here, whether never set or set to null, makes the factory fall back to the
        /// private constructor. If the factory throws, the Lazy in its default mode caches the
        /// exception and rethrows it on every later read.
        /// </summary>
        private static TextResources instance;
        /// <summary>
        /// Assigned once in a constructor and never replaced, since the field is readonly. Each
        /// static property reaches it through Instance.Value, so the statics only ever query the
        /// manager of the instance the Lazy chose.
        /// </summary>
        private readonly IResourceManager resourceManager;

        /// <summary>
        /// Hands out the same manager the string properties use, for callers that need a key not
        /// listed here. Reading it counts as first use, so it also freezes the choice made by the
        /// Lazy factory. After that, every call returns the same object.
        /// </summary>
        public static IResourceManager ResourceManager => Instance.Value.resourceManager;

        /// <summary>
        ///     Construct a text resource manager using the provided variant selector, defaulting to the
        ///     assembly's variant factory when none is provided.
        /// </summary>
        /// <param name="selector">Resource selector used to select providers</param>
        /// <param name="providedVariantFactory">optional provided variant factory</param>
        public TextResources(IVariantResourceSelector selector, IVariantFactory providedVariantFactory = null)
        {
            // A caller-supplied factory replaces the default entirely. Only when it is null is an
            // AssemblyVariantFactory built over this assembly with the same Namespace and
            // ResourceFile that the private constructor uses. Assembly.GetExecutingAssembly
            // returns the assembly holding this code, so resources that live in a caller's own
            // assembly are not reached through the default factory.
            var variantFactory = providedVariantFactory ?? new AssemblyVariantFactory(Assembly.GetExecutingAssembly(), Namespace, ResourceFile);
            // The selector is passed through unchanged and is not checked for null here. Once this
            // instance is installed with SetInstance and the Lazy has picked it, the variant
            // manager built from the factory and the selector decides which strings the static
            // properties return.
            resourceManager = new VariantResourceManager(variantFactory, selector);
        }

        /// <summary>
        /// Default used by the Lazy factory when SetInstance supplied nothing. Because it is
        /// private, no other code can build an instance this way.
        /// </summary>
        private TextResources()
        {
            // Builds a standard System.Resources.ResourceManager with base name
            // TALRETRA.Guardian.Common.TextResources. That name must equal the embedded resource's
            // manifest name without its culture suffix or .resources extension. The
            // System.Resources.ResourceManager constructor does not open the resources, so a wrong
            // base name is not detected at this step. Its IgnoreCase is left at false, so its own
            // lookups are case-sensitive. It is wrapped in DefaultResourceManager so that it fits
            // the IResourceManager field.
            resourceManager = new DefaultResourceManager(new System.Resources.ResourceManager($"{Namespace}.{ResourceFile}", Assembly.GetExecutingAssembly()));
        }

        /// <summary>
        /// Registers the instance that the Lazy factory should pick up. It only takes effect if it
        /// is called before the first read of any string property or of ResourceManager. Calling it
        /// twice before that keeps the last value, and passing null restores the default path
        /// through the private constructor.
        /// </summary>
        public static void SetInstance(TextResources instance)
        {
            // The parameter has the same name as the static field, so the type qualifier is what
            // makes this line write the field. An unqualified instance = instance would assign the
            // parameter to itself and leave the field unchanged.
            TextResources.instance = instance;
        }

        /// <summary>
        /// Each string property works like this one. It reads Instance.Value, which creates the
        /// shared object on the very first such read, then calls GetString with a literal identical
        /// to the property name and returns the result as is. The literal, not the property name,
        /// is the resource key. Renaming the property leaves the lookup unchanged, while editing
        /// the literal points it at a different entry.
        /// </summary>
        public static string FeedbackPage_CreateFeedback_Btn => Instance.Value.resourceManager.GetString("FeedbackPage_CreateFeedback_Btn");

        /// <summary>
        /// Two reads of the same property make two GetString calls. Nothing is stored in this
        /// class, so each caller gets whatever the manager returns on that particular call.
        /// </summary>
        public static string FeedbackPage_PageText => Instance.Value.resourceManager.GetString("FeedbackPage_PageText");

        /// <summary>
        /// FeedbackPage_ShowFeedback_Btn and FeedbackPage_ShowSendFeedback_Btn, declared much
        /// further down, are separate keys. Sharing a prefix gives them no relation in this class.
        /// </summary>
        public static string FeedbackPage_ShowFeedback_Btn => Instance.Value.resourceManager.GetString("FeedbackPage_ShowFeedback_Btn");

        /// <summary>
        /// FlyNowAlert_Message and FlyNowAlert_Title below are fetched by independent calls. A
        /// caller that shows both still gets them from one manager, because Instance.Value never
        /// changes after it is created.
        /// </summary>
        public static string FlyNowAlert_Message => Instance.Value.resourceManager.GetString("FlyNowAlert_Message");

        public static string FlyNowAlert_Title => Instance.Value.resourceManager.GetString("FlyNowAlert_Title");

        /// <summary>
        /// The Message and Title variants of FlyNow_Error_NoAltitudeFromGPS each map to their own
        /// entry. Removing one entry from the resources affects only the property that names it.
        /// </summary>
        public static string FlyNow_Error_NoAltitudeFromGPS_Message => Instance.Value.resourceManager.GetString("FlyNow_Error_NoAltitudeFromGPS_Message");

        public static string FlyNow_Error_NoAltitudeFromGPS_Title => Instance.Value.resourceManager.GetString("FlyNow_Error_NoAltitudeFromGPS_Title");

        /// <summary>
        /// FlyNow_Error_NoLastGeoPosition has a matching _Title key much further down. The two are
        /// independent lookups that only share a name prefix.
        /// </summary>
        public static string FlyNow_Error_NoLastGeoPosition => Instance.Value.resourceManager.GetString("FlyNow_Error_NoLastGeoPosition");

        /// <summary>
        /// FlyNow_Error_NoDurationSet and FlyNow_Error_NoDurationSet_Title are declared hundreds of
        /// lines apart. Declaration order plays no part in lookup, so each still finds exactly its
        /// own entry.
        /// </summary>
        public static string FlyNow_Error_NoDurationSet => Instance.Value.resourceManager.GetString("FlyNow_Error_NoDurationSet");

        public static string FlyNow_Error_NoStartTime_Message => Instance.Value.resourceManager.GetString("FlyNow_Error_NoStartTime_Message");

        /// <summary>
        /// The FlyNow_ProcessingMessage_ keys are plain lookups. Nothing here orders or sequences
        /// them, so any progression of messages shown to the user comes from the callers.
        /// </summary>
        public static string FlyNow_ProcessingMessage_CheckingEntitlements => Instance.Value.resourceManager.GetString("FlyNow_ProcessingMessage_CheckingEntitlements");

        public static string FlyNow_ProcessingMessage_CheckingSmsValid => Instance.Value.resourceManager.GetString("FlyNow_ProcessingMessage_CheckingSmsValid");

        public static string FlyNow_ProcessingMessage_CreatingAlert => Instance.Value.resourceManager.GetString("FlyNow_ProcessingMessage_CreatingAlert");

        public static string FlyNow_ProcessingMessage_FindingLocation => Instance.Value.resourceManager.GetString("FlyNow_ProcessingMessage_FindingLocation");

        /// <summary>
        /// FlyNow_MapPage_SetLocationMsg and FlyNow_MapPage_SettingLocation differ only in their
        /// suffix. Each must exist in the resources under exactly that spelling.
        /// </summary>
        public static string FlyNow_MapPage_SetLocationMsg => Instance.Value.resourceManager.GetString("FlyNow_MapPage_SetLocationMsg");

        public static string FlyNow_MapPage_SettingLocation => Instance.Value.resourceManager.GetString("FlyNow_MapPage_SettingLocation");

        /// <summary>
        /// GenericError_Body and GenericError_Title have no fallback logic here. Whatever GetString
        /// returns for the key, this property returns to the caller unchanged.
        /// </summary>
        public static string GenericError_Body => Instance.Value.resourceManager.GetString("GenericError_Body");

        public static string GenericError_Title => Instance.Value.resourceManager.GetString("GenericError_Title");

        public static string Geolocation_NotAvailable => Instance.Value.resourceManager.GetString("Geolocation_NotAvailable");

        /// <summary>
        /// The four MagicLinkPage_ properties each make one call. Reading all four for one screen
        /// costs four lookups against the same manager.
        /// </summary>
        public static string MagicLinkPage_Details => Instance.Value.resourceManager.GetString("MagicLinkPage_Details");

        public static string MagicLinkPage_FeedbackBtn_Text => Instance.Value.resourceManager.GetString("MagicLinkPage_FeedbackBtn_Text");

        public static string MagicLinkPage_Highlight => Instance.Value.resourceManager.GetString("MagicLinkPage_Highlight");

        public static string MagicLinkPage_Title => Instance.Value.resourceManager.GetString("MagicLinkPage_Title");

        /// <summary>
        /// The two MapPage_ItemsTable_Title_ keys differ only in their last word. A caller that
        /// must choose between them picks the property itself, since this class holds no selection
        /// logic.
        /// </summary>
        public static string MapPage_ItemsTable_Title_WhenAreaSummary => Instance.Value.resourceManager.GetString("MapPage_ItemsTable_Title_WhenAreaSummary");

        public static string MapPage_ItemsTable_Title_WhenTap => Instance.Value.resourceManager.GetString("MapPage_ItemsTable_Title_WhenTap");

        public static string MapPage_VisibleDataAlert_Title => Instance.Value.resourceManager.GetString("MapPage_VisibleDataAlert_Title");

        /// <summary>
        /// The key literal is written exactly as the property name. The entry in the resources must
        /// carry the same spelling for this lookup to match.
        /// </summary>
        public static string MapPage_VivbleDataAlert_Body => Instance.Value.resourceManager.GetString("MapPage_VivbleDataAlert_Body");

        /// <summary>
        /// NetworkNotAvailable and NetworkNotAvailableTitle are two whole literals. The second is
        /// not formed at runtime by appending a suffix to the first.
        /// </summary>
        public static string NetworkNotAvailable => Instance.Value.resourceManager.GetString("NetworkNotAvailable");

        public static string NetworkNotAvailableTitle => Instance.Value.resourceManager.GetString("NetworkNotAvailableTitle");

        /// <summary>
        /// OpenUrlCommand_InvalidLinkAlert_Body and its _Title are read separately. Pairing them
        /// into one alert is the caller's work.
        /// </summary>
        public static string OpenUrlCommand_InvalidLinkAlert_Body => Instance.Value.resourceManager.GetString("OpenUrlCommand_InvalidLinkAlert_Body");

        public static string OpenUrlCommand_InvalidLinkAlert_Title => Instance.Value.resourceManager.GetString("OpenUrlCommand_InvalidLinkAlert_Title");

        /// <summary>
        /// The four SigninChoicePage_ keys here, and SigninChoicePage_FailedToLoadLogin much later,
        /// are independent. Adding a new one needs both a resource entry and a property written in
        /// this same pattern.
        /// </summary>
        public static string SigninChoicePage_SignInWithExistingBtnText => Instance.Value.resourceManager.GetString("SigninChoicePage_SignInWithExistingBtnText");

        public static string SigninChoicePage_Title => Instance.Value.resourceManager.GetString("SigninChoicePage_Title");

        public static string SigninChoicePage_WebsiteLink_Btn => Instance.Value.resourceManager.GetString("SigninChoicePage_WebsiteLink_Btn");

        public static string SigninChoicePage_WelcomeMessage => Instance.Value.resourceManager.GetString("SigninChoicePage_WelcomeMessage");

        /// <summary>
        /// SignupChoicePage_ and SignupPage_ are different prefixes, so these keys do not collide
        /// with the SignupPage_ entries that follow.
        /// </summary>
        public static string SignupChoicePage_PrivacyPolicyBtn => Instance.Value.resourceManager.GetString("SignupChoicePage_PrivacyPolicyBtn");

        public static string SignupChoicePage_TAndCsBtn => Instance.Value.resourceManager.GetString("SignupChoicePage_TAndCsBtn");

        /// <summary>
        /// The SignupPage_ group returns label, header and button texts one key at a time. No
        /// combined form or collection of them exists in this class.
        /// </summary>
        public static string SignupPage_CancelBtnText => Instance.Value.resourceManager.GetString("SignupPage_CancelBtnText");

        public static string SignupPage_EmailLabel => Instance.Value.resourceManager.GetString("SignupPage_EmailLabel");

        public static string SignupPage_ErrorMessageTitle => Instance.Value.resourceManager.GetString("SignupPage_ErrorMessageTitle");

        public static string SignupPage_FormHeader_Properties => Instance.Value.resourceManager.GetString("SignupPage_FormHeader_Properties");

        public static string SignupPage_FormHeader_UserDetails => Instance.Value.resourceManager.GetString("SignupPage_FormHeader_UserDetails");

        /// <summary>
        /// As with every key here, the literal is passed verbatim, so the stored entry must use
        /// this exact spelling.
        /// </summary>
        public static string SignupPage_NewletterToggleText => Instance.Value.resourceManager.GetString("SignupPage_NewletterToggleText");

        public static string SignupPage_ProOperator_ToggleText => Instance.Value.resourceManager.GetString("SignupPage_ProOperator_ToggleText");

        public static string SignupPage_SignupBtnText => Instance.Value.resourceManager.GetString("SignupPage_SignupBtnText");

        public static string SignupPage_Title => Instance.Value.resourceManager.GetString("SignupPage_Title");

        /// <summary>
        /// UpdatingMapLoadingMessage carries no page prefix. Prefixes are only part of the literal
        /// and carry no meaning to the lookup.
        /// </summary>
        public static string UpdatingMapLoadingMessage => Instance.Value.resourceManager.GetString("UpdatingMapLoadingMessage");

        /// <summary>
        /// Properties are not grouped by prefix in this class.
        /// FlyNow_ProcessingMessage_ReadyToCreate sits apart from the other processing messages,
        /// yet it behaves the same way.
        /// </summary>
        public static string FlyNow_ProcessingMessage_ReadyToCreate => Instance.Value.resourceManager.GetString("FlyNow_ProcessingMessage_ReadyToCreate");

        public static string AirspaceAlerts_Page_ErrorLoading_Body => Instance.Value.resourceManager.GetString("AirspaceAlerts_Page_ErrorLoading_Body");

        /// <summary>
        /// FlyNow_AlertCreatedPopup_Body and its _Title come from two GetString calls. If one entry
        /// is absent from the resources, the other is unaffected.
        /// </summary>
        public static string FlyNow_AlertCreatedPopup_Body => Instance.Value.resourceManager.GetString("FlyNow_AlertCreatedPopup_Body");

        public static string FlyNow_AlertCreatedPopup_Title => Instance.Value.resourceManager.GetString("FlyNow_AlertCreatedPopup_Title");

        public static string FeedbackPage_ShowSendFeedback_Btn => Instance.Value.resourceManager.GetString("FeedbackPage_ShowSendFeedback_Btn");

        public static string SignupPage_SmsLabel => Instance.Value.resourceManager.GetString("SignupPage_SmsLabel");

        public static string SignupPage_SmsPlaceholder => Instance.Value.resourceManager.GetString("SignupPage_SmsPlaceholder");

        /// <summary>
        /// The SignupVm_ValidateRequest_ texts are only returned here. The checks that decide
        /// whether a first name, last name, email or SMS value is missing or invalid are not made
        /// in this class.
        /// </summary>
        public static string SignupVm_ValidateRequest_FirstNameMissing => Instance.Value.resourceManager.GetString("SignupVm_ValidateRequest_FirstNameMissing");

        public static string SignupVm_ValidateRequest_LastNameMissing => Instance.Value.resourceManager.GetString("SignupVm_ValidateRequest_LastNameMissing");

        public static string SignupVm_ValidateRequest_EmailMissing => Instance.Value.resourceManager.GetString("SignupVm_ValidateRequest_EmailMissing");

        public static string SignupVm_ValidateRequest_SmsMissing => Instance.Value.resourceManager.GetString("SignupVm_ValidateRequest_SmsMissing");

        public static string SignupVm_ValidateRequest_SmsInvalid => Instance.Value.resourceManager.GetString("SignupVm_ValidateRequest_SmsInvalid");

        /// <summary>
        /// FlyNow_GeoLocation_Failed_Message and _Title are separate lookups. Unlike
        /// Geolocation_NotAvailable earlier, they write GeoLocation with a capital L, and each
        /// literal must match its entry.
        /// </summary>
        public static string FlyNow_GeoLocation_Failed_Message => Instance.Value.resourceManager.GetString("FlyNow_GeoLocation_Failed_Message");

        public static string FlyNow_GeoLocation_Failed_Title => Instance.Value.resourceManager.GetString("FlyNow_GeoLocation_Failed_Title");

        /// <summary>
        /// The literal is compared as a whole, so
        /// FlyNow_ProcessingMessage_FindingLocation_Taking_Longer and
        /// FlyNow_ProcessingMessage_FindingLocation are unrelated entries, even though one name
        /// begins with the other.
        /// </summary>
        public static string FlyNow_ProcessingMessage_FindingLocation_Taking_Longer => Instance.Value.resourceManager.GetString("FlyNow_ProcessingMessage_FindingLocation_Taking_Longer");

        /// <summary>
        /// ErrorLoadingMapData_Title and ErrorLoadingMapData_RefreshFormat, declared much later,
        /// share a prefix only. Each is fetched by its own full name.
        /// </summary>
        public static string ErrorLoadingMapData_Title => Instance.Value.resourceManager.GetString("ErrorLoadingMapData_Title");

        /// <summary>
        /// SignupVm_Validate_TosNotAgreedTitle and ...Message form a pair only by naming. This
        /// class reads them independently and never checks that both exist.
        /// </summary>
        public static string SignupVm_Validate_TosNotAgreedTitle => Instance.Value.resourceManager.GetString("SignupVm_Validate_TosNotAgreedTitle");

        public static string SignupVm_Validate_TosNotAgreedMessage => Instance.Value.resourceManager.GetString("SignupVm_Validate_TosNotAgreedMessage");

        /// <summary>
        /// SignupPage_AgreeTosStartText and SignupPage_AgreeTosLinkText come back as separate
        /// strings. Joining them into one sentence, and in which order, is up to the caller.
        /// </summary>
        public static string SignupPage_AgreeTosStartText => Instance.Value.resourceManager.GetString("SignupPage_AgreeTosStartText");

        public static string SignupPage_AgreeTosLinkText => Instance.Value.resourceManager.GetString("SignupPage_AgreeTosLinkText");

        public static string SignupPage_MobileNumberHint => Instance.Value.resourceManager.GetString("SignupPage_MobileNumberHint");

        public static string SignupPage_EmailAddressHint => Instance.Value.resourceManager.GetString("SignupPage_EmailAddressHint");

        /// <summary>
        /// FlyNow_AboutText, FlyNow_GPSWarning and FlyNow_MoreInformation are plain texts. Showing
        /// a warning, or deciding when to show it, is not done here.
        /// </summary>
        public static string FlyNow_AboutText => Instance.Value.resourceManager.GetString("FlyNow_AboutText");

        public static string FlyNow_GPSWarning => Instance.Value.resourceManager.GetString("FlyNow_GPSWarning");

        public static string FlyNow_MoreInformation => Instance.Value.resourceManager.GetString("FlyNow_MoreInformation");

        /// <summary>
        /// The four SignupVm_ConfirmSignup texts supply a message, a title and two button labels.
        /// Which button leads to which action is not decided in this class.
        /// </summary>
        public static string SignupVm_ConfirmSignupMessage => Instance.Value.resourceManager.GetString("SignupVm_ConfirmSignupMessage");

        public static string SignupVm_ConfirmSignupTitle => Instance.Value.resourceManager.GetString("SignupVm_ConfirmSignupTitle");

        public static string SignupVm_ConfirmSignup_EditButton => Instance.Value.resourceManager.GetString("SignupVm_ConfirmSignup_EditButton");

        public static string SignupVm_ConfirmSignup_CreateAccountButton => Instance.Value.resourceManager.GetString("SignupVm_ConfirmSignup_CreateAccountButton");

        /// <summary>
        /// FlyNow_OperationDetails and the FlightDetails_ group return field labels and
        /// placeholders only. The values the user types are not seen here.
        /// </summary>
        public static string FlyNow_OperationDetails => Instance.Value.resourceManager.GetString("FlyNow_OperationDetails");

        public static string FlightDetails_CommercialDescription => Instance.Value.resourceManager.GetString("FlightDetails_CommercialDescription");

        public static string FlightDetails_DescriptionLabel => Instance.Value.resourceManager.GetString("FlightDetails_DescriptionLabel");

        public static string FlightDetails_DescriptionPlaceholder => Instance.Value.resourceManager.GetString("FlightDetails_DescriptionPlaceholder");

        public static string FlightDetails_EnableAirspaceAlerts => Instance.Value.resourceManager.GetString("FlightDetails_EnableAirspaceAlerts");

        public static string FlightDetails_SendAdvisoryReport => Instance.Value.resourceManager.GetString("FlightDetails_SendAdvisoryReport");

        public static string FlightDetails_TitleLabel => Instance.Value.resourceManager.GetString("FlightDetails_TitleLabel");

        public static string FlightDetails_TitlePlaceholder => Instance.Value.resourceManager.GetString("FlightDetails_TitlePlaceholder");

        /// <summary>
        /// The FlightReport_ titles are independent keys. FlightReport_WhenToFlyText is text only,
        /// with no time logic attached.
        /// </summary>
        public static string FlightReport_FlightDetailsTitle => Instance.Value.resourceManager.GetString("FlightReport_FlightDetailsTitle");

        public static string FlightReport_DeclareTitle => Instance.Value.resourceManager.GetString("FlightReport_DeclareTitle");

        public static string FlightReport_WhenToFlyText => Instance.Value.resourceManager.GetString("FlightReport_WhenToFlyText");

        /// <summary>
        /// FlyNow_CreateFlightReportApproved_Message has its _Title at a later point in the class.
        /// Together with the Pending and Rejected pairs, these are six separate keys.
        /// </summary>
        public static string FlyNow_CreateFlightReportApproved_Message => Instance.Value.resourceManager.GetString("FlyNow_CreateFlightReportApproved_Message");

        /// <summary>
        /// The FlightReportDetail_Confirm texts come in Title and Msg pairs. A caller that needs
        /// both, for example ConfirmCompleteTitle and ConfirmCompleteMsg, reads two properties, and
        /// nothing here ties the two together.
        /// </summary>
        public static string FlightReportDetail_ConfirmCompleteTitle => Instance.Value.resourceManager.GetString("FlightReportDetail_ConfirmCompleteTitle");

        public static string FlightReportDetail_ConfirmStopAlertTitle => Instance.Value.resourceManager.GetString("FlightReportDetail_ConfirmStopAlertTitle");

        public static string FlightReportDetail_ConfirmCancelTitle => Instance.Value.resourceManager.GetString("FlightReportDetail_ConfirmCancelTitle");

        public static string FlightReportDetail_ConfirmCancelMsg => Instance.Value.resourceManager.GetString("FlightReportDetail_ConfirmCancelMsg");

        /// <summary>
        /// FlightReportDetail_ConfirmCancelMsgApprovalServices extends ConfirmCancelMsg's name but
        /// is its own entry. Choosing between the two is left to the caller.
        /// </summary>
        public static string FlightReportDetail_ConfirmCancelMsgApprovalServices => Instance.Value.resourceManager.GetString("FlightReportDetail_ConfirmCancelMsgApprovalServices");

        public static string FlightReportDetail_ConfirmCompleteMsg => Instance.Value.resourceManager.GetString("FlightReportDetail_ConfirmCompleteMsg");

        public static string FlightReportDetail_ConfirmStopAlertMsg => Instance.Value.resourceManager.GetString("FlightReportDetail_ConfirmStopAlertMsg");

        public static string FlightReportDetail_ConfirmSendPreFlightCheckTitle => Instance.Value.resourceManager.GetString("FlightReportDetail_ConfirmSendPreFlightCheckTitle");

        public static string FlightReportDetail_ConfirmSendPreFlightCheckMsg => Instance.Value.resourceManager.GetString("FlightReportDetail_ConfirmSendPreFlightCheckMsg");

        /// <summary>
        /// FlightReportsPage_Empty_FlightReports and FlightReportActivePage_Monitor_Not_Activated
        /// are texts for empty or inactive states. Deciding that a list is empty happens elsewhere.
        /// </summary>
        public static string FlightReportsPage_Empty_FlightReports => Instance.Value.resourceManager.GetString("FlightReportsPage_Empty_FlightReports");

        public static string FlightReportActivePage_Monitor_Not_Activated => Instance.Value.resourceManager.GetString("FlightReportActivePage_Monitor_Not_Activated");

        /// <summary>
        /// The four ActiveAlertsPage_Monitor_ keys split into header and body, each with and
        /// without Inactive. Picking the right one of the four depends on monitor state that this
        /// class does not hold.
        /// </summary>
        public static string ActiveAlertsPage_Monitor_No_Alerts_Header => Instance.Value.resourceManager.GetString("ActiveAlertsPage_Monitor_No_Alerts_Header");

        public static string ActiveAlertsPage_Monitor_No_Alerts => Instance.Value.resourceManager.GetString("ActiveAlertsPage_Monitor_No_Alerts");

        public static string ActiveAlertsPage_Monitor_Inactive_No_Alerts_Header => Instance.Value.resourceManager.GetString("ActiveAlertsPage_Monitor_Inactive_No_Alerts_Header");

        public static string ActiveAlertsPage_Monitor_Inactive_No_Alerts => Instance.Value.resourceManager.GetString("ActiveAlertsPage_Monitor_Inactive_No_Alerts");

        public static string FlyNow_Finishing_CreateFlightReport => Instance.Value.resourceManager.GetString("FlyNow_Finishing_CreateFlightReport");

        /// <summary>
        /// VersionIncompatible_Title and _Msg are only fetched here. No version comparison takes
        /// place in this class.
        /// </summary>
        public static string VersionIncompatible_Title => Instance.Value.resourceManager.GetString("VersionIncompatible_Title");

        public static string VersionIncompatible_Msg => Instance.Value.resourceManager.GetString("VersionIncompatible_Msg");

        public static string FlightReport_Delete_Message => Instance.Value.resourceManager.GetString("FlightReport_Delete_Message");

        /// <summary>
        /// Each FlightReportAction_ label is a separate lookup. FlightReportAction_Cancel_Generic
        /// and _Complete_Generic, declared later, are different keys from CancelFutureFlightReport
        /// and CompleteFlightReport.
        /// </summary>
        public static string FlightReportAction_CancelFutureFlightReport => Instance.Value.resourceManager.GetString("FlightReportAction_CancelFutureFlightReport");

        public static string FlightReportAction_CompleteFlightReport => Instance.Value.resourceManager.GetString("FlightReportAction_CompleteFlightReport");

        public static string FlightReportAction_StopAirspaceAlerts => Instance.Value.resourceManager.GetString("FlightReportAction_StopAirspaceAlerts");

        public static string FlightReportAction_DriveNavigation => Instance.Value.resourceManager.GetString("FlightReportAction_DriveNavigation");

        public static string FlightReportAction_SendFlightReportCheck => Instance.Value.resourceManager.GetString("FlightReportAction_SendFlightReportCheck");

        /// <summary>
        /// ProductSignin_Existing and ProductSignin_New are two fixed labels. Any choice between
        /// existing and new accounts is made by the caller.
        /// </summary>
        public static string ProductSignin_Existing => Instance.Value.resourceManager.GetString("ProductSignin_Existing");

        public static string ProductSignin_New => Instance.Value.resourceManager.GetString("ProductSignin_New");

        /// <summary>
        /// The ProductStoreVM_ keys pair toolbar labels with page titles for Purchase and Redeem.
        /// Each one resolves alone.
        /// </summary>
        public static string ProductStoreVM_ToolbarItemText_Back => Instance.Value.resourceManager.GetString("ProductStoreVM_ToolbarItemText_Back");

        public static string ProductStoreVM_ToolbarItemText_Cancel => Instance.Value.resourceManager.GetString("ProductStoreVM_ToolbarItemText_Cancel");

        public static string ProductStoreVM_PageTitle_Purchase => Instance.Value.resourceManager.GetString("ProductStoreVM_PageTitle_Purchase");

        public static string ProductStoreVM_PageTitle_Redeem => Instance.Value.resourceManager.GetString("ProductStoreVM_PageTitle_Redeem");

        /// <summary>
        /// SettingsVm_Unenroll_Message, SettingsVm_Unenroll_Busy and SettingsVm_UnenrollAlert_Title
        /// are spread across the class. All three are separate keys, despite their shared stem.
        /// </summary>
        public static string SettingsVm_Unenroll_Message => Instance.Value.resourceManager.GetString("SettingsVm_Unenroll_Message");

        /// <summary>
        /// Approved, Pending and Rejected each have a Title and a Message key. Mapping an approval
        /// outcome to the right pair is done by the caller.
        /// </summary>
        public static string FlyNow_CreateFlightReportApproved_Title => Instance.Value.resourceManager.GetString("FlyNow_CreateFlightReportApproved_Title");

        public static string FlyNow_CreateFlightReportPending_Message => Instance.Value.resourceManager.GetString("FlyNow_CreateFlightReportPending_Message");

        public static string FlyNow_CreateFlightReportPending_Title => Instance.Value.resourceManager.GetString("FlyNow_CreateFlightReportPending_Title");

        public static string FlyNow_CreateFlightReportRejected_Message => Instance.Value.resourceManager.GetString("FlyNow_CreateFlightReportRejected_Message");

        public static string FlyNow_CreateFlightReportRejected_Title => Instance.Value.resourceManager.GetString("FlyNow_CreateFlightReportRejected_Title");

        /// <summary>
        /// The StartFlightPage_ keys return field labels, placeholders and button text. Values such
        /// as mobile numbers or ICAO addresses never pass through this class.
        /// </summary>
        public static string StartFlightPage_FlightStarted => Instance.Value.resourceManager.GetString("StartFlightPage_FlightStarted");

        public static string StartFlightPage_MobileNumberPlaceholder => Instance.Value.resourceManager.GetString("StartFlightPage_MobileNumberPlaceholder");

        public static string StartFlightPage_SmsUpdates => Instance.Value.resourceManager.GetString("StartFlightPage_SmsUpdates");

        public static string StartFlightPage_StartFlightButton => Instance.Value.resourceManager.GetString("StartFlightPage_StartFlightButton");

        /// <summary>
        /// StartFlight_ and StartFlightPage_ are distinct prefixes, so
        /// StartFlight_OtherActiveFlightTitle cannot be reached through a StartFlightPage_ name.
        /// </summary>
        public static string StartFlight_OtherActiveFlightTitle => Instance.Value.resourceManager.GetString("StartFlight_OtherActiveFlightTitle");

        public static string StartFlight_OtherActiveFlightText => Instance.Value.resourceManager.GetString("StartFlight_OtherActiveFlightText");

        public static string StartFlightPage_IcaoAddressPlaceholder => Instance.Value.resourceManager.GetString("StartFlightPage_IcaoAddressPlaceholder");

        public static string StartFlightPage_IcaoAddressTelemetry => Instance.Value.resourceManager.GetString("StartFlightPage_IcaoAddressTelemetry");

        public static string StartFlightPage_Notifications => Instance.Value.resourceManager.GetString("StartFlightPage_Notifications");

        public static string StartFlightPage_Telemetry => Instance.Value.resourceManager.GetString("StartFlightPage_Telemetry");

        /// <summary>
        /// The Granted, Pending and Rejected outcomes for starting a flight each have a _Message
        /// and a _Title, six keys in all, read one at a time.
        /// </summary>
        public static string StartFlightPage_StartFlightGranted_Message => Instance.Value.resourceManager.GetString("StartFlightPage_StartFlightGranted_Message");

        public static string StartFlightPage_StartFlightGranted_Title => Instance.Value.resourceManager.GetString("StartFlightPage_StartFlightGranted_Title");

        public static string StartFlightPage_StartFlightPending_Message => Instance.Value.resourceManager.GetString("StartFlightPage_StartFlightPending_Message");

        public static string StartFlightPage_StartFlightPending_Title => Instance.Value.resourceManager.GetString("StartFlightPage_StartFlightPending_Title");

        public static string StartFlightPage_StartFlightRejected_Message => Instance.Value.resourceManager.GetString("StartFlightPage_StartFlightRejected_Message");

        public static string StartFlightPage_StartFlightRejected_Title => Instance.Value.resourceManager.GetString("StartFlightPage_StartFlightRejected_Title");

        /// <summary>
        /// The FlightReportDetailPage_ labels here are static texts.
        /// FlightReportDetailPage_NoCommentsAvailable is returned as is, not chosen by any check on
        /// comments.
        /// </summary>
        public static string FlightReportDetailPage_FlightPlan => Instance.Value.resourceManager.GetString("FlightReportDetailPage_FlightPlan");

        public static string FlightReportDetailPage_Plan => Instance.Value.resourceManager.GetString("FlightReportDetailPage_Plan");

        public static string FlightReportDetailPage_NoCommentsAvailable => Instance.Value.resourceManager.GetString("FlightReportDetailPage_NoCommentsAvailable");

        public static string FlightReportDetailPage_Flight => Instance.Value.resourceManager.GetString("FlightReportDetailPage_Flight");

        /// <summary>
        /// The FlyNowPage_Drone keys hold the section title, label and placeholder texts. The
        /// FlyNowPage_DroneSerialNumber and ..._DroneSerialNumberLabel keys differ only by suffix.
        /// </summary>
        public static string FlyNowPage_DroneDetails => Instance.Value.resourceManager.GetString("FlyNowPage_DroneDetails");

        public static string FlyNowPage_DroneSerialNumber => Instance.Value.resourceManager.GetString("FlyNowPage_DroneSerialNumber");

        public static string FlyNowPage_DroneSerialNumberLabel => Instance.Value.resourceManager.GetString("FlyNowPage_DroneSerialNumberLabel");

        public static string FlyNowPage_DroneSerialNumberPlaceholder => Instance.Value.resourceManager.GetString("FlyNowPage_DroneSerialNumberPlaceholder");

        /// <summary>
        /// StartFlightPage_SmsUpdatesLabelText and StartFlightPage_SmsUpdates are separate entries,
        /// as are the two IcaoAddressTelemetry keys.
        /// </summary>
        public static string StartFlightPage_SmsUpdatesLabelText => Instance.Value.resourceManager.GetString("StartFlightPage_SmsUpdatesLabelText");

        public static string StartFlightPage_IcaoAddressTelemetryTitle => Instance.Value.resourceManager.GetString("StartFlightPage_IcaoAddressTelemetryTitle");

        public static string StartFlightPage_ServiceRequiredLabelText => Instance.Value.resourceManager.GetString("StartFlightPage_ServiceRequiredLabelText");

        /// <summary>
        /// FlyNow_InsuranceText and FlyNow_InsuranceTitle are fetched without any condition.
        /// Whether insurance content appears at all is not decided here.
        /// </summary>
        public static string FlyNow_InsuranceText => Instance.Value.resourceManager.GetString("FlyNow_InsuranceText");

        public static string FlyNow_InsuranceTitle => Instance.Value.resourceManager.GetString("FlyNow_InsuranceTitle");

        public static string FeedbackPage_PageTitle => Instance.Value.resourceManager.GetString("FeedbackPage_PageTitle");

        /// <summary>
        /// AppUpdated_Loading is a single fixed string, fetched like every other key.
        /// </summary>
        public static string AppUpdated_Loading => Instance.Value.resourceManager.GetString("AppUpdated_Loading");

        /// <summary>
        /// Attribution_Label1 to Attribution_Label5 here, with Label6, Label7 and Label8 declared
        /// much later, are eight separate keys. There is no indexer or loop, so a caller that wants
        /// all of them reads each property. A ninth label would need both a new resource entry and
        /// a new property.
        /// </summary>
        public static string Attribution_Label1 => Instance.Value.resourceManager.GetString("Attribution_Label1");

        public static string Attribution_Label2 => Instance.Value.resourceManager.GetString("Attribution_Label2");

        public static string Attribution_Label3 => Instance.Value.resourceManager.GetString("Attribution_Label3");

        public static string Attribution_Label4 => Instance.Value.resourceManager.GetString("Attribution_Label4");

        public static string Attribution_Label5 => Instance.Value.resourceManager.GetString("Attribution_Label5");

        /// <summary>
        /// Diagnostics_Heading and Diagnostics_Title, declared much later, are different keys, even
        /// though both name the same area.
        /// </summary>
        public static string Diagnostics_Heading => Instance.Value.resourceManager.GetString("Diagnostics_Heading");

        public static string FlightReportDetail_NoFlightForPlan => Instance.Value.resourceManager.GetString("FlightReportDetail_NoFlightForPlan");

        /// <summary>
        /// FlightReport_CreateFlightToolbarItem is a toolbar label. It carries no command, only
        /// text.
        /// </summary>
        public static string FlightReport_CreateFlightToolbarItem => Instance.Value.resourceManager.GetString("FlightReport_CreateFlightToolbarItem");

        /// <summary>
        /// Short FlyNow_ words such as Cancel, Duration and Later are kept as distinct keys from
        /// the general ButtonText_Cancel. Changing one entry does not change the other.
        /// </summary>
        public static string FlyNow_Cancel => Instance.Value.resourceManager.GetString("FlyNow_Cancel");

        public static string FlyNow_Duration => Instance.Value.resourceManager.GetString("FlyNow_Duration");

        public static string FlyNow_Later => Instance.Value.resourceManager.GetString("FlyNow_Later");

        public static string FlyNow_MapPage_Details => Instance.Value.resourceManager.GetString("FlyNow_MapPage_Details");

        /// <summary>
        /// FlyNow_MapPage_Disclaimer1 to Disclaimer3 are three separate entries. Their order on
        /// screen is set by the caller, not by any sequence in this class.
        /// </summary>
        public static string FlyNow_MapPage_Disclaimer1 => Instance.Value.resourceManager.GetString("FlyNow_MapPage_Disclaimer1");

        public static string FlyNow_MapPage_Disclaimer2 => Instance.Value.resourceManager.GetString("FlyNow_MapPage_Disclaimer2");

        public static string FlyNow_MapPage_Disclaimer3 => Instance.Value.resourceManager.GetString("FlyNow_MapPage_Disclaimer3");

        public static string FlyNow_MapPage_Dismiss => Instance.Value.resourceManager.GetString("FlyNow_MapPage_Dismiss");

        public static string FlyNow_MapPage_FlyNow => Instance.Value.resourceManager.GetString("FlyNow_MapPage_FlyNow");

        /// <summary>
        /// FlyNow_MapPage_GetAQuote, ...UK and ...EU are three keys. Any choice among them by
        /// region is made by the caller, since this class takes no region input.
        /// </summary>
        public static string FlyNow_MapPage_GetAQuote => Instance.Value.resourceManager.GetString("FlyNow_MapPage_GetAQuote");

        public static string FlyNow_MapPage_GetAQuoteUK => Instance.Value.resourceManager.GetString("FlyNow_MapPage_GetAQuoteUK");

        public static string FlyNow_MapPage_GetAQuoteEU => Instance.Value.resourceManager.GetString("FlyNow_MapPage_GetAQuoteEU");

        public static string FlyNow_MapPage_ManageFlightReport => Instance.Value.resourceManager.GetString("FlyNow_MapPage_ManageFlightReport");

        public static string FlyNow_MapPage_TakeoffLocation => Instance.Value.resourceManager.GetString("FlyNow_MapPage_TakeoffLocation");

        public static string FlyNow_MapPage_TermsAndConditionsButton => Instance.Value.resourceManager.GetString("FlyNow_MapPage_TermsAndConditionsButton");

        /// <summary>
        /// FlyNow_No, FlyNow_Now and FlyNow_Yes are one-word texts. Each still costs a full lookup
        /// on every read, because nothing is cached.
        /// </summary>
        public static string FlyNow_No => Instance.Value.resourceManager.GetString("FlyNow_No");

        public static string FlyNow_Now => Instance.Value.resourceManager.GetString("FlyNow_Now");

        public static string FlyNow_Purpose => Instance.Value.resourceManager.GetString("FlyNow_Purpose");

        public static string FlyNow_TakeoffDate => Instance.Value.resourceManager.GetString("FlyNow_TakeoffDate");

        public static string FlyNow_TakeoffTime => Instance.Value.resourceManager.GetString("FlyNow_TakeoffTime");

        public static string FlyNow_Yes => Instance.Value.resourceManager.GetString("FlyNow_Yes");

        /// <summary>
        /// Loading_Loading is the literal key as written. The repeated word is part of the name
        /// that the resources must contain.
        /// </summary>
        public static string Loading_Loading => Instance.Value.resourceManager.GetString("Loading_Loading");

        /// <summary>
        /// The Menu_ keys supply menu item texts. Show and hide variants such as
        /// Menu_ShowAdvancedSwitches and Menu_HideAdvancedSwitches are two entries, and this class
        /// tracks no toggle state.
        /// </summary>
        public static string Menu_Feedback => Instance.Value.resourceManager.GetString("Menu_Feedback");

        public static string Menu_FlightReports => Instance.Value.resourceManager.GetString("Menu_FlightReports");

        public static string Menu_HideAdvancedSwitches => Instance.Value.resourceManager.GetString("Menu_HideAdvancedSwitches");

        public static string Menu_LayerSwitches => Instance.Value.resourceManager.GetString("Menu_LayerSwitches");

        public static string Menu_ManageZalsaviaInsurance => Instance.Value.resourceManager.GetString("Menu_ManageZalsaviaInsurance");

        public static string Menu_NationalRegisterDronePilots => Instance.Value.resourceManager.GetString("Menu_NationalRegisterDronePilots");

        public static string Menu_ResetToDefaults => Instance.Value.resourceManager.GetString("Menu_ResetToDefaults");

        public static string Menu_Resources => Instance.Value.resourceManager.GetString("Menu_Resources");

        public static string Menu_Settings => Instance.Value.resourceManager.GetString("Menu_Settings");

        public static string Menu_ShowAdvancedSwitches => Instance.Value.resourceManager.GetString("Menu_ShowAdvancedSwitches");

        public static string FlyNow_MapPage_IUnderstandButton => Instance.Value.resourceManager.GetString("FlyNow_MapPage_IUnderstandButton");

        /// <summary>
        /// AirspaceAlert_ETA is text only. No time or arrival value is computed here.
        /// </summary>
        public static string AirspaceAlert_ETA => Instance.Value.resourceManager.GetString("AirspaceAlert_ETA");

        /// <summary>
        /// ButtonText_Cancel, ButtonText_OK and ButtonText_Continue, declared later, are the
        /// general button labels. Page-specific button texts have their own keys.
        /// </summary>
        public static string ButtonText_Cancel => Instance.Value.resourceManager.GetString("ButtonText_Cancel");

        public static string ButtonText_OK => Instance.Value.resourceManager.GetString("ButtonText_OK");

        /// <summary>
        /// FlightReport_TrainingFlightQualifier is a separate string from FlightType_Training.
        /// Where each applies is decided by callers.
        /// </summary>
        public static string FlightReport_TrainingFlightQualifier => Instance.Value.resourceManager.GetString("FlightReport_TrainingFlightQualifier");

        /// <summary>
        /// The six FlightStatusDuration_ keys cover Current, Future and Past, each with a
        /// _Cancelled twin. Choosing the matching one for a flight's timing and state is left to
        /// the caller.
        /// </summary>
        public static string FlightStatusDuration_Current => Instance.Value.resourceManager.GetString("FlightStatusDuration_Current");

        public static string FlightStatusDuration_Current_Cancelled => Instance.Value.resourceManager.GetString("FlightStatusDuration_Current_Cancelled");

        public static string FlightStatusDuration_Future => Instance.Value.resourceManager.GetString("FlightStatusDuration_Future");

        public static string FlightStatusDuration_Future_Cancelled => Instance.Value.resourceManager.GetString("FlightStatusDuration_Future_Cancelled");

        public static string FlightStatusDuration_Past => Instance.Value.resourceManager.GetString("FlightStatusDuration_Past");

        public static string FlightStatusDuration_Past_Cancelled => Instance.Value.resourceManager.GetString("FlightStatusDuration_Past_Cancelled");

        /// <summary>
        /// FlightType_Commercial, FlightType_Recreational and FlightType_Training are three names.
        /// This class holds no flight-type value to map from.
        /// </summary>
        public static string FlightType_Commercial => Instance.Value.resourceManager.GetString("FlightType_Commercial");

        public static string FlightType_Recreational => Instance.Value.resourceManager.GetString("FlightType_Recreational");

        public static string FlightType_Training => Instance.Value.resourceManager.GetString("FlightType_Training");

        /// <summary>
        /// FlyNow_Alert_HighRisk and FlyNow_Alert_MoreDetails are fixed texts. Risk is not assessed
        /// here.
        /// </summary>
        public static string FlyNow_Alert_HighRisk => Instance.Value.resourceManager.GetString("FlyNow_Alert_HighRisk");

        public static string FlyNow_Alert_MoreDetails => Instance.Value.resourceManager.GetString("FlyNow_Alert_MoreDetails");

        public static string FlyNow_BackButton_Title => Instance.Value.resourceManager.GetString("FlyNow_BackButton_Title");

        public static string FlyNow_ProcessingMessage_SettingLocation => Instance.Value.resourceManager.GetString("FlyNow_ProcessingMessage_SettingLocation");

        /// <summary>
        /// GenericWarning_Title pairs with no body key of the same prefix. A caller supplies its
        /// own message next to it.
        /// </summary>
        public static string GenericWarning_Title => Instance.Value.resourceManager.GetString("GenericWarning_Title");

        /// <summary>
        /// The casing differs between GeoLocation_ here and Geolocation_NotAvailable earlier. With
        /// the default System.Resources manager, IgnoreCase is false, so each literal must match
        /// its entry's casing exactly.
        /// </summary>
        public static string GeoLocation_Alert_Title => Instance.Value.resourceManager.GetString("GeoLocation_Alert_Title");

        public static string GeoLocation_Searching => Instance.Value.resourceManager.GetString("GeoLocation_Searching");

        /// <summary>
        /// The three LocationSearch_ texts cover finding, not found and address not found. Whether
        /// a search succeeded is decided outside these getters.
        /// </summary>
        public static string LocationSearch_AddressNotFound => Instance.Value.resourceManager.GetString("LocationSearch_AddressNotFound");

        public static string LocationSearch_Finding => Instance.Value.resourceManager.GetString("LocationSearch_Finding");

        public static string LocationSearch_NotFound => Instance.Value.resourceManager.GetString("LocationSearch_NotFound");

        /// <summary>
        /// PageAlert_MoreInfo and PageAlert_Understood are button-style labels that are fetched
        /// separately.
        /// </summary>
        public static string PageAlert_MoreInfo => Instance.Value.resourceManager.GetString("PageAlert_MoreInfo");

        public static string PageAlert_Understood => Instance.Value.resourceManager.GetString("PageAlert_Understood");

        /// <summary>
        /// RegionLimiter_UKOnly_Title and RegionLimiter_NLOnly_Title, declared much later, are the
        /// two region titles present. No region check runs here.
        /// </summary>
        public static string RegionLimiter_UKOnly_Title => Instance.Value.resourceManager.GetString("RegionLimiter_UKOnly_Title");

        /// <summary>
        /// SafetyMap_BackButton_Title and FlyNow_BackButton_Title are distinct keys, even though
        /// both are back-button titles.
        /// </summary>
        public static string SafetyMap_BackButton_Title => Instance.Value.resourceManager.GetString("SafetyMap_BackButton_Title");

        /// <summary>
        /// UserAlert_DefaultTitle is only a string. Using it when no other title is given is up to
        /// the caller.
        /// </summary>
        public static string UserAlert_DefaultTitle => Instance.Value.resourceManager.GetString("UserAlert_DefaultTitle");

        /// <summary>
        /// The four ActiveAlert_ texts describe location states. The location is not read or
        /// checked in this class.
        /// </summary>
        public static string ActiveAlert_CheckingLocation => Instance.Value.resourceManager.GetString("ActiveAlert_CheckingLocation");

        public static string ActiveAlert_ErrorRetrievingLocation => Instance.Value.resourceManager.GetString("ActiveAlert_ErrorRetrievingLocation");

        public static string ActiveAlert_GpsNotAvailable => Instance.Value.resourceManager.GetString("ActiveAlert_GpsNotAvailable");

        public static string ActiveAlert_NotInReportLocation => Instance.Value.resourceManager.GetString("ActiveAlert_NotInReportLocation");

        /// <summary>
        /// The Advisories_ keys cover identifiers, prefixes, load failure, empty state and updates.
        /// Each is fetched alone, and none is combined with data here.
        /// </summary>
        public static string Advisories_CheckId => Instance.Value.resourceManager.GetString("Advisories_CheckId");

        public static string Advisories_ContainsPrefix => Instance.Value.resourceManager.GetString("Advisories_ContainsPrefix");

        /// <summary>
        /// The four Advisories_HazardFactorName_ keys, Caution, Default, DroneCode and HighRisk,
        /// are names only. Choosing one for a hazard factor happens in callers.
        /// </summary>
        public static string Advisories_HazardFactorName_Caution => Instance.Value.resourceManager.GetString("Advisories_HazardFactorName_Caution");

        public static string Advisories_HazardFactorName_Default => Instance.Value.resourceManager.GetString("Advisories_HazardFactorName_Default");

        public static string Advisories_HazardFactorName_DroneCode => Instance.Value.resourceManager.GetString("Advisories_HazardFactorName_DroneCode");

        public static string Advisories_HazardFactorName_HighRisk => Instance.Value.resourceManager.GetString("Advisories_HazardFactorName_HighRisk");

        public static string Advisories_LoadFailure => Instance.Value.resourceManager.GetString("Advisories_LoadFailure");

        public static string Advisories_NoHazards => Instance.Value.resourceManager.GetString("Advisories_NoHazards");

        public static string Advisories_UpdatingInfo => Instance.Value.resourceManager.GetString("Advisories_UpdatingInfo");

        /// <summary>
        /// Authentication_Loading is read like every other key, from the one manager fixed by the
        /// Lazy.
        /// </summary>
        public static string Authentication_Loading => Instance.Value.resourceManager.GetString("Authentication_Loading");

        public static string Command_ReRunTutorial_Title => Instance.Value.resourceManager.GetString("Command_ReRunTutorial_Title");

        /// <summary>
        /// DroneRegistration_ShareQRCode is a label. Producing or sharing a QR code is not part of
        /// this class.
        /// </summary>
        public static string DroneRegistration_ShareQRCode => Instance.Value.resourceManager.GetString("DroneRegistration_ShareQRCode");

        /// <summary>
        /// FlightReportAction_Cancel_Generic and _Complete_Generic are separate from the specific
        /// FlightReportAction_ labels declared earlier.
        /// </summary>
        public static string FlightReportAction_Cancel_Generic => Instance.Value.resourceManager.GetString("FlightReportAction_Cancel_Generic");

        public static string FlightReportAction_Complete_Generic => Instance.Value.resourceManager.GetString("FlightReportAction_Complete_Generic");

        /// <summary>
        /// FlightReportDetail_AlertHistory_Error and _FlightStatus_Error are error texts only. No
        /// error handling happens in these getters beyond the lookup itself.
        /// </summary>
        public static string FlightReportDetail_AlertHistory_Error => Instance.Value.resourceManager.GetString("FlightReportDetail_AlertHistory_Error");

        /// <summary>
        /// FlightReportDetail_CancelSuccess and the three Complete_ keys after it are independent.
        /// Showing Progress, then Finalizing, then Done is a sequence callers choose, since nothing
        /// here enforces it.
        /// </summary>
        public static string FlightReportDetail_CancelSuccess => Instance.Value.resourceManager.GetString("FlightReportDetail_CancelSuccess");

        public static string FlightReportDetail_Complete_Done => Instance.Value.resourceManager.GetString("FlightReportDetail_Complete_Done");

        public static string FlightReportDetail_Complete_Finalizing => Instance.Value.resourceManager.GetString("FlightReportDetail_Complete_Finalizing");

        public static string FlightReportDetail_Complete_Progress => Instance.Value.resourceManager.GetString("FlightReportDetail_Complete_Progress");

        public static string FlightReportDetail_FlightStatus_Error => Instance.Value.resourceManager.GetString("FlightReportDetail_FlightStatus_Error");

        /// <summary>
        /// The FlightReportDetail_Toolbar_ texts give one title and two descriptions. Each comes
        /// from its own entry.
        /// </summary>
        public static string FlightReportDetail_Toolbar_CompleteFlight_Description => Instance.Value.resourceManager.GetString("FlightReportDetail_Toolbar_CompleteFlight_Description");

        public static string FlightReportDetail_Toolbar_Options_Title => Instance.Value.resourceManager.GetString("FlightReportDetail_Toolbar_Options_Title");

        public static string FlightReportDetail_Toolbar_StartFlight_Description => Instance.Value.resourceManager.GetString("FlightReportDetail_Toolbar_StartFlight_Description");

        /// <summary>
        /// There are seven FlightReportGroup_ keys: Today, Cancelled, Past_2_Weeks, Past_1_Month,
        /// Past_6_Months, Past and Future. The time spans exist only in the key names; no date
        /// arithmetic or grouping happens here.
        /// </summary>
        public static string FlightReportGroup_Today => Instance.Value.resourceManager.GetString("FlightReportGroup_Today");

        public static string FlightReportGroup_Cancelled => Instance.Value.resourceManager.GetString("FlightReportGroup_Cancelled");

        public static string FlightReportGroup_Past_2_Weeks => Instance.Value.resourceManager.GetString("FlightReportGroup_Past_2_Weeks");

        public static string FlightReportGroup_Past_1_Month => Instance.Value.resourceManager.GetString("FlightReportGroup_Past_1_Month");

        public static string FlightReportGroup_Past_6_Months => Instance.Value.resourceManager.GetString("FlightReportGroup_Past_6_Months");

        public static string FlightReportGroup_Past => Instance.Value.resourceManager.GetString("FlightReportGroup_Past");

        public static string FlightReportGroup_Future => Instance.Value.resourceManager.GetString("FlightReportGroup_Future");

        /// <summary>
        /// FlightSummary_CompletedTime and FlightSummary_StartedTime are labels. The times
        /// themselves are not formatted in this class.
        /// </summary>
        public static string FlightSummary_CompletedTime => Instance.Value.resourceManager.GetString("FlightSummary_CompletedTime");

        public static string FlightSummary_StartedTime => Instance.Value.resourceManager.GetString("FlightSummary_StartedTime");

        /// <summary>
        /// FlyNow_Error_InvalidICAO and FlyNow_Error_MissingTitle are message texts. Neither an
        /// ICAO value nor a title is validated here.
        /// </summary>
        public static string FlyNow_Error_InvalidICAO => Instance.Value.resourceManager.GetString("FlyNow_Error_InvalidICAO");

        public static string FlyNow_Error_MissingTitle => Instance.Value.resourceManager.GetString("FlyNow_Error_MissingTitle");

        /// <summary>
        /// FlyNow_Error_NoDurationSet_Title completes the pair begun by FlyNow_Error_NoDurationSet
        /// far above. FlyNow_Error_NoLastGeoPosition_Title does the same for its message, and
        /// FlyNow_Error_NoTime pairs with its own _Title next to it.
        /// </summary>
        public static string FlyNow_Error_NoDurationSet_Title => Instance.Value.resourceManager.GetString("FlyNow_Error_NoDurationSet_Title");

        public static string FlyNow_Error_NoLastGeoPosition_Title => Instance.Value.resourceManager.GetString("FlyNow_Error_NoLastGeoPosition_Title");

        public static string FlyNow_Error_NoTime => Instance.Value.resourceManager.GetString("FlyNow_Error_NoTime");

        public static string FlyNow_Error_NoTime_Title => Instance.Value.resourceManager.GetString("FlyNow_Error_NoTime_Title");

        /// <summary>
        /// The HazardCategory_ group names categories of hazards, plus a few extra texts per
        /// category. No hazard is classified here.
        /// </summary>
        public static string HazardCategory_Airports => Instance.Value.resourceManager.GetString("HazardCategory_Airports");

        public static string HazardCategory_DroneFlights => Instance.Value.resourceManager.GetString("HazardCategory_DroneFlights");

        public static string HazardCategory_DroneFlights_NoItems => Instance.Value.resourceManager.GetString("HazardCategory_DroneFlights_NoItems");

        public static string HazardCategory_GroundHazards => Instance.Value.resourceManager.GetString("HazardCategory_GroundHazards");

        /// <summary>
        /// HazardCategory_GroundHazards_NotChecked and _ZoomIn are extra states for one category.
        /// Which one applies depends on map state that is not held in this class.
        /// </summary>
        public static string HazardCategory_GroundHazards_NotChecked => Instance.Value.resourceManager.GetString("HazardCategory_GroundHazards_NotChecked");

        public static string HazardCategory_GroundHazards_ZoomIn => Instance.Value.resourceManager.GetString("HazardCategory_GroundHazards_ZoomIn");

        public static string HazardCategory_IncreasedActivity => Instance.Value.resourceManager.GetString("HazardCategory_IncreasedActivity");

        public static string HazardCategory_Other => Instance.Value.resourceManager.GetString("HazardCategory_Other");

        public static string HazardCategory_RegulatedAirspace => Instance.Value.resourceManager.GetString("HazardCategory_RegulatedAirspace");

        public static string HazardCategory_Weather => Instance.Value.resourceManager.GetString("HazardCategory_Weather");

        /// <summary>
        /// HazardCategory_Weather_Description and _FactorName extend the Weather key. All three are
        /// fetched separately.
        /// </summary>
        public static string HazardCategory_Weather_Description => Instance.Value.resourceManager.GetString("HazardCategory_Weather_Description");

        public static string HazardCategory_Weather_FactorName => Instance.Value.resourceManager.GetString("HazardCategory_Weather_FactorName");

        /// <summary>
        /// ProductCheck_Loading and Product_Policy share no prefix with the ProductSignin_ and
        /// ProductStoreVM_ keys, so they are unrelated entries.
        /// </summary>
        public static string ProductCheck_Loading => Instance.Value.resourceManager.GetString("ProductCheck_Loading");

        public static string Product_Policy => Instance.Value.resourceManager.GetString("Product_Policy");

        /// <summary>
        /// SafetyMap_DisclaimerAlert_Message and _Title are read one at a time. The disclaimer's
        /// display rules are not kept here.
        /// </summary>
        public static string SafetyMap_DisclaimerAlert_Message => Instance.Value.resourceManager.GetString("SafetyMap_DisclaimerAlert_Message");

        public static string SafetyMap_DisclaimerAlert_Title => Instance.Value.resourceManager.GetString("SafetyMap_DisclaimerAlert_Title");

        /// <summary>
        /// The singular and plural forms are separate keys, SafetyMap_ZoomIn_Single and
        /// SafetyMap_ZoomIn_Multiple. These properties take no count, so any choice by number is
        /// made by the caller.
        /// </summary>
        public static string SafetyMap_ZoomIn_Multiple => Instance.Value.resourceManager.GetString("SafetyMap_ZoomIn_Multiple");

        public static string SafetyMap_ZoomIn_Single => Instance.Value.resourceManager.GetString("SafetyMap_ZoomIn_Single");

        /// <summary>
        /// SettingsVm_Unenroll_Busy is a progress text. It is not linked to any busy flag in this
        /// class.
        /// </summary>
        public static string SettingsVm_Unenroll_Busy => Instance.Value.resourceManager.GetString("SettingsVm_Unenroll_Busy");

        /// <summary>
        /// StartFlight_Starting, StartFlight_Finalizing and StartFlight_InvalidMobileNumber are
        /// texts only. No mobile number is checked in this class.
        /// </summary>
        public static string StartFlight_Finalizing => Instance.Value.resourceManager.GetString("StartFlight_Finalizing");

        public static string StartFlight_InvalidMobileNumber => Instance.Value.resourceManager.GetString("StartFlight_InvalidMobileNumber");

        public static string StartFlight_Starting => Instance.Value.resourceManager.GetString("StartFlight_Starting");

        /// <summary>
        /// AdvisoriesSummaryPage_MoreDetails_Title and AlertHistoryListPage_Aircraft_Title are page
        /// texts with their own prefixes.
        /// </summary>
        public static string AdvisoriesSummaryPage_MoreDetails_Title => Instance.Value.resourceManager.GetString("AdvisoriesSummaryPage_MoreDetails_Title");

        public static string AlertHistoryListPage_Aircraft_Title => Instance.Value.resourceManager.GetString("AlertHistoryListPage_Aircraft_Title");

        public static string ButtonText_Continue => Instance.Value.resourceManager.GetString("ButtonText_Continue");

        /// <summary>
        /// The Diagnostics_ button and title texts name actions such as copying or emailing logs.
        /// The actions themselves are not performed here.
        /// </summary>
        public static string Diagnostics_Advanced_Title => Instance.Value.resourceManager.GetString("Diagnostics_Advanced_Title");

        public static string Diagnostics_Back_ButtonText => Instance.Value.resourceManager.GetString("Diagnostics_Back_ButtonText");

        public static string Diagnostics_CopyLogsToClipboard_ButtonText => Instance.Value.resourceManager.GetString("Diagnostics_CopyLogsToClipboard_ButtonText");

        public static string Diagnostics_EmailCurrentSessionLog_ButtonText => Instance.Value.resourceManager.GetString("Diagnostics_EmailCurrentSessionLog_ButtonText");

        public static string Diagnostics_EmailLastSessionLog_ButtonText => Instance.Value.resourceManager.GetString("Diagnostics_EmailLastSessionLog_ButtonText");

        public static string Diagnostics_Environments_Title => Instance.Value.resourceManager.GetString("Diagnostics_Environments_Title");

        public static string Diagnostics_Logout_ButtonText => Instance.Value.resourceManager.GetString("Diagnostics_Logout_ButtonText");

        public static string Diagnostics_SwitchEnvironment => Instance.Value.resourceManager.GetString("Diagnostics_SwitchEnvironment");

        /// <summary>
        /// DroneRegistration_Benefit1 to Benefit3 are three numbered keys. As with the Attribution
        /// labels, a new benefit needs a new entry and a new property.
        /// </summary>
        public static string DroneRegistration_Benefit1 => Instance.Value.resourceManager.GetString("DroneRegistration_Benefit1");

        public static string DroneRegistration_Benefit2 => Instance.Value.resourceManager.GetString("DroneRegistration_Benefit2");

        public static string DroneRegistration_Benefit3 => Instance.Value.resourceManager.GetString("DroneRegistration_Benefit3");

        public static string DroneRegistration_Benefits_Title => Instance.Value.resourceManager.GetString("DroneRegistration_Benefits_Title");

        /// <summary>
        /// DroneRegistration_Button_No and _Yes, and the progress and result texts after them, are
        /// fetched one by one. Registration state is not read here.
        /// </summary>
        public static string DroneRegistration_Button_No => Instance.Value.resourceManager.GetString("DroneRegistration_Button_No");

        public static string DroneRegistration_Button_Yes => Instance.Value.resourceManager.GetString("DroneRegistration_Button_Yes");

        public static string DroneRegistration_EmailNotification => Instance.Value.resourceManager.GetString("DroneRegistration_EmailNotification");

        public static string DroneRegistration_Enrolling_Progress => Instance.Value.resourceManager.GetString("DroneRegistration_Enrolling_Progress");

        public static string DroneRegistration_Enroll_Question => Instance.Value.resourceManager.GetString("DroneRegistration_Enroll_Question");

        public static string DroneRegistration_FindOutMore => Instance.Value.resourceManager.GetString("DroneRegistration_FindOutMore");

        public static string DroneRegistration_GettingQRCode => Instance.Value.resourceManager.GetString("DroneRegistration_GettingQRCode");

        public static string DroneRegistration_GettingQRCode_Failed => Instance.Value.resourceManager.GetString("DroneRegistration_GettingQRCode_Failed");

        public static string DroneRegistration_RegisteredSuccess => Instance.Value.resourceManager.GetString("DroneRegistration_RegisteredSuccess");

        public static string DroneRegistration_Registered_Thankyou => Instance.Value.resourceManager.GetString("DroneRegistration_Registered_Thankyou");

        public static string DroneRegistration_Register_Title => Instance.Value.resourceManager.GetString("DroneRegistration_Register_Title");

        /// <summary>
        /// ExternalResources_Title and FlightReportDetail_AlertsReceived_Title are titles from
        /// different prefixes that share no lookup path.
        /// </summary>
        public static string ExternalResources_Title => Instance.Value.resourceManager.GetString("ExternalResources_Title");

        public static string FlightReportDetail_AlertsReceived_Title => Instance.Value.resourceManager.GetString("FlightReportDetail_AlertsReceived_Title");

        public static string ProductSigninChoice_Or_Title => Instance.Value.resourceManager.GetString("ProductSigninChoice_Or_Title");

        /// <summary>
        /// The Settings_ group holds titles and button texts. Settings_Login_ButtonText and
        /// Settings_Logout_ButtonText are separate keys, and no login state decides between them
        /// here.
        /// </summary>
        public static string Settings_About_Title => Instance.Value.resourceManager.GetString("Settings_About_Title");

        public static string Settings_ValviRen_ButtonText => Instance.Value.resourceManager.GetString("Settings_ValviRen_ButtonText");

        public static string Settings_Attributions_ButtonText => Instance.Value.resourceManager.GetString("Settings_Attributions_ButtonText");

        public static string Settings_Diagnostics_ButtonText => Instance.Value.resourceManager.GetString("Settings_Diagnostics_ButtonText");

        public static string Settings_IncidentReporting_ButtonText => Instance.Value.resourceManager.GetString("Settings_IncidentReporting_ButtonText");

        public static string Settings_DroneRegister_QrCode_ButtonText => Instance.Value.resourceManager.GetString("Settings_DroneRegister_QrCode_ButtonText");

        public static string Settings_DroneRegister_Title => Instance.Value.resourceManager.GetString("Settings_DroneRegister_Title");

        public static string Settings_DroneRegister_Unenroll_ButtonText => Instance.Value.resourceManager.GetString("Settings_DroneRegister_Unenroll_ButtonText");

        public static string Settings_Language_Title => Instance.Value.resourceManager.GetString("Settings_Language_Title");

        public static string Settings_Logout_ButtonText => Instance.Value.resourceManager.GetString("Settings_Logout_ButtonText");

        public static string Settings_ResetApplication_ButtonText => Instance.Value.resourceManager.GetString("Settings_ResetApplication_ButtonText");

        public static string Settings_Title => Instance.Value.resourceManager.GetString("Settings_Title");

        /// <summary>
        /// WelcomePage_Finish, Next and Skip button texts are separate. Which one shows at which
        /// step is the caller's choice.
        /// </summary>
        public static string WelcomePage_Finish_ButtonText => Instance.Value.resourceManager.GetString("WelcomePage_Finish_ButtonText");

        public static string WelcomePage_Next_ButtonText => Instance.Value.resourceManager.GetString("WelcomePage_Next_ButtonText");

        public static string WelcomePage_Skip_ButtonText => Instance.Value.resourceManager.GetString("WelcomePage_Skip_ButtonText");

        public static string SettingsVm_UnenrollAlert_Title => Instance.Value.resourceManager.GetString("SettingsVm_UnenrollAlert_Title");

        public static string Settings_Login_ButtonText => Instance.Value.resourceManager.GetString("Settings_Login_ButtonText");

        /// <summary>
        /// Diagnostics_Developer_Features is a label string. It does not toggle any developer
        /// feature.
        /// </summary>
        public static string Diagnostics_Developer_Features => Instance.Value.resourceManager.GetString("Diagnostics_Developer_Features");

        /// <summary>
        /// Feature_ keys such as this one, Feature_UnapprovedFlights and
        /// Feature_ShowExceptionDetails are read as text like every other entry. This class does
        /// not parse them or treat them as switches.
        /// </summary>
        public static string Feature_MultiLanguage => Instance.Value.resourceManager.GetString("Feature_MultiLanguage");

        public static string RegionLimiter_NLOnly_Title => Instance.Value.resourceManager.GetString("RegionLimiter_NLOnly_Title");

        /// <summary>
        /// FlyNow_MapPage_LegendHeader is fixed header text. No legend content is built here.
        /// </summary>
        public static string FlyNow_MapPage_LegendHeader => Instance.Value.resourceManager.GetString("FlyNow_MapPage_LegendHeader");

        /// <summary>
        /// The UtmConnectivity_ keys describe ready and not-ready states with several variants.
        /// Whether a facility is ready is not known to this class.
        /// </summary>
        public static string UtmConnectivity_Title => Instance.Value.resourceManager.GetString("UtmConnectivity_Title");

        public static string UtmConnectivity_FacilityNotUtmReady => Instance.Value.resourceManager.GetString("UtmConnectivity_FacilityNotUtmReady");

        public static string UtmConnectivity_FacilityNotUtmReady_CantSubmit => Instance.Value.resourceManager.GetString("UtmConnectivity_FacilityNotUtmReady_CantSubmit");

        public static string UtmConnectivity_FacilityUtmReady => Instance.Value.resourceManager.GetString("UtmConnectivity_FacilityUtmReady");

        public static string UtmConnectivity_FacilityUtmReady_GetPermission => Instance.Value.resourceManager.GetString("UtmConnectivity_FacilityUtmReady_GetPermission");

        public static string UtmConnectivity_FacilityUtmReady_GoodNews => Instance.Value.resourceManager.GetString("UtmConnectivity_FacilityUtmReady_GoodNews");

        public static string UtmConnectivity_FacilityUtmReady_RedirectsToExternal => Instance.Value.resourceManager.GetString("UtmConnectivity_FacilityUtmReady_RedirectsToExternal");

        public static string UtmConnectivity_FacilityNotUtmReady_CantSubmitNoNumbers => Instance.Value.resourceManager.GetString("UtmConnectivity_FacilityNotUtmReady_CantSubmitNoNumbers");

        /// <summary>
        /// A key that ends in Format is fetched like any other. This property does no formatting,
        /// so any placeholders in the stored text reach the caller untouched, and filling them is
        /// the caller's work.
        /// </summary>
        public static string ErrorLoadingMapData_RefreshFormat => Instance.Value.resourceManager.GetString("ErrorLoadingMapData_RefreshFormat");

        /// <summary>
        /// The seventeen CompassPoint_ properties, sixteen directions plus Unknown, are listed
        /// alphabetically rather than around the compass. No mapping from bearing to name exists
        /// here, so a caller converting a heading picks the property itself.
        /// </summary>
        public static string CompassPoint_East => Instance.Value.resourceManager.GetString("CompassPoint_East");

        public static string CompassPoint_EastNorthEast => Instance.Value.resourceManager.GetString("CompassPoint_EastNorthEast");

        public static string CompassPoint_EastSouthEast => Instance.Value.resourceManager.GetString("CompassPoint_EastSouthEast");

        public static string CompassPoint_North => Instance.Value.resourceManager.GetString("CompassPoint_North");

        public static string CompassPoint_NorthEast => Instance.Value.resourceManager.GetString("CompassPoint_NorthEast");

        public static string CompassPoint_NorthNorthEast => Instance.Value.resourceManager.GetString("CompassPoint_NorthNorthEast");

        public static string CompassPoint_NorthNorthWest => Instance.Value.resourceManager.GetString("CompassPoint_NorthNorthWest");

        public static string CompassPoint_NorthWest => Instance.Value.resourceManager.GetString("CompassPoint_NorthWest");

        public static string CompassPoint_South => Instance.Value.resourceManager.GetString("CompassPoint_South");

        public static string CompassPoint_SouthEast => Instance.Value.resourceManager.GetString("CompassPoint_SouthEast");

        public static string CompassPoint_SouthSouthEast => Instance.Value.resourceManager.GetString("CompassPoint_SouthSouthEast");

        public static string CompassPoint_SouthSouthWest => Instance.Value.resourceManager.GetString("CompassPoint_SouthSouthWest");

        public static string CompassPoint_SouthWest => Instance.Value.resourceManager.GetString("CompassPoint_SouthWest");

        public static string CompassPoint_Unknown => Instance.Value.resourceManager.GetString("CompassPoint_Unknown");

        public static string CompassPoint_West => Instance.Value.resourceManager.GetString("CompassPoint_West");

        public static string CompassPoint_WestNorthWest => Instance.Value.resourceManager.GetString("CompassPoint_WestNorthWest");

        public static string CompassPoint_WestSouthWest => Instance.Value.resourceManager.GetString("CompassPoint_WestSouthWest");

        /// <summary>
        /// Advisories_PageTitle is declared far from the other Advisories_ keys. Declaration order
        /// changes nothing in the lookup.
        /// </summary>
        public static string Advisories_PageTitle => Instance.Value.resourceManager.GetString("Advisories_PageTitle");

        /// <summary>
        /// The FlightInstruction_ processing and response texts come in Responding and Responded
        /// states, and in failure and OK outcomes, each with a message and a title. Each is a lone
        /// lookup.
        /// </summary>
        public static string FlightInstruction_ProcessingMessage_Responded => Instance.Value.resourceManager.GetString("FlightInstruction_ProcessingMessage_Responded");

        public static string FlightInstruction_ProcessingMessage_Responding => Instance.Value.resourceManager.GetString("FlightInstruction_ProcessingMessage_Responding");

        public static string FlightInstruction_ResponseFailed_Message => Instance.Value.resourceManager.GetString("FlightInstruction_ResponseFailed_Message");

        public static string FlightInstruction_ResponseFailed_Title => Instance.Value.resourceManager.GetString("FlightInstruction_ResponseFailed_Title");

        public static string FlightInstruction_ResponseIsOk_Message => Instance.Value.resourceManager.GetString("FlightInstruction_ResponseIsOk_Message");

        public static string FlightInstruction_ResponseIsOk_Title => Instance.Value.resourceManager.GetString("FlightInstruction_ResponseIsOk_Title");

        /// <summary>
        /// FlyNow_MapPage_FlightEmergency is a label only. Declaring an emergency is not part of
        /// this class.
        /// </summary>
        public static string FlyNow_MapPage_FlightEmergency => Instance.Value.resourceManager.GetString("FlyNow_MapPage_FlightEmergency");

        /// <summary>
        /// The three FlyNow_MapPage_ComplexCoordinates keys cover the empty, single and multiple
        /// cases. The caller decides which case it is in, because these getters receive no
        /// coordinates.
        /// </summary>
        public static string FlyNow_MapPage_ComplexCoordinatesEmpty => Instance.Value.resourceManager.GetString("FlyNow_MapPage_ComplexCoordinatesEmpty");

        public static string FlyNow_MapPage_ComplexCoordinatesMultiple => Instance.Value.resourceManager.GetString("FlyNow_MapPage_ComplexCoordinatesMultiple");

        public static string FlyNow_MapPage_ComplexCoordinatesSingle => Instance.Value.resourceManager.GetString("FlyNow_MapPage_ComplexCoordinatesSingle");

        /// <summary>
        /// FlightReport_ConsentLabel is label text. Whether consent was given is not tracked here.
        /// </summary>
        public static string FlightReport_ConsentLabel => Instance.Value.resourceManager.GetString("FlightReport_ConsentLabel");

        /// <summary>
        /// FlyNow_MobileNumberLabel and _Placeholder are separate from
        /// StartFlightPage_MobileNumberPlaceholder, although their purposes look alike.
        /// </summary>
        public static string FlyNow_MobileNumberLabel => Instance.Value.resourceManager.GetString("FlyNow_MobileNumberLabel");

        public static string FlyNow_MobileNumberPlaceholder => Instance.Value.resourceManager.GetString("FlyNow_MobileNumberPlaceholder");

        /// <summary>
        /// PermissionState_Granted, _Pending and _Rejected here, with _Withdrawn declared much
        /// later, are four keys. No permission value is mapped to them in this class.
        /// </summary>
        public static string PermissionState_Granted => Instance.Value.resourceManager.GetString("PermissionState_Granted");

        public static string PermissionState_Pending => Instance.Value.resourceManager.GetString("PermissionState_Pending");

        public static string PermissionState_Rejected => Instance.Value.resourceManager.GetString("PermissionState_Rejected");

        /// <summary>
        /// The EmergencyPage_ texts cover start, end, picker and error messages. Each is fetched
        /// independently of emergency state.
        /// </summary>
        public static string EmergencyPage_Editor_PlaceHolderText => Instance.Value.resourceManager.GetString("EmergencyPage_Editor_PlaceHolderText");

        public static string EmergencyPage_EndText => Instance.Value.resourceManager.GetString("EmergencyPage_EndText");

        public static string EmergencyPage_End_ButtonText => Instance.Value.resourceManager.GetString("EmergencyPage_End_ButtonText");

        public static string EmergencyPage_Picker_Title => Instance.Value.resourceManager.GetString("EmergencyPage_Picker_Title");

        public static string EmergencyPage_StartText => Instance.Value.resourceManager.GetString("EmergencyPage_StartText");

        public static string EmergencyPage_Start_ButtonText => Instance.Value.resourceManager.GetString("EmergencyPage_Start_ButtonText");

        public static string EmergencyPage_Start_CannotDeclareTitle => Instance.Value.resourceManager.GetString("EmergencyPage_Start_CannotDeclareTitle");

        public static string EmergencyPage_Start_CannotDeclareBody => Instance.Value.resourceManager.GetString("EmergencyPage_Start_CannotDeclareBody");

        /// <summary>
        /// FlyNow_Submit_Error_AlertTitle and FlyNow_Next_Error_AlertTitle, declared later, are
        /// separate titles for submit and next errors.
        /// </summary>
        public static string FlyNow_Submit_Error_AlertTitle => Instance.Value.resourceManager.GetString("FlyNow_Submit_Error_AlertTitle");

        /// <summary>
        /// The FlyNow_ValidationError_ texts are only returned here. The rules that trigger them,
        /// such as a required first name or a valid mobile number, are not applied in this class.
        /// </summary>
        public static string FlyNow_ValidationError_FirstNameRequired => Instance.Value.resourceManager.GetString("FlyNow_ValidationError_FirstNameRequired");

        public static string FlyNow_ValidationError_InvalidMobile => Instance.Value.resourceManager.GetString("FlyNow_ValidationError_InvalidMobile");

        public static string FlyNow_ValidationError_LastNameRequired => Instance.Value.resourceManager.GetString("FlyNow_ValidationError_LastNameRequired");

        public static string FlyNow_ValidationError_TitleRequired => Instance.Value.resourceManager.GetString("FlyNow_ValidationError_TitleRequired");

        /// <summary>
        /// The FlyNowPage_PilotDetails and pilot name labels are plain texts, read one key at a
        /// time.
        /// </summary>
        public static string FlyNowPage_PilotDetails_Title => Instance.Value.resourceManager.GetString("FlyNowPage_PilotDetails_Title");

        public static string FlyNowPage_PilotFirstNameLabel_Title => Instance.Value.resourceManager.GetString("FlyNowPage_PilotFirstNameLabel_Title");

        public static string FlyNowPage_PilotLastNameLabel_Title => Instance.Value.resourceManager.GetString("FlyNowPage_PilotLastNameLabel_Title");

        /// <summary>
        /// StartFlightPage_PreFlightCheck_Text and _TakeOffApprovalWarning_Text are fixed texts. No
        /// approval status is looked at here.
        /// </summary>
        public static string StartFlightPage_PreFlightCheck_Text => Instance.Value.resourceManager.GetString("StartFlightPage_PreFlightCheck_Text");

        public static string StartFlightPage_TakeOffApprovalWarning_Text => Instance.Value.resourceManager.GetString("StartFlightPage_TakeOffApprovalWarning_Text");

        /// <summary>
        /// AltitudeUnits_Feet and AltitudeUnits_Meters supply unit names only. No conversion
        /// between feet and meters happens here.
        /// </summary>
        public static string AltitudeUnits_Feet => Instance.Value.resourceManager.GetString("AltitudeUnits_Feet");

        public static string AltitudeUnits_Meters => Instance.Value.resourceManager.GetString("AltitudeUnits_Meters");

        /// <summary>
        /// FlyNow_Altitude, FlyNow_Height and their _Units keys are four separate entries, each
        /// returned unchanged.
        /// </summary>
        public static string FlyNow_Altitude => Instance.Value.resourceManager.GetString("FlyNow_Altitude");

        public static string FlyNow_AltitudeUnits => Instance.Value.resourceManager.GetString("FlyNow_AltitudeUnits");

        public static string FlyNow_Height => Instance.Value.resourceManager.GetString("FlyNow_Height");

        public static string FlyNow_HeightUnits => Instance.Value.resourceManager.GetString("FlyNow_HeightUnits");

        /// <summary>
        /// The VerifiedAccountRequiredPage_ texts form one page's wording. Account verification is
        /// not checked here.
        /// </summary>
        public static string VerifiedAccountRequiredPage_BackButton_Title => Instance.Value.resourceManager.GetString("VerifiedAccountRequiredPage_BackButton_Title");

        public static string VerifiedAccountRequiredPage_ConfirmAccountInstructions_Text => Instance.Value.resourceManager.GetString("VerifiedAccountRequiredPage_ConfirmAccountInstructions_Text");

        public static string VerifiedAccountRequiredPage_ConfirmedAccountRequired_Text => Instance.Value.resourceManager.GetString("VerifiedAccountRequiredPage_ConfirmedAccountRequired_Text");

        public static string VerifiedAccountRequiredPage_LogoutButton_Text => Instance.Value.resourceManager.GetString("VerifiedAccountRequiredPage_LogoutButton_Text");

        public static string VerifiedAccountRequiredPage_LostEmailInstructions_Text => Instance.Value.resourceManager.GetString("VerifiedAccountRequiredPage_LostEmailInstructions_Text");

        public static string Feature_UnapprovedFlights => Instance.Value.resourceManager.GetString("Feature_UnapprovedFlights");

        public static string Feature_ShowExceptionDetails => Instance.Value.resourceManager.GetString("Feature_ShowExceptionDetails");

        /// <summary>
        /// FlightInstruction_Accept and FlightInstruction_Reject are button texts. Sending the
        /// response is not done in this class.
        /// </summary>
        public static string FlightInstruction_Accept => Instance.Value.resourceManager.GetString("FlightInstruction_Accept");

        public static string FlightInstruction_Reject => Instance.Value.resourceManager.GetString("FlightInstruction_Reject");

        /// <summary>
        /// FlyNow_MapPage_TogglePolygon is a label for a toggle. This class keeps no polygon state.
        /// </summary>
        public static string FlyNow_MapPage_TogglePolygon => Instance.Value.resourceManager.GetString("FlyNow_MapPage_TogglePolygon");

        /// <summary>
        /// SafetyMap_NoActiveFlight_Title and _Message pair only by name. Whether a flight is
        /// active is decided elsewhere.
        /// </summary>
        public static string SafetyMap_NoActiveFlight_Title => Instance.Value.resourceManager.GetString("SafetyMap_NoActiveFlight_Title");

        public static string SafetyMap_NoActiveFlight_Message => Instance.Value.resourceManager.GetString("SafetyMap_NoActiveFlight_Message");

        /// <summary>
        /// AuthenticationPage_SignInTitle and SigninChoicePage_FailedToLoadLogin differ in both
        /// prefix and use. Each has its own entry.
        /// </summary>
        public static string AuthenticationPage_SignInTitle => Instance.Value.resourceManager.GetString("AuthenticationPage_SignInTitle");

        public static string SigninChoicePage_FailedToLoadLogin => Instance.Value.resourceManager.GetString("SigninChoicePage_FailedToLoadLogin");

        /// <summary>
        /// FlightInstruction_Alert_Multiple has no singular twin in this group. It is returned as
        /// stored, whatever count the caller has.
        /// </summary>
        public static string FlightInstruction_Alert_Multiple => Instance.Value.resourceManager.GetString("FlightInstruction_Alert_Multiple");

        public static string FlightReportDetail_InstructionsReceived_Title => Instance.Value.resourceManager.GetString("FlightReportDetail_InstructionsReceived_Title");

        /// <summary>
        /// FlightInstructionState_Accepted, _New and _Rejected are three state names. No
        /// instruction state is mapped to them here.
        /// </summary>
        public static string FlightInstructionState_Accepted => Instance.Value.resourceManager.GetString("FlightInstructionState_Accepted");

        public static string FlightInstructionState_New => Instance.Value.resourceManager.GetString("FlightInstructionState_New");

        public static string FlightInstructionState_Rejected => Instance.Value.resourceManager.GetString("FlightInstructionState_Rejected");

        /// <summary>
        /// The FlightInstruction_ ...At keys and NotResponded are texts about response times. No
        /// times are inserted into them here.
        /// </summary>
        public static string FlightInstruction_AcceptedAt => Instance.Value.resourceManager.GetString("FlightInstruction_AcceptedAt");

        public static string FlightInstruction_IssuedAt => Instance.Value.resourceManager.GetString("FlightInstruction_IssuedAt");

        public static string FlightInstruction_NotResponded => Instance.Value.resourceManager.GetString("FlightInstruction_NotResponded");

        public static string FlightInstruction_RejectedAt => Instance.Value.resourceManager.GetString("FlightInstruction_RejectedAt");

        /// <summary>
        /// FlightReportDetailPage_ApprovalComments is a label. The comments themselves do not pass
        /// through this class.
        /// </summary>
        public static string FlightReportDetailPage_ApprovalComments => Instance.Value.resourceManager.GetString("FlightReportDetailPage_ApprovalComments");

        /// <summary>
        /// The FlyNow_ValidationError_ texts for altitude, height and licence number are messages
        /// only. The required-field checks are made by callers.
        /// </summary>
        public static string FlyNow_ValidationError_AltitudeRequired => Instance.Value.resourceManager.GetString("FlyNow_ValidationError_AltitudeRequired");

        public static string FlyNow_ValidationError_HeightRequired => Instance.Value.resourceManager.GetString("FlyNow_ValidationError_HeightRequired");

        public static string FlyNow_ValidationError_LicenseNumberRequired => Instance.Value.resourceManager.GetString("FlyNow_ValidationError_LicenseNumberRequired");

        /// <summary>
        /// The FlightDetails_ Ilt and Roc number keys give a label and a placeholder for each.
        /// Their validation messages are separate FlyNow_ValidationError_ keys.
        /// </summary>
        public static string FlightDetails_IltNumberLabel => Instance.Value.resourceManager.GetString("FlightDetails_IltNumberLabel");

        public static string FlightDetails_IltNumberPlaceholder => Instance.Value.resourceManager.GetString("FlightDetails_IltNumberPlaceholder");

        public static string FlightDetails_RocNumberLabel => Instance.Value.resourceManager.GetString("FlightDetails_RocNumberLabel");

        public static string FlightDetails_RocNumberPlaceholder => Instance.Value.resourceManager.GetString("FlightDetails_RocNumberPlaceholder");

        public static string FlyNow_ValidationError_IltNumberRequired => Instance.Value.resourceManager.GetString("FlyNow_ValidationError_IltNumberRequired");

        public static string FlyNow_ValidationError_RocNumberRequired => Instance.Value.resourceManager.GetString("FlyNow_ValidationError_RocNumberRequired");

        /// <summary>
        /// FlyNow_Optional and FlyNow_PilotLicenseNumberLabel are independent. Appending an
        /// optional marker to a label is left to callers.
        /// </summary>
        public static string FlyNow_Optional => Instance.Value.resourceManager.GetString("FlyNow_Optional");

        public static string FlyNow_PilotLicenseNumberLabel => Instance.Value.resourceManager.GetString("FlyNow_PilotLicenseNumberLabel");

        /// <summary>
        /// The drone make and model labels and placeholders are four keys.
        /// FlyNow_ValidationError_MakeAndModelRequired is a fifth, unrelated to them in code.
        /// </summary>
        public static string FlyNowPage_DroneMakeLabel => Instance.Value.resourceManager.GetString("FlyNowPage_DroneMakeLabel");

        public static string FlyNowPage_DroneMakePlaceholder => Instance.Value.resourceManager.GetString("FlyNowPage_DroneMakePlaceholder");

        public static string FlyNowPage_DroneModelLabel => Instance.Value.resourceManager.GetString("FlyNowPage_DroneModelLabel");

        public static string FlyNowPage_DroneModelPlaceholder => Instance.Value.resourceManager.GetString("FlyNowPage_DroneModelPlaceholder");

        public static string FlyNow_ValidationError_MakeAndModelRequired => Instance.Value.resourceManager.GetString("FlyNow_ValidationError_MakeAndModelRequired");

        /// <summary>
        /// FlyNowPage_OrganizationNamePlaceholder and the matching validation text read fixed
        /// entries. No organization name is handled here.
        /// </summary>
        public static string FlyNowPage_OrganizationNamePlaceholder => Instance.Value.resourceManager.GetString("FlyNowPage_OrganizationNamePlaceholder");

        public static string FlyNow_ValidationError_OrganizationNameRequired => Instance.Value.resourceManager.GetString("FlyNow_ValidationError_OrganizationNameRequired");

        /// <summary>
        /// BralevoFlyNowPage_OrganizationNamePlaceholder and its validation twin sit beside the
        /// FlyNowPage_ and FlyNow_ versions as separate keys. Choosing between the two pairs is not
        /// done in this class.
        /// </summary>
        public static string BralevoFlyNowPage_OrganizationNamePlaceholder => Instance.Value.resourceManager.GetString("BralevoFlyNowPage_OrganizationNamePlaceholder");

        public static string BralevoFlyNow_ValidationError_OrganizationNameRequired => Instance.Value.resourceManager.GetString("BralevoFlyNow_ValidationError_OrganizationNameRequired");

        /// <summary>
        /// FlyNowPage_DroneRegistrationPlaceholder and its required-field message are separate
        /// entries. Neither checks a registration value.
        /// </summary>
        public static string FlyNowPage_DroneRegistrationPlaceholder => Instance.Value.resourceManager.GetString("FlyNowPage_DroneRegistrationPlaceholder");

        public static string FlyNow_ValidationError_DroneRegistrationRequired => Instance.Value.resourceManager.GetString("FlyNow_ValidationError_DroneRegistrationRequired");

        /// <summary>
        /// The commercial and recreational texts include a validation message, two option labels
        /// and a description. A choice between the options is not stored here.
        /// </summary>
        public static string FlyNow_ValidationError_PleaseSpecifyCommercialOrRecreational => Instance.Value.resourceManager.GetString("FlyNow_ValidationError_PleaseSpecifyCommercialOrRecreational");

        public static string FlyNow_Commercial => Instance.Value.resourceManager.GetString("FlyNow_Commercial");

        public static string FlyNow_CommercialOrRecreationalDescription => Instance.Value.resourceManager.GetString("FlyNow_CommercialOrRecreationalDescription");

        public static string FlyNow_Recreational => Instance.Value.resourceManager.GetString("FlyNow_Recreational");

        /// <summary>
        /// FlyNow_Alert_BackToMap, _ConfirmCancel and _StayOnForm are the texts of one
        /// confirmation. Each button label is still its own lookup.
        /// </summary>
        public static string FlyNow_Alert_BackToMap => Instance.Value.resourceManager.GetString("FlyNow_Alert_BackToMap");

        public static string FlyNow_Alert_ConfirmCancel => Instance.Value.resourceManager.GetString("FlyNow_Alert_ConfirmCancel");

        public static string FlyNow_Alert_StayOnForm => Instance.Value.resourceManager.GetString("FlyNow_Alert_StayOnForm");

        /// <summary>
        /// The FlyNow_ ...HeaderFormat keys are fetched raw. Any step number or name that belongs
        /// in them is inserted by callers, since these getters take no arguments.
        /// </summary>
        public static string FlyNow_AircraftDetailsHeaderFormat => Instance.Value.resourceManager.GetString("FlyNow_AircraftDetailsHeaderFormat");

        public static string FlyNow_ConfirmHeaderFormat => Instance.Value.resourceManager.GetString("FlyNow_ConfirmHeaderFormat");

        public static string FlyNow_FlightDetailsHeaderFormat => Instance.Value.resourceManager.GetString("FlyNow_FlightDetailsHeaderFormat");

        public static string FlyNow_FormHeader => Instance.Value.resourceManager.GetString("FlyNow_FormHeader");

        public static string FlyNow_PilotDetailsHeaderFormat => Instance.Value.resourceManager.GetString("FlyNow_PilotDetailsHeaderFormat");

        public static string FlyNow_UnknownStepHeaderFormat => Instance.Value.resourceManager.GetString("FlyNow_UnknownStepHeaderFormat");

        /// <summary>
        /// FlyNow_Next, FlyNow_Previous and FlyNow_Submit are navigation texts. Moving between form
        /// steps happens outside these getters.
        /// </summary>
        public static string FlyNow_Next => Instance.Value.resourceManager.GetString("FlyNow_Next");

        /// <summary>
        /// FlyNow_PaymentAmountFree and FlyNow_PaymentLabel are texts only. No amount is computed
        /// or compared with zero here.
        /// </summary>
        public static string FlyNow_PaymentAmountFree => Instance.Value.resourceManager.GetString("FlyNow_PaymentAmountFree");

        public static string FlyNow_PaymentLabel => Instance.Value.resourceManager.GetString("FlyNow_PaymentLabel");

        public static string FlyNow_Previous => Instance.Value.resourceManager.GetString("FlyNow_Previous");

        public static string FlyNow_Submit => Instance.Value.resourceManager.GetString("FlyNow_Submit");

        /// <summary>
        /// FlyNow_ValidationError_DeclarationsNotChecked and _MustGivePersonalDetailsConsent are
        /// messages. Whether boxes are ticked is checked elsewhere.
        /// </summary>
        public static string FlyNow_ValidationError_DeclarationsNotChecked => Instance.Value.resourceManager.GetString("FlyNow_ValidationError_DeclarationsNotChecked");

        public static string FlyNow_ValidationError_MustGivePersonalDetailsConsent => Instance.Value.resourceManager.GetString("FlyNow_ValidationError_MustGivePersonalDetailsConsent");

        public static string FlyNow_Next_Error_AlertTitle => Instance.Value.resourceManager.GetString("FlyNow_Next_Error_AlertTitle");

        /// <summary>
        /// The organization email and phone labels and placeholders are four entries. The matching
        /// validation texts appear further down as separate keys.
        /// </summary>
        public static string FlyNowPage_OrganizationEmailLabel => Instance.Value.resourceManager.GetString("FlyNowPage_OrganizationEmailLabel");

        public static string FlyNowPage_OrganizationEmailPlaceholder => Instance.Value.resourceManager.GetString("FlyNowPage_OrganizationEmailPlaceholder");

        public static string FlyNowPage_OrganizationPhoneLabel => Instance.Value.resourceManager.GetString("FlyNowPage_OrganizationPhoneLabel");

        public static string FlyNowPage_OrganizationPhonePlaceholder => Instance.Value.resourceManager.GetString("FlyNowPage_OrganizationPhonePlaceholder");

        /// <summary>
        /// The FlyNowPage_ texts for airframe and weight, including FlyNowPage_PleaseSelect, are
        /// returned as stored. No picker values are built here.
        /// </summary>
        public static string FlyNowPage_DroneAirframeLabel => Instance.Value.resourceManager.GetString("FlyNowPage_DroneAirframeLabel");

        public static string FlyNowPage_PleaseSelect => Instance.Value.resourceManager.GetString("FlyNowPage_PleaseSelect");

        public static string FlyNowPage_DroneWeightLabel => Instance.Value.resourceManager.GetString("FlyNowPage_DroneWeightLabel");

        public static string FlyNowPage_DroneWeightPlaceholder => Instance.Value.resourceManager.GetString("FlyNowPage_DroneWeightPlaceholder");

        /// <summary>
        /// The validation texts for organization phone, email, drone weight and airframe are only
        /// looked up. No value is checked against any rule in this class.
        /// </summary>
        public static string FlyNow_ValidationError_OrganizationPhoneInvalid => Instance.Value.resourceManager.GetString("FlyNow_ValidationError_OrganizationPhoneInvalid");

        public static string FlyNow_ValidationError_OrganizationEmailInvalid => Instance.Value.resourceManager.GetString("FlyNow_ValidationError_OrganizationEmailInvalid");

        public static string FlyNow_ValidationError_DroneWeightRequired => Instance.Value.resourceManager.GetString("FlyNow_ValidationError_DroneWeightRequired");

        public static string FlyNow_ValidationError_DroneAirframeRequired => Instance.Value.resourceManager.GetString("FlyNow_ValidationError_DroneAirframeRequired");

        /// <summary>
        /// AirframeType_FixedWing, _Rotary, _VTOL and _Tethered are four names. No airframe value
        /// is mapped to them here.
        /// </summary>
        public static string AirframeType_FixedWing => Instance.Value.resourceManager.GetString("AirframeType_FixedWing");

        public static string AirframeType_Rotary => Instance.Value.resourceManager.GetString("AirframeType_Rotary");

        public static string AirframeType_VTOL => Instance.Value.resourceManager.GetString("AirframeType_VTOL");

        public static string AirframeType_Tethered => Instance.Value.resourceManager.GetString("AirframeType_Tethered");

        /// <summary>
        /// FlyNow_MissionSummaryHeader is a fixed header, fetched on every read.
        /// </summary>
        public static string FlyNow_MissionSummaryHeader => Instance.Value.resourceManager.GetString("FlyNow_MissionSummaryHeader");

        /// <summary>
        /// The seven ApprovalState_ names, Pending, Approved, Rejected, Cancelled,
        /// PreliminaryApproved, NotRequired and Rescinded, are looked up one by one. Their
        /// _Description texts are separate keys declared later.
        /// </summary>
        public static string ApprovalState_Pending => Instance.Value.resourceManager.GetString("ApprovalState_Pending");

        public static string ApprovalState_Approved => Instance.Value.resourceManager.GetString("ApprovalState_Approved");

        public static string ApprovalState_Rejected => Instance.Value.resourceManager.GetString("ApprovalState_Rejected");

        public static string ApprovalState_Cancelled => Instance.Value.resourceManager.GetString("ApprovalState_Cancelled");

        public static string ApprovalState_PreliminaryApproved => Instance.Value.resourceManager.GetString("ApprovalState_PreliminaryApproved");

        public static string ApprovalState_NotRequired => Instance.Value.resourceManager.GetString("ApprovalState_NotRequired");

        public static string ApprovalState_Rescinded => Instance.Value.resourceManager.GetString("ApprovalState_Rescinded");

        /// <summary>
        /// FlyNow_Summary_Label2 and Label3 each exist both whole and in Part1 to Part3 pieces.
        /// These are all different keys, and this class never joins the parts into the whole.
        /// </summary>
        public static string FlyNow_Summary_Label1 => Instance.Value.resourceManager.GetString("FlyNow_Summary_Label1");

        public static string FlyNow_Summary_Label2 => Instance.Value.resourceManager.GetString("FlyNow_Summary_Label2");

        public static string FlyNow_Summary_Label2Part1 => Instance.Value.resourceManager.GetString("FlyNow_Summary_Label2Part1");

        public static string FlyNow_Summary_Label2Part2 => Instance.Value.resourceManager.GetString("FlyNow_Summary_Label2Part2");

        public static string FlyNow_Summary_Label2Part3 => Instance.Value.resourceManager.GetString("FlyNow_Summary_Label2Part3");

        public static string FlyNow_Summary_Label3 => Instance.Value.resourceManager.GetString("FlyNow_Summary_Label3");

        public static string FlyNow_Summary_Label3Part1 => Instance.Value.resourceManager.GetString("FlyNow_Summary_Label3Part1");

        public static string FlyNow_Summary_Label3Part2 => Instance.Value.resourceManager.GetString("FlyNow_Summary_Label3Part2");

        public static string FlyNow_Summary_Label3Part3 => Instance.Value.resourceManager.GetString("FlyNow_Summary_Label3Part3");

        public static string FlyNow_Summary_Label4 => Instance.Value.resourceManager.GetString("FlyNow_Summary_Label4");

        /// <summary>
        /// The FlyNow_Summary_ labels for mission id, approval status, explanation and regulations
        /// are fixed texts. The mission id and status values are not read here.
        /// </summary>
        public static string FlyNow_Summary_MissionIdLabel => Instance.Value.resourceManager.GetString("FlyNow_Summary_MissionIdLabel");

        public static string FlyNow_Summary_ApprovalStatusLabel => Instance.Value.resourceManager.GetString("FlyNow_Summary_ApprovalStatusLabel");

        public static string FlyNow_Summary_WhatThisMeansLabel => Instance.Value.resourceManager.GetString("FlyNow_Summary_WhatThisMeansLabel");

        public static string FlyNow_Summary_RegulationsButton => Instance.Value.resourceManager.GetString("FlyNow_Summary_RegulationsButton");

        /// <summary>
        /// SafetyMap_CreateFlightButton_Title and _LogbookButton_Title are button texts. Any
        /// navigation they lead to is not defined here.
        /// </summary>
        public static string SafetyMap_CreateFlightButton_Title => Instance.Value.resourceManager.GetString("SafetyMap_CreateFlightButton_Title");

        public static string SafetyMap_LogbookButton_Title => Instance.Value.resourceManager.GetString("SafetyMap_LogbookButton_Title");

        /// <summary>
        /// FlyNow_RegulationsHeader, FlyNow_ViewMissionDetailsBtn and FlyNow_FlightAreaHeader are
        /// independent entries that share only the FlyNow_ prefix.
        /// </summary>
        public static string FlyNow_RegulationsHeader => Instance.Value.resourceManager.GetString("FlyNow_RegulationsHeader");

        public static string FlyNow_ViewMissionDetailsBtn => Instance.Value.resourceManager.GetString("FlyNow_ViewMissionDetailsBtn");

        public static string FlyNow_FlightAreaHeader => Instance.Value.resourceManager.GetString("FlyNow_FlightAreaHeader");

        /// <summary>
        /// FlyNow_UndoLast, FlyNow_SelectRadius and the three TapInstruction texts are drawing
        /// prompts. No shape or radius is stored in this class.
        /// </summary>
        public static string FlyNow_UndoLast => Instance.Value.resourceManager.GetString("FlyNow_UndoLast");

        public static string FlyNow_SelectRadius => Instance.Value.resourceManager.GetString("FlyNow_SelectRadius");

        public static string FlyNow_TapInstructionCylinder => Instance.Value.resourceManager.GetString("FlyNow_TapInstructionCylinder");

        public static string FlyNow_TapInstructionLinePath => Instance.Value.resourceManager.GetString("FlyNow_TapInstructionLinePath");

        public static string FlyNow_TapInstructionArea => Instance.Value.resourceManager.GetString("FlyNow_TapInstructionArea");

        /// <summary>
        /// FlyNow_SelectPlanType returns the prompt text only. The plan types offered are not
        /// listed here.
        /// </summary>
        public static string FlyNow_SelectPlanType => Instance.Value.resourceManager.GetString("FlyNow_SelectPlanType");

        /// <summary>
        /// FlightReport_Starting and FlightReport_Ending are labels. Start and end times are
        /// supplied by callers.
        /// </summary>
        public static string FlightReport_Starting => Instance.Value.resourceManager.GetString("FlightReport_Starting");

        public static string FlightReport_Ending => Instance.Value.resourceManager.GetString("FlightReport_Ending");

        /// <summary>
        /// The FlightReportDetailPage_ texts for approval, rejection, mission details, contact
        /// number, altitude and alerts are labels. Their values come from flight data that this
        /// class never sees.
        /// </summary>
        public static string FlightReportDetailPage_ApprovalDescription => Instance.Value.resourceManager.GetString("FlightReportDetailPage_ApprovalDescription");

        public static string FlightReportDetailPage_RejectionReason => Instance.Value.resourceManager.GetString("FlightReportDetailPage_RejectionReason");

        public static string FlightReportDetailPage_MissionDetails => Instance.Value.resourceManager.GetString("FlightReportDetailPage_MissionDetails");

        public static string FlightReportDetailPage_ShowPreFlightReport => Instance.Value.resourceManager.GetString("FlightReportDetailPage_ShowPreFlightReport");

        public static string FlightReportDetailPage_PocPhoneNumber => Instance.Value.resourceManager.GetString("FlightReportDetailPage_PocPhoneNumber");

        public static string FlightReportDetailPage_MaxAltitude => Instance.Value.resourceManager.GetString("FlightReportDetailPage_MaxAltitude");

        public static string FlightReportDetailPage_ReceivedAirspaceAlerts => Instance.Value.resourceManager.GetString("FlightReportDetailPage_ReceivedAirspaceAlerts");

        /// <summary>
        /// FlyNow_WillHaveTransponder and FlyNow_Done are plain texts, each resolved by its own
        /// GetString call.
        /// </summary>
        public static string FlyNow_WillHaveTransponder => Instance.Value.resourceManager.GetString("FlyNow_WillHaveTransponder");

        public static string FlyNow_Done => Instance.Value.resourceManager.GetString("FlyNow_Done");

        /// <summary>
        /// FlyNow_StartTimeWarning is only text. No start time is compared with the clock here.
        /// </summary>
        public static string FlyNow_StartTimeWarning => Instance.Value.resourceManager.GetString("FlyNow_StartTimeWarning");

        /// <summary>
        /// The three payment header texts are fetched independently.
        /// FlyNow_PaymentMayBeRequiredInFuture involves no payment check.
        /// </summary>
        public static string FlyNow_PaymentHeader => Instance.Value.resourceManager.GetString("FlyNow_PaymentHeader");

        public static string FlyNow_PaymentSubHeader => Instance.Value.resourceManager.GetString("FlyNow_PaymentSubHeader");

        public static string FlyNow_PaymentMayBeRequiredInFuture => Instance.Value.resourceManager.GetString("FlyNow_PaymentMayBeRequiredInFuture");

        /// <summary>
        /// Settings_ReRegisterPush_ButtonText is declared apart from the other Settings_ keys but
        /// resolves the same way.
        /// </summary>
        public static string Settings_ReRegisterPush_ButtonText => Instance.Value.resourceManager.GetString("Settings_ReRegisterPush_ButtonText");

        /// <summary>
        /// This is the shortest key in the class. Like every other, it is passed verbatim and must
        /// exist under exactly this name.
        /// </summary>
        public static string Authenticate => Instance.Value.resourceManager.GetString("Authenticate");

        /// <summary>
        /// FlightReportDetailPage_Title and Diagnostics_Title are titles for different screens with
        /// distinct entries.
        /// </summary>
        public static string FlightReportDetailPage_Title => Instance.Value.resourceManager.GetString("FlightReportDetailPage_Title");

        public static string Diagnostics_Title => Instance.Value.resourceManager.GetString("Diagnostics_Title");

        /// <summary>
        /// Attribution_Label6 continues the numbered attribution keys. Attribution_Label7 and
        /// Attribution_Label8 appear further down.
        /// </summary>
        public static string Attribution_Label6 => Instance.Value.resourceManager.GetString("Attribution_Label6");

        /// <summary>
        /// FlightReportDetail_CannotTakeoffTitle pairs with a text whose key ends in Format. That
        /// string comes back unfilled, so any value it needs is inserted by the caller.
        /// </summary>
        public static string FlightReportDetail_CannotTakeoffTitle => Instance.Value.resourceManager.GetString("FlightReportDetail_CannotTakeoffTitle");

        public static string FlightReportDetail_TakeoffTooSoonFormat => Instance.Value.resourceManager.GetString("FlightReportDetail_TakeoffTooSoonFormat");

        /// <summary>
        /// FlightApprovalExpiryNotification_Message and _Title are read separately. No expiry time
        /// is computed here.
        /// </summary>
        public static string FlightApprovalExpiryNotification_Message => Instance.Value.resourceManager.GetString("FlightApprovalExpiryNotification_Message");

        public static string FlightApprovalExpiryNotification_Title => Instance.Value.resourceManager.GetString("FlightApprovalExpiryNotification_Title");

        /// <summary>
        /// The FullScreenAlertPage_ texts cover approved time, completion, expiry and load failure.
        /// Each is one lookup, with no alert data involved.
        /// </summary>
        public static string FullScreenAlertPage_ApprovedFlightTime => Instance.Value.resourceManager.GetString("FullScreenAlertPage_ApprovedFlightTime");

        public static string FullScreenAlertPage_CompleteFlight => Instance.Value.resourceManager.GetString("FullScreenAlertPage_CompleteFlight");

        public static string FullScreenAlertPage_FlightPlanExpiredDescription => Instance.Value.resourceManager.GetString("FullScreenAlertPage_FlightPlanExpiredDescription");

        public static string FullScreenAlertPage_FailedToLoad => Instance.Value.resourceManager.GetString("FullScreenAlertPage_FailedToLoad");

        public static string FullScreenAlertPage_ForFlight => Instance.Value.resourceManager.GetString("FullScreenAlertPage_ForFlight");

        public static string FullScreenAlertPage_Received => Instance.Value.resourceManager.GetString("FullScreenAlertPage_Received");

        public static string FullScreenAlertPage_FlightPlanExpiredTitle => Instance.Value.resourceManager.GetString("FullScreenAlertPage_FlightPlanExpiredTitle");

        /// <summary>
        /// There are twelve AggregatedApprovalState_ names, from Rejected to Unknown. Deriving an
        /// aggregated state from individual approvals does not happen in this class.
        /// </summary>
        public static string AggregatedApprovalState_Rejected => Instance.Value.resourceManager.GetString("AggregatedApprovalState_Rejected");

        public static string AggregatedApprovalState_Withdrawn => Instance.Value.resourceManager.GetString("AggregatedApprovalState_Withdrawn");

        public static string AggregatedApprovalState_Approved => Instance.Value.resourceManager.GetString("AggregatedApprovalState_Approved");

        public static string AggregatedApprovalState_Standby => Instance.Value.resourceManager.GetString("AggregatedApprovalState_Standby");

        public static string AggregatedApprovalState_PendingTakeoffRequest => Instance.Value.resourceManager.GetString("AggregatedApprovalState_PendingTakeoffRequest");

        public static string AggregatedApprovalState_TakeOffApproved => Instance.Value.resourceManager.GetString("AggregatedApprovalState_TakeOffApproved");

        public static string AggregatedApprovalState_Cancelled => Instance.Value.resourceManager.GetString("AggregatedApprovalState_Cancelled");

        public static string AggregatedApprovalState_PreFlightApprovalPending => Instance.Value.resourceManager.GetString("AggregatedApprovalState_PreFlightApprovalPending");

        public static string AggregatedApprovalState_PreFlightApprovalState => Instance.Value.resourceManager.GetString("AggregatedApprovalState_PreFlightApprovalState");

        public static string AggregatedApprovalState_AwaitingTakeoffApproval => Instance.Value.resourceManager.GetString("AggregatedApprovalState_AwaitingTakeoffApproval");

        public static string AggregatedApprovalState_Completed => Instance.Value.resourceManager.GetString("AggregatedApprovalState_Completed");

        public static string AggregatedApprovalState_Unknown => Instance.Value.resourceManager.GetString("AggregatedApprovalState_Unknown");

        /// <summary>
        /// FlightReportDetail_FlightStatus_Title is a heading. The status shown beneath it comes
        /// from elsewhere.
        /// </summary>
        public static string FlightReportDetail_FlightStatus_Title => Instance.Value.resourceManager.GetString("FlightReportDetail_FlightStatus_Title");

        /// <summary>
        /// The description keys do not match the state names one to one. For example,
        /// AggregatedApprovalState_Description_CannotProceed has no
        /// AggregatedApprovalState_CannotProceed. Which description goes with which state is
        /// decided by callers.
        /// </summary>
        public static string AggregatedApprovalState_Description_Approved => Instance.Value.resourceManager.GetString("AggregatedApprovalState_Description_Approved");

        public static string AggregatedApprovalState_Description_PreFlightApprovalPending => Instance.Value.resourceManager.GetString("AggregatedApprovalState_Description_PreFlightApprovalPending");

        public static string AggregatedApprovalState_Description_PendingTakeoffRequest => Instance.Value.resourceManager.GetString("AggregatedApprovalState_Description_PendingTakeoffRequest");

        public static string AggregatedApprovalState_Description_AwaitingTakeoffApproval => Instance.Value.resourceManager.GetString("AggregatedApprovalState_Description_AwaitingTakeoffApproval");

        public static string AggregatedApprovalState_Description_CannotProceed => Instance.Value.resourceManager.GetString("AggregatedApprovalState_Description_CannotProceed");

        public static string AggregatedApprovalState_Description_Completed => Instance.Value.resourceManager.GetString("AggregatedApprovalState_Description_Completed");

        public static string AggregatedApprovalState_Description_RejectedTakeoffApproval => Instance.Value.resourceManager.GetString("AggregatedApprovalState_Description_RejectedTakeoffApproval");

        /// <summary>
        /// The FlightState_ group names stages such as PreFlight, TakeOff, InFlight and Completed,
        /// with several variants. This class holds no state machine linking them.
        /// </summary>
        public static string FlightState_PreFlightRejected => Instance.Value.resourceManager.GetString("FlightState_PreFlightRejected");

        public static string FlightState_PreFlightPending => Instance.Value.resourceManager.GetString("FlightState_PreFlightPending");

        public static string FlightState_PreFlightApproved => Instance.Value.resourceManager.GetString("FlightState_PreFlightApproved");

        public static string FlightState_TakeOffRequested => Instance.Value.resourceManager.GetString("FlightState_TakeOffRequested");

        public static string FlightState_TakeOffRejected => Instance.Value.resourceManager.GetString("FlightState_TakeOffRejected");

        public static string FlightState_InFlight => Instance.Value.resourceManager.GetString("FlightState_InFlight");

        public static string FlightState_Completed => Instance.Value.resourceManager.GetString("FlightState_Completed");

        public static string FlightState_Cancelled => Instance.Value.resourceManager.GetString("FlightState_Cancelled");

        public static string FlightState_SubmitPlan => Instance.Value.resourceManager.GetString("FlightState_SubmitPlan");

        public static string FlightState_TakeOffApproval => Instance.Value.resourceManager.GetString("FlightState_TakeOffApproval");

        public static string FlightState_PreFlightApproval => Instance.Value.resourceManager.GetString("FlightState_PreFlightApproval");

        /// <summary>
        /// FlightInstruction_YouHaveReceivedAnAlertFromFormat ends in Format and comes back
        /// unfilled. The sender is inserted by the caller.
        /// </summary>
        public static string FlightInstruction_YouHaveReceivedAnAlertFromFormat => Instance.Value.resourceManager.GetString("FlightInstruction_YouHaveReceivedAnAlertFromFormat");

        /// <summary>
        /// The FlightInstruction_ acknowledgement and navigation texts are fixed strings.
        /// Acknowledgement itself is not recorded here.
        /// </summary>
        public static string FlightInstruction_YouMustAck => Instance.Value.resourceManager.GetString("FlightInstruction_YouMustAck");

        public static string FlightInstruction_IUnderstandAndWillComply => Instance.Value.resourceManager.GetString("FlightInstruction_IUnderstandAndWillComply");

        public static string FlightInstruction_Continue => Instance.Value.resourceManager.GetString("FlightInstruction_Continue");

        public static string FlightInstruction_Title => Instance.Value.resourceManager.GetString("FlightInstruction_Title");

        /// <summary>
        /// FlightInstruction_ForFlightFormat is returned raw. The flight reference belongs to the
        /// caller's own formatting step.
        /// </summary>
        public static string FlightInstruction_ForFlightFormat => Instance.Value.resourceManager.GetString("FlightInstruction_ForFlightFormat");

        public static string FlightInstruction_Back => Instance.Value.resourceManager.GetString("FlightInstruction_Back");

        /// <summary>
        /// FlightSummary_OrganizationDetails_Title is a heading. The organization data are not read
        /// in this class.
        /// </summary>
        public static string FlightSummary_OrganizationDetails_Title => Instance.Value.resourceManager.GetString("FlightSummary_OrganizationDetails_Title");

        /// <summary>
        /// FlyNowAlert_FlightIsExpired and FlyNow_FlightIsExpiredText are two separate entries that
        /// express a related idea under different prefixes.
        /// </summary>
        public static string FlyNowAlert_FlightIsExpired => Instance.Value.resourceManager.GetString("FlyNowAlert_FlightIsExpired");

        /// <summary>
        /// FlightReportsPage_ActiveFlight is a label. Which flight is active is not known here.
        /// </summary>
        public static string FlightReportsPage_ActiveFlight => Instance.Value.resourceManager.GetString("FlightReportsPage_ActiveFlight");

        public static string FlyNow_FlightIsExpiredText => Instance.Value.resourceManager.GetString("FlyNow_FlightIsExpiredText");

        /// <summary>
        /// StartFlight_FlightWindowExpired_Message and _Title are fixed texts. No flight window is
        /// compared with the current time here.
        /// </summary>
        public static string StartFlight_FlightWindowExpired_Message => Instance.Value.resourceManager.GetString("StartFlight_FlightWindowExpired_Message");

        public static string StartFlight_FlightWindowExpired_Title => Instance.Value.resourceManager.GetString("StartFlight_FlightWindowExpired_Title");

        public static string FlightState_TakeOff => Instance.Value.resourceManager.GetString("FlightState_TakeOff");

        /// <summary>
        /// FlightReportDetailPage_NoServiceFormat is returned with any placeholders intact, the
        /// same as every other key ending in Format.
        /// </summary>
        public static string FlightReportDetailPage_NoServiceFormat => Instance.Value.resourceManager.GetString("FlightReportDetailPage_NoServiceFormat");

        public static string FlightState_PreFlight => Instance.Value.resourceManager.GetString("FlightState_PreFlight");

        public static string FlightState_FlightExpired => Instance.Value.resourceManager.GetString("FlightState_FlightExpired");

        /// <summary>
        /// The six ApprovalState_ ..._Description keys follow the short state names declared
        /// earlier, but each is looked up on its own.
        /// </summary>
        public static string ApprovalState_Pending_Description => Instance.Value.resourceManager.GetString("ApprovalState_Pending_Description");

        public static string ApprovalState_Approved_Description => Instance.Value.resourceManager.GetString("ApprovalState_Approved_Description");

        public static string ApprovalState_Rejected_Description => Instance.Value.resourceManager.GetString("ApprovalState_Rejected_Description");

        public static string ApprovalState_Cancelled_Description => Instance.Value.resourceManager.GetString("ApprovalState_Cancelled_Description");

        public static string ApprovalState_NotRequired_Description => Instance.Value.resourceManager.GetString("ApprovalState_NotRequired_Description");

        public static string ApprovalState_Rescinded_Description => Instance.Value.resourceManager.GetString("ApprovalState_Rescinded_Description");

        /// <summary>
        /// FlightDetailsPage_Details uses a FlightDetailsPage_ prefix distinct from FlightDetails_
        /// and FlightReportDetailPage_.
        /// </summary>
        public static string FlightDetailsPage_Details => Instance.Value.resourceManager.GetString("FlightDetailsPage_Details");

        /// <summary>
        /// The AirborneState_ texts give the airborne and landed states, a label and two button
        /// texts. Whether the aircraft is airborne is not tracked here.
        /// </summary>
        public static string AirborneState_Airborne => Instance.Value.resourceManager.GetString("AirborneState_Airborne");

        public static string AirborneState_LabelText => Instance.Value.resourceManager.GetString("AirborneState_LabelText");

        public static string AirborneState_Landed => Instance.Value.resourceManager.GetString("AirborneState_Landed");

        public static string AirborneState_Land_ButtonText => Instance.Value.resourceManager.GetString("AirborneState_Land_ButtonText");

        public static string AirborneState_TakeOff_ButtonText => Instance.Value.resourceManager.GetString("AirborneState_TakeOff_ButtonText");

        /// <summary>
        /// The TakeoffApprovedAirborne and TakeoffApprovedLanded descriptions split one approval
        /// state by airborne status. The caller chooses which one applies.
        /// </summary>
        public static string AggregatedApprovalState_Description_TakeoffApprovedAirborne => Instance.Value.resourceManager.GetString("AggregatedApprovalState_Description_TakeoffApprovedAirborne");

        public static string AggregatedApprovalState_Description_TakeoffApprovedLanded => Instance.Value.resourceManager.GetString("AggregatedApprovalState_Description_TakeoffApprovedLanded");

        /// <summary>
        /// Unlike most keys, the fourteen EmergencyReason_ keys use upper-case words joined by
        /// underscores after the prefix. Each literal must match its entry exactly, and this class
        /// exposes only these fixed literals, without building keys from values.
        /// </summary>
        public static string EmergencyReason_LOST_C2_UPLINK => Instance.Value.resourceManager.GetString("EmergencyReason_LOST_C2_UPLINK");

        public static string EmergencyReason_LOST_C2_DOWNLINK => Instance.Value.resourceManager.GetString("EmergencyReason_LOST_C2_DOWNLINK");

        public static string EmergencyReason_LOST_NAV => Instance.Value.resourceManager.GetString("EmergencyReason_LOST_NAV");

        public static string EmergencyReason_LOST_SAA => Instance.Value.resourceManager.GetString("EmergencyReason_LOST_SAA");

        public static string EmergencyReason_LOW_FUEL => Instance.Value.resourceManager.GetString("EmergencyReason_LOW_FUEL");

        public static string EmergencyReason_NO_FUEL => Instance.Value.resourceManager.GetString("EmergencyReason_NO_FUEL");

        public static string EmergencyReason_MECHANICAL_PROBLEM => Instance.Value.resourceManager.GetString("EmergencyReason_MECHANICAL_PROBLEM");

        public static string EmergencyReason_SOFTWARE_PROBLEM => Instance.Value.resourceManager.GetString("EmergencyReason_SOFTWARE_PROBLEM");

        public static string EmergencyReason_ENVIRONMENTAL => Instance.Value.resourceManager.GetString("EmergencyReason_ENVIRONMENTAL");

        public static string EmergencyReason_SECURITY => Instance.Value.resourceManager.GetString("EmergencyReason_SECURITY");

        public static string EmergencyReason_TRAFFIC => Instance.Value.resourceManager.GetString("EmergencyReason_TRAFFIC");

        public static string EmergencyReason_LOST_USS => Instance.Value.resourceManager.GetString("EmergencyReason_LOST_USS");

        public static string EmergencyReason_FLY_AWAY => Instance.Value.resourceManager.GetString("EmergencyReason_FLY_AWAY");

        public static string EmergencyReason_OTHER => Instance.Value.resourceManager.GetString("EmergencyReason_OTHER");

        /// <summary>
        /// The DefaultRegulationsPage_ texts are three fixed sentences. Their order on the page is
        /// up to the caller.
        /// </summary>
        public static string DefaultRegulationsPage_BySubmitting => Instance.Value.resourceManager.GetString("DefaultRegulationsPage_BySubmitting");

        public static string DefaultRegulationsPage_SubmissionDoesNotConstitute => Instance.Value.resourceManager.GetString("DefaultRegulationsPage_SubmissionDoesNotConstitute");

        public static string DefaultRegulationsPage_UnderstandAndAcceptTerms => Instance.Value.resourceManager.GetString("DefaultRegulationsPage_UnderstandAndAcceptTerms");

        /// <summary>
        /// Settings_DeleteAccount_ButtonText and DeleteAccountPage_Title are texts only. No account
        /// operation happens here.
        /// </summary>
        public static string Settings_DeleteAccount_ButtonText => Instance.Value.resourceManager.GetString("Settings_DeleteAccount_ButtonText");

        public static string DeleteAccountPage_Title => Instance.Value.resourceManager.GetString("DeleteAccountPage_Title");

        /// <summary>
        /// The AirspaceAlertsHelp_ texts make up one help screen's wording, each resolved with a
        /// separate call.
        /// </summary>
        public static string AirspaceAlertsHelp_Title => Instance.Value.resourceManager.GetString("AirspaceAlertsHelp_Title");

        public static string AirspaceAlertsHelp_ExplainText => Instance.Value.resourceManager.GetString("AirspaceAlertsHelp_ExplainText");

        public static string AirspaceAlertsHelp_NotificationExplanation => Instance.Value.resourceManager.GetString("AirspaceAlertsHelp_NotificationExplanation");

        public static string AirspaceAlertsHelp_FlySafe => Instance.Value.resourceManager.GetString("AirspaceAlertsHelp_FlySafe");

        public static string AirspaceAlertsHelp_Close => Instance.Value.resourceManager.GetString("AirspaceAlertsHelp_Close");

        /// <summary>
        /// The Example_ texts come in Long and Short distance and nearest-pass forms, plus
        /// direction. They are fixed entries, not generated from any example data.
        /// </summary>
        public static string ExampleNotification_Text => Instance.Value.resourceManager.GetString("ExampleNotification_Text");

        public static string Example_Alert_Distance_Long => Instance.Value.resourceManager.GetString("Example_Alert_Distance_Long");

        public static string Example_Alert_Distance_Short => Instance.Value.resourceManager.GetString("Example_Alert_Distance_Short");

        public static string Example_Alert_NearestPass_Long => Instance.Value.resourceManager.GetString("Example_Alert_NearestPass_Long");

        public static string Example_Alert_NearestPass_Short => Instance.Value.resourceManager.GetString("Example_Alert_NearestPass_Short");

        public static string Example_Alert_East => Instance.Value.resourceManager.GetString("Example_Alert_East");

        public static string AirspaceAlertsHelp_LogbookText => Instance.Value.resourceManager.GetString("AirspaceAlertsHelp_LogbookText");

        /// <summary>
        /// AirspaceAlerts_DisabledText is shown text only. Whether alerts are disabled is not
        /// checked in this class.
        /// </summary>
        public static string AirspaceAlerts_DisabledText => Instance.Value.resourceManager.GetString("AirspaceAlerts_DisabledText");

        /// <summary>
        /// FlightDetails_ApprovalInformation and its _AuthorisationText are independent keys that
        /// share a prefix.
        /// </summary>
        public static string FlightDetails_ApprovalInformation => Instance.Value.resourceManager.GetString("FlightDetails_ApprovalInformation");

        public static string FlightDetails_ApprovalInformation_AuthorisationText => Instance.Value.resourceManager.GetString("FlightDetails_ApprovalInformation_AuthorisationText");

        /// <summary>
        /// The EmergencyPage_ unable-to-finish and unable-to-start texts pair a body with a title
        /// for each case. This class has no failure handling of its own.
        /// </summary>
        public static string EmergencyPage_Finish_UnableToFinishBody => Instance.Value.resourceManager.GetString("EmergencyPage_Finish_UnableToFinishBody");

        public static string EmergencyPage_Finish_UnableToFinishTitle => Instance.Value.resourceManager.GetString("EmergencyPage_Finish_UnableToFinishTitle");

        public static string EmergencyPage_Start_UnableToStartBody => Instance.Value.resourceManager.GetString("EmergencyPage_Start_UnableToStartBody");

        public static string EmergencyPage_Start_UnableToStartTitle => Instance.Value.resourceManager.GetString("EmergencyPage_Start_UnableToStartTitle");

        /// <summary>
        /// Attribution_Label7, like the other numbered attribution keys, needs its own entry.
        /// Attribution_Label8 follows a few lines later.
        /// </summary>
        public static string Attribution_Label7 => Instance.Value.resourceManager.GetString("Attribution_Label7");

        /// <summary>
        /// FlyNowPage_EndingFlightInEmergency_Text is plain text, fetched without regard to flight
        /// state.
        /// </summary>
        public static string FlyNowPage_EndingFlightInEmergency_Text => Instance.Value.resourceManager.GetString("FlyNowPage_EndingFlightInEmergency_Text");

        /// <summary>
        /// StartFlightPage_TakeOffApprovalRequired is a message. The requirement itself is not
        /// evaluated here.
        /// </summary>
        public static string StartFlightPage_TakeOffApprovalRequired => Instance.Value.resourceManager.GetString("StartFlightPage_TakeOffApprovalRequired");

        /// <summary>
        /// FlightReportDetailPage_ManualApprovalAcquired and _ManualApprovalUnnecessary are two
        /// alternatives. The caller picks one.
        /// </summary>
        public static string FlightReportDetailPage_ManualApprovalAcquired => Instance.Value.resourceManager.GetString("FlightReportDetailPage_ManualApprovalAcquired");

        public static string FlightReportDetailPage_ManualApprovalUnnecessary => Instance.Value.resourceManager.GetString("FlightReportDetailPage_ManualApprovalUnnecessary");

        /// <summary>
        /// FlightState_Authorisation and FlightState_ConfirmAuthorisation extend the FlightState_
        /// names with the same lookup pattern.
        /// </summary>
        public static string FlightState_Authorisation => Instance.Value.resourceManager.GetString("FlightState_Authorisation");

        public static string FlightState_ConfirmAuthorisation => Instance.Value.resourceManager.GetString("FlightState_ConfirmAuthorisation");

        public static string Attribution_Label8 => Instance.Value.resourceManager.GetString("Attribution_Label8");

        /// <summary>
        /// EmergencyPage_CurrentEmergencyReason is a label. The reason texts themselves are the
        /// EmergencyReason_ keys above.
        /// </summary>
        public static string EmergencyPage_CurrentEmergencyReason => Instance.Value.resourceManager.GetString("EmergencyPage_CurrentEmergencyReason");

        /// <summary>
        /// PermissionState_Withdrawn completes the four PermissionState_ keys begun much earlier.
        /// </summary>
        public static string PermissionState_Withdrawn => Instance.Value.resourceManager.GetString("PermissionState_Withdrawn");

        /// <summary>
        /// The takeoff-withdrawn description, state name and approval-withdrawn title are three
        /// separate entries, each fetched by its full literal.
        /// </summary>
        public static string AggregatedApprovalState_Description_TakeOffWithdrawn => Instance.Value.resourceManager.GetString("AggregatedApprovalState_Description_TakeOffWithdrawn");

        public static string FlightState_TakeOffWithdrawn => Instance.Value.resourceManager.GetString("FlightState_TakeOffWithdrawn");

        public static string FlightApprovalWithdrawn_Title => Instance.Value.resourceManager.GetString("FlightApprovalWithdrawn_Title");

        /// <summary>
        /// FullScreenAlertPage_ApprovalWithdrawnTime and FullScreenAlert_CompleteButtonLabel use
        /// different prefixes, FullScreenAlertPage_ and FullScreenAlert_.
        /// </summary>
        public static string FullScreenAlertPage_ApprovalWithdrawnTime => Instance.Value.resourceManager.GetString("FullScreenAlertPage_ApprovalWithdrawnTime");

        public static string FullScreenAlert_CompleteButtonLabel => Instance.Value.resourceManager.GetString("FullScreenAlert_CompleteButtonLabel");

        /// <summary>
        /// FlyNowPage_OperationalAuthorisationId_Title is a field title. No identifier value passes
        /// through here.
        /// </summary>
        public static string FlyNowPage_OperationalAuthorisationId_Title => Instance.Value.resourceManager.GetString("FlyNowPage_OperationalAuthorisationId_Title");

        /// <summary>
        /// AirspaceAlertsHelp_MoreInfo is declared away from the rest of its group. As always,
        /// placement has no effect on lookup.
        /// </summary>
        public static string AirspaceAlertsHelp_MoreInfo => Instance.Value.resourceManager.GetString("AirspaceAlertsHelp_MoreInfo");

        /// <summary>
        /// FlyNow_Update and FlyNow_Finishing_UpdateFlightReport are the edit-path counterparts to
        /// earlier create texts, each with its own key.
        /// </summary>
        public static string FlyNow_Update => Instance.Value.resourceManager.GetString("FlyNow_Update");

        public static string FlyNow_Finishing_UpdateFlightReport => Instance.Value.resourceManager.GetString("FlyNow_Finishing_UpdateFlightReport");

        /// <summary>
        /// FlyNow_UpdatedFlightPlanSummary_Label1 and FlyNow_EditFormHeader belong to the edit flow
        /// by name only. This class has no mode switch.
        /// </summary>
        public static string FlyNow_UpdatedFlightPlanSummary_Label1 => Instance.Value.resourceManager.GetString("FlyNow_UpdatedFlightPlanSummary_Label1");

        public static string FlyNow_EditFormHeader => Instance.Value.resourceManager.GetString("FlyNow_EditFormHeader");

        /// <summary>
        /// ForcedApprovalsNotice_Text and _Title are read independently. When the notice appears is
        /// not decided here.
        /// </summary>
        public static string ForcedApprovalsNotice_Text => Instance.Value.resourceManager.GetString("ForcedApprovalsNotice_Text");

        public static string ForcedApprovalsNotice_Title => Instance.Value.resourceManager.GetString("ForcedApprovalsNotice_Title");

        /// <summary>
        /// FlyNow_BVLOS, FlyNow_EVLOS and FlyNow_VLOS are three operation-mode labels. This class
        /// stores no selected mode.
        /// </summary>
        public static string FlyNow_BVLOS => Instance.Value.resourceManager.GetString("FlyNow_BVLOS");

        public static string FlyNow_EVLOS => Instance.Value.resourceManager.GetString("FlyNow_EVLOS");

        /// <summary>
        /// FlyNow_LocalFlightObstacle and FlyNow_TakeOffLandingSameLocation are option texts. Their
        /// answers are not kept here.
        /// </summary>
        public static string FlyNow_LocalFlightObstacle => Instance.Value.resourceManager.GetString("FlyNow_LocalFlightObstacle");

        public static string FlyNow_VLOS => Instance.Value.resourceManager.GetString("FlyNow_VLOS");

        public static string FlyNow_TakeOffLandingSameLocation => Instance.Value.resourceManager.GetString("FlyNow_TakeOffLandingSameLocation");

        /// <summary>
        /// The exploitation permit texts cover a label, a disclaimer, a number label and a
        /// required-field message. No permit number is checked in this class.
        /// </summary>
        public static string FlyNow_ExploitationPermit => Instance.Value.resourceManager.GetString("FlyNow_ExploitationPermit");

        public static string FlyNow_NoExploitationPermitDisclaimer => Instance.Value.resourceManager.GetString("FlyNow_NoExploitationPermitDisclaimer");

        public static string FlyNow_PermitNumber => Instance.Value.resourceManager.GetString("FlyNow_PermitNumber");

        public static string FlyNow_ValidationError_ExploitationPermitRequired => Instance.Value.resourceManager.GetString("FlyNow_ValidationError_ExploitationPermitRequired");

        /// <summary>
        /// FlyNow_ValidationError_PleaseSpecifyOperationMode and FlyNow_MissionTypeDescription are
        /// fixed texts, each resolved alone.
        /// </summary>
        public static string FlyNow_ValidationError_PleaseSpecifyOperationMode => Instance.Value.resourceManager.GetString("FlyNow_ValidationError_PleaseSpecifyOperationMode");

        public static string FlyNow_MissionTypeDescription => Instance.Value.resourceManager.GetString("FlyNow_MissionTypeDescription");

        /// <summary>
        /// There are eight Conformance_ keys, covering flight approval, geospatial, flight plan
        /// approval, temporal early and late, and flight plan. Each literal is used exactly as
        /// written, so the resources must match its spelling.
        /// </summary>
        public static string Conformance_Nonconformant_FlightApproval => Instance.Value.resourceManager.GetString("Conformance_Nonconformant_FlightApproval");

        public static string Conformance_Contingent_Geospatial => Instance.Value.resourceManager.GetString("Conformance_Contingent_Geospatial");

        public static string Conformance_Noncomformant_Geospatial => Instance.Value.resourceManager.GetString("Conformance_Noncomformant_Geospatial");

        public static string Conformance_Nonconformant_FlightPlanApproval => Instance.Value.resourceManager.GetString("Conformance_Nonconformant_FlightPlanApproval");

        public static string Conformance_Nonconformant_Temporal_Early => Instance.Value.resourceManager.GetString("Conformance_Nonconformant_Temporal_Early");

        public static string Conformance_Nonconformant_Temporal_Late => Instance.Value.resourceManager.GetString("Conformance_Nonconformant_Temporal_Late");

        public static string Conformance_Conformant_FlightPlan => Instance.Value.resourceManager.GetString("Conformance_Conformant_FlightPlan");

        public static string Conformance_Nonconformant_FlightPlan => Instance.Value.resourceManager.GetString("Conformance_Nonconformant_FlightPlan");

        /// <summary>
        /// The three FlightReportDetailPage_TelemetryStatus_ keys, Pending, Received and TimedOut,
        /// are names only. No timeout is measured here.
        /// </summary>
        public static string FlightReportDetailPage_TelemetryStatus_Pending => Instance.Value.resourceManager.GetString("FlightReportDetailPage_TelemetryStatus_Pending");

        public static string FlightReportDetailPage_TelemetryStatus_Received => Instance.Value.resourceManager.GetString("FlightReportDetailPage_TelemetryStatus_Received");

        public static string FlightReportDetailPage_TelemetryStatus_TimedOut => Instance.Value.resourceManager.GetString("FlightReportDetailPage_TelemetryStatus_TimedOut");

        /// <summary>
        /// The Conformance_Resolution_ texts offer edit, flight area and warning wording. No
        /// resolution logic exists in this class.
        /// </summary>
        public static string Conformance_Resolution_EditFlightPlan => Instance.Value.resourceManager.GetString("Conformance_Resolution_EditFlightPlan");

        public static string Conformance_Resolution_Property_FlightArea => Instance.Value.resourceManager.GetString("Conformance_Resolution_Property_FlightArea");

        public static string Conformance_Resolution_Warning => Instance.Value.resourceManager.GetString("Conformance_Resolution_Warning");

        /// <summary>
        /// Feature_TacticalServices is another Feature_ text. Reading it enables nothing.
        /// </summary>
        public static string Feature_TacticalServices => Instance.Value.resourceManager.GetString("Feature_TacticalServices");

        /// <summary>
        /// FlightReportDetail_ConfirmCompleteFlightMsg is a separate key from
        /// FlightReportDetail_ConfirmCompleteMsg, which is declared far above.
        /// </summary>
        public static string FlightReportDetail_ConfirmCompleteFlightMsg => Instance.Value.resourceManager.GetString("FlightReportDetail_ConfirmCompleteFlightMsg");

        /// <summary>
        /// FlyNow_Back is separate from FlyNow_BackButton_Title and FlyNow_Previous. Each has its
        /// own entry.
        /// </summary>
        public static string FlyNow_Back => Instance.Value.resourceManager.GetString("FlyNow_Back");

        /// <summary>
        /// From here both ECommerce and Ecommerce prefixes are used, with different casing. With
        /// IgnoreCase false on the default manager, each literal must match its entry's casing
        /// exactly, and no normalisation happens here.
        /// </summary>
        public static string FlyNow_AlertECommerceCancelText => Instance.Value.resourceManager.GetString("FlyNow_AlertECommerceCancelText");

        public static string FlyNow_Alert_ECommerceText => Instance.Value.resourceManager.GetString("FlyNow_Alert_ECommerceText");

        public static string FlyNow_Alert_ECommerceTitle => Instance.Value.resourceManager.GetString("FlyNow_Alert_ECommerceTitle");

        public static string FlyNow_ECommerce_AgreeText => Instance.Value.resourceManager.GetString("FlyNow_ECommerce_AgreeText");

        public static string FlyNow_ECommerce_AndText => Instance.Value.resourceManager.GetString("FlyNow_ECommerce_AndText");

        /// <summary>
        /// FlyNow_ECommerce_AtACostPartialText, by its name, is one piece of a sentence. This class
        /// returns only the piece, and any joining with other texts is done by the caller.
        /// </summary>
        public static string FlyNow_ECommerce_AtACostPartialText => Instance.Value.resourceManager.GetString("FlyNow_ECommerce_AtACostPartialText");

        public static string FlyNow_ECommerce_NextText => Instance.Value.resourceManager.GetString("FlyNow_ECommerce_NextText");

        public static string FlyNow_ECommerce_NoneSelectedText => Instance.Value.resourceManager.GetString("FlyNow_ECommerce_NoneSelectedText");

        /// <summary>
        /// FlyNow_ECommerce_OrderTotal is a label. No order total is summed here.
        /// </summary>
        public static string FlyNow_ECommerce_OrderTotal => Instance.Value.resourceManager.GetString("FlyNow_ECommerce_OrderTotal");

        /// <summary>
        /// The FlyNow_Summary_ECommerce texts and titles are numbered keys fetched individually. No
        /// numbering sequence is enforced in this class.
        /// </summary>
        public static string FlyNow_Summary_ECommerceText1 => Instance.Value.resourceManager.GetString("FlyNow_Summary_ECommerceText1");

        public static string FlyNow_Summary_ECommerceText2 => Instance.Value.resourceManager.GetString("FlyNow_Summary_ECommerceText2");

        public static string FlyNow_Summary_ECommerceTitle => Instance.Value.resourceManager.GetString("FlyNow_Summary_ECommerceTitle");

        public static string FlyNow_Summary_ECommerceTitle2 => Instance.Value.resourceManager.GetString("FlyNow_Summary_ECommerceTitle2");

        public static string FlyNow_ECommerce_TermsAgreeText => Instance.Value.resourceManager.GetString("FlyNow_ECommerce_TermsAgreeText");

        public static string FlyNow_Summary_ECommerceText4 => Instance.Value.resourceManager.GetString("FlyNow_Summary_ECommerceText4");

        /// <summary>
        /// ECommerce_HelpText and ECommerce_HelpTitle have no FlyNow_ prefix, so they are distinct
        /// from every FlyNow_ECommerce_ key.
        /// </summary>
        public static string ECommerce_HelpText => Instance.Value.resourceManager.GetString("ECommerce_HelpText");

        public static string ECommerce_HelpTitle => Instance.Value.resourceManager.GetString("ECommerce_HelpTitle");

        /// <summary>
        /// The intersects texts and ViewZone are wording only. No zone intersection is computed
        /// here.
        /// </summary>
        public static string FlyNow_ECommerce_IntersectsText => Instance.Value.resourceManager.GetString("FlyNow_ECommerce_IntersectsText");

        public static string FlyNow_ECommerce_IntersectsText2 => Instance.Value.resourceManager.GetString("FlyNow_ECommerce_IntersectsText2");

        public static string FlyNow_ECommerce_ViewZone => Instance.Value.resourceManager.GetString("FlyNow_ECommerce_ViewZone");

        public static string FlyNow_ECommerce_OptionNotSelectedText => Instance.Value.resourceManager.GetString("FlyNow_ECommerce_OptionNotSelectedText");

        public static string FlyNow_ECommerce_Title => Instance.Value.resourceManager.GetString("FlyNow_ECommerce_Title");

        public static string FlyNow_ECommerce_AdministeredBy => Instance.Value.resourceManager.GetString("FlyNow_ECommerce_AdministeredBy");

        public static string FlyNow_ECommerce_PaymentSummary => Instance.Value.resourceManager.GetString("FlyNow_ECommerce_PaymentSummary");

        public static string FlyNow_ECommerce_SelectServiceLevelText => Instance.Value.resourceManager.GetString("FlyNow_ECommerce_SelectServiceLevelText");

        /// <summary>
        /// The standing charge, subtotal and tax texts are labels only. The amounts shown beside
        /// them are not computed in this class.
        /// </summary>
        public static string FlyNow_ECommerce_StandingChargeText => Instance.Value.resourceManager.GetString("FlyNow_ECommerce_StandingChargeText");

        public static string FlyNow_ECommerce_SubTotalText => Instance.Value.resourceManager.GetString("FlyNow_ECommerce_SubTotalText");

        public static string FlyNow_ECommerce_TaxText => Instance.Value.resourceManager.GetString("FlyNow_ECommerce_TaxText");

        public static string FlyNow_EditVolume => Instance.Value.resourceManager.GetString("FlyNow_EditVolume");

        public static string FlyNow_ECommerce_TitleNonCaps => Instance.Value.resourceManager.GetString("FlyNow_ECommerce_TitleNonCaps");

        public static string FlyNow_ECommerce_SelectedServiceLevelText => Instance.Value.resourceManager.GetString("FlyNow_ECommerce_SelectedServiceLevelText");

        public static string FlyNow_ECommerce_FormHeaderText => Instance.Value.resourceManager.GetString("FlyNow_ECommerce_FormHeaderText");

        /// <summary>
        /// The FlyNow_Ecommerce_PaymentSummary_ status and total texts are fetched raw. Any payment
        /// figures are added by callers.
        /// </summary>
        public static string FlyNow_Ecommerce_PaymentSummary_Status => Instance.Value.resourceManager.GetString("FlyNow_Ecommerce_PaymentSummary_Status");

        public static string FlyNow_Ecommerce_PaymentSummary_StatusPending => Instance.Value.resourceManager.GetString("FlyNow_Ecommerce_PaymentSummary_StatusPending");

        public static string FlyNow_Ecommerce_PaymentSummary_Total => Instance.Value.resourceManager.GetString("FlyNow_Ecommerce_PaymentSummary_Total");

        /// <summary>
        /// Despite Percent in the name, this property returns stored text only. No percentage is
        /// calculated or inserted here.
        /// </summary>
        public static string FlyNow_Ecommerce_PaymentSummary_TotalWithTaxPercent => Instance.Value.resourceManager.GetString("FlyNow_Ecommerce_PaymentSummary_TotalWithTaxPercent");

        /// <summary>
        /// The e-commerce processing messages, such as redirection and completion, are plain texts.
        /// The payment steps they describe do not run here.
        /// </summary>
        public static string FlyNow_ProcessingMessage_Ecommerce => Instance.Value.resourceManager.GetString("FlyNow_ProcessingMessage_Ecommerce");

        public static string FlyNow_ProcessingMessage_Redirection => Instance.Value.resourceManager.GetString("FlyNow_ProcessingMessage_Redirection");

        public static string FlyNow_ProcessingMessage_EcommerceComplete => Instance.Value.resourceManager.GetString("FlyNow_ProcessingMessage_EcommerceComplete");

        public static string FlyNow_FormHeaderEdit => Instance.Value.resourceManager.GetString("FlyNow_FormHeaderEdit");

        /// <summary>
        /// FlyNow_Ecommerce_RetryPaymentButtonText and FlyNow_ECommerce_RetryButtonText, declared
        /// later, differ in casing and wording and are separate entries.
        /// </summary>
        public static string FlyNow_Ecommerce_RetryPaymentButtonText => Instance.Value.resourceManager.GetString("FlyNow_Ecommerce_RetryPaymentButtonText");

        public static string FlyNow_ProcessingMessage_EcommercePaymentRequired => Instance.Value.resourceManager.GetString("FlyNow_ProcessingMessage_EcommercePaymentRequired");

        /// <summary>
        /// The literal keeps the FlightReportalDetailPage_ prefix exactly as written, and so does
        /// its CancelPaymentMethodUpdate sibling. The resource entries must match that prefix.
        /// </summary>
        public static string FlightReportalDetailPage_CancelPaymentMethodSetup => Instance.Value.resourceManager.GetString("FlightReportalDetailPage_CancelPaymentMethodSetup");

        /// <summary>
        /// FlightReportDetailPage_CheckConformance and the payment method texts after it are
        /// labels. No conformance or payment check happens in these getters.
        /// </summary>
        public static string FlightReportDetailPage_CheckConformance => Instance.Value.resourceManager.GetString("FlightReportDetailPage_CheckConformance");

        public static string FlightReportDetailPage_EcommercePaymentRequired => Instance.Value.resourceManager.GetString("FlightReportDetailPage_EcommercePaymentRequired");

        public static string FlightReportDetailPage_NoPaymentMethodSetup => Instance.Value.resourceManager.GetString("FlightReportDetailPage_NoPaymentMethodSetup");

        public static string FlightReportDetailPage_SetupPaymentMethod => Instance.Value.resourceManager.GetString("FlightReportDetailPage_SetupPaymentMethod");

        /// <summary>
        /// The payment setup texts come as checking, create order, terms, error and retry. Each is
        /// looked up by its own literal.
        /// </summary>
        public static string FlyNow_ECommerce_CheckingPaymentSetup => Instance.Value.resourceManager.GetString("FlyNow_ECommerce_CheckingPaymentSetup");

        public static string FlyNow_ECommerce_CreateOrder => Instance.Value.resourceManager.GetString("FlyNow_ECommerce_CreateOrder");

        public static string FlyNow_ECommerce_TermsAndConditionsText => Instance.Value.resourceManager.GetString("FlyNow_ECommerce_TermsAndConditionsText");

        public static string FlyNow_ECommerce_PaymentMethodSetupCheckError => Instance.Value.resourceManager.GetString("FlyNow_ECommerce_PaymentMethodSetupCheckError");

        public static string FlyNow_ECommerce_PaymentMethodSetupCheckRetryButton => Instance.Value.resourceManager.GetString("FlyNow_ECommerce_PaymentMethodSetupCheckRetryButton");

        /// <summary>
        /// The update-payment-method texts mirror the setup texts under their own keys. Changing
        /// one set leaves the other as it is.
        /// </summary>
        public static string FlightReportalDetailPage_CancelPaymentMethodUpdate => Instance.Value.resourceManager.GetString("FlightReportalDetailPage_CancelPaymentMethodUpdate");

        public static string FlightReportDetailPage_EditPaymentMethod => Instance.Value.resourceManager.GetString("FlightReportDetailPage_EditPaymentMethod");

        public static string FlightReportDetailPage_EditPaymentMethodFailure => Instance.Value.resourceManager.GetString("FlightReportDetailPage_EditPaymentMethodFailure");

        public static string FlightReportDetailPage_EditPaymentMethodInProgress => Instance.Value.resourceManager.GetString("FlightReportDetailPage_EditPaymentMethodInProgress");

        public static string FlyNow_ECommerce_CheckingPaymentUpdate => Instance.Value.resourceManager.GetString("FlyNow_ECommerce_CheckingPaymentUpdate");

        public static string FlyNow_ECommerce_EditPaymentMethodCheckError => Instance.Value.resourceManager.GetString("FlyNow_ECommerce_EditPaymentMethodCheckError");

        public static string FlyNow_ECommerce_PaymentMethodUpdateCheckRetryButton => Instance.Value.resourceManager.GetString("FlyNow_ECommerce_PaymentMethodUpdateCheckRetryButton");

        public static string FlyNow_ECommerce_UpdateOrder => Instance.Value.resourceManager.GetString("FlyNow_ECommerce_UpdateOrder");

        /// <summary>
        /// The approval services and service level texts describe choices. The selection and
        /// pricing logic is not part of this class.
        /// </summary>
        public static string FlyNow_ECommerce_AdditionalApprovalServices => Instance.Value.resourceManager.GetString("FlyNow_ECommerce_AdditionalApprovalServices");

        public static string FlyNow_ECommerce_AdditionalServiceLevels => Instance.Value.resourceManager.GetString("FlyNow_ECommerce_AdditionalServiceLevels");

        public static string FlyNow_ECommerce_ApprovalServiceAlreadyProcessed => Instance.Value.resourceManager.GetString("FlyNow_ECommerce_ApprovalServiceAlreadyProcessed");

        public static string FlyNow_ECommerce_ApprovalServiceAlreadyProcessedNoPay => Instance.Value.resourceManager.GetString("FlyNow_ECommerce_ApprovalServiceAlreadyProcessedNoPay");

        public static string FlyNow_ECommerce_ApprovalServiceAlreadyProcessedNoRefund => Instance.Value.resourceManager.GetString("FlyNow_ECommerce_ApprovalServiceAlreadyProcessedNoRefund");

        public static string FlyNow_ECommerce_ApprovalServicesRequired => Instance.Value.resourceManager.GetString("FlyNow_ECommerce_ApprovalServicesRequired");

        /// <summary>
        /// FlyNow_ECommerce_EditFlightAdditionalServiceZone2 and ...Zones are different literals.
        /// The first ends in the digit 2, not in a plural s.
        /// </summary>
        public static string FlyNow_ECommerce_EditFlightAdditionalServiceZone2 => Instance.Value.resourceManager.GetString("FlyNow_ECommerce_EditFlightAdditionalServiceZone2");

        public static string FlyNow_ECommerce_EditFlightAdditionalServiceZones => Instance.Value.resourceManager.GetString("FlyNow_ECommerce_EditFlightAdditionalServiceZones");

        public static string FlyNow_ECommerce_EditFlightHasExistingApprovalNoAdditional => Instance.Value.resourceManager.GetString("FlyNow_ECommerce_EditFlightHasExistingApprovalNoAdditional");

        public static string FlyNow_ECommerce_EditFlightNoAdditionalServiceZones => Instance.Value.resourceManager.GetString("FlyNow_ECommerce_EditFlightNoAdditionalServiceZones");

        /// <summary>
        /// FlyNow_ECommerce_PaymentMethodAlreadySetupText1 and Text2 are two entries that a caller
        /// may show together.
        /// </summary>
        public static string FlyNow_ECommerce_PaymentMethodAlreadySetupText1 => Instance.Value.resourceManager.GetString("FlyNow_ECommerce_PaymentMethodAlreadySetupText1");

        public static string FlyNow_ECommerce_PaymentMethodAlreadySetupText2 => Instance.Value.resourceManager.GetString("FlyNow_ECommerce_PaymentMethodAlreadySetupText2");

        public static string FlyNow_ECommerce_ProcessedApprovalServices => Instance.Value.resourceManager.GetString("FlyNow_ECommerce_ProcessedApprovalServices");

        /// <summary>
        /// The plural ...ItemsText and the singular ...ItemText are separate keys. As with the
        /// other singular and plural pairs, these properties take no count.
        /// </summary>
        public static string FlyNow_ECommerce_RequiredApprovalServicesItemsText => Instance.Value.resourceManager.GetString("FlyNow_ECommerce_RequiredApprovalServicesItemsText");

        public static string FlyNow_ECommerce_RequiredApprovalServicesItemText => Instance.Value.resourceManager.GetString("FlyNow_ECommerce_RequiredApprovalServicesItemText");

        public static string FlyNow_ECommerce_SelectAdditionalApprovalServices => Instance.Value.resourceManager.GetString("FlyNow_ECommerce_SelectAdditionalApprovalServices");

        /// <summary>
        /// The outstanding total texts, with and without percent, are returned unfilled. Any amount
        /// or rate is inserted by callers.
        /// </summary>
        public static string FlyNow_Ecommerce_PaymentSummary_OutstandingTotalWithPercent => Instance.Value.resourceManager.GetString("FlyNow_Ecommerce_PaymentSummary_OutstandingTotalWithPercent");

        public static string FlyNow_Ecommerce_PaymentSummary_OutstandingTotal => Instance.Value.resourceManager.GetString("FlyNow_Ecommerce_PaymentSummary_OutstandingTotal");

        public static string FlyNow_ECommerce_EditFlightNoApprovalServiceZones => Instance.Value.resourceManager.GetString("FlyNow_ECommerce_EditFlightNoApprovalServiceZones");

        /// <summary>
        /// FlyNow_ECommerce_AgreeTextPartial1 to Partial3 are three pieces. This class never
        /// concatenates them, so order and spacing are the caller's concern.
        /// </summary>
        public static string FlyNow_ECommerce_AgreeTextPartial1 => Instance.Value.resourceManager.GetString("FlyNow_ECommerce_AgreeTextPartial1");

        public static string FlyNow_ECommerce_AgreeTextPartial2 => Instance.Value.resourceManager.GetString("FlyNow_ECommerce_AgreeTextPartial2");

        public static string FlyNow_ECommerce_AgreeTextPartial3 => Instance.Value.resourceManager.GetString("FlyNow_ECommerce_AgreeTextPartial3");

        /// <summary>
        /// FlyNow_ECommerce_SalesTaxText and FlyNow_ECommerce_TaxText are separate tax labels with
        /// independent entries.
        /// </summary>
        public static string FlyNow_ECommerce_SalesTaxText => Instance.Value.resourceManager.GetString("FlyNow_ECommerce_SalesTaxText");

        public static string FlyNow_ECommerce_Contact => Instance.Value.resourceManager.GetString("FlyNow_ECommerce_Contact");

        public static string FlyNow_ECommerce_HistoricApprovalServices => Instance.Value.resourceManager.GetString("FlyNow_ECommerce_HistoricApprovalServices");

        /// <summary>
        /// FlyNow_CancelEdit is a label for the edit flow, separate from FlyNow_Cancel.
        /// </summary>
        public static string FlyNow_CancelEdit => Instance.Value.resourceManager.GetString("FlyNow_CancelEdit");

        /// <summary>
        /// The six FlightReport_Payment texts, Declined, MethodRequired, Cancelled, Failed,
        /// Processing and Success, are status names. No payment status is mapped to them here.
        /// </summary>
        public static string FlightReport_PaymentDeclined => Instance.Value.resourceManager.GetString("FlightReport_PaymentDeclined");

        public static string FlightReport_PaymentMethodRequired => Instance.Value.resourceManager.GetString("FlightReport_PaymentMethodRequired");

        public static string FlightReport_PaymentCancelled => Instance.Value.resourceManager.GetString("FlightReport_PaymentCancelled");

        public static string FlightReport_PaymentFailed => Instance.Value.resourceManager.GetString("FlightReport_PaymentFailed");

        public static string FlightReport_PaymentProcessing => Instance.Value.resourceManager.GetString("FlightReport_PaymentProcessing");

        public static string FlightReport_PaymentSuccess => Instance.Value.resourceManager.GetString("FlightReport_PaymentSuccess");

        /// <summary>
        /// The payment method, retry and skip texts are fetched one per property. Skipping a step
        /// is not implemented here.
        /// </summary>
        public static string FlyNow_ECommerce_PaymentSummaryPaymentMethodText => Instance.Value.resourceManager.GetString("FlyNow_ECommerce_PaymentSummaryPaymentMethodText");

        public static string FlyNow_ECommerce_RetryButtonText => Instance.Value.resourceManager.GetString("FlyNow_ECommerce_RetryButtonText");

        public static string FlyNow_ECommerce_SkipCheckText => Instance.Value.resourceManager.GetString("FlyNow_ECommerce_SkipCheckText");

        public static string FlyNow_ECommerce_SkipPaymentMethodButtonText => Instance.Value.resourceManager.GetString("FlyNow_ECommerce_SkipPaymentMethodButtonText");

        public static string FlyNow_ECommerce_SkipPaymentMethodErrorText => Instance.Value.resourceManager.GetString("FlyNow_ECommerce_SkipPaymentMethodErrorText");

        /// <summary>
        /// FlyNow_UserMessage_RefreshingApprovalsData is a progress message. No refresh takes place
        /// in this class.
        /// </summary>
        public static string FlyNow_UserMessage_RefreshingApprovalsData => Instance.Value.resourceManager.GetString("FlyNow_UserMessage_RefreshingApprovalsData");

        /// <summary>
        /// The SafetyMapPage_ texts cover airspace summary and readiness labels. Readiness is not
        /// evaluated here.
        /// </summary>
        public static string SafetyMapPage_AboutAS => Instance.Value.resourceManager.GetString("SafetyMapPage_AboutAS");

        public static string SafetyMapPage_AirspaceSummary => Instance.Value.resourceManager.GetString("SafetyMapPage_AirspaceSummary");

        public static string SafetyMapPage_OperateHereText => Instance.Value.resourceManager.GetString("SafetyMapPage_OperateHereText");

        public static string SafetyMapPage_UTMASReady => Instance.Value.resourceManager.GetString("SafetyMapPage_UTMASReady");

        public static string SafetyMapPage_UTMReady => Instance.Value.resourceManager.GetString("SafetyMapPage_UTMReady");

        public static string SafetyMapPage_UTMNotify => Instance.Value.resourceManager.GetString("SafetyMapPage_UTMNotify");

        /// <summary>
        /// These UtmConnectivity_ keys extend the group declared earlier. As before, the facility's
        /// readiness level is not known to this class.
        /// </summary>
        public static string UtmConnectivity_FacilityUtmReady_FlyNow => Instance.Value.resourceManager.GetString("UtmConnectivity_FacilityUtmReady_FlyNow");

        public static string UtmConnectivity_FacilityUtmReady_GoodNewsAA => Instance.Value.resourceManager.GetString("UtmConnectivity_FacilityUtmReady_GoodNewsAA");

        public static string UtmConnectivity_FacilityUtmBasic_NotifyText => Instance.Value.resourceManager.GetString("UtmConnectivity_FacilityUtmBasic_NotifyText");

        public static string UtmConnectivity_FacilityUtmBasic_Notify => Instance.Value.resourceManager.GetString("UtmConnectivity_FacilityUtmBasic_Notify");

        /// <summary>
        /// FlightReportsPage_ViewMore and FlyNowPage_ReturnToMap are navigation labels. Navigation
        /// is not done here.
        /// </summary>
        public static string FlightReportsPage_ViewMore => Instance.Value.resourceManager.GetString("FlightReportsPage_ViewMore");

        public static string FlyNowPage_ReturnToMap => Instance.Value.resourceManager.GetString("FlyNowPage_ReturnToMap");

        /// <summary>
        /// The Retiring and Retired texts, with their titles, are six keys declared out of numeric
        /// order. Declaration order has no effect, since each property looks up only its own
        /// literal.
        /// </summary>
        public static string FlyNow_MapPage_Retiring_Text2 => Instance.Value.resourceManager.GetString("FlyNow_MapPage_Retiring_Text2");

        public static string FlyNow_MapPage_Retired_Text1 => Instance.Value.resourceManager.GetString("FlyNow_MapPage_Retired_Text1");

        public static string FlyNow_MapPage_Retired_Text2 => Instance.Value.resourceManager.GetString("FlyNow_MapPage_Retired_Text2");

        public static string FlyNow_MapPage_Retired_Title => Instance.Value.resourceManager.GetString("FlyNow_MapPage_Retired_Title");

        public static string FlyNow_MapPage_Retiring_Text1 => Instance.Value.resourceManager.GetString("FlyNow_MapPage_Retiring_Text1");

        /// <summary>
        /// Like every property above, this one resolves Instance.Value on each read. After the
        /// first read, Value only returns the stored object, so the cost of each read is the
        /// manager's GetString call.
        /// </summary>
        public static string FlyNow_MapPage_Retiring_Title => Instance.Value.resourceManager.GetString("FlyNow_MapPage_Retiring_Title");
    }
}
