/*
 * Lets the user declare and end an emergency for the currently active flight. The constructor
 * wires the two commands, preselects the first reason, and asks the flight service whether an
 * emergency is already running so the page can restore that state. StartEmergency sets InEmergency
 * before calling the service and resets it in either catch block, which also broadcast an alert.
 * EndEmergency navigates back and clears the state only after the service call succeeds.
 * InEmergency is backed by a static field, so every instance shares one value.
 */
using TALRETRA.Guardian.Common.Extensions;
using TALRETRA.Guardian.Common.Models.Emergency;
using TALRETRA.Guardian.Common.Pages.Xaml;
using TALRETRA.Guardian.Common.PubSub;
using TALRETRA.Guardian.Common.Services;
using TALRETRA.Guardian.Common.Services.Flight;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using XLabs;

namespace TALRETRA.Guardian.Common.ViewModels
{
    public class EmergencyViewModel : Base.ViewModelBase
    {
        /// <summary>
        /// Static, so a newly created view model reports the last value set by any instance until
        /// its constructor overwrites it.
        /// </summary>
        private static bool inEmergency;
        public bool InEmergency {
            get {
                return inEmergency;
            }

            set {
                inEmergency = value;
                OnPropChanged("InEmergency");
            }
        }

        private readonly IFlightService _flightService;
        private readonly NavigationService _navigationService;
        private List<EmergencyReasonPickerItem> _emergencyReasons = EmergencyReasonPickerItem.EmergencyReasons;
        public List<EmergencyReasonPickerItem> EmergencyReasons {
            get => _emergencyReasons;
        }

        private EmergencyReasonPickerItem _selectedReason;
        public EmergencyReasonPickerItem SelectedReason {
            get {
                return _selectedReason;
            }

            set {
                _selectedReason = value;
                OnPropChanged("SelectedReason");
                // Whether Start is allowed depends on the chosen reason, so the command is told to
                // re-evaluate CanExecuteStart.
                StartEmergencyCommand.RaiseCanExecuteChanged();
            }
        }

        private string _userTextReason;
        public string UserTextReason {
            get {
                return _userTextReason;
            }

            set {
                _userTextReason = value;
                // This setter raises no property change of its own; StartEmergency raises it
                // explicitly after assigning.
                StartEmergencyCommand.RaiseCanExecuteChanged();
            }
        }

        public EmergencyViewModel(IFlightService flightService)
        {
            _flightService = flightService;
            _navigationService = NavigationService.Instance;
            StartEmergencyCommand = new RelayCommand(
                async (o) => await StartEmergency(),
                CanExecuteStart
            );

            EndEmergencyCommand = new Command(async () => await EndEmergency());

            // StartEmergencyCommand must already exist because the SelectedReason setter calls
            // RaiseCanExecuteChanged on it; First() requires the reason list to be non-empty.
            SelectedReason = EmergencyReasons.First();
            // With no active flight, a null flight id is passed to the service.
            ActiveEmergency emergency = flightService.IsEmergencyInProgress(FlightService.ActiveFlight?.FlightId);
            InEmergency = emergency != null;
            if(emergency != null)
            {
                // Shows the reason of the emergency that is already running.
                UserTextReason = emergency.Reason;
            }
        }

        public RelayCommand StartEmergencyCommand { get; }

        public ICommand EndEmergencyCommand { get; }

        private bool CanExecuteStart()
        {
            // Example: Other with blank or whitespace text gives false, Other with text gives
            // true, and any other reason gives true whatever the text.
            return SelectedReason != null && (SelectedReason.Value != EmergencyReason.Other || !string.IsNullOrWhiteSpace(UserTextReason));
        }

        private async Task StartEmergency()
        {
            string currentFlightId = FlightService.ActiveFlight?.FlightId;
            // Without an active flight id the command returns without changing any state or
            // showing an alert.
            if (string.IsNullOrWhiteSpace(currentFlightId))
            {
                return;
            }

            try
            {
                // Set before the await so the page reflects the emergency while the request runs.
                InEmergency = true;
                // For Other, both the id and the text are the user's text; otherwise the id is the
                // enum's member value and the text is the picker title.
                string reasonIdToUse = SelectedReason.Value == EmergencyReason.Other ? UserTextReason : SelectedReason.Value.GetEnumMemberValue();
                string reasonToUse = SelectedReason.Value == EmergencyReason.Other ? UserTextReason : SelectedReason.Title;
                await _flightService.StartEmergency(currentFlightId, FlightService.ActiveFlight.FlightPlanId, reasonIdToUse, reasonToUse);

                // Keeps the sent reason text on screen; notifications are raised manually because
                // the UserTextReason setter does not raise them.
                UserTextReason = reasonToUse;
                OnPropChanged("UserTextReason");
                OnPropChanged("SelectedReason");
            }
            catch (InvalidOperationException)
            {
                // Only these two exception types are caught; after this alert is dismissed the app
                // navigates back or closes the last modal.
                InEmergency = false;
                new UserAlertEvent
                {
                    Title = TextResources.EmergencyPage_Start_CannotDeclareTitle,
                    Message = TextResources.EmergencyPage_Start_CannotDeclareBody,
                    CompletedAction = (accepted) => new NavigationEvent { GoBackOrClearLastModal = true }.Broadcast()
                }.Broadcast();
            }
            catch (HttpRequestException)
            {
                InEmergency = false;
                new UserAlertEvent
                {
                    Title = TextResources.EmergencyPage_Start_UnableToStartTitle,
                    Message = TextResources.EmergencyPage_Start_UnableToStartBody
                }.Broadcast();
            }
        }

        private async Task EndEmergency()
        {
            try
            {
                string currentFlightId = FlightService.ActiveFlight?.FlightId;
                if (string.IsNullOrWhiteSpace(currentFlightId))
                {
                    return;
                }

                await _flightService.EndEmergency(currentFlightId);
                // Reached only when EndEmergency succeeds; on HttpRequestException the page and
                // InEmergency stay unchanged and an alert is shown.
                _navigationService.GoBack();
                UserTextReason = null;
                InEmergency = false;
            }
            catch (HttpRequestException)
            {
                new UserAlertEvent
                {
                    Title = TextResources.EmergencyPage_Finish_UnableToFinishTitle,
                    Message = TextResources.EmergencyPage_Finish_UnableToFinishBody
                }.Broadcast();
            }           
        }
    }
}
