/*
 * Wraps NavigationPage and passes the root page straight to the base constructor.
 */
using Xamarin.Forms;

namespace TALRETRA.Guardian.Common.Pages.Code
{
    public class CustomNavigationPage : NavigationPage
    {
        public CustomNavigationPage(Page root) : base(root)
        {
        }
    }
}
