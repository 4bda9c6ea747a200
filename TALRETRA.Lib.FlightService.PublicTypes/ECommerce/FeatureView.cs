/*
 * Declares the data-section and action types that make up a feature view.
 */
namespace TALRETRA.Lib.FlightService.PublicTypes.ECommerce
{
    public class FeatureViewDataSection
    {
    }

    public class FeatureViewAction
    {
    }
}
