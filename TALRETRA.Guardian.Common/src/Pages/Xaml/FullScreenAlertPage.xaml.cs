/*
 * Builds a full-screen alert page from a navigation state dictionary. It picks the view model from
 * either a flight instruction or an alert type, blocks the back button while an instruction is
 * unaccepted, and tightens its layout on small screens.
 */
using System;
using System.Collections.Generic;
using TALRETRA.Guardian.Common.ViewModels;
using Xamarin.Forms.Xaml;

namespace TALRETRA.Guardian.Common.Pages.Xaml
{
    /// <summary>
    /// Full Screen Alert Page
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FullScreenAlertPage
    {
        private FlightPlanSummaryVm _summary;
        private DateTime? _received;
        private Services.Instructions.FlightInstructionModel _instruction;
        private FullScreenAlertType _alertType;

        public FullScreenAlertPage(Dictionary<string, object> state)
        {
			// The indexer throws if the "FlightPlanSummaryVm" key is absent, while a value of
			// another type just becomes null.
			_summary = state["FlightPlanSummaryVm"] as FlightPlanSummaryVm;

			object receivedObj;
            // A missing "Received" key, or a value that isn't a DateTime, leaves _received null.
            state.TryGetValue("Received", out receivedObj);
            _received = receivedObj as DateTime?;

			object instructionObj;
			state.TryGetValue("FlightInstruction", out instructionObj);
			_instruction = instructionObj as Services.Instructions.FlightInstructionModel;

            InitializeComponent();

            if (_instruction != null)
            {
				BindingContext = new FullScreenAlertVm(_instruction, _summary)
				{
					AlertExpiredReceived = _received
				};
			}
            else
            {
				// With no "AlertType" key, _alertType keeps the enum's default value; a value of
				// another type makes the cast throw.
				if (state.TryGetValue("AlertType", out var alertTypeObj))
                {
                    _alertType = (FullScreenAlertType)alertTypeObj;
                }
                
				BindingContext = new FullScreenAlertVm(_alertType, _summary)
				{
					AlertExpiredReceived = _received
				};
            }
        }

        protected override bool OnBackButtonPressed()
        {
            var ctx = BindingContext as FlightInstructionVm;
            // Returning true consumes the press, so an unaccepted instruction can't be dismissed
            // with Back.
            if (ctx?.Instruction != null && ctx.Instruction.Accepted != true)
            {
                return true;
            }

            return base.OnBackButtonPressed();
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // Area threshold in layout units: 360×550 = 198,000 switches to the compact sizes,
            // while 400×600 = 240,000 doesn't.
            if (width * height < 200000)
            {
                warningImage.HeightRequest = 50;
                flightInstructionTitleLabel.FontSize = 16;
                receivedAlertFromLabel.FontSize = 16;
                rootStackLayout.Padding = Settings.AAStyles.ModalPagePaddingThin;
                rootStackLayout.Spacing = 8;
                youMustAckLabel.Padding = 0;
            }
        }
    }
}
