/*
 * Closing the airspace alerts off warning stores a seen flag in the application properties, starts
 * saving them and closes the current page or last modal.
 */
using System.Windows.Input;
using TALRETRA.Guardian.Common.PubSub;
using Xamarin.Forms;

namespace TALRETRA.Guardian.Common.ViewModels
{
    public class AirspaceAlertsOffWarningVM : NotifyPropertyChangedBase
    {
        public AirspaceAlertsOffWarningVM()
        {
            CloseWindowCmd = new Command(() =>
            {
                // Add throws on an existing key, so an existing entry is overwritten through the
                // indexer.
                if (Application.Current.Properties.ContainsKey("AirspaceAlertsWarningSeen"))
                {
                    Application.Current.Properties["AirspaceAlertsWarningSeen"] = true;
                }
                else
                {
                    Application.Current.Properties.Add("AirspaceAlertsWarningSeen", true);
                }

                // The save is not awaited; navigation follows at once.
                Application.Current.SavePropertiesAsync();
                new NavigationEvent() { GoBackOrClearLastModal = true }.Broadcast();
            });
        }

        public ICommand CloseWindowCmd { get; set; }
    }
}
