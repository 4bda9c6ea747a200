/*
 * Fetches the QR code bytes each time the page appears and shows them as an image, revealing the
 * share button only on success. On failure it tracks the error and puts a failure message in the
 * status label. The loading indicator is stopped in both cases.
 */
using System;
using System.IO;
using TALRETRA.Guardian.Common.PubSub;
using TALRETRA.Guardian.Common.Services;
using TALRETRA.Guardian.Common.Services.DroneRegistrationScheme;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TALRETRA.Guardian.Common.Pages.Xaml.DroneRegistrationScheme
{
    /// <summary>
    /// Shows the enrolment's QR code, fetched when the page opens, and lets the user share it.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewQRCodePage : ContentPage
    {
        public ViewQRCodePage()
        {
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                var qrCode = await DroneRegistrationSchemeService.Instance.ViewQRCode();
                // The factory makes a new stream over the same bytes each time the image source is
                // read, so the source can be loaded more than once.
                QRCodeImage.Source = ImageSource.FromStream(() => new MemoryStream(qrCode));
                StatusLabel.IsVisible = false;
                ShareButton.IsVisible = true;
            }
            catch (Exception ex)
            {
                new TrackErrorEvent("View QR code", ex, nameof(ViewQRCodePage)).Broadcast();
                StatusLabel.Text = TextResources.DroneRegistration_GettingQRCode_Failed;
            }
            // Reached after both success and failure, so the indicator never keeps spinning.
            LoadingIndicator.IsRunning = false;
            LoadingIndicator.IsVisible = false;
        }

        private async void ShareButton_OnClicked(object sender, EventArgs e)
        {
            await DependencyService.Get<IShareImageDialog>().Share(TextResources.DroneRegistration_ShareQRCode, "qrcode.png", QRCodeImage.Source);
        }
    }
}
