/*
 * App colour theme. Dark is 0, so it is the default.
 */
namespace TALRETRA.Guardian.Common.Settings;

public enum AppTheme
{
    Dark,
    Light
}
