using System.Security.Cryptography;

namespace TALRETRA.Lib.Security
{
    public partial class AlphaNumericCharacters
    {
        /// <summary>
        /// A uniformly chosen number from min to max, both included.
        /// </summary>
        private static int RandomNumber(int min, int max)
        {
            return RandomNumberGenerator.GetInt32(min, max + 1);
        }
    }
}
