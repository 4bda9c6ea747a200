/*
 * Drives a loading screen shown while authentication runs. It starts in the loading state with
 * localized text and listens to the authentication event stream. The first event that is neither a
 * login request nor a verified-account request broadcasts a navigation that clears modals and goes
 * back, then disposes the subscription set so later events are not handled. IsLoading and
 * LoadingText raise change notifications on every set, even when the value is unchanged.
 */
using System;
using System.Reactive.Disposables;
using TALRETRA.Guardian.Common.Extensions;
using TALRETRA.Guardian.Common.PubSub;
using TALRETRA.Lib.ResourceManagement;

namespace TALRETRA.Guardian.Common.ViewModels
{
    public partial class AuthenticationVM : NotifyPropertyChangedBase, IDisposable
    {
        private bool _isLoading;
        private string _loadingText;

        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                _isLoading = value;
                OnPropChanged();
            }
        }

        public string LoadingText
        {
            get => _loadingText;
            set
            {
                _loadingText = value;
                OnPropChanged();
            }
        }

        public AuthenticationVM()
        {
            IsLoading = true;
            LoadingText = TextResources.Authentication_Loading;
            // The set must exist before subscribing, because the new subscription is added to it
            // and the handler disposes it.
            Subscriptions = new CompositeDisposable();

            // The first authentication result ends this screen's subscription, so only one result
            // is ever handled.
            AuthenticationEvent.Subscribe(ev =>
                               {
                                   // Login and verified-account request events are ignored,
                                   // leaving the screen and its subscription in place.
                                   if (ev.EventType != AuthenticationEventType.LoginRequested
                                       && ev.EventType != AuthenticationEventType.VerifiedAccountRequested)
                                   {
                                       new NavigationEvent { ClearModals = true, GoBackOrClearLastModal = true }
                                          .Broadcast();

                                       Subscriptions.Dispose();
                                   }
                               })
                               .AddToCompositeDisposable(Subscriptions);
        }
    }
}
