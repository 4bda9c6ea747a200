/*
 * Wraps a setting so its key gains a suffix, for example "a" named "b" gives "a.b".
 */
namespace TALRETRA.Common.Interfaces.Settings
{
    public static class SettingInfoExtensions
    {
        public static ISettingInfo<T> Named<T>(this ISettingInfo<T> source, string name)
        {
            return new NameWrapper<T>(source, name);
        }
    }
}
