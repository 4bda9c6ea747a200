using System;
using System.Security.Cryptography;
using System.Linq;

namespace TALRETRA.Lib.Security {
	public class PasswordCharacterSet : IPasswordCharacterSet {
		public PasswordCharacterSet(string characters) {
			Characters = characters;
		}

		/// <summary>
		/// The byte is reduced modulo the set size. For sets whose size does not divide 256, the
		/// lower characters come up slightly more often: with 26 letters, 'a' through 'v' get 10
		/// chances in 256 and 'w' through 'z' get 9. An empty set throws on the division.
		/// </summary>
		public char GetCharacter(RNGCryptoServiceProvider random) {
			var bytes = new byte[1];
			random.GetBytes(bytes);
			return Characters[bytes[0] % Characters.Length];
		}

		public string Characters { get; }
	}

	public partial class PasswordGenerator : IPasswordGenerator {

		public static IPasswordCharacterSet Lowercase = new PasswordCharacterSet("abcdefghijklmnopqrstuvwxyz");
		public static IPasswordCharacterSet Uppercase = new PasswordCharacterSet("ABCDEFGHIJKLMNOPQRSTUVWXYZ");
		public static IPasswordCharacterSet Symbols = new PasswordCharacterSet("!%^&*()_-,./\\+=@#~");
		public static IPasswordCharacterSet Digits = new PasswordCharacterSet("1234567890");

		/// <summary>
		/// Factory signature that lets callers resolve a generator with a chosen list of sets.
		/// </summary>
		public delegate IPasswordGenerator Create(params IPasswordCharacterSet[] characterSets);

		private readonly IPasswordCharacterSet[] _charSets;

		/// <summary>
		/// The order of the sets only matters for the fixed slots filled first, and the final
		/// shuffle hides it.
		/// </summary>
		public PasswordGenerator(params IPasswordCharacterSet[] characterSets) {
			_charSets = characterSets;
		}

		/// <summary>
		/// Guarantees at least one character from every set. The length must be at least the number
		/// of sets, because each set claims one slot before the random fill.
		/// </summary>
		public string Generate(int charLength) {
			// With zero sets and a length above zero, the fill loop below divides by zero.
			if (charLength < _charSets.Length) {
				throw new ArgumentOutOfRangeException(nameof(charLength), "Cannot have more characters than sets.");
			}
			// Get our random character pool of correct size.
			var password = new char[charLength];
			// Use rngCsp for its better randomness over System.Random.
			using (var random = new RNGCryptoServiceProvider()) {
				var bytes = new byte[1];
				// Select one random character from each char set.
				for (var i = 0; i < _charSets.Length; i++) {
					password[i] = _charSets[i].GetCharacter(random);
				}

				// Create some actual random characters to really randomize.
				// Start at charSets.Length to avoid overwriting the guaranteed character placements.
				// We could shuffle after, but this is easier.
				for (var i = _charSets.Length; i < charLength; i++) {
					random.GetBytes(bytes);
					// The same modulo applies here, so with 3 sets the first gets 86 of 256 bytes
					// and the others 85.
					var index = bytes[0] % _charSets.Length;
					// This character set will be selected so many times that eventually requesting a minimum
					// one character of every set won't guarantee the password has a random placement of that character.
					password[i] = _charSets[index].GetCharacter(random);
				}

				// Shuffle the entire pool
				password = password.OrderBy(_ => { random.GetBytes(bytes); return bytes[0]; }).ToArray();
				// Build a new string and send it up.
				return new string(password);
			}
		}
	}
}
