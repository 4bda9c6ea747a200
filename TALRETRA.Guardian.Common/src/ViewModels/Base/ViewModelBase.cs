/*
 * Gives view models change notification that fires only on real changes, and a wrapper that marks
 * them busy around a network call and turns any failure into tracking and a user alert instead of
 * an exception. Derived classes override the virtual hooks as needed.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using TALRETRA.Guardian.Common.PubSub;

namespace TALRETRA.Guardian.Common.ViewModels.Base
{
    /// <summary>
    /// Base of the view models that report a busy state while they wait on the network.
    /// </summary>
    public abstract class ViewModelBase : NotifyPropertyChangedBase
    {
        private bool _isBusy;
        private string _busyMessage;

        public virtual event EventHandler<EventArgs> ItemsLoaded;
        public virtual event EventHandler<EventArgs> ItemInserted;
        public virtual event EventHandler<EventArgs> AllPagesLoaded;
        public virtual event EventHandler PageLoaded;

        public bool IsBusy
        {
            get => _isBusy;
            set => SetProperty(ref _isBusy, value);
        }

        public string BusyMessage
        {
            get => _busyMessage;
            set => SetProperty(ref _busyMessage, value);
        }

        public virtual Dictionary<string, string> PreservedData => null;

        public virtual void LoadItems(bool loadNewData = false)
        {
        }

        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            // Uses the type's default equality, so setting IsBusy to true twice raises only one
            // change and the second call returns false.
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }

            field = value;
            OnPropChanged(propertyName);
            return true;
        }

        protected void OnPropertyChangedManual(string propertyName) => OnPropChanged(propertyName);

        /// <summary>
        /// Runs the operation with IsBusy set; a failure is reported to the user instead of thrown.
        /// </summary>
        protected async Task PerformNetworkOperation(Func<Task> operation)
        {
            // Set before awaiting so bindings see the busy state during the call; the finally
            // clears it even when the operation throws.
            IsBusy = true;
            try
            {
                await operation();
            }
            catch (Exception ex) when (ex is HttpRequestException || ex is WebException || ex is TaskCanceledException)
            {
                // Network failures, including TaskCanceledException, which HttpClient also throws
                // on timeout, get the network-unavailable alert; the exception is swallowed so the
                // caller's await completes normally.
                new TrackErrorEvent("PerformNetworkOperation", ex, GetType().Name).Broadcast();
                new UserAlertEvent
                {
                    Title = TextResources.NetworkNotAvailableTitle,
                    Message = TextResources.NetworkNotAvailable
                }.Broadcast();
            }
            catch (Exception ex)
            {
                // Any other exception is tracked under the same event name and shown with the
                // generic error text.
                new TrackErrorEvent("PerformNetworkOperation", ex, GetType().Name).Broadcast();
                new UserAlertEvent
                {
                    Title = TextResources.GenericError_Title,
                    Message = TextResources.GenericError_Body
                }.Broadcast();
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
