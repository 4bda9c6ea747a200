using System.Threading.Tasks;
using System.Windows.Input;

namespace TALRETRA.Guardian.Common.Commands
{
    // Summary:
    //     Defines a command.
    public interface IAsyncCommand : ICommand
    {
        // Summary:
        //     Determines whether this System.Windows.Input.ICommand can execute in its current
        //     state.
        // Returns:
        //     true if this command can be executed; otherwise, false.
        bool CanExecute();

	    /// <summary>
	    /// Awaitable form of ICommand's Execute, taking no parameter.
	    /// </summary>
	    Task ExecuteAsync();
    }

	/// <summary>
	/// T is contravariant, so a command for a base type can serve a derived parameter type.
	/// </summary>
	public interface IAsyncCommand<in T> : ICommand
	{
		// Summary:
		//     Determines whether this System.Windows.Input.ICommand can execute in its current
		//     state.
		// Returns:
		//     true if this command can be executed; otherwise, false.
		bool CanExecute(T parameter);

		Task ExecuteAsync(T parameter);
	}
}
