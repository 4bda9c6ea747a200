using TALRETRA.Guardian.Common.Pages.Code;

namespace TALRETRA.Guardian.Common.Services.Client;

/// <summary>
/// RootPageInitialized lets callers check the root page exists before navigating.
/// </summary>
public interface INavigationService
{
    bool RootPageInitialized { get; }
    CustomNavigationPage NavPage { get; }
    bool CanGoBack();

    /// <summary>
    /// Use this method to go back one step, e.g. in Xamarin.Forms.Shell this will trigger GoBack on Shell
    /// </summary>
    void GoBack();

    /// <summary>
    /// Use this method only for cases where the destination route is dependent on entries in the navigation stack
    /// e.g. to go to safety map pages
    /// </summary>
    void NavigateToSafetyMapPage();
    /// <summary>
    /// clearBackStack chooses whether earlier pages remain reachable by going back.
    /// </summary>
    void NavigateToEnrollPage(bool clearBackStack);
    void NavigateToEnrolledPage();
    void NavigateToViewQrCodePage();
    /// <summary>
    /// The point-of-contact phone number is passed through to the start flight page.
    /// </summary>
    void NavigateToStartFlightPage(string flightPlanId, string pocPhoneNumber);
}
