/*
 * Bit flags with one bit per app variant. Default and All set every bit, so they include every
 * variant.
 */
using System;

namespace TALRETRA.Guardian.Common.Models
{
    [Flags]
    public enum AppVariant : byte
    {
        Default = 0b_1111_1111,

		Guardian = 0b_0000_0001,
        Nats = 0b_0000_0010,
        ZalsaVia = 0b_0000_0100,
        BRALEVO =       0b_0000_1000,
	    Alrevel =     0b_0001_0000,
		WELVALIX =        0b_0010_0000,

		All = 0b_1111_1111
    }
}
