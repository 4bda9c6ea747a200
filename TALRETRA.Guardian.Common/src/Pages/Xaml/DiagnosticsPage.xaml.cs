/*
 * A Xamarin.Forms page that builds its diagnostics view model from services fetched through
 * DependencyService and shared singletons, and uses it as the page's binding context. The page
 * then passes gestures and lifecycle events to it: a completed pinch runs the log-email command, a
 * language picker change reports a culture change, and disappearing is forwarded.
 */
using System;
using TALRETRA.Guardian.Common.Models;
using TALRETRA.Guardian.Common.Services;
using TALRETRA.Guardian.Common.ViewModels;
using Xamarin.Forms;

namespace TALRETRA.Guardian.Common.Pages.Xaml
{
    public partial class DiagnosticsPage : ContentPage
    {
        #region Properties

        /// <summary>
        /// Backed by BindingContext, so the getter returns null whenever the context holds
        /// something other than a DiagnosticsVm.
        /// </summary>
        public DiagnosticsVm ViewModel { get => BindingContext as DiagnosticsVm; set => BindingContext = value; }

        #endregion

        #region Constructors

        public DiagnosticsPage()
        {
            // The binding context is set before InitializeComponent, so bindings declared in XAML
            // already have this view model as their source when they are created.
            ViewModel = new DiagnosticsVm(
                DependencyService.Get<Interfaces.IDeviceDetailsService>(DependencyFetchTarget.GlobalInstance),
                DependencyService.Get<Interfaces.IClipboardService>(DependencyFetchTarget.GlobalInstance),
                LoggingService.Instance,
                UserService.Instance,
                DependencyService.Get<IPushNotificationService>(DependencyFetchTarget.GlobalInstance),
                LocalStorageService.Instance);

            InitializeComponent();
        }

        #endregion

        #region Event Handlers
        private void OnPinchUpdated(object sender, PinchGestureUpdatedEventArgs e)
        {
            // Pinch events fire repeatedly while the fingers move; acting only on Completed runs
            // the command once per gesture.
            if (e.Status == GestureStatus.Completed)
            {
                ViewModel.ShowLogEmailCmd.Execute(null);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Runs after the base handler, so the page's own disappearing handling comes first.
            ViewModel.OnDisappearing();
        }

        private void LanguagePicker_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            ViewModel.OnCultureChanged();
        }
        #endregion
    }
}
