using System.Threading.Tasks;

namespace TALRETRA.Guardian.Common.Themes;

/// <summary>
/// Gets the theme for the app
/// </summary>
public interface IAppThemeProvider
{
    /// <summary>
    /// Reads the operating system theme asynchronously.
    /// </summary>
    Task<Theme> GetOperatingSystemTheme();
}

public enum Theme
{
    Light,
    Dark
}
