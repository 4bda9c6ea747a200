using Xamarin.Forms.Xaml;

namespace TALRETRA.Guardian.Common.Views.Xaml
{
    /// <summary>
    /// The regulations notice shown at the top of the flight plan form.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DefaultRegulationsPage
    {
        public DefaultRegulationsPage()
        {
            InitializeComponent();
        }
    }
}
