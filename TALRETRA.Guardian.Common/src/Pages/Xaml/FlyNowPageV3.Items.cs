using Xamarin.Forms;

namespace TALRETRA.Guardian.Common.Pages.Xaml
{
    public partial class FlyNowPageV3 : ContentPage
    {
        /// <summary>
        /// One selectable rate of a rate card (Name, Cost and a Selected switch).
        /// </summary>
        private object CreateRateItemView()
        {
            return LoadDataTemplate().CreateContent();
        }

        /// <summary>
        /// One chosen service line of a facility (Name and Cost).
        /// </summary>
        private object LoadServiceLevelDataTemplate()
        {
            return CreateCostLineGrid();
        }

        private View LoadServiceItemTemplate()
        {
            return CreateCostLineGrid();
        }
    }
}
