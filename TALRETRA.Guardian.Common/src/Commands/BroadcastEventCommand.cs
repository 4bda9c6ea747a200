/*
 * Holds one event object from construction and rebroadcasts it whenever the command runs. Because
 * it can always run, it never needs to raise CanExecuteChanged, and the empty add/remove keep no
 * subscribers.
 */
using System;
using System.Windows.Input;
using TALRETRA.Guardian.Common.PubSub;

namespace TALRETRA.Guardian.Common.Commands
{
    /// <summary>
    /// Broadcasts the same event instance on every execution; the parameter is ignored.
    /// </summary>
    public class BroadcastEventCommand : ICommand
    {
        private readonly PubSubEventBaseBroadcast _event;

        public BroadcastEventCommand(PubSubEventBaseBroadcast broadcastEvent)
        {
            // A null event is rejected here, so Execute never has to check for it.
            _event = broadcastEvent ?? throw new ArgumentNullException(nameof(broadcastEvent));
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => _event.BroadcastEvent();
    }
}
