using Xamarin.Forms.Xaml;

namespace TALRETRA.Guardian.Common.Views.Xaml
{
    /// <summary>
    /// The app-wide colours, images, converters, styles and style classes (Settings.AppResources,
    /// merged into the application's resources at start).
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Resources
    {
        public Resources()
        {
            InitializeComponent();
        }
    }
}
