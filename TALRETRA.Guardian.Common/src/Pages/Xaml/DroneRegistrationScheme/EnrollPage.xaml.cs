/*
 * Drives the enrolment choice. Yes hides the choice layout, shows the enrolling layout, awaits
 * enrolment and navigates to the enrolled page. Any failure is broadcast and the layouts are
 * swapped back so the user can retry. No goes back, or to the safety map when there is no page to
 * return to.
 */
using System;
using TALRETRA.Guardian.Common.PubSub;
using TALRETRA.Guardian.Common.Services;
using TALRETRA.Guardian.Common.Services.DroneRegistrationScheme;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TALRETRA.Guardian.Common.Pages.Xaml.DroneRegistrationScheme
{
    /// <summary>
    /// Offers enrolment in the drone registration scheme; on success the enrolled page follows.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EnrollPage : ContentPage
    {
        public EnrollPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Records that the offer was shown as soon as the page appears, whatever the user then
            // picks.
            DroneRegistrationSchemeService.Instance.ShownEnroll = true;
        }

        private async void YesButton_OnClicked(object sender, EventArgs e)
        {
            // Swapping layouts before the await keeps the choice buttons out of reach while
            // enrolment runs.
            ChoiceLayout.IsVisible = false;
            EnrollingLayout.IsVisible = true;
            try
            {
                await DroneRegistrationSchemeService.Instance.Enroll();
                NavigationService.Instance.NavigateToEnrolledPage();
            }
            catch (Exception ex)
            {
                new TrackErrorEvent("Enroll", ex, nameof(EnrollPage)).Broadcast();
                new UserAlertEvent { Title = TextResources.GenericError_Title, Message = TextResources.GenericError_Body }.Broadcast();
                // Restores the buttons so the user can try again.
                ChoiceLayout.IsVisible = true;
                EnrollingLayout.IsVisible = false;
            }
        }

        private void NoButton_OnClicked(object sender, EventArgs e)
        {
            // Opened as the root of a new stack there is nothing to go back to.
            if (NavigationService.Instance.CanGoBack())
            {
                NavigationService.Instance.GoBack();
            }
            else
            {
                NavigationService.Instance.NavigateToSafetyMapPage();
            }
        }
    }
}
