/*
 * Drives page navigation for a Xamarin.Forms master-detail app through pub-sub events. The public
 * Navigate methods only broadcast NavigationEvent requests. Initialize subscribes handlers that
 * run on the UI thread, and HandleNavigation applies each request to NavPage and the master-detail
 * root. Initialize also handles user alerts, action sheets and authentication events, turning the
 * first login or skipped login into a move to the map or product check page. Initialize must run
 * before any member that reads NavPage, and calling it again disposes the earlier subscriptions;
 * Uninitialize or Dispose stops all handling.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using TALRETRA.Guardian.Common.Extensions;
using TALRETRA.Guardian.Common.Interfaces;
using TALRETRA.Guardian.Common.PubSub;
using TALRETRA.Guardian.Common.Pages.Code;
using TALRETRA.Guardian.Common.Pages.Xaml;
using TALRETRA.Guardian.Common.Pages.Xaml.DroneRegistrationScheme;
using TALRETRA.Guardian.Common.Services.Client;
using TALRETRA.Guardian.Common.Settings;
using Xamarin.Forms;

namespace TALRETRA.Guardian.Common.Services
{
    public class NavigationService : INavigationService, IDisposable
    {
        private readonly IUserService _userService;
        /// <summary>
        /// Shared instance built on UserService.Instance; other instances can pass any
        /// IUserService, which is used for the login checks in
        /// HandleAuthenticationOrBroadcastIfLoggedIn.
        /// </summary>
        public static NavigationService Instance = new NavigationService(UserService.Instance);

        public NavigationService(IUserService userService)
        {
            _userService = userService;
        }

        /// <summary>
        /// True once a LoggedIn or SkippedAuth event has been handled since the last Initialize;
        /// the flag behind it is static, so every instance reports the same value.
        /// </summary>
        public bool RootPageInitialized => !IsFirstLogin;
        private Page CurrentPage
        {
            // Topmost visible page: the last modal when any modal is shown, otherwise the top of
            // the navigation stack, or null when both stacks are empty.
            get
            {
                if (NavPage.Navigation.ModalStack.Any())
                {
                    return NavPage.Navigation.ModalStack.LastOrDefault();
                }

                return NavPage.Navigation.NavigationStack.LastOrDefault();
            }
        }

        private MasterDetailPage _masterDetailsPage;

        /// <summary>
        /// Holds the CompositeDisposable of the latest Initialize call; assigning a new value
        /// disposes the previous one, which unsubscribes the old handlers.
        /// </summary>
        private readonly SerialDisposable _disposer = new SerialDisposable();

        public CustomNavigationPage NavPage { get; private set; }

        /// <summary>
        /// Static and reset to true by each Initialize, so the next login after initialization
        /// moves to the main part of the app exactly once.
        /// </summary>
        private static bool IsFirstLogin = true;

        public void Dispose() => _disposer.Dispose();

        /// <summary>
        /// True only when a page lies below the top of the navigation stack; modals are not
        /// counted.
        /// </summary>
        public bool CanGoBack()
        {
            return NavPage.Navigation.NavigationStack.Count > 1;
        }

        /// <summary>
        /// Broadcasts instead of popping, so the pop is done by HandleNavigation on the UI thread,
        /// removing the top modal if one is shown and otherwise the top page.
        /// </summary>
        public void GoBack()
        {
            new NavigationEvent { GoBackOrClearLastModal = true }.Broadcast();
        }

        public void NavigateToEnrollPage(bool clearBackStack)
        {
            // Clearing the back stack makes EnrollPage the root of a new navigation page and pops
            // all modals; otherwise EnrollPage is pushed onto the current stack.
            if (clearBackStack)
            {
                new NavigationEvent
                {
                    ClearModals = true,
                    InstantiateNewNavigationStackWithPage = typeof(EnrollPage)
                }.Broadcast();

                return;
            }

            new NavigationEvent
            {
                NavigateToPage = typeof(EnrollPage),
                
            }.Broadcast();
        }

        public void NavigateToSafetyMapPage()
        {
            // Replaces the whole navigation stack with a new SafetyMapPage root and closes every
            // modal.
            new NavigationEvent
            {
                ClearModals = true,
                InstantiateNewNavigationStackWithPage = typeof(SafetyMapPage)
            }.Broadcast();
        }

        public void NavigateToEnrolledPage()
        {
            // A back request is broadcast before the push request, so the current top page, or the
            // top modal if one is shown, is popped as well as EnrolledPage being pushed.
            if (CanGoBack())
            {
                GoBack();
            }
            
            new NavigationEvent
            {
                NavigateToPage = typeof(EnrolledPage),
                
            }.Broadcast();
        }

        public void NavigateToViewQrCodePage()
        {
            new NavigationEvent
                {
                NavigateToPage = typeof(ViewQRCodePage)
            }.Broadcast();
        }

        public void NavigateToStartFlightPage(string flightPlanId, string pocPhoneNumber)
        {
            // HandleNavigation hands this dictionary to Activator.CreateInstance as the single
            // constructor argument, so StartFlightPage needs a constructor that accepts it.
            var navParams = new System.Collections.Generic.Dictionary<string, object>
            {
                { "flightPlanId", flightPlanId },
                { "pocPhoneNumber", pocPhoneNumber }
            };
            
            new NavigationEvent
            {
                NavigateToPage = typeof(StartFlightPage),
                NavigateParams = navParams
            }.Broadcast();
        }

        public void Initialize(CustomNavigationPage navPage, MasterDetailPage masterDetailsPage)
        {
            NavPage = navPage;
            // Each initialization restarts the first-login flow, so the next LoggedIn or
            // SkippedAuth event navigates to the main pages again.
            IsFirstLogin = true;

            var subscriptionDisposers = new CompositeDisposable();
            // Replacing the SerialDisposable's content disposes the subscriptions of any earlier
            // Initialize call, so handlers are never registered twice.
            _disposer.Disposable = subscriptionDisposers;
            _masterDetailsPage = masterDetailsPage;

            // Every NavigationEvent, including those broadcast by this class, is applied on the UI
            // thread against the master-detail page given here.
            NavigationEvent
                .SubscribeOnUIThreadAsync(async navEvent => { await HandleNavigation(masterDetailsPage, navEvent); })
                .AddToCompositeDisposable(subscriptionDisposers);

            UserAlertEvent
                .SubscribeOnUIThread(async x =>
                {
                    // Without accept text the alert has a single button and CompletedAction gets
                    // false; with it, CompletedAction gets true only when the accept button was
                    // pressed.
                    if (string.IsNullOrEmpty(x.AcceptButtonText))
                    {
                        await _masterDetailsPage.DisplayAlert(x.Title, x.Message, x.CancelButtonText);
                        x.CompletedAction?.Invoke(false);
                    }
                    else
                    {
                        var ok = await _masterDetailsPage.DisplayAlert(x.Title, x.Message, x.AcceptButtonText,
                            x.CancelButtonText);
                        x.CompletedAction?.Invoke(ok);
                    }
                })
                .AddToCompositeDisposable(subscriptionDisposers);

            AuthenticationEvent
                .SubscribeOnUIThreadAsync(async loginEvent =>
                {
                    switch (loginEvent.EventType)
                    {
                        // A skipped login is treated like a login: both move to the main part of
                        // the app, but only the first time after Initialize; later events fall
                        // through to break.
                        case AuthenticationEventType.SkippedAuth:
                        case AuthenticationEventType.LoggedIn:
                            // if this is the first login flow, then nav to main part of the app.
                            if (IsFirstLogin)
                            {
                                IsFirstLogin = false;

                                // Pops to the root first so pages pushed onto the old stack, such
                                // as the login pages from ShowLoginPage, are gone before the stack
                                // is replaced.
                                await NavPage.PopToRootAsync(true);

                                // With product checking required the user lands on
                                // ProductCheckPage as the new root instead of the map, and the
                                // return skips the map navigation.
                                if (Settings.Settings.RequireProductCheck)
                                {
                                    new NavigationEvent
                                    {
                                        ClearModals = true,
                                        InstantiateNewNavigationStackWithPage = typeof(ProductCheckPage)
                                    }.Broadcast();

                                    return;
                                }

                                NavigateToSafetyMapPage();
                            }

                            break;
                        case AuthenticationEventType.LoggedOut:
                            // When login is required before the map, logging out shows the login
                            // choice again; otherwise the user stays put, except that one back
                            // step is taken when a FlightReportsPage is anywhere in the stack.
                            if (Settings.Settings.LogInBeforeSeeingMapPage)
                            {
                                await ShowLoginPage();
                            }
                            else
                            {
                                // If this page is showing, nav back to the root view.
                                if (NavPage.Navigation.NavigationStack.Any(x => x.GetType() == typeof(FlightReportsPage)))
                                {
                                    GoBack();
                                }
                            }

                            break;
                        case AuthenticationEventType.LoginRequested:
                            await ShowLoginPage();
                            break;

                        case AuthenticationEventType.VerifiedAccountRequested:
                            // Asks for a login first when nobody is logged in, and shows the
                            // verification page only to a logged-in user.
                            if (!UserService.Instance.IsLoggedIn())
                            {
                                await ShowLoginPage();
                            }
                            else
                            {
                                await ShowNeedsVerificationPage();
                            }

                            break;                            
                    }
                })
                .AddToCompositeDisposable(subscriptionDisposers);

            ActionSheetEvent
                .SubscribeOnUIThreadAsync(async actionSheet =>
                {
                    // The sheet is shown on the topmost modal when one is open, otherwise on the
                    // master-detail page.
                    Page mainDetailPage = _masterDetailsPage;
                    if (NavPage.Navigation.ModalStack.Count > 0)
                    {
                        mainDetailPage = NavPage.Navigation.ModalStack[NavPage.Navigation.ModalStack.Count - 1];
                    }
                    // The cancel button text is fixed as Cancel, and the destructive button is the
                    // DeleteActionItem description, or absent when that item is null.
                    var action = await mainDetailPage.DisplayActionSheet(actionSheet.Description, "Cancel", actionSheet.DeleteActionItem?.Description,
                        actionSheet.ActionItems.Select(y => y.Description).ToArray());

                    // The chosen text is matched back to an item by description, so descriptions
                    // must be unique: SingleOrDefault throws when two items match. Cancel or
                    // dismissal matches nothing and ends the handler below.
                    DisplaySheetItem actionToDo = actionSheet.ActionItems.SingleOrDefault(y => y.Description == action);

                    // The delete item is shown as the separate destructive button, so it is
                    // matched here and takes precedence over a regular item with the same
                    // description.
                    if (actionSheet.DeleteActionItem != null && action == actionSheet.DeleteActionItem.Description)
                    {
                        actionToDo = actionSheet.DeleteActionItem;
                    }

                    if (actionToDo == null)
                    {
                        return;
                    }

                    // The command runs only when it accepts the sheet's CommandParameter.
                    if (actionToDo.Action.CanExecute(actionSheet.CommandParameter))
                    {
                        actionToDo.Action.Execute(actionSheet.CommandParameter);
                    }
                })
                .AddToCompositeDisposable(subscriptionDisposers);
        }
        
        /// <summary>
        /// Unsubscribes all handlers while keeping the service usable; a later Initialize
        /// subscribes them again.
        /// </summary>
        public void Uninitialize() => _disposer.Disposable = null;

        /// <summary>
        /// Applies one event's flags in a fixed order: bar colour, pop to root, insert page, new
        /// stack, menu, clear modals, go back, then a modal push or a page push. A modal push
        /// returns early, so NavigateToPage is ignored when NavigateToModal is also set. Pages are
        /// created by reflection, with NavigateParams as the constructor argument when present.
        /// </summary>
        private async Task HandleNavigation(MasterDetailPage rootPage, NavigationEvent navEvent)
        {
            if (navEvent.TitleBarColor != null)
            {
                NavPage.BarBackgroundColor = Color.FromHex(navEvent.TitleBarColor);
            }

            if (navEvent.ResetNavigationStack)
            {
                await NavPage.PopToRootAsync(navEvent.AnimatePageTransition);
            }

            // The created page goes directly under NavPage.CurrentPage, so going back from the
            // current page lands on it.
            if (navEvent.InsertBeforeCurrentPage != null)
            {
                if (navEvent.NavigateParams != null)
                {
                    NavPage.Navigation.InsertPageBefore((Page)Activator.CreateInstance(navEvent.InsertBeforeCurrentPage, navEvent.NavigateParams), NavPage.CurrentPage);
                }
                else
                {
                    NavPage.Navigation.InsertPageBefore((Page)Activator.CreateInstance(navEvent.InsertBeforeCurrentPage), NavPage.CurrentPage);
                }
            }

            if (navEvent.InstantiateNewNavigationStackWithPage != null)
            {
                Page newRootNavPage;
                if (navEvent.NavigateParams != null)
                {
                    newRootNavPage = (Page)Activator.CreateInstance(navEvent.InstantiateNewNavigationStackWithPage, navEvent.NavigateParams);
                }
                else
                {
                    newRootNavPage = (Page)Activator.CreateInstance(navEvent.InstantiateNewNavigationStackWithPage);
                }

                // The old navigation page is replaced, not cleared: a new CustomNavigationPage
                // with the created root becomes the detail, and the master-detail page is made the
                // app's main page. Every later step of this event acts on the new NavPage.
                NavPage = new CustomNavigationPage(newRootNavPage);
                rootPage.Detail = NavPage;
                Application.Current.MainPage = rootPage;
            }

            if (navEvent.OpenMenuPage)
            {
                rootPage.IsPresented = true;
            }
            
            if (navEvent.OpenMenuPageFiltersOnly)
            {
                // Assumes the root page is a RootNavigationPage whose Master is a MenuPage, since
                // the casts throw otherwise; the menu opens showing only filters.
                rootPage.IsPresented = true;
                ((MenuPage) ((RootNavigationPage) rootPage).Master).ViewModel.ShowFilters = true;
                ((MenuPage) ((RootNavigationPage) rootPage).Master).ViewModel.ShowSettings = false;
            }

            if (navEvent.ClearModals)
            {
                // Pops and awaits one modal per pass until the modal stack is empty.
                while (HasModalsVisible())
                {
                    await NavPage.Navigation.PopModalAsync(navEvent.AnimatePageTransition);
                }
            }

            if (navEvent.GoBackOrClearLastModal)
            {
                if (HasModalsVisible())
                {
                    await NavPage.Navigation.PopModalAsync(navEvent.AnimatePageTransition);
                }
                else
                {
                    await NavPage.PopAsync(navEvent.AnimatePageTransition);
                }
            }
            
            if (navEvent.NavigateToModal != null)
            {
                // For modals the drawer is closed only when HideNavDraw is set, while a page push
                // below always closes it.
                if (navEvent.HideNavDraw)
                {
                    rootPage.IsPresented = false;
                }

                if (navEvent.NavigateParams != null)
                {
                    await NavPage.Navigation.PushModalAsync((Page)Activator.CreateInstance(navEvent.NavigateToModal, navEvent.NavigateParams), navEvent.AnimatePageTransition);
                }
                else
                {
                    await NavPage.Navigation.PushModalAsync((Page)Activator.CreateInstance(navEvent.NavigateToModal), navEvent.AnimatePageTransition);
                }

                return;
            }

            if (navEvent.NavigateToPage != null)
            {
                rootPage.IsPresented = false;
                if (navEvent.NavigateParams != null)
                {
                    // IsSuccessEditNavigation is honoured only when parameters are given.
                    if (navEvent.IsSuccessEditNavigation)
                    {
                        // this view type is inserted by the export buttons, so remove it before navigating back to the detail page.
                        RemoveExistingFlightReportDetailPage();
                    }
                    
                    await NavPage.PushAsync((Page)Activator.CreateInstance(navEvent.NavigateToPage, navEvent.NavigateParams), navEvent.AnimatePageTransition);
                }
                else
                {
                    await NavPage.PushAsync((Page)Activator.CreateInstance(navEvent.NavigateToPage), navEvent.AnimatePageTransition);
                }
            }
        }

        /// <summary>
        /// Removes only the last page whose exact type matches the detail page version chosen by
        /// the setting; subclasses are not matched, and nothing happens when none is found.
        /// </summary>
        private void RemoveExistingFlightReportDetailPage()
        {
            var detailPageType = Settings.Settings.UseV2FlightReportPage ? typeof(FlightReportDetailPageV2) : typeof(FlightReportDetailPage);
            var existingFlightReportDetailPage = NavPage.Navigation.NavigationStack.LastOrDefault(p => p.GetType() == detailPageType);
            if (existingFlightReportDetailPage != null)
            {
                NavPage.Navigation.RemovePage(existingFlightReportDetailPage);
            }
        }

        private bool HasModalsVisible()
        {
            return NavPage.Navigation.ModalStack.Count > 0;
        }

        /// <summary>
        /// Starts the login flow: a logged-out user either sees the login choice or, when login is
        /// optional, triggers a SkippedAuth event; a logged-in user triggers a LoggedIn event
        /// carrying the account. The AuthenticationEvent handler set up in Initialize then does the
        /// navigation.
        /// </summary>
        public async Task HandleAuthenticationOrBroadcastIfLoggedIn()
        {
            var needsAuth = Settings.Settings.LogInBeforeSeeingMapPage;
            if (!_userService.IsLoggedIn())
            {
                if (needsAuth)
                {
                    await ShowLoginPage();
                }
                else
                {
                    new AuthenticationEvent {EventType = AuthenticationEventType.SkippedAuth}.Broadcast();
                }
            }
            else
            {
                new AuthenticationEvent
                    {EventType = AuthenticationEventType.LoggedIn, Account = _userService.GetUserAccount()}
                    .Broadcast();
            }
        }

        /// <summary>
        /// Pushes directly onto the current NavPage without animation, not through a
        /// NavigationEvent; the product setting picks which choice page is used.
        /// </summary>
        private async Task ShowLoginPage()
        {
            // Always start out with the signin chooser, which will redirect us appropriately.
            if (!Settings.Settings.RequireProductCheck)
            {
                await NavPage.Navigation.PushAsync(new SigninChoicePage(this), false);
            }
            else
            {
                await NavPage.Navigation.PushAsync(new ProductSigninChoicePage(), false);
            }
        }

        private async Task ShowNeedsVerificationPage()
        {
            await NavPage.Navigation.PushAsync(new VerifiedAccountRequiredPage(), false);
        }
        
        public Color GetCurrentNavBarColor()
        {
            return NavPage.BarBackgroundColor;
        }

        /// <summary>
        /// Null when no page is shown.
        /// </summary>
        public Type CurrentPageType => CurrentPage?.GetType();

        /// <summary>
        /// Returns null when the current page is not a T.
        /// </summary>
        public T GetCurrentPage<T>() where T : Page
        {
            return CurrentPage as T;
        }
    }
}
