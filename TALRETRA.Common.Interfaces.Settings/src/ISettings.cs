/*
 * Declares a typed lookup of a setting's value from its description.
 */
namespace TALRETRA.Common.Interfaces.Settings
{
    public interface ISettings
    {
        T GetSetting<T>(ISettingInfo<T> setting);
    }
}
