/*
 * Flag enum in which each specific orientation also sets its base bit. For example, PortraitUp is
 * 4 | 1 = 5, and LandscapeLeft is 16 | 2 = 18.
 */
using System;

namespace XLabs.Enums
{
    [Flags]
    public enum Orientation
    {
        None = 0,
        Portrait = 1,
        Landscape = 2,
        PortraitUp = 4 | Portrait,
        PortraitDown = 8 | Portrait,
        LandscapeLeft = 16 | Landscape,
        LandscapeRight = 32 | Landscape,
    }
}
