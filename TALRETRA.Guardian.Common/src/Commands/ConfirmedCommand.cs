/*
 * Base for commands that ask before acting. Execute broadcasts a UserAlertEvent with OK and Cancel
 * buttons, and its CompletedAction runs the subclass's RunAsync only when the answer is true. A
 * failure in RunAsync is caught inside that callback and broadcast as a TrackErrorEvent, followed
 * by a second alert with the generic error text.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using TALRETRA.Guardian.Common.PubSub;

namespace TALRETRA.Guardian.Common.Commands
{
    /// <summary>
    /// Asks the user to confirm (through a UserAlertEvent) and runs the action only on OK.
    /// A failing action is tracked and reported with the generic error alert.
    /// </summary>
    public abstract class ConfirmedCommand : ICommand
    {
        private readonly string _title;
        private readonly string _message;

        protected ConfirmedCommand(string title, string message)
        {
            _title = title;
            _message = message;
        }

        /// <summary>
        /// CanExecute never changes, so subscribers are simply dropped.
        /// </summary>
        public event EventHandler CanExecuteChanged { add { } remove { } }

        public virtual bool CanExecute(object parameter) => true;

        public void Execute(object parameter)
        {
            new UserAlertEvent
            {
                Title = _title,
                Message = _message,
                AcceptButtonText = TextResources.ButtonText_OK,
                CancelButtonText = TextResources.ButtonText_Cancel,
                CompletedAction = async ok =>
                {
                    if (!ok)
                        return;
                    try
                    {
                        await RunAsync();
                    }
                    catch (Exception ex)
                    {
                        // GetType().Name is the concrete subclass name, for example
                        // SendPreFlightCheckCmd, so tracked errors can be told apart per command.
                        new TrackErrorEvent(GetType().Name, ex, GetType().Name).Broadcast();
                        new UserAlertEvent { Title = TextResources.GenericError_Title, Message = TextResources.GenericError_Body }.Broadcast();
                    }
                }
            }.Broadcast();
        }

        protected abstract Task RunAsync();
    }
}
