/*
 * Code-behind for a XAML content page compiled at build time; its constructor only builds the page
 * from its markup.
 */
using TALRETRA.Guardian.Common.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace TALRETRA.Guardian.Common.Pages.Xaml
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FlyNowPageV3 : ContentPage
    {
        public FlyNowPageV3()
        {
            // Defined by the XAML-generated partial; code using named elements must run after this
            // call.
            InitializeComponent();

        }
    }
}
