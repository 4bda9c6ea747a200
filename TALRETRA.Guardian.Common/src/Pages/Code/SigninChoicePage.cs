/*
 * Shows the sign-in choice screen: a logo, welcome text, a button that opens the authentication
 * page modally, and links to the terms, privacy policy and website. The page is its own binding
 * context, so its buttons bind to the command properties below by name. Navigation and tracking
 * work by broadcasting events rather than by calling services. While the page is shown, the slide
 * menu is disabled and a completed pinch opens a diagnostics page. The back button is consumed
 * unless the navigation service reports an initialized root page and somewhere to go back to.
 */
using TALRETRA.Guardian.Common.Extensions;
using TALRETRA.Guardian.Common.PubSub;
using TALRETRA.Guardian.Common.Services;
using TALRETRA.Guardian.Common.Services.Client;
using System.Windows.Input;
using TALRETRA.Guardian.Common.Commands;
using TALRETRA.Guardian.Common.Pages.Xaml;
using TALRETRA.Guardian.Common.Settings;
using TALRETRA.Guardian.Common.Utilities;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace TALRETRA.Guardian.Common.Pages.Code
{
    public class SigninChoicePage : ContentPage
    {
        #region fields

        /// <summary>
        /// Used only by the back-button check; it is assigned after Layout runs.
        /// </summary>
        private readonly INavigationService _navService;
        /// <summary>
        /// Filled with the default message view id the first time a layout failure needs to show a
        /// message.
        /// </summary>
        string _userMessageViewId;
        
        #endregion
        
        #region Constructor
        public SigninChoicePage(INavigationService navService)
        {
            AutomationId = nameof(SigninChoicePage);
            
            // Binding to itself lets the command properties below resolve by name through
            // SetBindingInline.
            BindingContext = this;

            // The navigation bar is hidden when login is enabled and shown otherwise.
            NavigationPage.SetHasNavigationBar(this, !Settings.Settings.EnableLogin);
            Layout();

            _navService = navService;
        }
        
        
        protected override bool OnBackButtonPressed()
        {
            //default when LogInBeforeSeeingMap: set to true -> back button not present since there is not a name, 
                // and swiping back does nothing because it is simply a single page (cant leave modals)
            //when we are not logged in before seeing map: we want back button active
            if (!TALRETRA.Guardian.Common.Settings.Settings.LogInBeforeSeeingMapPage &&//by default this is false 
                _navService.RootPageInitialized && //after loggin in out we can and also if init False map roots was popped so there is nothing under us
                _navService.CanGoBack()//check native back and custom back queue too
                )
            {
                // Default back handling runs only when map-first login is off, the root page
                // exists and the navigation service can go back.
                return base.OnBackButtonPressed();
            }

            // Returning true consumes the press, so in every other case the page stays where it
            // is.
            return true;
        }
        
        #endregion
        #region View Layout/command
        void Layout()
        {
            try
            {
                // The upper group holds the logo, title, welcome text, sign-in button and notice,
                // centred and 12 units apart; EndAndExpand pushes the lower link group to the
                // bottom with a 24-unit top gap.
                var rootStack = new StackLayout
                {
                    Padding = AAStyles.ModalPagePadding,
                    Children =
                    {
                        new StackLayout
                        {
                            VerticalOptions = LayoutOptions.Center,
                            Spacing = 12,
                            Children =
                            {
                                new Image {Source = Application.Current.Resources["LoginLogo"] as ImageSource, HeightRequest = 100},
                                
                                new Label {Text = TextResources.SigninChoicePage_Title, FontSize = 22, FontAttributes = FontAttributes.Bold, HorizontalTextAlignment = TextAlignment.Center, StyleClass= new[] { "Heading" }},
                                new Label {Text = TextResources.SigninChoicePage_WelcomeMessage, HorizontalTextAlignment = TextAlignment.Center},

                                new Button {
                                        Text = TextResources.SigninChoicePage_SignInWithExistingBtnText, 
                                        AutomationId = "SignInBtn",
                                        StyleClass = new[] { "Info" }
                                    }.SetBindingInline(Button.CommandProperty, nameof(ExistingUserNavigateCommand)),
                                new Label {Text = TALRETRA.Guardian.Common.Settings.Settings.LoginNoticeDisplay, HorizontalTextAlignment = TextAlignment.Center, StyleClass= new[] { "LoginNotice" }}
                            }
                        },
                        new StackLayout
                        {
                            Spacing = 12,
                            Margin = new Thickness(0, 24, 0, 0),
                            VerticalOptions = LayoutOptions.EndAndExpand,
                            Children =
                            {
                                new Button {
                                        Text = TextResources.SignupChoicePage_TAndCsBtn, 
                                        StyleClass = new[] { "link" }
                                    }.SetBindingInline(Button.CommandProperty, nameof(TAndCsLinkCommand)),
                                new Button {
                                        Text = TextResources.SignupChoicePage_PrivacyPolicyBtn, 
                                        StyleClass = new[] { "link" }
                                    }.SetBindingInline(Button.CommandProperty, nameof(PrivacyPolicyCommand)),
                                new Button {
                                        Text = TALRETRA.Guardian.Common.Settings.Settings.WebsiteLinkDisplay,
                                        StyleClass = new[] { "link" }
                                    }.SetBindingInline(Button.CommandProperty, nameof(OpenWebsite)),
                            }
                        }
                    }
                };

                // Content must be set before the pinch recognizer is attached, because the
                // recognizer is added to Content's own collection.
                Content = rootStack;

                var pinchRecog = new PinchGestureRecognizer();
                pinchRecog.PinchUpdated += PinchRecog_PinchUpdated;
                Content.GestureRecognizers.Add(pinchRecog);
            }
            catch (System.Exception exc)
            {
                // If building fails before Content is assigned, the page stays empty; the user
                // sees a five-second message and the error is tracked.
                if (string.IsNullOrEmpty(_userMessageViewId))
                {
                    // The view id is looked up once and kept in the field for later failures.
                    _userMessageViewId = UserMessageService.Instance.GetDefaultUserMessageViewId();
                }
                new UserMessageEvent(_userMessageViewId)
                {
                    Text = TextResources.SigninChoicePage_FailedToLoadLogin,
                    TimeSpan = System.TimeSpan.FromSeconds(5)
                }.Broadcast();

                new TrackErrorEvent("Login page load fail", exc, "LocationSearchCommand", null).Broadcast();
            }
            
        }
        
        protected override void OnAppearing()
        {
            // The slide menu is disabled while this page is visible and re-enabled when it
            // disappears.
            new SlideMenuEvent { Enabled = false }.Broadcast();
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            new SlideMenuEvent { Enabled = true }.Broadcast();
            base.OnDisappearing();
        }

        private void PinchRecog_PinchUpdated(object sender, PinchGestureUpdatedEventArgs e)
        {
            // Only a completed pinch triggers navigation, so one gesture opens the diagnostics
            // page once rather than on every update.
            if (e.Status == GestureStatus.Completed)
            {
                new NavigationEvent { NavigateToModal = typeof(DiagnosticsPage) }.Broadcast();
            }
        }
        
        /// <summary>
        /// Records a tracking event before requesting the authentication page as a modal.
        /// </summary>
        public ICommand ExistingUserNavigateCommand { get; } = new Command(() =>
        {
            new TrackUserEvent("ExistingUserLoginClicked").Broadcast();
            new NavigationEvent { NavigateToModal = typeof(AuthenticationPage) }.Broadcast();
        }); 
        
        /// <summary>
        /// Opens the tenant-specific terms address through the Xamarin.Essentials Launcher.
        /// </summary>
        public ICommand TAndCsLinkCommand { get; } = 
            new AsyncCommand(() => Launcher.OpenAsync(TenantedUrlHelper.GenerateUri("TermsAndConditions")));

        /// <summary>
        /// Follows the same pattern as the terms link, for the privacy policy address.
        /// </summary>
        public ICommand PrivacyPolicyCommand { get; } = new AsyncCommand(() => Launcher.OpenAsync(TenantedUrlHelper.GenerateUri("PrivacyPolicy")));

        /// <summary>
        /// The website link is read from settings once, when the page is constructed.
        /// </summary>
        public ICommand OpenWebsite { get; } = new OpenLinkCommand(Settings.Settings.WebsiteLink);
        
        #endregion
    }
}
