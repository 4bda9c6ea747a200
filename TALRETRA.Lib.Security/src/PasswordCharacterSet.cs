using System.Security.Cryptography;

namespace TALRETRA.Lib.Security
{
    /// <summary>
    /// Picks one character per call from pairs in _characters, using a single random byte.
    /// </summary>
    public class PasswordCharacterSets : IPasswordCharacterSet
    {
        public char GetCharacter(RNGCryptoServiceProvider random)
        {
            char value;
            byte data = byte.MaxValue;
            byte[] data_array = new byte[1];

            // data starts at byte.MaxValue, which is above the limit, so at least one byte is
            // always drawn.
            while (data >= CharacterHighLimit)
            {
                random.GetBytes(data_array, 0, 1);
                data = data_array[0];
            }
            // The loop only ends on a byte below CharacterHighLimit, so every pair in Characters
            // can be chosen with the same chance. For example, 100 gives set 8 and offset 4.
            int set = data / MagicSetNumber;
            int lower_char_limit = set * MagicSetNumber;
            int character_offset = data - lower_char_limit;
            char character_lower = Characters[0 + (2 * set)];
            char character_upper = Characters[1 + (2 * set)];
            // Offsets in the first half pick the first character of the pair and the rest pick
            // the second. With data 100 this gives Characters[16].
            if (character_offset < (MagicSetNumber / 2))
                value = character_lower;
            else
                value = character_upper;
            return value;
        }

        public string Characters
        {
            get
            {
                return _characters;
            }
        }

        private static string _characters = "ðÐæÆåÅhHäÄöÖïÏëËçÇŋĿåÅéÉäÄöÖëËïÏüÜæÆøØüÜÿŸ";

        /// <summary>
        /// This must stay a multiple of MagicSetNumber (21 x 12 = 252) so that every set gets the
        /// full range of offsets.
        /// </summary>
        private static int CharacterHighLimit = 256 - (256 % (_characters.Length / 2));
        private static int MagicSetNumber = 256 / (_characters.Length / 2);
    }

    public partial class AlphaNumericCharacters : IPasswordCharacterSet
    {
        public char GetCharacter(RNGCryptoServiceProvider random)
        {
            return Characters[RandomNumber(0, Characters.Length - 1)];
        }

        public string Characters
        {
            get
            {
                return _characters;
            }
        }

        private static string _characters = "ABCDEFGHJKLMNPQRSTUVWXYZabcdefghjkmnopqrstuvwxyz@#[]0123456789";
    }
}
