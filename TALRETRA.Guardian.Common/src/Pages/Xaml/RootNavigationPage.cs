using Xamarin.Forms;

namespace TALRETRA.Guardian.Common.Pages.Xaml
{
    /// <summary>
    /// The app's master-detail root: Master is the MenuPage, Detail the CustomNavigationPage that
    /// NavigationService drives. Marker type so that NavigationService can reach the MenuPage.
    /// </summary>
    public class RootNavigationPage : MasterDetailPage
    {
    }
}
