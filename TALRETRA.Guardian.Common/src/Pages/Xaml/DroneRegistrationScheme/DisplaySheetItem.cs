using System.Windows.Input;

namespace TALRETRA.Guardian.Common.Pages.Xaml.DroneRegistrationScheme
{
    /// <summary>
    /// One choice of an action sheet (ActionSheetEvent): the text shown and the command run when
    /// it is picked.
    /// </summary>
    public class DisplaySheetItem
    {
        public string Description { get; set; }

        public ICommand Action { get; set; }
    }
}
