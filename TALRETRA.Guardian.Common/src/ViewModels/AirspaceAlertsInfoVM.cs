/*
 * Provides a single continue command for the airspace alerts info screen, which closes the current
 * page or last modal by broadcasting a navigation event.
 */
using System.Windows.Input;
using TALRETRA.Guardian.Common.PubSub;
using Xamarin.Forms;

namespace TALRETRA.Guardian.Common.ViewModels
{
    public class AirspaceAlertsInfoVM : NotifyPropertyChangedBase
    {
        public ICommand ContinueCmd { get; set; }

        public AirspaceAlertsInfoVM()
        {
            ContinueCmd = new Command((x) =>
            {
                new NavigationEvent() { GoBackOrClearLastModal = true }.Broadcast();
            });
        }
    }
}
