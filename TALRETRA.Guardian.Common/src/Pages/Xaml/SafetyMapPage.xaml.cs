/*
 * Hosts a map page with a search panel, an item list and detail tray, and a toolbar, backed by a
 * SafetyMapVM. The page is built either fresh or from a state dictionary that carries a flight
 * report's feature for editing. That state is read into fields before the view model is built, and
 * it is applied to the view model in OnAppearing. OnBindingContextChanged turns view-model
 * property changes into Rx streams that animate the search panel and tray and redraw the toolbar.
 * The view model is disposed when the page disappears, and its event subscriptions are rebuilt
 * when the page appears again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using TALRETRA.Guardian.Common.Commands;
using TALRETRA.Guardian.Common.Content.ContentProviders;
using TALRETRA.Guardian.Common.Controls;
using TALRETRA.Guardian.Common.Extensions;
using TALRETRA.Guardian.Common.ExtendedGeoJson;
using TALRETRA.Guardian.Common.Interfaces;
using TALRETRA.Guardian.Common.Models;
using TALRETRA.Guardian.Common.PubSub;
using TALRETRA.Guardian.Common.PubSub.Map;
using TALRETRA.Guardian.Common.Services;
using TALRETRA.Guardian.Common.Services.ExternalApis;
using TALRETRA.Guardian.Common.Settings;
using TALRETRA.Guardian.Common.ViewModels;
using GeoJSON.Net.Feature;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static TALRETRA.Guardian.Common.Settings.Settings;

namespace TALRETRA.Guardian.Common.Pages.Xaml
{
    public partial class SafetyMapPage : ContentPage
    {
        /// <summary>
        /// Holds the subscriptions for the current binding context; assigning a new value disposes
        /// the previous one, so a rebinding leaves no subscriptions tied to an old view model.
        /// </summary>
        private readonly SerialDisposable _contextDisposer = new SerialDisposable();
        
        /// <summary>
        /// These flags are filled from the state dictionary and passed to the view model
        /// constructor or used in OnAppearing.
        /// </summary>
        private bool _isEditVolume, _isEditMode, _isInCreationProcess;
        private FlightReportSummary _flightPlan;
        private Feature _feature;
        private AAFeature _aaFeature;
        
        /// <summary>
        /// Yields null when BindingContext is not a SafetyMapVM, which OnBindingContextChanged
        /// relies on to tear down subscriptions.
        /// </summary>
        public SafetyMapVM ViewModel
        {
            get => BindingContext as SafetyMapVM;
            set => BindingContext = value;
        }

        public SafetyMapPage()
        {
            // Must be set before Initialize, because the flag is passed into the SafetyMapVM
            // constructor there.
            _isInCreationProcess = true;
            Initialize();

            ViewModel.AdvisoriesVm.PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName == nameof(AdvisoriesVM.HazardColor))
                {
                    BackgroundColor = Color.FromHex(ViewModel.AdvisoriesVm.HazardColor);
                }
            };
        }

        public SafetyMapPage(Dictionary<string, object> state)
        {
            // InitializeState runs first so the edit flags already hold their values when
            // Initialize builds the view model.
            InitializeState(state);            
            Initialize(state);
        }

        public bool IsPageUsedForEditingInCreationProcess
        {
            get => _isInCreationProcess;
        }

        private void InitializeState(Dictionary<string, object> state)
        {
            // A null state, or a state without "isEditMode", is treated as creation; a present
            // value must be a bool or the cast throws.
            if (state != null && state.TryGetValue("isEditMode", out var isEditMode))
            {
                _isEditMode = (bool)isEditMode;

                if (_isEditMode)
                {
                    state.TryGetValue("isInCreationProcess", out var isInCreationProcess);
                    state.TryGetValue("isEditVolume", out var isEditVolume);
                    state.TryGetValue("aaFeature", out var aaFeature);

                    // TryGetValue leaves the out variable null when the key is absent, so a
                    // missing key keeps the field's default of false.
                    if (isInCreationProcess != null)
                    {
                        _isInCreationProcess = (bool)isInCreationProcess;
                    }

                    if (isEditVolume != null)
                    {
                        _isEditVolume = (bool)isEditVolume;
                    }

                    // A supplied AAFeature takes precedence, and its GeoJsonFeature becomes the
                    // edited feature; otherwise a plain "feature" entry is used.
                    if (aaFeature != null)//ak existuje AAFeature state["aaFeature"]
                    {
                        _aaFeature = aaFeature as AAFeature;
                        _feature = _aaFeature.GeoJsonFeature;

                        if (_aaFeature.DrawStyle == DrawStyleEnum.Cylinder)
                        {
                            // The radius is truncated to an int, so 120.7 becomes 120.
                            CustomMap.Radius = (int)_aaFeature.Radius.Value;
                        }
                    }
                    else
                    {
                        state.TryGetValue("feature", out var feature);
                        _feature = feature as Feature;
                    }
                    state.TryGetValue("plan", out var plan);
                    _flightPlan = plan as FlightReportSummary;

                    // Derives the report geometry and its centroid from the chosen feature, so the
                    // map can show the existing area.
                    CustomMap.FlightReportGeometry = _feature.FeatureToGeometry();
                    CustomMap.FlightReportCentroid = CustomMap.FlightReportGeometry.Centroid;
                }
                else
                {
                    _isInCreationProcess = true;
                }
            }
            else
            {
                _isInCreationProcess = true;
            }
        }
        
        private void Initialize(Dictionary<string, object> state = null)
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, TextResources.SafetyMap_BackButton_Title); //iOS

            // True only when "source" is present and equals "conformance"; a non-string value
            // would throw on the cast.
            var isFromConformanceSubscreen = (state?.ContainsKey("source") == true && (string)state["source"] == "conformance");

            // The state == null argument is true only for the parameterless constructor. Setting
            // BindingContext raises OnBindingContextChanged, which subscribes to this view model;
            // InitializeComponent has already run, so the named views exist.
            BindingContext = new SafetyMapVM(
                new PublicApiService(HttpClientFactory.Instance, RegionLimiterService.Instance, new SettingsProvider()),
                FilteringService.Instance,
                new FlightReportApiService(HttpClientFactory.Instance, DependencyService.Get<IDeviceDetailsService>()),
                new TowerApiService(HttpClientFactory.Instance, RegionLimiterService.Instance),
                NavigationService.Instance,
                () => Search.Focus(),
                UserMessageView.UserMessageViewId,
                state == null,
                Settings.Settings.EnableFlightPlanEditAfterStart || isFromConformanceSubscreen,
                _isInCreationProcess,
                _isEditVolume);

            DisclaimerContentProvider.PopulateDisclaimerItems(DisclaimerItems.Children);

            // Runs after BindingContext is set because the toolbar reads commands and
            // HasActiveFlight from the view model.
            RedrawToolbar();
        }

        protected override void OnAppearing()
        {
            // If the view model's subscriptions have been disposed, a fresh CompositeDisposable is
            // created and the event subscriptions are set up again before the page shows.
            if (ViewModel.Subscriptions.IsDisposed)
            {
                ViewModel.Subscriptions = new CompositeDisposable();
                ViewModel.SetupEventSubscriptions();
            }

            // Makes the map square at the larger screen dimension, so an 800x400 screen gives an
            // 800x800 map.
            customMap.HeightRequest = Math.Max(App.ScreenHeight, App.ScreenWidth);
            customMap.WidthRequest = Math.Max(App.ScreenHeight, App.ScreenWidth);
            base.OnAppearing();

            PubSubEventBase<ShowUserLocationChangeEvent>.Subscribe(OnShowUserLocationChangeEvent);

            // In edit mode the stored plan and feature are pushed into the view model with
            // location picking on; otherwise a Clear is broadcast to the map identified by MapId.
            if(_isEditMode)
            {
                ViewModel.IsDisclaimerVisible = false;
                ViewModel.FlightReportSummary = _flightPlan;
                ViewModel.PickingFlightReportLocation = true;

                ViewModel.InitializeCoordinatesAndDrawStyle(_feature, _aaFeature);
                ViewModel.IsSearchVisible = false;
            }
            else
            {
                new UpdateMapEvent { Target = ViewModel.MapId, State = MapViewState.Clear }.Broadcast();
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Paired with the rebuild in OnAppearing.
            ViewModel.Dispose();
        }
        
        private void RedrawToolbar()
        {
            // Rebuilt from scratch: the advisory item is always added, the emergency item needs
            // both the setting and an active flight, and the fly-now item needs flight planning
            // enabled. Called again whenever HasActiveFlight changes.
            ToolbarItems.Clear();

            ToolbarItems.InsertAdvisoryToolbarItem(ViewModel.ViewAdvisoryCmd);

            if (EnableFlightEmergencies && ViewModel.HasActiveFlight)
            {
                ToolbarItems.InsertEmergencyToolbarItem(ViewModel.ViewEmergencyCmd);
            }

            if (EnableFlightPlanning)
            {
                ToolbarItems.InsertFlyNowToolbarItem(ViewModel.FlyNowClickedCmd);
            }
        }

        private void OnShowUserLocationChangeEvent(ShowUserLocationChangeEvent obj)
        {
            // Looks the map up by name and ignores the event if that element is not a CustomMap.
            if (FindByName("customMap") is CustomMap map)
            {
                map.IsShowingUser = obj.HasPermission;
            }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // A null context drops the previous subscriptions without creating new ones.
            if (ViewModel == null)
            {
                _contextDisposer.Disposable = null;
                return;
            }

            // Adapts PropertyChanged into an observable of the event args and drops the sender;
            // each subscriber attaches its own handler and detaches it on disposal.
            var viewModelPropertyChangedObservable =
                Observable.FromEvent<PropertyChangedEventHandler, PropertyChangedEventArgs>(
                    h => (s, e) => h(e),
                    h => ViewModel.PropertyChanged += h,
                    h => ViewModel.PropertyChanged -= h);

            // Buffer(2, 1) emits [previous, current] for each pair of successive values, so the
            // first pair appears only after the second change; false then true gives [false,
            // true], which slides the panel in.
            var isSearchVisibleObservable = viewModelPropertyChangedObservable
                .Where(i => i.PropertyName == nameof(ViewModel.IsSearchVisible))
                .Select(i => ViewModel.IsSearchVisible)
                .Buffer(2, 1);

            // Treats the tray as open when either the detail view or the table is visible, and
            // pairs successive values in the same way.
            var itemsContainerTranslationObservable = viewModelPropertyChangedObservable
                .Where(i => i.PropertyName == nameof(ViewModel.DetailViewVisible) || i.PropertyName == nameof(ViewModel.TableVisible))
                .Select(i => ViewModel.DetailViewVisible || ViewModel.TableVisible)
                .Buffer(2, 1);

            var hasActiveFlightObservable = viewModelPropertyChangedObservable
                .Where(i => i.PropertyName == nameof(ViewModel.HasActiveFlight))
                .Select(i => ViewModel.HasActiveFlight);

            _contextDisposer.Disposable = new CompositeDisposable
            {
                isSearchVisibleObservable
                    .Where(i => i[1] && !i[0])
                    .ObserveOn(XamarinUIScheduler.Current)
                    .Subscribe(
                        async i =>
                        {
                            // CancelAnimations stops a slide still running in the other direction;
                            // the panel starts off-screen at ScreenWidth, becomes visible, then
                            // moves to 0 over 500 ms.
                            Search.CancelAnimations();
                            Search.TranslationX = App.ScreenWidth;
                            Search.IsVisible = true;
                            await Search.TranslateTo(x: 0, y: 0, length: 500, easing: Easing.CubicInOut);

                        }),
                isSearchVisibleObservable
                    .Where(i => !i[1] && i[0])
                    .ObserveOn(XamarinUIScheduler.Current)
                    .Subscribe(
                        async i =>
                        {
                            Search.CancelAnimations();
                            // The panel is hidden only after the slide-out completes, so it stays
                            // visible while moving.
                            await Search.TranslateTo(x: App.ScreenWidth, y: 0, length: 500, easing: Easing.CubicInOut);
                            Search.IsVisible = false;
                        }),

                itemsContainerTranslationObservable
                    .Where(i => i[1] && !i[0])
                    .ObserveOn(XamarinUIScheduler.Current)
                    .Subscribe(
                        async i =>
                        {
                            //move it down which is below bottom tray height so it doesn't appear
                            ItemsContainer.TranslationY = ViewModel.BottomTrayHeight;
                            // move map up so it's in middle of the screen
                            var mapYTranslateAmount = ((App.ScreenHeight - ViewModel.BottomTrayHeight) / 2) - (App.ScreenHeight / 2);                            
                            // With ScreenHeight 800 and BottomTrayHeight 300, mapYTranslateAmount
                            // is (500 / 2) - 400 = -150, so the map and buttons rise 150 while the
                            // tray slides up from 300 to 0, all over 1000 ms in parallel.
                            await Task.WhenAll(
                                MapContainer.TranslateTo(x: 0, y: mapYTranslateAmount, length: 1000, easing: Easing.CubicInOut),
                                ItemsContainer.TranslateTo(x: 0, y: 0, length: 1000, easing: Easing.CubicInOut),
                                CommandButtons.TranslateTo(x: 0, y: mapYTranslateAmount, length: 1000, easing: Easing.CubicInOut));
                        }),
                itemsContainerTranslationObservable
                    .Where(i => !i[1] && i[0])
                    .ObserveOn(XamarinUIScheduler.Current)
                    .Subscribe(
                        async i =>
                        {
                            //return map to original position
                            await Task.WhenAll(
                                MapContainer.TranslateTo(x: 0, y: 0, length: 1000, easing: Easing.CubicInOut),
                                ItemsContainer.TranslateTo(x: 0, y: ViewModel.BottomTrayHeight, length: 1000, easing: Easing.CubicInOut),
                                CommandButtons.TranslateTo(x: 0, y: 0, length: 1000, easing: Easing.CubicInOut));

                            // Visibility is applied only after the slide-down finishes, so the
                            // container stays visible while it leaves.
                            ItemList.IsVisible = ViewModel.TableVisible;
                            ItemDetails.IsVisible = ViewModel.DetailViewVisible;
                            ItemsContainer.IsVisible = ViewModel.TableVisible || ViewModel.DetailViewVisible;
                        }),
                itemsContainerTranslationObservable
                    .Where(i => i[1])
                    .ObserveOn(XamarinUIScheduler.Current)
                    .Subscribe(
                        i =>
                        {
                            // Runs whenever the tray is open, including true to true when
                            // switching between list and details, and updates visibility at once
                            // without animation.
                            ItemList.IsVisible = ViewModel.TableVisible;
                            ItemDetails.IsVisible = ViewModel.DetailViewVisible;
                            ItemsContainer.IsVisible = ViewModel.TableVisible || ViewModel.DetailViewVisible;
                        }),
                hasActiveFlightObservable
                    .ObserveOn(XamarinUIScheduler.Current)
                    .Subscribe(i => RedrawToolbar()),
            };            
        }
       
        private void Search_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // Broadcasts only when the text is cleared from more than one character: "ab" to ""
            // broadcasts, "a" to "" does not, and a null old value compares as false.
            if (string.IsNullOrWhiteSpace(e.NewTextValue) && e.OldTextValue?.Length > 1)
            {
                new MapSearchEvent().Broadcast();
            }
        }
   }
}
