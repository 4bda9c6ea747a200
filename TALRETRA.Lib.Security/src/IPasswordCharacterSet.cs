/*
 * Declares a character pool and a method that draws one character using a supplied
 * RNGCryptoServiceProvider.
 */
using System.Security.Cryptography;

namespace TALRETRA.Lib.Security
{
    public interface IPasswordCharacterSet
    {
        char GetCharacter(RNGCryptoServiceProvider random);

        string Characters { get; }
    }
}
