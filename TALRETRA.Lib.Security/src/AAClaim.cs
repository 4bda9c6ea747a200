/*
 * Creates claims whose issuer defaults to "aa". The two shortest constructors supply
 * DefaultIssuer, and the rest pass every argument unchanged to the matching Claim constructor.
 */
using System.Security.Claims;
using System.Security.Principal;
using System.Security.Cryptography;

namespace TALRETRA.Lib.Security {
	/// <summary>
	/// Custom claim type
	/// </summary>
	public class AAClaim : Claim {

		public const string DefaultIssuer = "aa";

		/// <summary>
		/// A null value type makes Claim record the value as a plain string.
		/// </summary>
		public AAClaim(string type, string value) : base(type, value, null, DefaultIssuer) {
		}

		public AAClaim(string type, string value, string valueType) : base(type, value, valueType, DefaultIssuer) {
		}

		public AAClaim(string type, string value, string valueType, string issuer) : base(type, value, valueType, issuer) {
		}

		public AAClaim(string type, string value, string valueType, string issuer, string originalIssuer) : base(type, value, valueType, issuer, originalIssuer) {
		}

		public AAClaim(string type, string value, string valueType, string issuer, string originalIssuer, ClaimsIdentity subject) : base(type, value, valueType, issuer, originalIssuer, subject) {
		}

	}
}
