/*
 * Reports the system theme from the device's night-mode configuration: Dark when night mode is on,
 * otherwise Light. Versions before Froyo always return Light.
 */
using System.Threading.Tasks;
using TALRETRA.Guardian.Common.Themes;
using Android.Content.Res;
using Android.OS;
using Xamarin.Essentials;

namespace TALRETRA.Guardian.Droid.Shared.Themes
{
    public class AppThemeProviderDroid : IAppThemeProvider
    {
        public Task<Theme> GetOperatingSystemTheme()
        {
            if (Build.VERSION.SdkInt < BuildVersionCodes.Froyo)
            {
                return Task.FromResult(Theme.Light);
            }

            // Masking with NightYes leaves either NightYes or zero. Zero, which covers NightNo and
            // undefined modes, falls to the default branch and returns Light.
            var currentFlags = Platform.AppContext.Resources.Configuration.UiMode & UiMode.NightYes;
            switch (currentFlags)
            {
                case UiMode.NightYes:
                    return Task.FromResult(Theme.Dark);
                default:
                    return Task.FromResult(Theme.Light);
            }
        }
    }
}
