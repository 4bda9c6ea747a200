/*
 * Wraps a rate card view model with a visibility flag that defaults to visible.
 */
using TALRETRA.Guardian.Common.Models.ECommerce;

namespace TALRETRA.Guardian.Common.Models
{
    public class FacilityRateCardViewModel : BaseRateCard
    {
        public RateCardViewModel RateCard { get; set; }
        public bool IsVisible { get; set; } = true;
    }
}
