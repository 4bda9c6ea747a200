using Xamarin.Forms.Xaml;

namespace TALRETRA.Guardian.Common.Views.Xaml
{
    /// <summary>
    /// The top of the start-flight page: the contact number and ICAO address the flight starts
    /// with, bound to the page's StartFlightViewModel.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StartFlightPageDefaultTop
    {
        public StartFlightPageDefaultTop()
        {
            InitializeComponent();
        }
    }
}
