/*
 * Binds a command and an optional parameter to a label that a delegate computes on each read of
 * Name, so the text reflects the state at that moment.
 */
using System;
using System.Windows.Input;

namespace TALRETRA.Guardian.Common.Models
{
    public class NamedCommand
    {
        private readonly Func<string> _name;

        public NamedCommand(Func<string> name, ICommand command, object commandParameter = null)
        {
            this._name = name;
            Command = command;
            CommandParameter = commandParameter;
        }

        public string Name => _name.Invoke();

        public ICommand Command { get; set; }

        public object CommandParameter { get; set; }
    }
}
