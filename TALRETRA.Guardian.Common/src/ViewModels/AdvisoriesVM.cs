/*
 * Builds the advisories summary for a map area. Load debounces and cancels overlapping requests,
 * fetches advisories and optional weather from the tower service, and turns the response into
 * bindable properties plus a list of hazard category tiles. AddHazardInformation maps each summary
 * category in the response to a tile, sorts the tiles by hazard factor and appends default
 * all-clear tiles for categories the response left out; AddWeatherTile then appends a weather tile
 * at the end. The icon, colour and label helpers share one 0/20/40/60 factor scale, so a tile's
 * icon, colour and label stay in step. Progress, failures and the title bar colour are reported by
 * broadcasting events.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using TALRETRA.Guardian.Common.Commands;
using TALRETRA.Guardian.Common.Models;
using TALRETRA.Guardian.Common.PubSub;
using TALRETRA.Guardian.Common.Services;
using TALRETRA.Guardian.Common.Settings;
using Humanizer;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace TALRETRA.Guardian.Common.ViewModels
{
    public class AdvisoriesVM : NotifyPropertyChangedBase, IDisposable
    {
        /// <summary>
        /// Shared by every instance and written at the start of each Load, so LoadLastBounds can
        /// repeat the most recent request.
        /// </summary>
        public static Bounds LastSeenBounds;

        /// <summary>
        /// Default all-clear tiles, one per known category, which AddHazardInformation appends for
        /// any category the response does not include.
        /// </summary>
        List<HazardCategory> _possibleCategories;
        /// <summary>
        /// Height given to ViewHeight after a successful load; Clear sets it back to 0.
        /// </summary>
        const int ShownViewHeight = 32;
        readonly TowerApiService _towerService;
        /// <summary>
        /// Source for the load in progress; each Load cancels the previous one and replaces it, and
        /// Dispose cancels it.
        /// </summary>
        CancellationTokenSource _cancelSource;
        string _toolbarIconName;
        /// <summary>
        /// Fetched from the user message service on the first Load and reused for every loading,
        /// failure and hide message after that.
        /// </summary>
        string _userMessageViewId;
        /// <summary>
        /// Set to true when a WebException or HttpRequestException ends a load.
        /// </summary>
        bool _networkIssue;

        public string ToolbarIconName
        {
            get =>  _toolbarIconName;
            set
            {
                _toolbarIconName = value;
                OnPropChanged();
            }
        }

        public bool NetworkIssue
        {
            get =>  _networkIssue;
            set
            {
                _networkIssue = value;
                OnPropChanged();
            }
        }

        /// <summary>
        /// Cancels any load still running, then releases the source and sets it to null so a later
        /// Load creates a fresh one instead of touching the released source.
        /// </summary>
        protected override void Dispose(bool isDisposing)
        {
            base.Dispose(isDisposing);
            if (isDisposing)
            {
                _cancelSource?.Cancel();
                _cancelSource?.Dispose();
                _cancelSource = null;
            }
        }

        /// <summary>
        /// Broadcasts a navigation event to the advisory detail page.
        /// </summary>
        public ICommand ShowDetailsCmd { get; set; } = new BroadcastEventCommand(new NavigationEvent() { NavigateToPage = typeof(Pages.Xaml.AdvisoryPage) });

        string _checkId;

        int _viewHeight = default;
        bool _showAdvisorySummary;
        bool _isLoading;
        double _hazardFactorNumberSummary;
        /// <summary>
        /// Shown as the summary text until a load succeeds, and restored by the general catch in
        /// Load.
        /// </summary>
        string _hazardFactorTextSummary = Settings.Settings.AppName;
        /// <summary>
        /// Label for categories with no hazards; GetHazardRecomendation also returns it for factors
        /// 0, 20 and any unlisted value.
        /// </summary>
        string _hazardFactorNameNoItems = TextResources.Advisories_HazardFactorName_Default;
        string _descriptionNoItems = TextResources.Advisories_NoHazards;
        string _hazardColor = "#ffff";
        string _updatedAt;

        public AdvisoriesVM(TowerApiService towerService)
        {

            _towerService = towerService;

            // Closes the current page or last modal, waits 500 ms, then broadcasts FlyNowEvent, so
            // the two events are never raised at the same moment.
            ActionBarClickedCmd = new Command(async (x) =>
            {
                new NavigationEvent() { GoBackOrClearLastModal = true }.Broadcast();
                await Task.Delay(500);
                new FlyNowEvent().Broadcast();
            });

            // Swaps the no-hazard label when the configured app name equals this exact value; this
            // must run before _possibleCategories is built, because each default tile copies the
            // label when it is created.
            if (Settings.Settings.AppName == "Drone Assist")
            {
                _hazardFactorNameNoItems = TextResources.Advisories_HazardFactorName_DroneCode;
            }

            // Every default tile starts at factor 0 with the all-clear icon and colour; only the
            // drone flights tile has its own description text.
            _possibleCategories = new List<HazardCategory>()
            {
                new HazardCategory()
                {
                    Category = TextResources.HazardCategory_Airports.ToUpper(),
                    HazardColor =  "#a8bf2c",
                    Description = _descriptionNoItems,
                    HazardFactor = 0,
                    HazardFactorName = _hazardFactorNameNoItems,
                    IconName = "success_sm_green.png"
                },
                new HazardCategory()
                {
                    Category = TextResources.HazardCategory_IncreasedActivity.ToUpper(),
                    HazardColor =  "#a8bf2c",
                    Description = _descriptionNoItems,
                    HazardFactor = 0,
                    HazardFactorName = _hazardFactorNameNoItems,
                    IconName = "success_sm_green.png"
                },
                new HazardCategory()
                {
                    Category = TextResources.HazardCategory_RegulatedAirspace.ToUpper(),
                    HazardColor =  "#a8bf2c",
                    Description = _descriptionNoItems,
                    HazardFactor = 0,
                    HazardFactorName = _hazardFactorNameNoItems,
                    IconName = "success_sm_green.png"
                },
                new HazardCategory()
                {
                    Category = TextResources.HazardCategory_DroneFlights.ToUpper(),
                    HazardColor =  "#a8bf2c",
                    Description = TextResources.HazardCategory_DroneFlights_NoItems,
                    HazardFactor = 0,
                    HazardFactorName = _hazardFactorNameNoItems,
                    IconName = "success_sm_green.png"
                },
                new HazardCategory()
                {
                    Category = TextResources.HazardCategory_GroundHazards.ToUpper(),
                    HazardColor =  "#a8bf2c",
                    Description = _descriptionNoItems,
                    HazardFactor = 0,
                    HazardFactorName = _hazardFactorNameNoItems,
                    IconName = "success_sm_green.png"
                }
            };

            ToolbarIconName = "flight_report.png";
        }

        /// <summary>
        /// Collapses the summary view; Load calls it when the service returns no response.
        /// </summary>
        public void Clear()
        {
            ViewHeight = 0;
            ShowAdvisorySummary = false;
        }

        public string CheckId
        {
            get => _checkId;
            set
            {
                _checkId = value;
                OnPropChanged();
            }
        }

        public int ViewHeight
        {
            get => _viewHeight;
            set
            {
                _viewHeight = value;
                OnPropChanged();
            }
        }

        public bool ShowAdvisorySummary
        {
            get => _showAdvisorySummary;
            set
            {
                _showAdvisorySummary = value;
                OnPropChanged();
            }
        }

        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                _isLoading = value;
                OnPropChanged();
            }
        }

        public string HazardFactorTextSummary
        {
            get => _hazardFactorTextSummary;
            set
            {
                _hazardFactorTextSummary = value;
                OnPropChanged();
            }
        }

        public double HazardFactorNumberSummary
        {
            get => _hazardFactorNumberSummary;
            set
            {
                _hazardFactorNumberSummary = value;
                OnPropChanged();
            }
        }

        public string HazardColor
        {
            get => _hazardColor;
            set
            {
                _hazardColor = value;
                OnPropChanged();
            }
        }

        public string UpdatedAt
        {
            get => _updatedAt;
            set
            {
                _updatedAt = value;
                OnPropChanged();
            }
        }

        ObservableCollection<HazardCategory> _summaryData;
        public ObservableCollection<HazardCategory> SummaryData
        {
            get => _summaryData;
            set
            {
                _summaryData = value;
                OnPropChanged();
            }
        }

        string _iconName;
        public string IconName
        {
            get => _iconName;
            set
            {
                _iconName = value;
                OnPropChanged();
            }
        }

        public ICommand ActionBarClickedCmd { get; set; }

        /// <summary>
        /// Repeats the last load with the same bounds and always asks for weather; if no load has
        /// run yet, LastSeenBounds still holds its default value.
        /// </summary>
        public async Task LoadLastBounds()
        {
            await Load(LastSeenBounds, true);
        }

        /// <summary>
        /// Overlapping calls are resolved by cancellation: if Load runs again within 300 ms, the
        /// first call's delay throws TaskCanceledException, which is swallowed because its own
        /// source reports the request, and only the second call fills the properties.
        /// </summary>
        public async Task Load(Bounds boundingBox, bool loadWeather)
        {
            if (_cancelSource != null)
            {
                _cancelSource.Cancel();
            }
            _cancelSource = new CancellationTokenSource();
            // The local copy keeps pointing at this call's source after a newer call replaces the
            // field, so the TaskCanceledException handler checks the right one.
            var cancelSource = _cancelSource;

            IsLoading = true;
            if (string.IsNullOrEmpty(_userMessageViewId))
            {
                _userMessageViewId = Services.UserMessageService.Instance.GetDefaultUserMessageViewId();
            }
            // The returned event object is kept so the finally block can hide this same message.
            UserMessageEvent loadingMsg = new UserMessageEvent(_userMessageViewId) { Text = TextResources.Advisories_UpdatingInfo }.Broadcast();

            LastSeenBounds = boundingBox;

            try
            {
                // The 300 ms wait is the debounce: a newer Load cancels this call before the
                // network request is made.
                await Task.Delay(300, _cancelSource.Token); //debouncin
                TowerReponse response = await _towerService.GetAvisoriesAsync(boundingBox, _cancelSource.Token, loadWeather);

                // A null response shows a failure message for three seconds and collapses the
                // view; the finally block still hides the loading message.
                if (response == null)
                {
                    new UserMessageEvent(_userMessageViewId) { Text = TextResources.Advisories_LoadFailure, TimeSpan = TimeSpan.FromSeconds(3) }.Broadcast();
                    Clear();
                    return;
                }

                //summary info
                HazardFactorNumberSummary = response.advisories.summary.overall.hazardFactor;
                // Colour, icon and summary label all derive from the same overall factor, so they
                // always agree.
                HazardColor = GetColorFromHazard(HazardFactorNumberSummary);
                IconName = GetIconFromHazard(HazardFactorNumberSummary);
                HazardFactorTextSummary = GetHazardRecomendation(response.advisories.summary.overall.hazardFactor);
                // The check id combines 12 characters of a fresh GUID string, starting at its
                // second character, with the local short time, so each successful load gets a new
                // one.
                CheckId = string.Format(TextResources.Advisories_CheckId, Guid.NewGuid().ToString().Substring(1, 12), DateTime.Now.ToShortTimeString());


                // Tiles are built before weather is added, so the weather tile lands after all
                // hazard and default tiles.
                var hazardsToDisplay = AddHazardInformation(response);

                //add weather
                if (response.weather != null)
                {
                    AddWeatherTile(response, hazardsToDisplay);
                }
                else
                {
                    // A missing weather block is only tracked; the summary is still shown, just
                    // without a weather tile.
                    new TrackErrorEvent("GetAvisoriesAsync", new ArgumentNullException("weather"), "AdvisoriesVM").Broadcast();
                }

                // Replacing the whole collection raises a single SummaryData change rather than
                // one per tile.
                SummaryData = new ObservableCollection<HazardCategory>(hazardsToDisplay);

                ShowAdvisorySummary = true;
                ViewHeight = ShownViewHeight;
                // The title bar takes the overall hazard colour.
                new NavigationEvent() { TitleBarColor = HazardColor }.Broadcast();
            }
            catch (TaskCanceledException ex)
            {
                // Cancellation requested by a newer Load or by Dispose is expected and ignored;
                // only a cancellation this call did not request, such as an HttpClient timeout
                // surfacing as TaskCanceledException, is tracked.
                if (!cancelSource.IsCancellationRequested)
                {
                    new TrackErrorEvent("Task cancelled without requested - getting advisories",
                        ex, module: nameof(AdvisoriesVM)).Broadcast();
                }
            }
            catch (WebException ex)
            {
                // Transport failures raise the network issue flag but leave the previous summary
                // data in place.
                NetworkIssue = true;
                new TrackErrorEvent("Failed getting advisories.WebException", ex,
                    module: nameof(AdvisoriesVM)).Broadcast();
            }
            catch (HttpRequestException ex)
            {
                NetworkIssue = true;
                new TrackErrorEvent("Failed getting advisories.HttpRequestException", ex,
                    module: nameof(AdvisoriesVM)).Broadcast();
            }
            catch (Exception ex) //network call fails, service returned bad data
            {
                // Any other failure, such as a response lacking its advisories data, is tracked,
                // and the title bar colour and summary text return to fixed defaults.
                new TrackErrorEvent("Failed getting advisories", ex,
                    module: nameof(AdvisoriesVM)).Broadcast();
                new NavigationEvent() { TitleBarColor = "#00b9e6" }.Broadcast();
                HazardFactorTextSummary = Settings.Settings.AppName;
            }
            finally
            {
                // Runs on every path, including the early return and a cancelled call, so the
                // loading message is hidden and IsLoading cleared each time.
                loadingMsg.Action = MessageAction.Hide;
                loadingMsg.Broadcast();
                IsLoading = false;
            }
        }

        /// <summary>
        /// Turns the response into display tiles: one per summary category, sorted by factor,
        /// followed by the default tiles for categories not returned.
        /// </summary>
        List<HazardCategory> AddHazardInformation(TowerReponse response)
        {
            // ATZ features are picked out by detailed category, independent of their category key.
            var ATZs = response.advisories.features.Where(x => x.detailedCategory == "type:atz").ToList();

            var hazardCats = response.advisories.summary.categories.Select(x =>
            {
                // Distinct feature names in this category; with none, the description asks the
                // user to zoom in instead.
                var hazardsInCat = response.advisories.features.Where(y => y.category == x.Key).Select(y => y.name).Distinct().ToList();

                var desc = TextResources.HazardCategory_GroundHazards_ZoomIn;
                if (hazardsInCat.Any())
                {
                    // Humanize joins the names into a readable list, so names A, B and C become
                    // "A, B and C" inside the prefix text.
                    desc = string.Format(TextResources.Advisories_ContainsPrefix ,hazardsInCat.Humanize());
                }

                // When any ATZ is present, the airport tile is forced to factor 60 whatever the
                // server says; its description lists the ATZ names with an " (ATZ)" suffix first,
                // then the airport names, without removing duplicates.
                if (x.Key == "airport" && ATZs.Any())
                {
                    var atzAndAirportNames = response.advisories.features.Where(y => y.detailedCategory == "type:atz").Select(y => y.name + " (ATZ)").ToList();
                    var airports = response.advisories.features.Where(y => y.category == x.Key).Select(y => y.name);
                    atzAndAirportNames.AddRange(airports);
                    return new HazardCategory
                    {
                        Category = GetHazardName(x.Key).ToUpper(),
                        HazardFactor = 60,
                        HazardFactorName = TextResources.Advisories_HazardFactorName_HighRisk,
                        HazardColor = GetColorFromHazard(60),
                        IconName = GetIconFromHazard(60),
                        Description = atzAndAirportNames.Humanize()
                    };
                }
                else
                {
                    return new HazardCategory
                    {
                        Category = GetHazardName(x.Key).ToUpper(),
                        HazardFactor = x.Value.hazardFactor,
                        HazardFactorName = GetHazardRecomendation(x.Value.hazardFactor).ToUpper(),
                        HazardColor = GetColorFromHazard(x.Value.hazardFactor),
                        IconName = GetIconFromHazard(x.Value.hazardFactor),
                        Description = desc
                    };
                }
            }).ToList();

            //unavoidable possible hazards
            var missedAps = _possibleCategories.Where(p => !hazardCats.Any(x => x.Category.Equals(p.Category, StringComparison.CurrentCultureIgnoreCase))).ToList();

            // Default tiles are kept only for categories whose names match no built tile, ignoring
            // case; when the not-checked ground hazard tile is present, the default ground hazards
            // tile is dropped too, so the two never appear together.
            if (hazardCats.Any(x => x.Category.Equals(TextResources.HazardCategory_GroundHazards_NotChecked, StringComparison.CurrentCultureIgnoreCase)))
            {
                missedAps.Remove(_possibleCategories.SingleOrDefault(x => x.Category.Equals(TextResources.HazardCategory_GroundHazards, StringComparison.CurrentCultureIgnoreCase)));
            }


            // Highest factor first; OrderByDescending is stable, so tiles with equal factors keep
            // the response's category order, and the default tiles follow all of them.
            var result = hazardCats.OrderByDescending(x => x.HazardFactor).ToList();
            result.AddRange(missedAps);

            return result;
        }

        /// <summary>
        /// Any exception while building the weather tile, such as a missing forecast part, is
        /// tracked and the tile is skipped, so Load carries on.
        /// </summary>
        static void AddWeatherTile(TowerReponse response, List<HazardCategory> hazardsToDisplay)
        {
            try
            {
                hazardsToDisplay.Add(new HazardCategory
                {
                    Category = TextResources.HazardCategory_Weather,
                    HazardFactorName = string.Format(TextResources.HazardCategory_Weather_FactorName,
                                                     response.weather.forecast.current.summary,
                                                     response.weather.forecast.current.windSpeedKph,
                                                     GetCompassPointName(response.weather.forecast.current.windDirection).ToLower()),
                    Description = string.Format(TextResources.HazardCategory_Weather_Description,
                                                response.weather.forecast.upcoming.summary,
                                                response.weather.forecast.upcoming.windSpeedKph,
                                                GetCompassPointName(response.weather.forecast.upcoming.windDirection).ToLower()),
                    HazardColor = "#4898bf"
                });
            }
            catch (Exception e)
            {
                new TrackErrorEvent("GettingWeather", e, module: nameof(AdvisoriesVM)).Broadcast();
            }
        }

        /// <summary>
        /// The factor is truncated to int before matching: 40.7 becomes 40 and gets the warning
        /// icon, while 59.9 becomes 59 and falls to the default warning icon rather than the red
        /// one.
        /// </summary>
        string GetIconFromHazard(double hazardFactor)
        {
            switch ((int)hazardFactor)
            {
                case 60:
                    return "noentry_sm_red.png";
                case 40:
                    return "warning_sm_yellow.png";
                case 20:
                    return "success_sm_green.png";
                case 0:
                    return "success_sm_green.png";
                default:
                    return "warning_sm_yellow.png";
            }
        }

        /// <summary>
        /// Same truncation: any factor other than 20, 40 or 60 gets the colour used for 0, so 59.9
        /// becomes 59 and shows the all-clear colour.
        /// </summary>
        string GetColorFromHazard(double hazardFactor)
        {
            switch ((int)hazardFactor)
            {
                case 60:
                    return "#fd2b40";
                case 40:
                    return "#f7e162";
                case 20:
                    return "#4898bf";
                case 0:
                    return "#a8bf2c";
                default:
                    return "#a8bf2c";
            }
        }

        /// <summary>
        /// Only 60 and 40 get their own labels; 20, 0 and every other value use the current
        /// no-hazard label.
        /// </summary>
        string GetHazardRecomendation(double hazardFactor)
        {
            switch ((int)hazardFactor)
            {
                case 60:
                    return TextResources.Advisories_HazardFactorName_HighRisk;
                case 40:
                    return TextResources.Advisories_HazardFactorName_Caution;
                case 20:
                    return _hazardFactorNameNoItems;
                case 0:
                    return _hazardFactorNameNoItems;
                default:
                    return _hazardFactorNameNoItems;
            }
        }

        /// <summary>
        /// Maps server category keys to localized names; all unknown keys map to the Other name, so
        /// several unknown categories yield tiles with the same name.
        /// </summary>
        string GetHazardName(string hazardName)
        {
            switch (hazardName)
            {
                case "groundHazardNotChecked":
                    return TextResources.HazardCategory_GroundHazards_NotChecked;
                case "groundHazard":
                    return TextResources.HazardCategory_GroundHazards;
                case "airport":
                    return TextResources.HazardCategory_Airports;
                case "risk":
                    return TextResources.HazardCategory_IncreasedActivity;
                case "airspace":
                    return TextResources.HazardCategory_RegulatedAirspace;
                case "flightReport":
                    return TextResources.HazardCategory_DroneFlights;
                default:
                    return TextResources.HazardCategory_Other;
            }
        }

        /// <summary>
        /// Any enum value not listed returns the localized unknown text instead of throwing.
        /// </summary>
        static string GetCompassPointName(CompassPoint compassPoint)
        {
            switch (compassPoint)
            {
                case CompassPoint.North:
                    return TextResources.CompassPoint_North;
                case CompassPoint.NorthNorthEast:
                    return TextResources.CompassPoint_NorthNorthEast;
                case CompassPoint.NorthEast:
                    return TextResources.CompassPoint_NorthEast;
                case CompassPoint.EastNorthEast:
                    return TextResources.CompassPoint_EastNorthEast;
                case CompassPoint.East:
                    return TextResources.CompassPoint_East;
                case CompassPoint.EastSouthEast:
                    return TextResources.CompassPoint_EastSouthEast;
                case CompassPoint.SouthEast:
                    return TextResources.CompassPoint_SouthEast;
                case CompassPoint.SouthSouthEast:
                    return TextResources.CompassPoint_SouthSouthEast;
                case CompassPoint.South:
                    return TextResources.CompassPoint_South;
                case CompassPoint.SouthSouthWest:
                    return TextResources.CompassPoint_SouthSouthWest;
                case CompassPoint.SouthWest:
                    return TextResources.CompassPoint_SouthWest;
                case CompassPoint.WestSouthWest:
                    return TextResources.CompassPoint_WestSouthWest;
                case CompassPoint.West:
                    return TextResources.CompassPoint_West;
                case CompassPoint.WestNorthWest:
                    return TextResources.CompassPoint_WestNorthWest;
                case CompassPoint.NorthWest:
                    return TextResources.CompassPoint_NorthWest;
                case CompassPoint.NorthNorthWest:
                    return TextResources.CompassPoint_NorthNorthWest;
                default:
                    return TextResources.CompassPoint_Unknown;
            }
        }
    }
}
