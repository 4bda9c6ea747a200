/*
 * Shows one flight instruction: the constructor takes it from a passed-in state dictionary, and
 * each appearance binds a fresh view model built from it.
 */
using System;
using System.Collections.Generic;
using TALRETRA.Guardian.Common.Pages.Xaml;
using TALRETRA.Guardian.Common.Services.Instructions;
using TALRETRA.Guardian.Common.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TALRETRA.Guardian.Common.Pages.Xaml
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FlightInstructionPage : ContentPage
    {
        private readonly FlightInstructionModel _instruction;

        public FlightInstructionPage(Dictionary<string, object> state)
        {
            // A missing FlightInstruction key is reported by broadcasting a tracked error event
            // that names this page.
            if (!state.ContainsKey("FlightInstruction"))
                new PubSub.TrackErrorEvent("FlightInstructionPage.Create",
                    new ArgumentNullException(nameof(state), "Flight instruction not present"), nameof(FlightInstructionPage),
                    null).Broadcast();

            // The as cast leaves _instruction null when the stored value is of another type.
            _instruction = state["FlightInstruction"] as FlightInstructionModel;
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // This runs on every appearance, so each return to the page binds a new view model
            // over the same instruction.
            BindingContext = new FlightInstructionVm(_instruction);
        }
    }
}
