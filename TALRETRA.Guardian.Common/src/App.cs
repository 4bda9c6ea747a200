using System;
using System.Reflection;
using TALRETRA.Guardian.Common.Pages.Code;
using TALRETRA.Guardian.Common.Pages.Starting;
using TALRETRA.Guardian.Common.Pages.Xaml;
using TALRETRA.Guardian.Common.PubSub;
using TALRETRA.Guardian.Common.Services;
using TALRETRA.Guardian.Common.ViewModels;
using Xamarin.Forms;

namespace TALRETRA.Guardian.Common
{
    /// <summary>
    /// The Forms application. The platform sets ScreenWidth/ScreenHeight and Settings.Current
    /// before creating it; it starts the app-wide services, builds the side menu and navigation
    /// root, and on start hands over to sign-in and the welcome experience.
    /// </summary>
    public class App : Application
    {
        public static double ScreenWidth { get; set; }

        public static double ScreenHeight { get; set; }

        /// <summary>
        /// The UI thread, captured when the app is created on it.
        /// </summary>
        public static int MainThreadId { get; private set; }

        /// <summary>
        /// The commit the assembly was built from (the part after '+' of its informational version).
        /// </summary>
        public static string GitVersion { get; } =
            typeof(App).Assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion?.Split('+') is { Length: > 1 } parts
                ? parts[1]
                : string.Empty;

        public App()
        {
            MainThreadId = Environment.CurrentManagedThreadId;
            OverrideServer(Environment.GetEnvironmentVariable(ServerSetting));
            // The settings were built before this application (and its storage) existed, so the
            // environment chosen on the Diagnostics page is applied now.
            var savedEnvironment = LocalStorageService.Instance.Get<string>("environmentSettings");
            if (savedEnvironment != null && Settings.EnvironmentSettings.AvailableEnvironments.TryGetValue(savedEnvironment, out var environment))
                Settings.Settings.Env = environment;

            // Logging first, so it sees every event that follows.
            LoggingService.Instance.Initialize();
            AppDomain.CurrentDomain.UnhandledException += (s, e) =>
                new TrackErrorEvent("Unhandled", e.ExceptionObject as Exception, nameof(App)) { IsUnhandled = true }.Broadcast();
            UserMessageService.Instance.Initialize();
            HttpClientFactory.Instance.Initialize();
            WelcomeExperienceService.Instance.Initialize();

            if (Settings.Settings.AppResources != null)
            {
                Resources.MergedDictionaries.Add(Settings.Settings.AppResources);
            }

            // The first sign-in event replaces this starting page's stack (safety map, product check
            // or sign-in).
            var navPage = new CustomNavigationPage(new StartingPage());
            var root = new RootNavigationPage
            {
                Master = new MenuPage(),
                Detail = navPage,
                BindingContext = new RootMasterVM()
            };
            root.SetBinding(MasterDetailPage.IsGestureEnabledProperty, nameof(RootMasterVM.IsGestureEnabled));

            // Before any event is broadcast, so navigation and alert events find their pages.
            NavigationService.Instance.Initialize(navPage, root);
            MainPage = root;
        }

        /// <summary>
        /// The optional setting that points every environment at one server ("host:port"), such as a
        /// stand-in backend on this machine; without it the environments keep their own domains.
        /// </summary>
        public const string ServerSetting = "GUARDIAN_SERVER";

        private static void OverrideServer(string server)
        {
            if (string.IsNullOrEmpty(server))
                return;
            foreach (var environment in Settings.EnvironmentSettings.AvailableEnvironments.Values)
            {
                environment.Override(new Settings.EnvironmentSettings
                {
                    AuthDomain = server,
                    ApiDomain = server,
                    StoreDomain = server,
                    DroneRegistrationSchemeDomain = server,
                    FlightServiceDomain = server,
                    EcommerceUIDomain = server,
                    EcommerceAPIDomain = server,
                    ZoneAPIDomain = server,
                    IdentityManagerDomain = "https://" + server,
                    EcommercePaymentReturnUrl = $"https://{server}/payment-complete",
                    TsAndCsBaseUrl = "https://" + server,
                    // A switch, not a domain: the environment's own value stays.
                    EnableAirborneState = environment.EnableAirborneState,
                });
            }
        }

        protected override async void OnStart()
        {
            try
            {
                await NavigationService.Instance.HandleAuthenticationOrBroadcastIfLoggedIn();
                // Queued behind the sign-in event's handling, so the first stack (which clears the
                // modals) is in place before the welcome pages open over it.
                Device.BeginInvokeOnMainThread(WelcomeExperienceService.Instance.StartLaunchExperience);
            }
            catch (Exception ex)
            {
                new TrackErrorEvent("OnStart", ex, nameof(App)).Broadcast();
            }
        }
    }
}
