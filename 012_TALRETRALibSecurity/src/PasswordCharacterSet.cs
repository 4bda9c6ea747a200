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
            // The loop only ends on a byte from 0 to 247, so set is 0 to 7 and only the first 16
            // characters, taken as pairs, can be chosen. For example, 100 gives set 3 and offset
            // 7.
            int set = data / MagicSetNumber;
            int lower_char_limit = set * MagicSetNumber;
            int character_offset = data - lower_char_limit;
            char character_lower = Characters[0 + (2 * set)];
            char character_upper = Characters[1 + (2 * set)];
            // Offsets 0 to 15 pick the first character of the pair and 16 to 30 pick the second.
            // With data 100 this gives Characters[6].
            if (character_offset <= (MagicSetNumber / 2))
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
        /// This must stay a multiple of MagicSetNumber (8 x 31 = 248) so that every set gets the
        /// full range of offsets.
        /// </summary>
        private static int CharacterHighLimit = 248;
        private static int MagicSetNumber = 31;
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
