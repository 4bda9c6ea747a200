/*
 * Wraps an awaited action as an ICommand. Both the plain and the parameterised versions keep an
 * _isExecuting flag that ExecuteAsync sets before awaiting and clears in finally, raising
 * CanExecuteChanged each time so bound controls disable and re-enable. The ICommand.Execute path
 * starts ExecuteAsync without awaiting it. It hands any exception to onException or, by default,
 * to TrackError, which broadcasts a TrackErrorEvent.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using TALRETRA.Guardian.Common.Extensions;
using TALRETRA.Guardian.Common.PubSub;

namespace TALRETRA.Guardian.Common.Commands
{
    /// <summary>
    /// Runs an awaitable action; while it runs CanExecute is false, so a second tap does nothing.
    /// Exceptions go to onException when one is given, otherwise to a TrackErrorEvent.
    /// </summary>
    public class AsyncCommand : IAsyncCommand
    {
        private readonly Func<Task> _execute;
        private readonly Func<bool> _canExecute;
        private readonly Action<Exception> _onException;
        private bool _isExecuting;

        public AsyncCommand(Func<Task> execute, Func<bool> canExecute = null, Action<Exception> onException = null)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
            _onException = onException;
        }

        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// False while a run is in progress; otherwise the optional predicate decides, and with no
        /// predicate the answer is true.
        /// </summary>
        public bool CanExecute() => !_isExecuting && (_canExecute?.Invoke() ?? true);

        public async Task ExecuteAsync()
        {
            if (!CanExecute())
                return;
            try
            {
                // Set before the first await, so a second call arriving while the action runs
                // finds CanExecute false and returns at once.
                _isExecuting = true;
                RaiseCanExecuteChanged();
                await _execute();
            }
            finally
            {
                // Cleared in finally so a throwing action does not leave the command disabled for
                // good; the exception still propagates to whoever awaited ExecuteAsync.
                _isExecuting = false;
                RaiseCanExecuteChanged();
            }
        }

        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);

        bool ICommand.CanExecute(object parameter) => CanExecute();

        /// <summary>
        /// Starts the run without awaiting it; failures go to the handler passed to
        /// FireAndForgetSafeAsync, which is onException when set and TrackError otherwise.
        /// </summary>
        void ICommand.Execute(object parameter) => ExecuteAsync().FireAndForgetSafeAsync(_onException ?? TrackError);

        internal static void TrackError(Exception ex) => new TrackErrorEvent("AsyncCommand.Execute", ex, nameof(AsyncCommand)).Broadcast();
    }

    public class AsyncCommand<T> : IAsyncCommand<T>
    {
        private readonly Func<T, Task> _execute;
        private readonly Func<T, bool> _canExecute;
        private readonly Action<Exception> _onException;
        private bool _isExecuting;

        public AsyncCommand(Func<T, Task> execute, Func<T, bool> canExecute = null, Action<Exception> onException = null)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
            _onException = onException;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(T parameter) => !_isExecuting && (_canExecute?.Invoke(parameter) ?? true);

        public async Task ExecuteAsync(T parameter)
        {
            if (!CanExecute(parameter))
                return;
            try
            {
                _isExecuting = true;
                RaiseCanExecuteChanged();
                await _execute(parameter);
            }
            finally
            {
                _isExecuting = false;
                RaiseCanExecuteChanged();
            }
        }

        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);

        /// <summary>
        /// A parameter of another type, or null, becomes default(T), for example null for a
        /// reference type or 0 for int, before the predicate sees it.
        /// </summary>
        bool ICommand.CanExecute(object parameter) => CanExecute(parameter is T p ? p : default);

        void ICommand.Execute(object parameter) =>
            ExecuteAsync(parameter is T p ? p : default).FireAndForgetSafeAsync(_onException ?? AsyncCommand.TrackError);
    }
}
