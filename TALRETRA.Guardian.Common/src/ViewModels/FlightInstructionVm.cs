/*
 * Wraps one flight instruction for a response form. The accept and reject commands send the reply
 * through FlightService.Instance, replace Instruction with the returned model, and broadcast
 * InstructionRespondedToEvent. The Instruction and IsLoading setters also raise notifications for
 * the computed ShowResponseForm and Acknowledged properties. Any failure is broadcast as a
 * TrackErrorEvent and clears the loading flag. Accepting navigates back afterwards, while
 * rejecting stays on the page.
 */
using TALRETRA.Guardian.Common.PubSub;
using TALRETRA.Guardian.Common.Services.Flight;
using TALRETRA.Guardian.Common.Services.Instructions;
using TALRETRA.Guardian.Common.Settings;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace TALRETRA.Guardian.Common.ViewModels
{
    public class FlightInstructionVm : NotifyPropertyChangedBase
    {
        private FlightInstructionModel _instruction;
        private bool _isLoading;
        private string _processMessage;

        public FlightInstructionVm(FlightInstructionModel instruction)
        {
            Instruction = instruction;
        }

        public FlightInstructionModel Instruction
        {
            get => _instruction;
            set
            {
                _instruction = value;
                OnPropChanged(nameof(Instruction));
                // ShowResponseForm and Acknowledged are computed from Instruction, so bindings to
                // them refresh only through these extra notifications.
                OnPropChanged(nameof(ShowResponseForm));
                OnPropChanged(nameof(Acknowledged));
            }
        }

        /// <summary>
        /// Example: once AcknowledgedAt is set, or while a request is running, this is false and
        /// the form is hidden.
        /// </summary>
        public bool ShowResponseForm => Instruction != null && !Acknowledged && !IsLoading;

        public bool Acknowledged => Instruction?.AcknowledgedAt != null;
        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                _isLoading = value;
                OnPropChanged(nameof(IsLoading));
                // ShowResponseForm also depends on IsLoading, so it is notified here too.
                OnPropChanged(nameof(ShowResponseForm));
            }
        }
        public string ProcessMessage
        {
            get => _processMessage;
            set
            {
                _processMessage = value;
                OnPropChanged(nameof(ProcessMessage));
            }
        }

        public ICommand AcceptCmd => new Command(async () =>
        {
            ProcessMessage = TextResources.FlightInstruction_ProcessingMessage_Responding;
            // Setting this hides the response form while the request runs.
            IsLoading = true;
            try
            {
                Instruction = await FlightService.Instance.AcceptFlightInstruction(Instruction?.Id);

                ProcessMessage = TextResources.FlightInstruction_ProcessingMessage_Responded;
                IsLoading = false;

                new InstructionRespondedToEvent(Instruction).Broadcast();
                // Navigates back only after the event has been broadcast.
                GoBackCmd.Execute(null);
            }
            catch (Exception ex)
            {
                new TrackErrorEvent("AcceptingFlightInstruction", ex, nameof(FlightInstructionVm)).Broadcast();
                // On error, ProcessMessage keeps the responding text; only the loading flag is
                // cleared.
                IsLoading = false;
            }
        });

        public ICommand RejectCmd => new Command(async () =>
        {
            // When the settings disallow declining, the command does nothing: it shows no message
            // and sends no request.
            if (!Settings.Settings.AllowAlertDecline)
            {
                return;
            }

            ProcessMessage = TextResources.FlightInstruction_ProcessingMessage_Responding;
            IsLoading = true;
            try
            {
                // The reply is stored in Instruction, so the form's state is updated from
                // it.
                FlightInstructionModel response = await FlightService.Instance.RejectFlightInstruction(Instruction?.Id);
                Instruction = response;

                ProcessMessage = TextResources.FlightInstruction_ProcessingMessage_Responded;
                IsLoading = false;

                // The broadcast carries the same model just stored in Instruction; unlike
                // AcceptCmd, this command does not navigate back.
                new InstructionRespondedToEvent(response).Broadcast();
            }
            catch (Exception ex)
            {
                new TrackErrorEvent("RejectingFlightInstruction", ex, nameof(FlightInstructionVm)).Broadcast();
                IsLoading = false;
            }
        });

        public Command GoBackCmd => new Command(() =>
        {
            // Uses the same navigation event that AcceptCmd triggers after a successful reply.
            new NavigationEvent { GoBackOrClearLastModal = true }.Broadcast();
        });
    }
}
