/*
 * Declares a content page type that adds nothing to ContentPage.
 */
using Xamarin.Forms;

namespace TALRETRA.Guardian.Common.Pages.Code
{
    public class CustomContentPageNoBackBtn : ContentPage
    {
    }
}
