using System;
using Xamarin.Forms;

namespace TALRETRA.Guardian.Common.Pages.Xaml
{
    public partial class FlyNowPageV1 : ContentPage
    {
        /// <summary>
        /// A tap on a section heading closes the keyboard.
        /// </summary>
        private void TextTapped(object sender, EventArgs e)
        {
            HideKeyboard();
        }
    }
}
