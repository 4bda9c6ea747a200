/*
 * Code-behind for one secondary menu list item; clicking its button publishes a
 * SecondaryMenuItemEvent on the UI thread, which the overlay handles by toggling the menu.
 */
using TALRETRA.Guardian.Common.PubSub;

namespace TALRETRA.Guardian.Common.Views
{
    public partial class SecondaryMenuListItemView
    {
        public SecondaryMenuListItemView()
        {
            InitializeComponent();
        }

        private async void Button_Clicked(object sender, System.EventArgs e)
        {
            // Close Secondary Menu
            await PubSubEventBase<SecondaryMenuItemEvent>.PublishOnUIThreadAsync(new SecondaryMenuItemEvent());
        }
    }
}
