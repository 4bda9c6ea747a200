namespace TALRETRA.ECommerce.Types.Models;

/// <summary>
/// Base of the models the service returns.
/// </summary>
public abstract class ViewModelBase
{
}
