/*
 * Mirrors the text, icon and busy flag of the topmost user message for one message view id. Attach
 * subscribes to TopmostUserMessageChangedEvent on the UI thread and copies only events whose
 * message carries this view's id. The subscription is kept in Subscriptions, so Attach can
 * subscribe again once that CompositeDisposable is null or disposed, and otherwise leaves a live
 * subscription alone. The Text and Icon setters also raise change notices for HasMessage, HasIcon
 * and IsVisible, which are computed from them. Disposing tells UserMessageService to drop this id
 * from its cache list.
 */
using TALRETRA.Guardian.Common.Extensions;
using TALRETRA.Guardian.Common.PubSub;
using TALRETRA.Guardian.Common.Services;
using System.Reactive.Disposables;

namespace TALRETRA.Guardian.Common.ViewModels
{
    /// <summary>
    /// Shows the topmost message UserMessageService holds for one message view.
    /// </summary>
    public class UserMessageVM : NotifyPropertyChangedBase
    {
        private readonly string _userMessageViewId;
        private string _text;
        private string _icon;
        private bool _isBusy;
        /// <summary>
        /// Starts true, so the view stays visible before any message arrives unless a binding turns
        /// this off.
        /// </summary>
        private bool _isUserMessageVisibleWithoutMessage = true;

        public UserMessageVM(string userMessageViewId)
        {
            _userMessageViewId = userMessageViewId;
            Attach();
        }

        /// <summary>
        /// Listens for message changes again after the view model was disposed.
        /// </summary>
        public void Attach()
        {
            if (Subscriptions == null || Subscriptions.IsDisposed)
            {
                Subscriptions = new CompositeDisposable();
            }
            else if (Subscriptions.Count > 0)
            {
                // A live subscription already exists, and subscribing again would apply each event
                // twice.
                return;
            }

            PubSubEventBase<TopmostUserMessageChangedEvent>.SubscribeOnUIThread(e =>
            {
                // Events for other view ids are ignored, so several message views can listen to
                // the same event.
                if (e.Message?.UserMessageViewId != _userMessageViewId)
                {
                    return;
                }

                Text = e.Message.Text;
                Icon = e.Message.Icon;
                IsBusy = e.Message.IsBusy;
            }).AddToCompositeDisposable(Subscriptions);
        }

        public string Text
        {
            get => _text;
            private set
            {
                _text = value;
                OnPropChanged();
                // HasMessage and IsVisible are computed from Text and have no setters, so their
                // notices must be raised here or bound views would not update.
                OnPropChanged(nameof(HasMessage));
                OnPropChanged(nameof(IsVisible));
            }
        }

        public string Icon
        {
            get => _icon;
            private set
            {
                _icon = value;
                OnPropChanged();
                OnPropChanged(nameof(HasIcon));
            }
        }

        public bool IsBusy
        {
            get => _isBusy;
            private set
            {
                _isBusy = value;
                OnPropChanged();
            }
        }

        public bool HasMessage => !string.IsNullOrEmpty(Text);

        public bool HasIcon => !string.IsNullOrEmpty(Icon);

        public bool IsUserMessageVisibleWithoutMessage
        {
            get => _isUserMessageVisibleWithoutMessage;
            set
            {
                _isUserMessageVisibleWithoutMessage = value;
                OnPropChanged();
                OnPropChanged(nameof(IsVisible));
            }
        }

        /// <summary>
        /// For example, Text "" with IsUserMessageVisibleWithoutMessage false gives false, while
        /// Text "Saving" gives true whatever the flag is.
        /// </summary>
        public bool IsVisible => HasMessage || IsUserMessageVisibleWithoutMessage;

        protected override void Dispose(bool isDisposing)
        {
            base.Dispose(isDisposing);
            if (isDisposing)
            {
                // Runs only on explicit disposal, after the base disposal has run.
                UserMessageService.Instance.RemoveUserMessageIdFromCacheList(_userMessageViewId);
            }
        }
    }
}
