/*
 * Flags per platform; Default and All set every bit, covering Android and iOS.
 */
using System;

namespace TALRETRA.Guardian.Common.Models
{
	[Flags]
	public enum DeviceType : byte
	{
		Default = 0b_1111_1111,
		Android = 0b_0000_0001,
		Ios = 0b_0000_0010,
		All = 0b_1111_1111
	}
}
