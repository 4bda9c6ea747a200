using System;
using TALRETRA.Guardian.Common.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TALRETRA.Guardian.Common.Pages.Xaml
{
    /// <summary>
    /// Shown when an action needs a confirmed account; signing out lets the user sign in again
    /// once the account is confirmed.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VerifiedAccountRequiredPage : ContentPage
    {
        public VerifiedAccountRequiredPage()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, TextResources.VerifiedAccountRequiredPage_BackButton_Title);
        }

        private void LogoutButton_OnClicked(object sender, EventArgs e)
        {
            UserService.Instance.LogoutIfLoggedIn();
        }
    }
}
