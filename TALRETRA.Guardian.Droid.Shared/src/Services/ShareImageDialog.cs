/*
 * Shares an image through the Android share chooser. It loads the ImageSource into a Bitmap,
 * writes it as a PNG file to the public Downloads folder, then starts an ACTION_SEND chooser from
 * the current activity with a file URI.
 */
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Java.Interop;
using Java.IO;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using TALRETRA.Guardian.Common.Services;

namespace TALRETRA.Guardian.Droid.Shared.Services
{
    public class ShareImageDialog : Activity, IShareImageDialog
    {
        public async Task Share(string dialogTitle, string filename, ImageSource imageSource)
        {
            Intent intent = new Intent(Intent.ActionSend);
            intent.SetType("image/png");
            
            // This Activity instance serves only as the context for loading the image.
            StreamImagesourceHandler h = new StreamImagesourceHandler();
            using (Bitmap bitmap = await h.LoadImageAsync(imageSource, this))
            {                
                // The file name is joined to the Downloads folder name, so the image is written
                // directly inside the public Downloads directory.
                global::Java.IO.File path = global::Android.OS.Environment.GetExternalStoragePublicDirectory(global::Android.OS.Environment.DirectoryDownloads + global::Java.IO.File.Separator + filename);
                // FileMode.Create overwrites any existing file with the same name.
                using (var os = new System.IO.FileStream(path.AbsolutePath, System.IO.FileMode.Create))
                {
                    // PNG is lossless, so the quality value of 100 has no effect on the output.
                    await bitmap.CompressAsync(Bitmap.CompressFormat.Png, 100, os);                   
                }
                intent.PutExtra(Intent.ExtraStream, global::Android.Net.Uri.FromFile(path));                                        
                // The chooser is started from Xamarin.Essentials' current activity, not from this
                // instance.
                Xamarin.Essentials.Platform.CurrentActivity.StartActivity(Intent.CreateChooser(intent, dialogTitle));
            }           
        }
    }
}
