/*
 * Shows a signed-in user's flight plan summaries grouped by when they start, and routes a tapped
 * summary to the alert page or the detail page. The constructor starts a limited load at once if
 * the user is logged in, or else waits for the first logged-in authentication event. LoadSummaries
 * fetches through FlightReportApiService, wraps each result in a FlightPlanSummaryVm, and has
 * PopulateSummaryGroups sort them into titled, coloured groups before publishing them through
 * FlightReports. The shared _tokenSource lets each new load, or Dispose, cancel the one before it,
 * and ContentViewStatus carries the loading, loaded, network-issue and error states to the view.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using TALRETRA.ECommerce.Types.Models;
using TALRETRA.Guardian.Common.Extensions;
using TALRETRA.Guardian.Common.Models;
using TALRETRA.Guardian.Common.PubSub;
using TALRETRA.Guardian.Common.Services;
using TALRETRA.Guardian.Common.Services.ExternalApis;
using TALRETRA.Guardian.Common.Services.Flight;
using TALRETRA.Guardian.Common.Settings;
using Xamarin.Forms;

#endregion

namespace TALRETRA.Guardian.Common.ViewModels
{
    public class FlightReportsVM : NotifyPropertyChangedBase, IDisposable
    {
        private readonly FlightReportApiService _flightReportApiService;
        private readonly string _userMessageViewId;
        private bool _shouldViewMorePlansLoadingIndciatorBeVisible;
        private const string CompleteColor = "#808080";
        private const string ActiveColor = "#449D44";
        private const string UpcomingColor = "#4898bf";
        private const string CancelledColor = "#808080";
        /// <summary>
        /// Authentication subscription, held only while waiting for a login; it is released after
        /// the first LoggedIn event.
        /// </summary>
        private IDisposable _subscription;
        private List<FlightReportSummaryGroup> _flightReports;
        private FlightPlanSummaryVm _selectedSummary;
        /// <summary>
        /// Cancellation source of the load in flight. LoadSummaries cancels and replaces it on each
        /// call, so an older, slower load gives way to the newest one.
        /// </summary>
        private CancellationTokenSource _tokenSource;
        /// <summary>
        /// Starts true so the "view more" button shows until the user asks for the full history.
        /// </summary>
        private bool _shouldViewMorePlansButtonBeVisible = true;
        private ContentViewStatus _contentViewStatus;

        /// <summary>
        /// userMessageViewId is later copied onto every summary that PopulateSummaryGroups sorts.
        /// </summary>
        public FlightReportsVM(FlightReportApiService flightReportApiService, string userMessageViewId)
        {
            ContentViewStatus = ContentViewStatus.Loading;
            _flightReportApiService = flightReportApiService;

            _userMessageViewId = userMessageViewId;

            FlightReports = new List<FlightReportSummaryGroup>();

            // Closes the current page or modal first, then after the 500 ms pause asks the app to
            // start a flight.
            ActionBarClickedCmd = new Command(async x =>
            {
                new NavigationEvent {GoBackOrClearLastModal = true}.Broadcast();

                // 500  ms delay - quickly then do the thing - makes it look natural while not distracting
                await Task.Delay(500);

                // then start flying now
                new FlyNowEvent().Broadcast();
            });

            // Loads the unlimited history. The button stays hidden afterwards until RefreshCommand
            // shows it again, and the indicator covers the wait.
            ViewMorePlansClickedCmd = new Command(async x =>
            {
                ShouldViewMorePlansButtonBeVisible = false;
                ShouldViewMorePlansLoadingIndciatorBeVisible = true;
                await LoadSummaries(false);
                ShouldViewMorePlansLoadingIndciatorBeVisible = false;
            });

            if (UserService.Instance.IsLoggedIn())
            {
                LoadSummaries(true).FireAndForgetSafeAsync();
            }
            else
            {
                // Until the user logs in there is nothing to load. The handler loads once on the
                // first LoggedIn event and then drops its own subscription, so later logins do not
                // reload.
                _subscription = AuthenticationEvent.Subscribe(e =>
                {
                    if (e.EventType == AuthenticationEventType.LoggedIn)
                    {
                        LoadSummaries(true).FireAndForgetSafeAsync();
                        _subscription?.Dispose();
                        _subscription = null;
                    }
                });
            }
        }

        public ICommand ActionBarClickedCmd { get; set; }

        public ICommand ViewMorePlansClickedCmd { get; set; }

        public List<FlightReportSummaryGroup> FlightReports
        {
            get => _flightReports;
            set
            {
                _flightReports = value;
                OnPropChanged(nameof(FlightReports));
            }
        }

        /// <summary>
        /// Selecting a summary navigates at once. Setting null only notifies the view, so a list
        /// can clear its selection without triggering navigation.
        /// </summary>
        public FlightPlanSummaryVm SelectedSummary
        {
            get => _selectedSummary;
            set
            {
                _selectedSummary = value;
                OnPropChanged(nameof(SelectedSummary));
                if (_selectedSummary != null)
                {
                    // Active plans with a live alert go to the alert page when that page is
                    // enabled in settings. Every other selection goes to the flight report detail
                    // page.
                    if (Settings.Settings.ShowAirSpaceAlertPage && _selectedSummary.IsActive &&
                        _selectedSummary.Plan.AlertIsActive)
                    {
                        new NavigationEvent
                        {
                            NavigateToPage = typeof(Pages.Xaml.ActiveAlertPage),
                            NavigateParams = new Dictionary<string, object>()
                            {
                                [nameof(FlightPlanSummaryVm)] = SelectedSummary
                            }
                        }.Broadcast();
                    }
                    else
                    {
                        NavigateToFlightReport(SelectedSummary).FireAndForgetSafeAsync();
                    }
                }
            }
        }

        public string UserMessageViewId => _userMessageViewId;

        public bool ShouldViewMorePlansButtonBeVisible
        {
            get => _shouldViewMorePlansButtonBeVisible;
            set
            {
                _shouldViewMorePlansButtonBeVisible = value;
                OnPropChanged(nameof(ShouldViewMorePlansButtonBeVisible));
            }
        }

        public bool ShouldViewMorePlansLoadingIndciatorBeVisible
        {
            get => _shouldViewMorePlansLoadingIndciatorBeVisible;
            set
            {
                _shouldViewMorePlansLoadingIndciatorBeVisible = value;
                OnPropChanged(nameof(ShouldViewMorePlansLoadingIndciatorBeVisible));
            }
        }

        public ContentViewStatus ContentViewStatus
        {
            get => _contentViewStatus;
            set
            {
                // Failures raised while notifying the view are reported as an error event instead
                // of escaping the setter.
                try
                {
                    _contentViewStatus = value;
                    OnPropChanged(nameof(ContentViewStatus));
                }
                catch (Exception ex)
                {
                    new TrackErrorEvent("setting content view status", ex, nameof(FlightReportsVM), null).Broadcast();
                }
            }
        }

        /// <summary>
        /// Builds a new Command on each read. It does nothing when logged out; otherwise it
        /// restarts a limited two-week load and brings the "view more" button back, since the
        /// limited list again hides older plans.
        /// </summary>
        public ICommand RefreshCommand =>
            new Command(() =>
            {
                if (UserService.Instance.IsLoggedIn())
                {
                    ContentViewStatus = ContentViewStatus.Loading;
                    LoadSummaries(true).FireAndForgetSafeAsync();
                    ShouldViewMorePlansButtonBeVisible = true;
                }
            });

        private async Task NavigateToFlightReport(FlightPlanSummaryVm report)
        {
            // A listed summary may carry only part of the plan. Such a summary is replaced by one
            // fetched by plan id before the detail page receives it.
            if (!report.Plan.IsFullDetails)
                report = new FlightPlanSummaryVm(
                    await _flightReportApiService.GetFlightReportSummaryByFlightPlanId(report.Plan.FlightPlanId), null,
                    _flightReportApiService);

            // The settings flag picks which of the two detail pages receives the summary.
            Type detailPageType = Settings.Settings.UseV2FlightReportPage
                ? typeof(Pages.Xaml.FlightReportDetailPageV2)
                : typeof(Pages.Xaml.FlightReportDetailPage);

            new NavigationEvent
            {
                NavigateToPage = detailPageType,
                NavigateParams = new Dictionary<string, object>()
                {
                    [nameof(FlightPlanSummaryVm)] = report
                }
            }.Broadcast();
        }

        public async Task LoadSummaries(bool limitSummaries = true)
        {
            try
            {
                // These API calls can take a long time some times
                _tokenSource?.Cancel();
                // Cancelling the previous source stops an older load from overwriting newer
                // results.
                _tokenSource = new CancellationTokenSource();

                // when an individual gets their load they should have a few weeks
                DateTime? earliestDate = limitSummaries ? (DateTime?)DateTime.UtcNow.Subtract(TimeSpan.FromDays(14)) : null;

                // Limited loads pass a cut-off 14 days before now in UTC; at 10:00 UTC on the
                // 20th, for example, the cut-off is 10:00 UTC on the 6th. Unlimited loads pass
                // null.
                var x = await _flightReportApiService.GetFlightReportsSummaryByUserAsync(_tokenSource.Token, earliestDate);

                // The Select is deferred, so Count() and the loop in PopulateSummaryGroups each
                // build their own FlightPlanSummaryVm objects. The grouped objects are the ones
                // built in that loop.
                var flightPlanSummaryVms = x.Select(x => new FlightPlanSummaryVm(x, null, _flightReportApiService));

                var summaryGroups = new List<FlightReportSummaryGroup>();

                // With no summaries, FlightReports becomes an empty list with no group headers at
                // all.
                if (flightPlanSummaryVms.Count() > 0)
                    await PopulateSummaryGroups(limitSummaries, flightPlanSummaryVms, summaryGroups);

                if (Settings.Settings.UseFlightServiceFlying)
                {
                    await FlightService.Instance.LoadActiveFlight();
                }

                // Groups are published only after the active flight has loaded, and the status
                // turns to Loaded last.
                FlightReports = summaryGroups;
                ContentViewStatus = ContentViewStatus.Loaded;
            }
            catch (WebException wex)
            {
                // Network failures from either HTTP stack set NetworkIssue without showing the
                // user an alert.
                ContentViewStatus = ContentViewStatus.NetworkIssue;
                new TrackErrorEvent("LoadSummaries.WebException", wex, nameof(FlightReportsVM), null).Broadcast();
            }
            catch (HttpRequestException httpEx)
            {
                ContentViewStatus = ContentViewStatus.NetworkIssue;
                new TrackErrorEvent("LoadSummaries.HttpRequestException", httpEx, nameof(FlightReportsVM), null).Broadcast();
            }
            catch (OperationCanceledException)
            {
                // a newer load or dispose has replaced this one
            }
            catch (Exception ex)
            {
                // Any other failure shows the generic error alert, sets the Error status and
                // reports the exception.
                new UserAlertEvent
                {
                    Title = TextResources.GenericError_Title, Message = TextResources.GenericError_Body
                }.Broadcast();

                ContentViewStatus = ContentViewStatus.Error;

                new TrackErrorEvent("LoadSummaries", ex, nameof(FlightReportsVM), null).Broadcast();
            }
        }

        /// <summary>
        /// Sorts summaries by their local start time and fills summaryGroups in this order: today,
        /// future, past two weeks, past month, past six months, then older.
        /// </summary>
        private async Task PopulateSummaryGroups(bool limitSummaries, IEnumerable<FlightPlanSummaryVm> flightPlanSummaryVms, List<FlightReportSummaryGroup> summaryGroups)
        {
            // Local time is used because starts are converted from UTC to local below, and "today"
            // means the user's calendar day.
            DateTime now = DateTime.Now;

            DateTime twoWeeksAgo = now.Subtract(TimeSpan.FromDays(14));
            DateTime oneMonthAgo = now.Subtract(TimeSpan.FromDays(30));
            DateTime sixMonthsAgo = now.Subtract(TimeSpan.FromDays(180));

            List<FlightPlanSummaryVm> future = new List<FlightPlanSummaryVm>();
            List<FlightPlanSummaryVm> today = new List<FlightPlanSummaryVm>();
            List<FlightPlanSummaryVm> past2Weeks = new List<FlightPlanSummaryVm>();
            List<FlightPlanSummaryVm> past1Month = new List<FlightPlanSummaryVm>();
            List<FlightPlanSummaryVm> past6Months = new List<FlightPlanSummaryVm>();
            List<FlightPlanSummaryVm> past = new List<FlightPlanSummaryVm>();

            foreach (var r in flightPlanSummaryVms)
            {
                // Today and future compare calendar dates only; past plans compare exact times
                // against the cut-offs. With now at 31 Mar 10:00, a start on 20 Mar lands in
                // past2Weeks. A start on 5 Mar (26 days back) lands in past1Month, and one on 1
                // Jan (89 days back) lands in past6Months.
                var start = TimeZoneInfo.ConvertTimeFromUtc(r.Plan.StartUtc, TimeZoneInfo.Local);

                // today
                if (now.Date == start.Date)
                {
                    today.Add(r);
                }
                // future
                else if (now.Date < start.Date)
                {
                    future.Add(r);
                }
                // past
                else if (start < sixMonthsAgo)
                {
                    past.Add(r);
                }
                else if (start >= sixMonthsAgo && start < oneMonthAgo)
                {
                    past6Months.Add(r);
                }
                else if (start >= oneMonthAgo && start < twoWeeksAgo)
                {
                    past1Month.Add(r);
                }
                //less than 2 weeks
                else if (twoWeeksAgo <= start)
                {
                    past2Weeks.Add(r);
                }

                // Every summary gets the view id, including those in groups that are not added
                // below.
                r.UserMessageViewId = _userMessageViewId;
            }

            // Orders are fetched only for today's and future plans, and the fetches run
            // concurrently.
            var populateOrderTasks = today.Concat(future).ToList().ConvertAll(f => PopulateOrderOnFlightSummary(f));
            // wait for all to finish or else dispose may be called
            await Task.WhenAll(populateOrderTasks);

            // Each title is a format string filled with its group's item count.
            string todayTitle = string.Format(TextResources.FlightReportGroup_Today, today.Count);
            // The today and future groups are added even when empty.
            FlightReportSummaryGroup todayGroup = new FlightReportSummaryGroup(todayTitle, ActiveColor, FlightReportSummaryGroup.SortDescending);
            todayGroup.AddItems(today);
            summaryGroups.Add(todayGroup);

            string futureTitle = string.Format(TextResources.FlightReportGroup_Future, future.Count);
            FlightReportSummaryGroup futureGroup = new FlightReportSummaryGroup(futureTitle, UpcomingColor, FlightReportSummaryGroup.SortDescending);
            futureGroup.AddItems(future);
            summaryGroups.Add(futureGroup);

            // The condition reduces to limitSummaries or a non-empty list. In limited mode the
            // two-week group is always shown; in unlimited mode it is shown only when it has
            // items.
            if (limitSummaries || (!limitSummaries && past2Weeks.Count > 0))
            {
                string past2WeeksText = string.Format(TextResources.FlightReportGroup_Past_2_Weeks, past2Weeks.Count);
                FlightReportSummaryGroup past2WeeksGroup = new FlightReportSummaryGroup(past2WeeksText, CompleteColor, FlightReportSummaryGroup.SortDescending);
                past2WeeksGroup.AddItems(past2Weeks);
                summaryGroups.Add(past2WeeksGroup);
            }

            // The month and six-month groups appear only in unlimited mode, and only when
            // non-empty. The older group is added in unlimited mode even when empty.
            if (!limitSummaries)
            {
                if (past1Month.Count > 0)
                {
                    string past1MonthText = string.Format(TextResources.FlightReportGroup_Past_1_Month, past1Month.Count);
                    FlightReportSummaryGroup past1MonthGroup = new FlightReportSummaryGroup(past1MonthText, CompleteColor, FlightReportSummaryGroup.SortDescending);
                    past1MonthGroup.AddItems(past1Month);
                    summaryGroups.Add(past1MonthGroup);
                }

                if (past6Months.Count > 0)
                {
                    string past6MonthsText = string.Format(TextResources.FlightReportGroup_Past_6_Months, past6Months.Count);
                    FlightReportSummaryGroup past6MonthsGroup = new FlightReportSummaryGroup(past6MonthsText, CompleteColor, FlightReportSummaryGroup.SortDescending);
                    past6MonthsGroup.AddItems(past6Months);
                    summaryGroups.Add(past6MonthsGroup);
                }

                string pastsText = string.Format(TextResources.FlightReportGroup_Past, past.Count);
                FlightReportSummaryGroup pastGroup = new FlightReportSummaryGroup(pastsText, CompleteColor, FlightReportSummaryGroup.SortDescending);
                pastGroup.AddItems(past);
                summaryGroups.Add(pastGroup);
            }
        }

        /// <summary>
        /// Plans without an order id are left as they are. Otherwise the order is attached, and the
        /// e-commerce status text and colour are recomputed from it.
        /// </summary>
        private async Task PopulateOrderOnFlightSummary(FlightPlanSummaryVm flightPlanSummary)
        {
            if (!string.IsNullOrEmpty(flightPlanSummary.Plan?.OrderId))
            {
                flightPlanSummary.Plan.Order = await OrderService.Instance.GetOrder(flightPlanSummary.Plan?.OrderId);
                flightPlanSummary.PopulateECommerceStatusTextAndColor();
            }
        }

        /// <summary>
        /// Cancels any load in flight; a load that observes the token ends in the silent
        /// OperationCanceledException branch of LoadSummaries. Nulling the field makes a later
        /// LoadSummaries create a fresh source.
        /// </summary>
        protected override void Dispose(bool isDisposing)
        {
            base.Dispose(isDisposing);
            if (isDisposing)
            {
                _tokenSource?.Cancel();
                _tokenSource?.Dispose();
                _tokenSource = null;
            }
        }
    }
}
