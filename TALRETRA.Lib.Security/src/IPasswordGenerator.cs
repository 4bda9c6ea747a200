/*
 * Declares one Generate method that returns a password string of the requested character length.
 */
namespace TALRETRA.Lib.Security
{
    public interface IPasswordGenerator
    {
        string Generate(int charLength);
    }
}
