using Xamarin.Forms;

namespace TALRETRA.Guardian.Common.Pages.Xaml
{
    public partial class FlightReportDetailPageV2 : ContentPage
    {
        /// <summary>
        /// One service line of a facility card (Name and Cost of the item).
        /// </summary>
        private View CreateFacilityItemView()
        {
            return (View)CreateCostLineTemplate().CreateContent();
        }

        private sealed class ServiceItemTemplate
        {
            internal object LoadDataTemplate()
            {
                return CreateCostItemTemplate().CreateContent();
            }
        }
    }
}
