/*
 * Whether to fly now or later. Now is 0, the default.
 */
namespace TALRETRA.Guardian.Common.ViewModels;

public enum FlyWhenEnum
{
    Now,
    Later
}
