/*
 * IFeature gives a toggle's name and default, and IFeatureToggle exposes its live enabled state
 * and a Toggle call.
 */
namespace TALRETRA.Guardian.Common.Features
{
    public interface IFeature
    {
        bool DefaultValue { get; }
        string Name { get; }
        string DisplayName { get; }
    }

    public interface IFeatureToggle
    {
        string Name { get; }
        string DisplayName { get; }

        bool IsEnabled { get; set; }
        bool Toggle();
    }
}
