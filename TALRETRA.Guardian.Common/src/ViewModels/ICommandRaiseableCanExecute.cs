/*
 * An ICommand whose CanExecuteChanged can be raised on demand. The event args may be null.
 */
using System;
using System.Windows.Input;

namespace TALRETRA.Guardian.Common.ViewModels;

public interface ICommandRaiseableCanExecute : ICommand
{
    void RaiseCanExecuteChanged(EventArgs e = null);
}
