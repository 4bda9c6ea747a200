/*
 * Represents token kinds as bit flags and converts between those flags and their string names,
 * which match the constants in Names.
 */
using System;
using System.Collections.Generic;

namespace TALRETRA.Lib.Security {
	public static class TokenType {

		[Flags]
		public enum Flags : uint {
			None = 0,
			Default = 0,
			Client = 1U << 0,
			Organization = 1U << 1,
			User = 1U << 2,
			ApiKey = 1U << 3,
			Device = 1U << 4,
			OAuth = Client|Organization|User,
			/// <summary>
			/// Every bit is set, so HasFlag is true for each kind, including Device.
			/// </summary>
			All = 4294967295, //0xFFFFFFFF,
		}

		public static class Names {
			
			public const string Client = @"client";
			[System.Obsolete]
			public const string Organization = @"org";
			public const string User = @"user";
			public const string ApiKey = @"api-key";
			public const string Device = "device";
		}

		/// <summary>
		/// ORs in the flag for each name; an empty array yields None, repeats change nothing, and
		/// an unknown or null name throws ArgumentException.
		/// </summary>
		public static Flags NamesToFlags(params string[] names) {
			var flags = Flags.None;
			foreach (var flag in names) {
				switch (flag) {
					case "client":
						flags |= Flags.Client;
						break;
					case "user":
						flags |= Flags.User;
						break;
					case "api-key":
						flags |= Flags.ApiKey;
						break;
					case "org":
						flags |= Flags.Organization;
						break;
					case "device":
						flags |= Flags.Device;
						break;
					default:
						throw new ArgumentException(@"Unknown flag name", nameof(names));
				}
			}
			return flags;
		}

		/// <summary>
		/// Lazily yields the name of each set bit in a fixed order; unnamed bits are dropped, so
		/// NamesToFlags(FlagsToNames(All)) gives 31, not All.
		/// </summary>
		public static IEnumerable<string> FlagsToNames(Flags flags) {
			if (flags.HasFlag(Flags.Client)) {
				yield return "client";
			}
			if (flags.HasFlag(Flags.User)) {
				yield return "user";
			}
			if (flags.HasFlag(Flags.Organization)) {
				yield return "org";
			}
			if (flags.HasFlag(Flags.ApiKey)) {
				yield return "api-key";
			}
			if (flags.HasFlag(Flags.Device)) {
				yield return "device";
			}
		}
	}
}
