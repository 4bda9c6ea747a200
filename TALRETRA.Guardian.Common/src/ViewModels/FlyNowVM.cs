/*
 * Shared state and submission logic for the fly-now forms. Derived forms fill the title, timing
 * and duration properties, call ValidateTitleAndTiming, then hand a create or update call to
 * SubmitAsync. SubmitAsync owns one cancellation source that StopFlyNowProcess, a newer submission
 * or Dispose cancels, and on success records the approval state that drives the outcome flags and
 * ShowCreationForm. Timing setters call OnTimingChanged so derived forms can react.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using TALRETRA.Guardian.Common.ExtendedGeoJson;
using TALRETRA.Guardian.Common.Interfaces;
using TALRETRA.Guardian.Common.Models;
using TALRETRA.Guardian.Common.Models.FlightReport;
using TALRETRA.Guardian.Common.PubSub;
using TALRETRA.Guardian.Common.Services;
using TALRETRA.Guardian.Common.Services.ExternalApis;
using Xamarin.Forms;

namespace TALRETRA.Guardian.Common.ViewModels
{
    /// <summary>
    /// What the fly-now forms share: the flight area, title, when and how long to fly, and the
    /// submission with its progress and outcome.
    /// </summary>
    public abstract class FlyNowVM : NotifyPropertyChangedBase
    {
        protected readonly FlightReportApiService FlightReportApiService;
        protected readonly NavigationService NavigationService;
        protected readonly Action HideKeyboardAction;
        protected readonly Action ToggleActionBarShow;
        protected readonly IUserService UserService;

        /// <summary>
        /// Belongs to the submission in progress; null when none has started or after a stop or
        /// dispose.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;
        private bool _isLoading;
        private string _processMessage;
        private bool _hideCancel;
        /// <summary>
        /// Null until a submission succeeds; every outcome flag reads this one field.
        /// </summary>
        private FlightReportApprovalState? _createdApprovalState;
        private string _publicTitle;
        private string _publicDescription;
        private bool _flyLater;
        /// <summary>
        /// Both defaults are taken when the view model is built, so a form left open shows the date
        /// and time of that moment, not the current one.
        /// </summary>
        private DateTime _flyDate = DateTime.Today;
        private TimeSpan _flyLaterStartTime = DateTime.Now.TimeOfDay;
        private FlightTimePickerItem _selectedDuration;

        protected FlyNowVM(FlightReportApiService flightReportApiService, NavigationService navigationService,
            Action hideKeyboardAction, Action toggleActionBarShow, AAFeature flightFeature, IUserService userService)
        {
            FlightReportApiService = flightReportApiService;
            NavigationService = navigationService;
            HideKeyboardAction = hideKeyboardAction;
            ToggleActionBarShow = toggleActionBarShow;
            FlightFeature = flightFeature;
            UserService = userService;

            ToggleFlyNowCommand = new Command(() => FlyLater = !FlyLater);
            CancelCreateCmd = new Command(StopFlyNowProcess);
        }

        public AAFeature FlightFeature { get; protected set; }

        public string CreatedFlightPlanId { get; private set; }

        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                // Also raises ShowCreationForm, which is derived from this value and has no setter
                // of its own.
                _isLoading = value;
                OnPropChanged();
                OnPropChanged(nameof(ShowCreationForm));
            }
        }

        public string ProcessMessage
        {
            get => _processMessage;
            set
            {
                _processMessage = value;
                OnPropChanged();
            }
        }

        public bool HideCancel
        {
            get => _hideCancel;
            set
            {
                _hideCancel = value;
                OnPropChanged();
            }
        }

        /// <summary>
        /// The form shows only while nothing is loading and no report has been created; after a
        /// successful submission it stays hidden.
        /// </summary>
        public virtual bool ShowCreationForm => !IsLoading && !HasCreatedFlightReport;

        public bool HasCreatedFlightReport => _createdApprovalState.HasValue;

        /// <summary>
        /// Approved, PreliminaryApproved and NotRequired all count as approved; Rejected, Cancelled
        /// and Rescinded count as rejected.
        /// </summary>
        public bool CreateFlightReportApproved => _createdApprovalState is FlightReportApprovalState.Approved
            or FlightReportApprovalState.PreliminaryApproved or FlightReportApprovalState.NotRequired;

        public bool CreateFlightReportPending => _createdApprovalState == FlightReportApprovalState.Pending;

        public bool CreateFlightReportRejected => _createdApprovalState is FlightReportApprovalState.Rejected
            or FlightReportApprovalState.Cancelled or FlightReportApprovalState.Rescinded;

        public string PublicTitle
        {
            get => _publicTitle;
            set
            {
                _publicTitle = value;
                OnPropChanged();
            }
        }

        public string PublicDescription
        {
            get => _publicDescription;
            set
            {
                _publicDescription = value;
                OnPropChanged();
            }
        }

        public bool FlyLater
        {
            get => _flyLater;
            set
            {
                // Also raises FlyNow, its negation, and lets derived forms react through
                // OnTimingChanged.
                _flyLater = value;
                OnPropChanged();
                OnPropChanged(nameof(FlyNow));
                OnTimingChanged();
            }
        }

        public bool FlyNow => !FlyLater;

        public DateTime MinimumDate => DateTime.Today;

        public DateTime FlyDate
        {
            get => _flyDate;
            set
            {
                _flyDate = value;
                OnPropChanged();
                OnTimingChanged();
            }
        }

        public TimeSpan FlyLaterStartTime
        {
            get => _flyLaterStartTime;
            set
            {
                _flyLaterStartTime = value;
                OnPropChanged();
                OnTimingChanged();
            }
        }

        public List<FlightTimePickerItem> Durations => FlightTimePickerItem.DurationMinutes;

        public FlightTimePickerItem SelectedDuration
        {
            get => _selectedDuration;
            set
            {
                _selectedDuration = value;
                OnPropChanged();
                OnTimingChanged();
            }
        }

        public ICommand ToggleFlyNowCommand { get; }

        public ICommand CancelCreateCmd { get; }

        /// <summary>
        /// UTC start: now when flying now, otherwise the picked local date and time.
        /// </summary>
        public DateTime StartTimeUtc => FlyLater
            ? DateTime.SpecifyKind(FlyDate.Date + FlyLaterStartTime, DateTimeKind.Local).ToUniversalTime()
            : LocalClockService.Instance.GetCurrentTimeUTC();

        /// <summary>
        /// Derived on each read; FlyDate.Date drops any time part of the picked date. Example: a
        /// picked start of 14:30 in a zone at UTC+2 gives 12:30 UTC and, with a 60-minute duration,
        /// an end of 13:30 UTC; with no duration selected the end equals the start.
        /// </summary>
        public DateTime EndTimeUtc => StartTimeUtc.AddMinutes(SelectedDuration?.Value ?? 0);

        /// <summary>
        /// Called after every change to FlyLater, FlyDate, FlyLaterStartTime or SelectedDuration;
        /// empty here.
        /// </summary>
        protected virtual void OnTimingChanged()
        {
        }

        /// <summary>
        /// Checks the fields both forms have; the first problem is shown to the user.
        /// </summary>
        protected virtual string ValidateTitleAndTiming(bool allowStartInPast = false)
        {
            // Checks run in this order and stop at the first failure, so a missing title hides a
            // missing duration.
            if (string.IsNullOrWhiteSpace(PublicTitle))
            {
                return TextResources.FlyNow_ValidationError_TitleRequired;
            }

            if (SelectedDuration == null)
            {
                return TextResources.FlyNow_Error_NoDurationSet;
            }

            // Only a later start is checked, with one minute of grace: if it is 10:00:40 now, a
            // 10:00 start passes and a 09:59 start fails. Flying now always starts at the current
            // time, so it needs no check.
            if (FlyLater && !allowStartInPast && StartTimeUtc < LocalClockService.Instance.GetCurrentTimeUTC().AddMinutes(-1))
            {
                return TextResources.FlyNow_Error_NoTime;
            }

            return null;
        }

        protected static void ShowValidationError(string title, string message)
        {
            new UserAlertEvent { Title = title, Message = message }.Broadcast();
        }

        /// <summary>
        /// Runs a create or update call with the form hidden behind the progress message; the
        /// answer's approval state decides which outcome is shown. Returns null on failure or when
        /// the process was stopped.
        /// </summary>
        protected async Task<FlightReportResponseModel> SubmitAsync(
            Func<CancellationToken, Task<FlightReportResponseModel>> submit, string processMessage)
        {
            HideKeyboardAction?.Invoke();
            // A newer submission cancels the older one, so only the latest result is applied.
            _cancellationTokenSource?.Cancel();
            _cancellationTokenSource = new CancellationTokenSource();
            // Kept in a local so a later stop, which nulls the field, still leaves this call able
            // to see the cancellation.
            var token = _cancellationTokenSource.Token;

            ProcessMessage = processMessage;
            IsLoading = true;
            try
            {
                var response = await submit(token);
                // Catches a stop that happened while a call ignoring the token finished anyway;
                // its result is then dropped instead of shown.
                token.ThrowIfCancellationRequested();

                CreatedFlightPlanId = response.PlanId;
                // An answer without a state is treated as Pending.
                _createdApprovalState = response.ApprovalState ?? FlightReportApprovalState.Pending;
                // The outcome flags have no setters, so their change has to be raised here by
                // hand.
                OnPropChanged(nameof(HasCreatedFlightReport));
                OnPropChanged(nameof(CreateFlightReportApproved));
                OnPropChanged(nameof(CreateFlightReportPending));
                OnPropChanged(nameof(CreateFlightReportRejected));
                OnPropChanged(nameof(ShowCreationForm));
                return response;
            }
            catch (OperationCanceledException)
            {
                // A cancelled submission returns null quietly, with no alert.
                return null;
            }
            catch (Exception ex)
            {
                new TrackErrorEvent("FlyNow.Submit", ex, GetType().Name).Broadcast();
                ShowValidationError(TextResources.FlyNow_Submit_Error_AlertTitle, TextResources.GenericError_Body);
                return null;
            }
            finally
            {
                // Runs on every path, showing the form again unless a report was created.
                IsLoading = false;
            }
        }

        /// <summary>
        /// Cancels a submission still running; the form shows again.
        /// </summary>
        public void StopFlyNowProcess()
        {
            // The running SubmitAsync notices the cancel either through its token or after its
            // call returns, and then returns null.
            _cancellationTokenSource?.Cancel();
            _cancellationTokenSource = null;
            IsLoading = false;
        }

        protected override void Dispose(bool isDisposing)
        {
            // Cancels any submission still running so its result is not applied after disposal.
            base.Dispose(isDisposing);
            if (isDisposing)
            {
                _cancellationTokenSource?.Cancel();
                _cancellationTokenSource = null;
            }
        }
    }
}
