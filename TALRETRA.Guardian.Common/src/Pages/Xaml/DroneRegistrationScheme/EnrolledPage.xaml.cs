/*
 * Confirms enrolment; the QR code button's click handler sends the user on to the QR code page
 * through the shared navigation service.
 */
using System;
using TALRETRA.Guardian.Common.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TALRETRA.Guardian.Common.Pages.Xaml.DroneRegistrationScheme
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EnrolledPage : ContentPage
    {
        public EnrolledPage()
        {
            InitializeComponent();
        }

        private void QrCodeButton_OnClicked(object sender, EventArgs e)
        {
            NavigationService.Instance.NavigateToViewQrCodePage();
        }
    }
}
