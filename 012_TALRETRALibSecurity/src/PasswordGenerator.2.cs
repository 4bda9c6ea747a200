using System.Text;
using System.Security.Cryptography;

namespace TALRETRA.Lib.Security
{
    public class PasswordGenerator : IPasswordGenerator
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
        {
            Characters = characters;
        }

        /// <summary>
        /// Returns between 1 and 31 characters, one GetCharacter call for each.
        /// </summary>
        public string Generate(int charLength)
        {
            StringBuilder builder = new StringBuilder();
            RNGCryptoServiceProvider randon = new RNGCryptoServiceProvider();

            const int MaxPasswordLength = 31;
            const int MinPasswordLength = 1;

            // Lengths of zero or less come out as one character, and anything over 31 comes out as
            // 31.
            if (charLength <= MinPasswordLength)
                charLength = MinPasswordLength;
            if (charLength > MaxPasswordLength)
                charLength = MaxPasswordLength;

            for (int i = 0; i < charLength; i++)
                builder.Append(Characters.GetCharacter(randon));

            return builder.ToString();
        }

        private IPasswordCharacterSet Characters { get; set; }
    }
}
