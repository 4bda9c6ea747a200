/*
 * Platform access to bundled assets: their base URL and a file's text.
 */
namespace TALRETRA.Guardian.Common.Interfaces
{
    public interface INativeAssetsFileSystem
    {
        string GetAssetsUrl();
        string ReadStringFromFile(string fileName);
    }
}
