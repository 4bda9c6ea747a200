using Xamarin.Forms.Xaml;

namespace TALRETRA.Guardian.Common.Views
{
    /// <summary>
    /// One received airspace alert (an AirspaceAlertItemVM) in a plan's alert history.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AlertHistoryListItemView
    {
        public AlertHistoryListItemView()
        {
            InitializeComponent();
        }
    }
}
