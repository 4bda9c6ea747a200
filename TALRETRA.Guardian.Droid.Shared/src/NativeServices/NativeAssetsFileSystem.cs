/*
 * Gives access to files bundled in the APK assets: a file-scheme base URL for web content, and
 * whole-file text reads through the asset manager.
 */
using TALRETRA.Guardian.Common.Interfaces;
using System.IO;
using Android.App;
using Android.Content.Res;

namespace TALRETRA.Guardian.Droid.Shared.NativeServices
{
    public class NativeAssetsFileSystem : INativeAssetsFileSystem
    {
        public string GetAssetsUrl()
        {
            return "file:///android_asset/";
        }

        public string ReadStringFromFile(string fileName)
        {
            AssetManager assetManager = Application.Context.Assets;
            // Disposing the reader also closes the asset stream it wraps.
            using (StreamReader sr = new StreamReader(assetManager.Open(fileName)))
            {
                return sr.ReadToEnd();
            }
        }
    }
}
