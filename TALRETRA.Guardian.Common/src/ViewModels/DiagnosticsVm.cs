/*
 * Backs a diagnostics screen that lists device, push, account and optionally environment details.
 * It offers commands to email or copy logs, switch the backend environment, log out and change
 * language. The constructor fixes an order: services first, then the account (only if logged in),
 * then commands, then the details list, which reads that account, and last the selected culture.
 * The culture's starting value is kept to detect a language change when the page disappears.
 * PopulateDiagnosticInfo rebuilds the list from scratch and is rerun by the advanced-view, logout
 * and environment-switch paths. An environment switch logs out, replaces the global settings,
 * stores the key in two places and broadcasts the change.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using TALRETRA.Guardian.Common.Commands;
using TALRETRA.Guardian.Common.Extensions;
using TALRETRA.Guardian.Common.Features;
using TALRETRA.Guardian.Common.Interfaces;
using TALRETRA.Guardian.Common.Models;
using TALRETRA.Guardian.Common.PubSub;
using TALRETRA.Guardian.Common.Services;
using TALRETRA.Guardian.Common.Settings;
using Xamarin.Auth;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace TALRETRA.Guardian.Common.ViewModels
{
    public class DiagnosticsVm : NotifyPropertyChangedBase
    {
        private readonly IClipboardService _clipboardService;
        private readonly IDeviceDetailsService _deviceDetails;
        private readonly LoggingService _logService;
        private readonly IUserService _userService;
        /// <summary>
        /// Loaded once in the constructor and readonly; it stays null when logged out or when
        /// loading fails.
        /// </summary>
        private readonly Account _userAccount;
        private readonly IPushNotificationService _pushService;
        private readonly LocalStorageService _localStorage;
        private ObservableCollection<NameValuePair> _diagnosticDetails;
        private ObservableCollection<string> _environments;
        private ObservableCollection<FeatureToggleModel> _featureToggles;
        /// <summary>
        /// Passed to PopulateDiagnosticInfo by logout and environment switch, so environment
        /// entries survive a rebuild while the advanced view is open.
        /// </summary>
        private bool _showAdvanced;
        private bool _showLogEmail;
        /// <summary>
        /// Culture in effect when the page opened; OnDisappearing compares against it to detect a
        /// language change.
        /// </summary>
        private readonly CultureInfo _originalCulture;
        private CultureInfo _selectedCulture;

        /// <summary>
        /// Copied once at construction from the supported cultures; the initial selection is taken
        /// from this list.
        /// </summary>
        public IList<CultureInfo> AvailableCultures { get; }
            = AppCulture.SupportedCultures.ToList();

        public DiagnosticsVm(IDeviceDetailsService deviceDetails, IClipboardService clipboardService,
                             LoggingService logService, IUserService userService, IPushNotificationService pushService,
                             LocalStorageService localStorage)
        {
            _deviceDetails = deviceDetails;
            _clipboardService = clipboardService;
            _logService = logService;
            _userService = userService;
            _pushService = pushService;
            _localStorage = localStorage;

            // Offers the environment keys for selection; SwitchEnvironmentCmd receives one of
            // these keys as its parameter.
            _environments = new ObservableCollection<string>(EnvironmentSettings.AvailableEnvironments.Keys);

            // Three toggles are always listed; the tactical services toggle is added only when its
            // setting is on, giving four.
            _featureToggles = new ObservableCollection<FeatureToggleModel>
                              {
                                  new FeatureToggleModel(Features.FeatureToggles
                                                        .Feature<MultiLanguageFeature>()),
                                  new FeatureToggleModel(Features.FeatureToggles
                                                        .Feature<UnapprovedFlightsFeature>()),
                                  new FeatureToggleModel(Features.FeatureToggles
                                                        .Feature<ShowExceptionDetailsFeature>()),
                              };
            if (Settings.Settings.EnableTacticalServicesSetting)
            {
                _featureToggles.Add(new FeatureToggleModel(Features.FeatureToggles
                                                          .Feature<TacticalServicesFeature>()));
            }

            // The account is read only when logged in; any exception leaves it null, and the
            // details list then omits account entries.
            if (_userService.IsLoggedIn())
            {
                try
                {
                    _userAccount = _userService.GetUserAccount();
                }
                catch
                {
                    // User might not be logged in - in which case _userAccount will remain null
                    // and no account details will be displayed
                }
            }

            // Commands are created before the list is built; PopulateDiagnosticInfo must run after
            // the account load above because it reads _userAccount.
            CreateCommands();

            PopulateDiagnosticInfo();

            // Matches the current culture by three-letter language name, so a regional variant of
            // a supported language still matches. With no match the first supported culture is
            // used, which needs a non-empty list.
            SelectedCulture = AvailableCultures.FirstOrDefault(c =>
                CultureInfo.CurrentCulture.ThreeLetterISOLanguageName == c.ThreeLetterISOLanguageName)
                          ?? AvailableCultures.First();

            // Captured after the initial selection, so only later picker changes make it differ.
            _originalCulture = SelectedCulture;
        }
        
        /// <summary>
        /// Backing property for <see cref="ShowLogEmail"/>
        /// </summary>
        public bool ShowLogEmail
        {
            get => _showLogEmail;
            set
            {
                _showLogEmail = value;
                OnPropChanged();
            }
        }

        /// <summary>
        /// Backing property for <see cref="DiagnosticDetails"/>
        /// </summary>
        public ObservableCollection<NameValuePair> DiagnosticDetails
        {
            get => _diagnosticDetails;
            set
            {
                _diagnosticDetails = value;
                OnPropChanged();
            }
        }

        /// <summary>
        /// Backing property for <see cref="Environments"/>
        /// </summary>
        public ObservableCollection<string> Environments
        {
            get => _environments;
            set
            {
                _environments = value;
                OnPropChanged();
            }
        }
        
        /// <summary>
        /// Backing property for <see cref="FeatureToggles"/>
        /// </summary>
        public ObservableCollection<FeatureToggleModel> FeatureToggles
        {
            get => _featureToggles;
            set
            {
                _featureToggles = value;
                OnPropChanged();
            }
        }

        /// <summary>
        /// Backing property for <see cref="ShowAdvanced"/>
        /// </summary>
        public bool ShowAdvanced
        {
            get => _showAdvanced;
            set
            {
                _showAdvanced = value;
                OnPropChanged();
            }
        }

        /// <summary>
        /// Read from the app culture state on each access; no change notification is raised for it.
        /// </summary>
        public bool ShowLanguagePicker => AppCulture.MultiLanguageEnabled;

        public CultureInfo SelectedCulture
        {
            get => _selectedCulture;
            set
            {
                _selectedCulture = value;
                OnPropChanged();
            }
        }

        public void OnCultureChanged()
        {
            // The selection is mapped back to a supported culture; nothing happens for an
            // unsupported selection or one already current.
            var culture = AppCulture.SupportedCultures
                                    .FirstOrDefault(c => Equals(c, SelectedCulture));
            if (culture == null || culture.Equals(AppCulture.CurrentCulture)) return;
            AppCulture.SetCulture(culture);
        }

        /// <summary>
        /// Only the language is compared, so moving from en-GB to en-US (both eng) triggers no
        /// navigation.
        /// </summary>
        public void OnDisappearing()
        {
            // Check if the culture has changed, if so broadcast this
            // This is the best way to cover the chance the culture could have been changed
            // through the back button or back gesture which cannot be intercepted to 
            // handle this gracefully, thus it must be handled as navigation
            // passing away from the DiagnosticsPage
            if (_originalCulture.ThreeLetterISOLanguageName != SelectedCulture.ThreeLetterISOLanguageName)
                NavigationService.Instance.NavigateToSafetyMapPage();
        }

        /// <summary>
        /// Each command property is assigned once by CreateCommands and raises no change
        /// notification.
        /// </summary>
        public ICommand SwitchEnvironmentCmd { get; set; }

        public ICommand EmailLogCurrentCmd { get; set; }

        public ICommand EmailLogLastCmd { get; set; }

        public ICommand CopyLogsToClipCmd { get; set; }

        public ICommand ShowLogEmailCmd { get; set; }

        public ICommand GoBackCmd { get; set; }

        public ICommand LogoutCmd { get; set; }

        /// <summary>
        /// Gets the device details for the diagnostic panel
        /// </summary>
        private void PopulateDiagnosticInfo(bool includeEnvironment = false)
        {
            // Generate the diagnostic details
            var installId = _deviceDetails?.InstallId();
            var countryCode = _deviceDetails?.GetCurrentCountryCode();
            var versionNumber = _deviceDetails?.VersionNumber();
            
            // A new collection replaces the old one on every call, so repeated calls do not
            // duplicate entries; a null service yields null values through the null-conditional
            // calls above.
            DiagnosticDetails = new ObservableCollection<NameValuePair>(new[]
                                                                        {
                                                                            new NameValuePair("InstallId", installId),
                                                                            new NameValuePair("CountryCode", countryCode),
                                                                            new NameValuePair("Version", versionNumber),
                                                                            new NameValuePair("DeviceRegistrationId", _pushService?.DeviceRegistrationId)
                                                                        });
            // One app variant also lists the policy type read from local storage.
            if (Settings.Settings.AppVariant == AppVariant.ZalsaVia)
            {
                DiagnosticDetails.Add(new NameValuePair("CoverdronePolicyType", LocalStorageService.Instance.Get<FlightTypeEnum?>("PolicyType").ToString()));
            }

            // Add account details
            if (_userAccount?.Properties != null)
            {
                // Only keys with the profile. prefix are listed; Substring(8) drops those 8
                // characters, so profile.email becomes email.
                foreach (var item in _userAccount.Properties.Where(i => i.Key.StartsWith("profile.")))
                {
                    // Strip off the profile prefix
                    DiagnosticDetails.Add(new NameValuePair(item.Key.Substring(8), item.Value));
                }
            }

            // Environment entries are added only when the caller asks for them, as the advanced
            // view does.
            if (!includeEnvironment)
                return;
            
            DiagnosticDetails.Add(new NameValuePair("AuthDomain", Settings.Settings.Env.AuthDomain));
            DiagnosticDetails.Add(new NameValuePair("ApiDomain", Settings.Settings.Env.ApiDomain));
            // Reverse lookup of the current settings among the environments; with no match the
            // environment shown is null.
            var currentEnv = EnvironmentSettings.AvailableEnvironments.Keys.FirstOrDefault(x =>
                EnvironmentSettings.AvailableEnvironments[x] == Settings.Settings.Env);
            DiagnosticDetails.Add(new NameValuePair("Environment", currentEnv));
            DiagnosticDetails.Add(new NameValuePair("Git hash", App.GitVersion));
        }

        private void CreateCommands()
        {
            // Takes the environment key as the command parameter; exceptions from the switch are
            // passed to CommandExceptionHandler.
            SwitchEnvironmentCmd = new AsyncCommand<string>(SwitchEnvironmentAsync, null,
                CommandExceptionHandler);

            // Composes a message to the crash log address with the app version in the subject and
            // the current session's logs as the JSON body; on devices without email support the
            // command ends silently.
            EmailLogCurrentCmd = new Command(async () =>
                                             {
                                                 try
                                                 {
                                                     var email = new EmailMessage
                                                                 {
                                                                     To =
                                                                     new System.Collections.Generic.List<string>
                                                                     {
                                                                         Settings.Settings
                                                                                 .CrashLogsEmailAddress
                                                                     },
                                                                     Subject = "Current Session Logs: " + _deviceDetails.VersionNumber(),
                                                                     Body = _logService.GetSessionLogsJson()
                                                                 };
                                                     await Xamarin.Essentials.Email.ComposeAsync(email);
                                                 }
                                                 catch (FeatureNotSupportedException)
                                                 {
                                                     // Email is not supported on this device
                                                 }
                                             });

            // Works like the current-session command but uses the previous session's logs as the
            // body.
            EmailLogLastCmd = new Command(async () =>
                                          {
                                              try
                                              {
                                                  var email = new EmailMessage
                                                              {
                                                                  To =
                                                                  new System.Collections.Generic.List<string>
                                                                  {
                                                                      Settings.Settings
                                                                              .CrashLogsEmailAddress
                                                                  },
                                                                  Subject = "Current Session Logs: " + _deviceDetails.VersionNumber(),
                                                                  Body = _logService.GetLastSessionLogsJson()
                                                              };
                                                  await Xamarin.Essentials.Email.ComposeAsync(email);
                                              }
                                              catch (FeatureNotSupportedException)
                                              {
                                                  // Email is not supported on this device
                                              }
                                          });

            // Copies both sessions' logs as one labelled string.
            CopyLogsToClipCmd = new Command(() =>
                                            {
                                                _clipboardService.CopyToClipboard("Current session: " +
                                                                                  _logService
                                                                                     .GetSessionLogsJson()
                                                                                  + " Last Session: " +
                                                                                  _logService
                                                                                     .GetLastSessionLogsJson()
                                                                                  + " ");
                                            });

            // Environment details are added before the email option is shown, so the advanced view
            // opens with them.
            ShowLogEmailCmd = new Command(() => 
                                        {
                                            ShowAdvanced = true;
                                            PopulateDiagnosticInfo(true);
                                            ShowLogEmail = true;
                                        });

            // Goes back by broadcasting a navigation event that the navigation handler acts on.
            GoBackCmd = new Command(() =>
                                    new NavigationEvent {GoBackOrClearLastModal = true}.Broadcast());

            LogoutCmd = new Command(() =>
                                    {
                                        // Logout is attempted only when logged in; the list is
                                        // then rebuilt, keeping environment entries if the
                                        // advanced view is open.
                                        if (_userService.IsLoggedIn())
                                        {
                                            _userService.LogoutIfLoggedIn();
                                        }

                                        PopulateDiagnosticInfo(_showAdvanced);
                                    });
        }

        /// <summary>
        /// Switches the current environment 
        /// </summary>
        /// <param name="environment">The key of the environment to switch to</param>
        /// <returns>Task to await completion of switch</returns>
        /// <exception cref="KeyNotFoundException">If an invalid key is provided</exception>
        private async Task SwitchEnvironmentAsync(string environment)
        {
            // The indexer throws KeyNotFoundException for an unknown key before anything changes,
            // and choosing the current environment does nothing. Otherwise logout runs while the
            // old environment is still set.
            if (Settings.Settings.Env == EnvironmentSettings.AvailableEnvironments[environment])
            {
                return;
            }
            
            // Force a logout due to the env. change
            UserService.Instance.LogoutIfLoggedIn();
            
            // Set the environment
            Settings.Settings.Env = EnvironmentSettings.AvailableEnvironments[environment];
            
            // Persist the environment (for next app opening
            await _localStorage.InsertOrReplace("environmentSettings", environment);
            // ForceSave follows the insert so the key is written before the switch goes on; the
            // key is also kept under env in secure storage, so the choice is stored in two places.
            await _localStorage.ForceSave();
            await SecureStorage.SetAsync("env", environment);

            // Update the displayed environment on this page
            PopulateDiagnosticInfo(_showAdvanced);

            // Broadcast the change, so e.g. the registration ID is regenerated
            new EnvironmentChangedEvent().Broadcast();
        }

        /// <summary>
        /// Handles any exceptions from command execute method
        /// </summary>
        /// <param name="exception">Exception to handle</param>
        private void CommandExceptionHandler(Exception exception)
        {
        }
    }
}
