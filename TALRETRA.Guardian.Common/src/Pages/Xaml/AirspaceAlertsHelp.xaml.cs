/*
 * Xamarin.Forms page code-behind that loads its compiled XAML layout and then binds that layout to
 * a view model it owns.
 */
using TALRETRA.Guardian.Common.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TALRETRA.Guardian.Common.Pages.Xaml
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AirspaceAlertsHelp : ContentPage
    {
        /// <summary>
        /// Created once per page instance, so every page gets its own view model.
        /// </summary>
        private readonly AirspaceAlertsHelpVM _vm = new AirspaceAlertsHelpVM();
        public AirspaceAlertsHelp()
        {
            InitializeComponent();
            BindingContext = _vm;
        }
    }
}
