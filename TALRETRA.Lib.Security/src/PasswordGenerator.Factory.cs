/*
 * Builds a generator around one character set. The one-set constructor passes the set on as a
 * one-element array to the array constructor of this partial class, then also keeps it in
 * Characters.
 */
using System.Text;
using System.Security.Cryptography;

namespace TALRETRA.Lib.Security
{
    public partial class PasswordGenerator : IPasswordGenerator
    {
        /// <summary>
        /// Gives the alphanumeric set by default. Passing true gives PasswordCharacterSets instead.
        /// </summary>
        public static IPasswordGenerator MakePasswordGenerator(bool specialChars = false)
        {
            IPasswordCharacterSet characters = new AlphaNumericCharacters();

            if (specialChars)
                characters = new PasswordCharacterSets();

            return new PasswordGenerator(characters);
        }

        public PasswordGenerator(IPasswordCharacterSet characters)
            : this(new[] { characters })
        {
            // Runs only after the chained constructor has finished.
            Characters = characters;
        }

        private IPasswordCharacterSet Characters { get; set; }
    }
}
