/*
 * Binds the XAML layout to a new ExternalResourcesVm created with each page instance.
 */
using TALRETRA.Guardian.Common.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TALRETRA.Guardian.Common.Pages.Xaml
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExternalResourcesPage : ContentPage
    {
        public ExternalResourcesPage()
        {
            InitializeComponent();
            BindingContext = new ExternalResourcesVm();
        }
    }
}
