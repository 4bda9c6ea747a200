/*
 * Xamarin.Forms page that shows XAML-defined content bound to a view model the page creates for
 * itself.
 */
using TALRETRA.Guardian.Common.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TALRETRA.Guardian.Common.Pages.Xaml
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AirspaceAlertsOffWarning : ContentPage
    {
        /// <summary>
        /// Each page instance gets its own view model.
        /// </summary>
        AirspaceAlertsOffWarningVM _vm = new AirspaceAlertsOffWarningVM();
        public AirspaceAlertsOffWarning()
        {
            InitializeComponent();

            // Bindings declared in the XAML resolve against this view model.
            this.BindingContext = _vm;
        }
    }
}
