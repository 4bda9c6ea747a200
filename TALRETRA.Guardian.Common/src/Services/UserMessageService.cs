/*
 * Keeps a separate list of active user messages for each message view id and tells listeners which
 * message is on top. Incoming UserMessageEvents are handled on the scheduler given to Initialize:
 * a Default action adds a message, replacing one with the same id, and Hide removes one. Messages
 * with a TimeSpan remove themselves when a timer fires. The last entry of a view's list is its
 * topmost message, and each change is broadcast as a TopmostUserMessageChangedEvent.
 * _currentUserMessageViewId selects which list GetUserMessageCache returns, so it is set before
 * each list operation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Humanizer;
using TALRETRA.Guardian.Common.PubSub;

namespace TALRETRA.Guardian.Common.Services
{
    public class UserMessageService : IDisposable
    {
        public static UserMessageService Instance = new UserMessageService();

        /// <summary>
        /// Pairs a message with the subscriptions it owns, such as its expiry timer; disposing the
        /// entry cancels the timer.
        /// </summary>
        internal class EventEntry : IDisposable
        {
            public UserMessageEvent Message { get; set; }
            public CompositeDisposable Disposer { get; private set; } = new CompositeDisposable();

            public void Dispose()
            {
                Disposer?.Dispose();
                Disposer = null;
            }
        }

        public UserMessageEvent CurrentMessage { get; private set; }

        private readonly Dictionary<string, IList<EventEntry>> _userMessageCaches =
            new Dictionary<string, IList<EventEntry>>();

        private string _currentUserMessageViewId;
        private CompositeDisposable _disposer = new CompositeDisposable();
        private readonly SerialDisposable _newMessageSubscription = new SerialDisposable();
        private IScheduler _scheduler;

        protected UserMessageService()
        {
            // The message subscription is held in _disposer so Dispose also ends it.
            _disposer.Add(_newMessageSubscription);
        }

        public void Dispose()
        {
            _disposer?.Dispose();
            _disposer = null;
        }

        /// <summary>
        /// Must run before messages are handled; without a scheduler the Xamarin UI scheduler is
        /// used, and a second call replaces the earlier subscription.
        /// </summary>
        public void Initialize(IScheduler scheduler = null)
        {
            _scheduler = scheduler ?? XamarinUIScheduler.Current;

            _newMessageSubscription.Disposable = PubSubEventBase<UserMessageEvent>.SubscribeOn(OnNewMessage, _scheduler);
        }

        public void Uninitialize()
        {
            _newMessageSubscription.Disposable = null;
        }

        /// <summary>
        /// Returns the key of the first cache in the dictionary's enumeration, or null when no view
        /// has a cache yet.
        /// </summary>
        public string GetDefaultUserMessageViewId()
        {
            return _userMessageCaches.FirstOrDefault().Key;
        }

        public void RemoveUserMessageIdFromCacheList(string userMessageViewId)
        {
            _userMessageCaches.Remove(userMessageViewId);
        }
        
        private void OnNewMessage(UserMessageEvent message)
        {
            // Messages without a view id are dropped, which also keeps a null key away from the
            // dictionary, where it would throw.
            if(message.UserMessageViewId == null)
                return;
            
            _currentUserMessageViewId = message.UserMessageViewId;
            
            switch (message.Action)
            {
                case MessageAction.Default:
                    AddNewMessage(message);
                    break;
                case MessageAction.Hide:
                    RemoveMessage(message);
                    break;
                default:
                    // Any action other than Default and Hide throws.
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void RemoveMessage(UserMessageEvent message)
        {
            var existingEntry = GetUserMessageCache().FirstOrDefault(i => i.Message.Id == message.Id);
            if (existingEntry != null)
            {
                RemoveExpiredMessage(existingEntry, true);
            }
        }

        private void AddNewMessage(UserMessageEvent message)
        {
            var existingEntry = GetUserMessageCache().FirstOrDefault(i => i.Message.Id == message.Id);
            // An entry with the same id is dropped without notifying, so only the new message is
            // broadcast below.
            if (existingEntry != null)
            {
                RemoveExpiredMessage(existingEntry, false);
            }

            var entry = new EventEntry {Message = message};
            GetUserMessageCache().Add(entry);

            ChangeCurrentMessage(message);

            if (message.TimeSpan.HasValue)
            {
                entry.Disposer.Add(Observable.Timer(message.TimeSpan.Value, _scheduler)
                    .ObserveOn(_scheduler)
                    .Subscribe(i =>
                    {
                        // Points the shared view id back at this message's view before removing,
                        // since later messages may have changed it meanwhile.
                        _currentUserMessageViewId = message.UserMessageViewId;
                        RemoveExpiredMessage(entry, true);
                    }));
            }
        }

        private void RemoveExpiredMessage(EventEntry entry, bool notify)
        {
            GetUserMessageCache().Remove(entry);
            entry.Dispose();

            // After removal the new top is the last remaining entry of that view, or null when the
            // list is empty.
            var latest = GetUserMessageCache().Count > 0
                ? GetUserMessageCache()[GetUserMessageCache().Count - 1]
                : null;

            if (notify)
            {
                ChangeCurrentMessage(latest?.Message);
            }
        }
        
        private void ChangeCurrentMessage(UserMessageEvent message)
        {
            // Compared with ==, so sending the current message again broadcasts nothing.
            if (CurrentMessage == message)
                return;

            if (message == null)
            {
                // An empty-text message stands for no message, so listeners receive a value
                // instead of null.
                message = new UserMessageEvent(_currentUserMessageViewId) { Text = string.Empty };
            }

            CurrentMessage = message;
            new TopmostUserMessageChangedEvent(CurrentMessage).Broadcast();
        }

        private IList<EventEntry> GetUserMessageCache()
        {
            // Creates an empty list for a view the first time it is used; the recursive call then
            // finds it.
            if (_userMessageCaches.ContainsKey(_currentUserMessageViewId))
            {
                return _userMessageCaches[_currentUserMessageViewId];
            }
            else
            {
                _userMessageCaches.Add(_currentUserMessageViewId, new List<EventEntry>());
                return GetUserMessageCache();
            }
        }
    }
}
