/*
 * Shares a Xamarin.Forms ImageSource under a file name, with a dialog title.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace TALRETRA.Guardian.Common.Services;

public interface IShareImageDialog
{
    Task Share(string dialogTitle, string filename, ImageSource imageSource);
}
