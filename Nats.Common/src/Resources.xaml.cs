/*
 * A Xamarin.Forms page whose content is built from its paired XAML markup.
 */
using Xamarin.Forms;

namespace Nats.Common
{
    public partial class Resources : ContentPage
    {
        public Resources()
        {
            // Loads the XAML-declared layout.
            InitializeComponent();
        }
    }
}
