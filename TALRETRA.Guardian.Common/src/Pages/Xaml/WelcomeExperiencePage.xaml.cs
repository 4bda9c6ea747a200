/*
 * Shows the welcome page, binding its XAML to a view model built on the shared
 * WelcomeExperienceService instance, and keeps the hardware back button from leaving it.
 */
using TALRETRA.Guardian.Common.ViewModels;
using TALRETRA.Guardian.Common.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TALRETRA.Guardian.Common.Pages.Xaml
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class WelcomeExperiencePage : ContentPage
	{
        WelcomePageVM _vm;

		public WelcomeExperiencePage ()
		{
			InitializeComponent ();
            _vm = new WelcomePageVM(WelcomeExperienceService.Instance);
            BindingContext = _vm;
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so Xamarin.Forms does not pop this
            // page.
            return true;
        }
    }
}
