/*
 * Shows whether the active flight plan conforms and, for some breaches, lets the user start
 * editing it. SetConformanceDetails runs on appearing or refresh: it loads the active plan into
 * _flightReport and passes it to either the conformant or the nonconformant branch, which set the
 * bound flags and texts. GetNonconformanceType maps the report's breach type, conformance level
 * and the current UTC time to a category. That category drives the details text, the resolve
 * caption and CanMakeConformant. The update command reads the same _flightReport, reshapes it in
 * place for late or geospatial breaches, then broadcasts navigation to the map page in edit mode
 * with it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using TALRETRA.Guardian.Common.Extensions;
using TALRETRA.Guardian.Common.Models;
using TALRETRA.Guardian.Common.PubSub;
using TALRETRA.Guardian.Common.Services.Flight;
using TALRETRA.Guardian.Common.Services.Flight.Conformance;
using TALRETRA.Lib.ResourceManagement;
using Humanizer;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace TALRETRA.Guardian.Common.ViewModels
{
    internal class ConformanceStatusVm : NotifyPropertyChangedBase
    {
        private readonly IFlightService _flightService;
        /// <summary>
        /// Last loaded plan, shared by SetConformanceDetails and UpdateFlightPlanCommand; the
        /// command edits and sends this same instance.
        /// </summary>
        private FlightReportSummary _flightReport;
        
        private bool _isLoading;

        public bool IsLoading
        { 
            get => _isLoading; 
            private set
            {
                _isLoading = value;
                OnPropChanged();
            }
        }
        
        private bool _isConformant;

        public bool IsConformant
        { 
            get => _isConformant ;
            private set
            {
                _isConformant = value;
                OnPropChanged();
            }
        }

        /// <summary>
        /// Computed from IsConformant with no notification of its own, so the processing methods
        /// raise its change explicitly after setting IsConformant.
        /// </summary>
        public string ConformanceText => IsConformant
            ? TextResources.Conformance_Conformant_FlightPlan
            : TextResources.Conformance_Nonconformant_FlightPlan;

        private string _nonconformanceDetails;

        public string NoncomformanceDetails
        {
            get => _nonconformanceDetails;
            private set
            {
                _nonconformanceDetails = value;
                OnPropChanged();
            }
        }

        private bool _canMakeConformant;

        public bool CanMakeConformant
        {
            get => _canMakeConformant;
            private set
            {
                // Forced to false whenever flight plan conformance is disabled in settings,
                // whatever value is assigned; the update command checks the stored result, not the
                // value passed in.
                _canMakeConformant = value && Settings.Settings.EnableFlightPlanConformance;
                OnPropChanged();
            }
        }
        
        private string _updateFlightPlanCaption;

        public string UpdateFlightPlanCaption
        {
            get => _updateFlightPlanCaption;
            private set
            {
                _updateFlightPlanCaption = value;
                OnPropChanged();
            }
        }

        public string UpdateFlightPlanButtonText => TextResources.Conformance_Resolution_EditFlightPlan;

        public ConformanceStatusVm(IFlightService flightService)
        {
            _flightService = flightService;
        }

        /// <summary>
        /// Called by the page on appearing
        /// </summary>
        public async Task OnAppearing()
        {
            await SetConformanceDetails();
        }

        /// <summary>
        /// Expression-bodied, so each read of the property builds a new Command.
        /// </summary>
        public ICommand RefreshCommand =>
            new Command(async () => await SetConformanceDetails());
        
        public ICommand UpdateFlightPlanCommand =>
            new Command(() =>
                {
                    // True only after ProcessNonconformance found a late or geospatial breach and
                    // the setting allows it, so MakeConformant only sees a report that has
                    // conformance data.
                    if (CanMakeConformant)
                    {
                        MakeConformant(_flightReport);
                    }
                    // Built after MakeConformant so the parameters carry the reshaped feature and
                    // plan; when no change was made, the plan is sent as loaded.
                    var navEvent = new NavigationEvent
                    {
                        NavigateToPage = typeof(Pages.Xaml.SafetyMapPage),
                        NavigateParams = new Dictionary<string, object>
                        {
                            { "isEditMode", true },
                            { "feature", _flightReport.Feature },
                            { "plan", _flightReport },
                            { "source", "conformance" }
                        }
                    };
                    navEvent.Broadcast();
                }
            );

        /// <summary>
        /// Gets the latest status of the plan and either shows conformance
        /// or reason for nonconformance with optional resolution
        /// </summary>
        private async Task SetConformanceDetails()
        {
            IsLoading = true;
            
            // The plan id comes from the static active flight, not from the injected service; with
            // no active flight or an empty id, loading is cleared and earlier values stay as they
            // were.
            var activePlanId  = FlightService.ActiveFlight?.FlightPlanId;
            
            if (string.IsNullOrEmpty(activePlanId))
            {
                IsLoading = false;
                return;
            }
            
            _flightReport = await _flightService.GetFlightPlan(activePlanId);

            // A report without conformance data is treated as conformant.
            if (_flightReport.Conformance == null
                || _flightReport.Conformance.ConformanceLevel == ConformanceLevels.Conformant)
            {
                ProcessConformance();
            }
            else
            {
                ProcessNonconformance(_flightReport);
            }
            
            IsLoading = false;
        }

        private void ProcessConformance()
        {
            IsConformant = true;
            // Clears any earlier resolution option, so a plan that has become conformant no longer
            // offers editing.
            CanMakeConformant = false;
            OnPropChanged(nameof(ConformanceText));
        }

        private void ProcessNonconformance(FlightReportSummary flightReport)
        {
            IsConformant = false;
            var breachType = GetNonconformanceType(flightReport);

            // Categories with no entry, including the enum default, give an empty details text.
            NoncomformanceDetails = breachType switch
            {
                NonconformanceType.FlightPlanApproval =>  TextResources.Conformance_Nonconformant_FlightPlanApproval,
                NonconformanceType.FlightApproval =>  TextResources.Conformance_Nonconformant_FlightApproval,
                NonconformanceType.GeospatialNonconformant => TextResources.Conformance_Noncomformant_Geospatial,
                NonconformanceType.GeospatialContingent => TextResources.Conformance_Contingent_Geospatial,
                NonconformanceType.TemporalLate => TextResources.Conformance_Nonconformant_Temporal_Late,
                NonconformanceType.TemporalEarly => TextResources.Conformance_Nonconformant_Temporal_Early,
                _ => "",
            };
            
            OnPropChanged(nameof(ConformanceText));
            // Only late, geospatial nonconformant and geospatial contingent breaches can be
            // resolved here; early, approval and flight-approval breaches only show their text.
            CanMakeConformant = breachType == NonconformanceType.TemporalLate
                                || breachType == NonconformanceType.GeospatialNonconformant
                                || breachType == NonconformanceType.GeospatialContingent;
            UpdateFlightPlanCaption = GetResolveCaption(breachType);
        }
        
        private void MakeConformant(FlightReportSummary flightReport)
        {
            // The category is recomputed against the current time, so a temporal breach is
            // classified by when the button is pressed, not when the screen loaded.
            var breachType = GetNonconformanceType(flightReport);
            switch (breachType)
            {
                case NonconformanceType.GeospatialContingent:
                case NonconformanceType.GeospatialNonconformant:
                    // The breach value arrives as a JSON object and is converted to the geospatial
                    // breach shape that holds the breach coordinates.
                    var breach = ((JObject)flightReport.Conformance.BreachValue).ToObject<BreachValues.GeospatialBreachValue>();
                    // NetTopologySuite points take x then y, so longitude goes first.
                    var point = new NetTopologySuite.Geometries.Point(breach.Lon, breach.Lat);
                    // Buffering happens in UTM, whose units are metres, so the new area is a
                    // polygon of about 500 m radius around the breach point; it is then projected
                    // back to WGS84 using the point as reference.
                    var bufferWgs84 = point.ToUtm()
                                           .Buffer(500)
                                           .ToWgs84(point.Coordinate);
                    var feature = bufferWgs84.GeometryToFeature();
                    flightReport.Feature = feature;
                    // All existing parts collapse into one that spans their lowest minimum
                    // altitude, highest maximum altitude, earliest start and latest end over the
                    // new area, with every purpose enum value allowed. The initializer reads the
                    // old list before the property is replaced, and First throws unless at least
                    // one part exists.
                    flightReport.FlightParts = new List<TALRETRA.Lib.FlightService.PublicTypes.FlightApproval.FlightPart>
                    {
                        new TALRETRA.Lib.FlightService.PublicTypes.FlightApproval.FlightPart {
                            Id = "1",
                            MinAltitude = flightReport.FlightParts.Min(fp => fp.MinAltitude),
                            MaxAltitude = flightReport.FlightParts.Max(fp => fp.MaxAltitude),
                            Start = flightReport.FlightParts.Min(fp => fp.Start),
                            End = flightReport.FlightParts.Max(fp => fp.End),
                            TimeZone = flightReport.FlightParts.First().TimeZone,
                            Geography = feature,
                            Purposes = new HashSet<TALRETRA.Lib.FlightService.PublicTypes.FlightPlan.FlightPartPurpose>(Enum.GetValues(typeof(TALRETRA.Lib.FlightService.PublicTypes.FlightPlan.FlightPartPurpose)).Cast<TALRETRA.Lib.FlightService.PublicTypes.FlightPlan.FlightPartPurpose>())
                        }
                    };
                    
                    break;
                case NonconformanceType.TemporalLate:
                    // The plan is extended to 30 minutes from now; for example, a press at 14:00
                    // UTC sets the end to 14:30 UTC. Other categories leave the report unchanged.
                    var newEnd = DateTime.UtcNow.AddMinutes(30);
                    flightReport.EndUtc = newEnd;
                    // The last part's end moves too, so plan end and part end agree; UtcNow has
                    // UTC kind, which Instant.FromDateTimeUtc requires.
                    flightReport.FlightParts.Last().End = NodaTime.Instant.FromDateTimeUtc(newEnd);
                    break;
            }
        }

        private NonconformanceType GetNonconformanceType(FlightReportSummary flightReport)
        {
            // Geospatial breaches are split by conformance level, and temporal ones by comparing
            // now with the plan window. A temporal breach while now is inside the window, a
            // geospatial breach at another level, or an unknown type falls to the enum's default
            // value.
            return flightReport.Conformance.BreachType switch
            {
                "approval" =>  NonconformanceType.FlightPlanApproval,
                "flight-approval" =>  NonconformanceType.FlightApproval,
                "geospatial" when flightReport.Conformance.ConformanceLevel == ConformanceLevels.Nonconformant => NonconformanceType.GeospatialNonconformant,
                "geospatial" when flightReport.Conformance.ConformanceLevel == ConformanceLevels.Contingent  => NonconformanceType.GeospatialContingent,
                "temporal" when DateTime.UtcNow > flightReport.EndUtc => NonconformanceType.TemporalLate,
                "temporal" when DateTime.UtcNow < flightReport.StartUtc => NonconformanceType.TemporalEarly,
                _ => default
            };
        }

        private string GetResolveCaption(NonconformanceType nonconformanceType)
        {
            // Picks the plan property the user is told to change: take-off time for early,
            // duration for late, flight area for either geospatial case, and the whole flight plan
            // otherwise.
            var property = nonconformanceType switch
            {
                NonconformanceType.TemporalEarly => TextResources.FlyNow_TakeoffTime,
                NonconformanceType.TemporalLate => TextResources.FlyNow_Duration,
                NonconformanceType.GeospatialContingent => TextResources.Conformance_Resolution_Property_FlightArea,
                NonconformanceType.GeospatialNonconformant => TextResources.Conformance_Resolution_Property_FlightArea,
                _ => TextResources.FlightReportDetailPage_FlightPlan,
            };

            // The chosen label fills the placeholder of the localized warning template.
            return string.Format(TextResources.Conformance_Resolution_Warning, property);
        }
    }
}
