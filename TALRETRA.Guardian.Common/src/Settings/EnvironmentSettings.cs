/*
 * Holds the endpoint domains, client credentials and feature flags for each backend environment
 * the app can point at, and builds the service URLs from them. A static constructor fills
 * AvailableEnvironments once with named instances, picking iOS or Android credentials through
 * ForPlatform, and the static accessors look entries up by key. Every instance property reads an
 * optional override instance first and falls back to its own backing field, so calling Override on
 * a live instance redirects its values and derived URLs without replacing the object. Derived URLs
 * are rebuilt from the current domain properties on every read.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace TALRETRA.Guardian.Common.Settings
{
    public class EnvironmentSettings
    {
        /// <summary>
        /// Runs before the first use of any static member, so the platform is resolved once here
        /// and the chosen credential strings are copied into every entry at that moment; later
        /// changes go through the instance setters.
        /// </summary>
        static EnvironmentSettings()
        {
            // Development and LocalDev both take this pair. On a platform that is neither iOS nor
            // Android, ForPlatform yields null for each credential, and if the platform lookup
            // throws InvalidOperationException the Android value is used.
            string prodAndLocalClientId = ForPlatform("<LOCAL_IOS_CLIENT_ID>", "<LOCAL_ANDROID_CLIENT_ID>");
            string prodAndlocalClientSecret = ForPlatform("<LOCAL_IOS_CLIENT_SECRET>", "<LOCAL_ANDROID_CLIENT_SECRET>");

            // PAT, PreProd and SIT each get their own pair; BRAVOVIK_SIT reuses the SIT pair, and
            // CUS_Production, NE_Production and Production all share the prod pair.
            string patClientId = ForPlatform("<PAT_IOS_CLIENT_ID>", "<PAT_ANDROID_CLIENT_ID>");
            string patClientSecret = ForPlatform("<PAT_IOS_CLIENT_SECRET>", "<PAT_ANDROID_CLIENT_SECRET>");

            // Not split by ForPlatform: both platforms' keys sit in one string of platform=key
            // pairs separated by a semicolon, and every environment receives this same string.
            string appCenterKey = "ios=<APPCENTER_IOS_SECRET>;android=<APPCENTER_ANDROID_SECRET>";

            string preprodClientId = ForPlatform("<PREPROD_IOS_CLIENT_ID>", "<PREPROD_ANDROID_CLIENT_ID>");
            string preprodClientSecret = ForPlatform("<PREPROD_IOS_CLIENT_SECRET>", "<PREPROD_ANDROID_CLIENT_SECRET>");

            string sitClientId = ForPlatform("<SIT_IOS_CLIENT_ID>", "<SIT_ANDROID_CLIENT_ID>");
            string sitClientSecret = ForPlatform("<SIT_IOS_CLIENT_SECRET>", "<SIT_ANDROID_CLIENT_SECRET>");

            string prodClientId = ForPlatform("<PROD_IOS_CLIENT_ID>", "<PROD_ANDROID_CLIENT_ID>");
            string prodClientSecret = ForPlatform("<PROD_IOS_CLIENT_SECRET>", "<PROD_ANDROID_CLIENT_SECRET>");

            // Ecommerce client IDs do not differ by platform, so they are plain strings; LocalDev
            // reuses the development one, BRAVOVIK_SIT reuses the SIT one, and the three
            // production entries share ecommerceClientId_Prod.
            string ecommerceClientId_DevAndLocal = "<DEV_ECOMMERCE_CLIENT_ID>";
            string preProdEcommerceClientId = "<PREPROD_ECOMMERCE_CLIENT_ID>";
            string ecommerceClientId_Pat = "<PAT_ECOMMERCE_CLIENT_ID>";
            string ecommerceClientId_Sit = "<SIT_ECOMMERCE_CLIENT_ID>";
            string ecommerceClientId_Prod = "<PROD_ECOMMERCE_CLIENT_ID>";

            // Keys are the names the static accessors look up, compared case-sensitively by the
            // default comparer, so "Production" and "production" would be different entries. The
            // collection initializer calls Add, so a duplicate key throws ArgumentException, which
            // fails the type initializer and makes every later use of the class throw
            // TypeInitializationException.
            AvailableEnvironments = new Dictionary<string, EnvironmentSettings>()
            {
                { "Development", new EnvironmentSettings()
                    {
                        AuthDomain = $"auth.dev.skyops-test.example",
                        ZoneAPIDomain = $"zonemanager-api.dev.skyops-test.example",
                        EcommerceAPIDomain = $"guardian.dev.skyops-test.example",
                        EcommerceUIDomain = $"ecommerce.dev.skyops-test.example",
                        EcommerceClientId = ecommerceClientId_DevAndLocal,
                        EcommercePaymentReturnUrl = $"https://dev.skyops-test.example/payment-complete",
                        IdentityManagerDomain = "https://identity-api.dev.skyops-test.example",

                        ApiDomain = $"api.dev.skyops-test.example",
                        FlightServiceDomain = $"flight.dev.skyops-test.example",
                        ClientId = prodAndLocalClientId,
                        ClientSecret = prodAndlocalClientSecret,
                        AppCenterKey = appCenterKey,
                        ApiStatusEndPoint = "https://cdn.skyops.example/app/ServiceStatus-dev.json",
                        TsAndCsBaseUrl = "https://static-map.dev.skyops-test.example",
                    }
                },

                { "LocalDev", new EnvironmentSettings()
                    {
                        AuthDomain = $"auth.local.example",
                        ApiDomain = $"api.local.example",

                        ZoneAPIDomain = $"10.0.2.2:5031",
                        EcommerceUIDomain = $"10.0.2.2:7285",
                        EcommerceAPIDomain = $"10.0.2.2:7045",
                        EcommerceClientId = ecommerceClientId_DevAndLocal,
                        EcommercePaymentReturnUrl = $"https://dev.skyops-test.example/payment-complete",

                        FlightServiceDomain = $"flight.local.example",
                        ClientId = prodAndLocalClientId,
                        ClientSecret = prodAndlocalClientSecret,
                        AppCenterKey = appCenterKey,
                        ApiStatusEndPoint = "https://cdn.skyops.example/app/ServiceStatus-dev.json",
                        TsAndCsBaseUrl = "https://static-map.dev.skyops-test.example",
                    }
                },

                { "PAT", new EnvironmentSettings()
                    {
                        AuthDomain = $"auth.pat.skyops-test.example",
                        ApiDomain = $"api.pat.skyops-test.example",
                        FlightServiceDomain = $"flight.pat.skyops-test.example",

                        ZoneAPIDomain = $"zonemanager-api.pat.skyops-test.example",
                        EcommerceAPIDomain = $"guardian.pat.skyops-test.example",
                        EcommerceUIDomain = $"ecommerce.pat.skyops-test.example",
                        EcommerceClientId = ecommerceClientId_Pat,
                        EcommercePaymentReturnUrl = $"https://pat.skyops-test.example/payment-complete",

                        ClientId = patClientId,
                        ClientSecret = patClientSecret,
                        AppCenterKey = appCenterKey,
                        ApiStatusEndPoint = null,
                        TsAndCsBaseUrl = "https://static-map.pat.skyops-test.example",
                    }
                },

                { "PreProd", new EnvironmentSettings()
                    {
                        AuthDomain = $"auth.pre.skyops-test.example",
                        ApiDomain = $"api.pre.skyops-test.example",
                        FlightServiceDomain = $"flight.pre.skyops-test.example",

                        ZoneAPIDomain = $"zonemanager-api.pre.skyops-test.example",
                        EcommerceAPIDomain = $"guardian.pre.skyops-test.example",
                        EcommerceUIDomain = $"ecommerce.pre.skyops-test.example",
                        EcommerceClientId = preProdEcommerceClientId,
                        EcommercePaymentReturnUrl = $"https://pre.skyops-test.example/payment-complete",

                        ClientId = preprodClientId,
                        ClientSecret = preprodClientSecret,
                        AppCenterKey = appCenterKey,
                        ApiStatusEndPoint = null,
                        TsAndCsBaseUrl = "https://static-map.pre.skyops-test.example",
                    }
                },

                { "SIT", new EnvironmentSettings()
                    {
                        AuthDomain = $"auth.sit.skyops-test.example",
                        ApiDomain = $"api.sit.skyops-test.example",
                        FlightServiceDomain = $"flight.sit.skyops-test.example",

                        ZoneAPIDomain = $"zonemanager-api.sit.skyops-test.example",
                        EcommerceAPIDomain = $"guardian.sit.skyops-test.example",
                        EcommerceUIDomain = $"ecommerce.sit.skyops-test.example",
                        EcommerceClientId = ecommerceClientId_Sit,
                        EcommercePaymentReturnUrl = $"https://sit.skyops-test.example/payment-complete",

                        ClientId = sitClientId,
                        ClientSecret = sitClientSecret,
                        AppCenterKey = appCenterKey,
                        ApiStatusEndPoint = null,
                        TsAndCsBaseUrl = "https://static-map.sit.skyops-test.example",
                    }
                },
                
                { "BRAVOVIK_SIT", new EnvironmentSettings()
                    {
                        AuthDomain = $"auth-bravovik.sit.skyops-test.example",
                        ApiDomain = $"api-bravovik.sit.skyops-test.example",
                        FlightServiceDomain = $"flight-bravovik.sit.skyops-test.example",
                        ZoneAPIDomain = $"zonemanager-api-bravovik.sit.skyops-test.example",
                        EcommerceAPIDomain = $"guardian-bravovik.sit.skyops-test.example",
                        EcommerceUIDomain = $"ecommerce-bravovik.sit.skyops-test.example",
                        EcommerceClientId = ecommerceClientId_Sit,
                        EcommercePaymentReturnUrl = $"https://sit.skyops-test.example/payment-complete",

                        ClientId = sitClientId,
                        ClientSecret = sitClientSecret,
                        AppCenterKey = appCenterKey,
                        ApiStatusEndPoint = null,
                        TsAndCsBaseUrl = "https://static-map-bravovik.sit.skyops-test.example",
                    }
                },

                { "CUS_Production", new EnvironmentSettings()
                    {
                        AuthDomain = $"cus-prod-public-auth.skyops.example",
                        ApiDomain = $"cus-prod-public-api.skyops.example",
                        FlightServiceDomain = $"cus-prod-flightservice-api.skyops.example",

                        ZoneAPIDomain = $"zonemanager-api.skyops.example",
                        EcommerceUIDomain = $"ecommerce.skyops.example",
                        EcommerceAPIDomain = $"guardian.skyops.example",
                        EcommerceClientId = ecommerceClientId_Prod,
                        EcommercePaymentReturnUrl = $"https://skyops.example/payment-complete",

                        ClientId = prodClientId,
                        ClientSecret = prodClientSecret,
                        AppCenterKey = appCenterKey,
                        ApiStatusEndPoint = $"https://cdn.skyops.example/app/ServiceStatus.json",
                        TsAndCsBaseUrl = "https://static-map.skyops.example",
                    }
                },

                { "NE_Production", new EnvironmentSettings()
                    {
                        AuthDomain = $"ne-prod-public-auth.skyops.example",
                        ApiDomain = $"ne-prod-public-api.skyops.example",
                        FlightServiceDomain = $"ne-prod-flightservice-api.skyops.example",

                        ZoneAPIDomain = $"zonemanager-api.skyops.example",
                        EcommerceUIDomain = $"ecommerce.skyops.example",
                        EcommerceAPIDomain = $"guardian.skyops.example",
                        EcommerceClientId = ecommerceClientId_Prod,
                        EcommercePaymentReturnUrl = $"https://skyops.example/payment-complete",

                        ClientId = prodClientId,
                        ClientSecret = prodClientSecret,
                        AppCenterKey = appCenterKey,
                        ApiStatusEndPoint = $"https://cdn.skyops.example/app/ServiceStatus.json",
                        TsAndCsBaseUrl = "https://static-map.skyops.example",
                    }
                },

                { "Production", new EnvironmentSettings()
                    {
                        AuthDomain = "auth.skyops.example",
                        ApiDomain = "api.skyops.example",
                        FlightServiceDomain = $"flight.skyops.example",

                        ZoneAPIDomain = $"zonemanager-api.skyops.example",
                        EcommerceUIDomain = $"ecommerce.skyops.example",
                        EcommerceAPIDomain = $"guardian.skyops.example",
                        EcommerceClientId = ecommerceClientId_Prod,
                        EcommercePaymentReturnUrl = $"https://skyops.example/payment-complete",

                        ClientId = prodClientId,
                        ClientSecret = prodClientSecret,
                        AppCenterKey = appCenterKey,
                        ApiStatusEndPoint = $"https://cdn.skyops.example/app/ServiceStatus.json",
                        TsAndCsBaseUrl = "https://static-map.skyops.example",
                    }
                },
            };
        }

        /// <summary>
        /// Assigned only in the static constructor and has no setter, but the dictionary itself is
        /// mutable, so callers can still add or replace entries.
        /// </summary>
        public static Dictionary<string, EnvironmentSettings> AvailableEnvironments { get; }

        /// <summary>
        /// When non-null, each property getter returns the override's value if that is not null and
        /// otherwise this instance's field; null means no override is active.
        /// </summary>
        private EnvironmentSettings _overrideSettings = null;
        private string _apiDomain;
        private string _authDomain;
        private string _storeDomain;
        private string _droneRegistrationSchemeDomain;
        private string _flightServiceDomain;
        private string _ecommerceUIDomain;
        private string _zoneAPIDomain;
        private string _ecommerceAPIDomain;
        private string _ecommerceClientId;
        private string _ecommercePaymentReturnUrl;
        private string _identityManagerDomain;
        private string _clientId;
        private string _clientSecret;
        private string _appCenterKey;
        /// <summary>
        /// PAT, PreProd, SIT and BRAVOVIK_SIT set ApiStatusEndPoint to null explicitly; Development
        /// and LocalDev share one status file and the three production entries share another.
        /// </summary>
        private string _apiStatusEndPoint;
        private string _groundLevelTileUrl;
        private string _tsAndCsBaseUrl;

        public static EnvironmentSettings Development
        {
            // Uses TryGetValue, so it yields null if the key is absent, whereas the accessors
            // below use the indexer, which throws KeyNotFoundException for a missing key.
            get { EnvironmentSettings settings; AvailableEnvironments.TryGetValue("Development", out settings); return settings; }
        }
        /// <summary>
        /// Each accessor returns the shared instance held in the dictionary, not a copy, so setting
        /// a property or calling Override through it changes what every other reader of that
        /// environment sees.
        /// </summary>
        public static EnvironmentSettings LocalDev => AvailableEnvironments["LocalDev"];
        public static EnvironmentSettings Pat => AvailableEnvironments["PAT"];
        public static EnvironmentSettings PreProd => AvailableEnvironments["PreProd"];
        public static EnvironmentSettings Sit => AvailableEnvironments["SIT"];
        public static EnvironmentSettings CUS_Production => AvailableEnvironments["CUS_Production"];
        public static EnvironmentSettings NE_Production => AvailableEnvironments["NE_Production"];
        public static EnvironmentSettings Production => AvailableEnvironments["Production"];
        public static EnvironmentSettings Test => AvailableEnvironments["Test"];

        /// <summary>
        /// The getter asks the override's public AuthDomain, which consults that instance's own
        /// override in turn, so overrides can stack. A null in the override falls through: an
        /// override with AuthDomain null and ApiDomain set keeps this instance's auth domain but
        /// replaces its API domain. Setters always write this instance's field and never touch the
        /// override.
        /// </summary>
        public string AuthDomain { get => _overrideSettings?.AuthDomain ?? _authDomain; set => _authDomain = value; }
        public string ApiDomain { get => _overrideSettings?.ApiDomain ?? _apiDomain; set => _apiDomain = value; }
        public string StoreDomain { get => _overrideSettings?.StoreDomain ?? _storeDomain; set => _storeDomain = value; }
        public string DroneRegistrationSchemeDomain { get => _overrideSettings?.DroneRegistrationSchemeDomain ?? _droneRegistrationSchemeDomain; set => _droneRegistrationSchemeDomain = value; }
        /// <summary>
        /// From here through IdentityManagerDomain the getter reads the override's private field
        /// rather than its property, so only one level applies: if the override itself has an
        /// override, its own field is returned, not that deeper value.
        /// </summary>
        public string FlightServiceDomain { get => _overrideSettings?._flightServiceDomain ?? _flightServiceDomain; set => _flightServiceDomain = value; }
        public string EcommerceUIDomain { get => _overrideSettings?._ecommerceUIDomain ?? _ecommerceUIDomain; set => _ecommerceUIDomain = value; }
        public string EcommerceAPIDomain { get => _overrideSettings?._ecommerceAPIDomain ?? _ecommerceAPIDomain; set => _ecommerceAPIDomain = value; }
        public string ZoneAPIDomain { get => _overrideSettings?._zoneAPIDomain ?? _zoneAPIDomain; set => _zoneAPIDomain = value; }
        public string EcommerceClientId { get => _overrideSettings?._ecommerceClientId ?? _ecommerceClientId; set => _ecommerceClientId = value; }
        public string EcommercePaymentReturnUrl { get => _overrideSettings?._ecommercePaymentReturnUrl ?? _ecommercePaymentReturnUrl; set => _ecommercePaymentReturnUrl = value; }

        public string IdentityManagerDomain { get => _overrideSettings?._identityManagerDomain ?? _identityManagerDomain; set => _identityManagerDomain = value; }
        /// <summary>
        /// ClientId, ClientSecret and the properties after them go back to reading the override's
        /// public property, so stacked overrides apply again.
        /// </summary>
        public string ClientId { get => _overrideSettings?.ClientId ?? _clientId; set => _clientId = value; }
        public string ClientSecret { get => _overrideSettings?.ClientSecret ?? _clientSecret; set => _clientSecret = value; }

        /// <summary>
        /// Defaults to true, so AccessTokenUrl requests JWT-format tokens unless this is turned
        /// off.
        /// </summary>
        private bool _useJwtTokens = true;
        /// <summary>
        /// With an override present, _overrideSettings?.UseJwtTokens is a non-null bool?, so the
        /// override wins outright: an override left at its default true forces JWT on even if this
        /// instance set false. Only with no override does the local field count.
        /// </summary>
        public bool UseJwtTokens { get => _overrideSettings?.UseJwtTokens ?? _useJwtTokens; set => _useJwtTokens = value; }
        public string AppCenterKey { get => _overrideSettings?.AppCenterKey ?? _appCenterKey; set => _appCenterKey = value; }

        public string ApiStatusEndPoint { get => _overrideSettings?.ApiStatusEndPoint ?? _apiStatusEndPoint; set => _apiStatusEndPoint = value; }

        public string GroundLevelTileUrlTemplate { get => _overrideSettings?.GroundLevelTileUrlTemplate ?? _groundLevelTileUrl; set => _groundLevelTileUrl = value; }

        public string TsAndCsBaseUrl { get => _overrideSettings?.TsAndCsBaseUrl ?? _tsAndCsBaseUrl; set => _tsAndCsBaseUrl = value; }

        private bool _disableStartFlight = false;
        /// <summary>
        /// Both flags default to false and follow the same rule as UseJwtTokens: any override
        /// replaces this instance's value, whatever that value is.
        /// </summary>
        public bool DisableStartFlight { get => _overrideSettings?.DisableStartFlight ?? _disableStartFlight; set => _disableStartFlight = value; }

        private bool _enableAirborneState = false;
        public bool EnableAirborneState { get => _overrideSettings?.EnableAirborneState ?? _enableAirborneState; set => _enableAirborneState = value; }

        #region Derived settings
        public string FlightReportUrl => $"https://{ApiDomain}/flightReport";
        public string FlightReportAlertUrl => $"https://{ApiDomain}/flightReport/alerts";
        public string FlightReportUpdateUrl => $"https://{ApiDomain}/flightReport/update";
        public string FlightReportUserUrl => $"https://{ApiDomain}/flightReport/user";
        public string SendPreFlightReportCheckUrl => $"https://{ApiDomain}/api/v1/report/send";
        public string AirspaceAlertsUrl => $"https://{ApiDomain}/v1/mobile/alerts";
        /// <summary>
        /// With UseJwtTokens true the URL ends in /oauth/v2/token?token_format=jwt; with it false
        /// the query string is left out entirely.
        /// </summary>
        public string AccessTokenUrl =>
            $"https://{AuthDomain}/oauth/v2/token" +
            (UseJwtTokens ? "?token_format=jwt" : string.Empty);

        public string TransferTokenUrl
        {
            get
            {
                return $"https://{AuthDomain}/api/v1/security/transfer";
            }
        }

        public string AuthorizeUrl => $"https://{AuthDomain}/oauth/v2/authorize";
        public string RedirectUrl => $"https://{AuthDomain}/authorization/redirect_end/";

        public string DeleteAccountUrl => $"https://{AuthDomain}/account/delete-account";
        public string AccountDeletedUrl => $"https://{AuthDomain}/account/account-removed";

        public string StoreUrl => $"https://{StoreDomain}";

        /// <summary>
        /// StoreUrl has no trailing slash, so the appended path supplies its own leading slash.
        /// </summary>
        public string StoreLoginUrl => StoreUrl + "/login/app";

        /// <summary>
        /// These two paths hold no scheme or host and are the same in every environment; they begin
        /// with a slash and must be joined to a base URL by the caller.
        /// </summary>
        public string RelativeStoreRedeemUrl => $"/zalsavia/policyStore/redeem-nextsteps";

        public string RelativeStorePurchaseUrl => $"/zalsavia/policyStore/select";

        public string UserProfileEndpoint => $"https://{AuthDomain}/userProfile";

        public string GeoJsonRequestUrl => $"https://{ApiDomain}/v2/mapdata/geojson";

        public string PublicRateCardRequestUrl => $"https://{ApiDomain}/v2/mapdata/rate-cards/rateCardId";

        public string TowerAdvisoriesUrl => $"https://{ApiDomain}/ops/tower/report";
        /// <summary>
        /// The two push registration URLs differ only in their last segment, one per mobile
        /// platform.
        /// </summary>
        public string DroidPushRegistrationUrl => $"https://{ApiDomain}/v1/mobile/push/google";
        public string iOSPushRegistrationUrl => $"https://{ApiDomain}/v1/mobile/push/apple";

        public string GeographicSearchUrl => $"https://{ApiDomain}/v1/search/place";

        public string ServerTimeUrl => $"https://{ApiDomain}/time";
        public string QualifyingProductUrl => $"https://{StoreDomain}/api/v1/policy/purchases/qualifying";

        public string DrsEnrollmentUrl => $"https://{DroneRegistrationSchemeDomain}/api/v1/enrollment";

        public string DrsQRCodeUrl => $"https://{DroneRegistrationSchemeDomain}/api/v1/enrollment/qrcode";

        /// <summary>
        /// Has no trailing slash, while ZoneAPIBaseUrl below ends with one, which matters when
        /// relative paths are joined onto these bases.
        /// </summary>
        public string FlightServiceBaseUrl => $"https://{ FlightServiceDomain}";

        public string ZoneAPIBaseUrl => $"https://{ZoneAPIDomain}/";
        /// <summary>
        /// EcommerceAPIBaseUrl and EcommerceAuthRedirectUrl are built on EcommerceAPIDomain, while
        /// EcommerceTransferUrl uses EcommerceUIDomain.
        /// </summary>
        public string EcommerceAPIBaseUrl => $"https://{EcommerceAPIDomain}/ecommerce/api";
        public string EcommerceTransferUrl => $"https://{EcommerceUIDomain}/login/external/transfer";

        public string EcommerceAuthRedirectUrl => $"https://{EcommerceAPIDomain}/ecommerce/login/external/aaauth";

        /// <summary>
        /// The doubled braces survive interpolation as a literal {0}, so these results are
        /// composite format strings: string.Format with a flight id of 42 gives a path ending in
        /// /flight/v2/flights/42/emergency.
        /// </summary>
        public string FlightServiceFlightEmergencyUrl => $"https://{FlightServiceDomain}/flight/v2/flights/{{0}}/emergency";
        public string FlightServiceFlightStateUrl => $"https://{FlightServiceDomain}/flight/v2/flights/{{0}}/state";

        #endregion

        /// <summary>
        /// Stores the reference, not a copy, so later changes to the passed instance show through
        /// at once; passing null removes the override and restores this instance's own values.
        /// </summary>
        public void Override(EnvironmentSettings settings)
        {
            _overrideSettings = settings;
        }

        /// <summary>
        /// Returns true only when the running platform reported by Xamarin.Forms is iOS.
        /// </summary>
        public bool IsIOS(string why)
        {
            return Device.RuntimePlatform == Device.iOS;
        }

        /// <summary>
        /// For a platform other than iOS or Android it returns default(T), which is null for the
        /// string credentials chosen in the static constructor.
        /// </summary>
        public static T ForPlatform<T>(T iOS, T android)
        {
            // Only InvalidOperationException is caught; any other exception propagates, and since
            // ForPlatform runs in the static constructor it would fail type initialization.
            try
            {
                switch (Device.RuntimePlatform)
                {
                    case Device.iOS:
                        return iOS;
                    case Device.Android:
                        return android;
                    default:
                        return default(T);
                }
            }
            catch (InvalidOperationException)
            {
                // Fall back to the android config when the platform cannot be determined.
                return android;
            }
        }

    }
}
