/*
 * Builds a map page whose grouped list shows one row per alert type group, and routes map and
 * panel gestures from the view model to the custom map and to DrawEvent. The parameterless
 * constructor creates the XAML elements and the row template. The view-model constructor chains to
 * it, sets the BindingContext and attaches two handlers: one redraws the scale overlay on zoom
 * changes, the other filters gestures by location before moving the map. CenterMapAfterViewModel
 * does nothing until a SafetyMapPageViewModel is the BindingContext. AlertTypeGroups wraps each
 * raw group in an AlertTypeGroup.
 */
using System.Collections.Generic;
using System.Linq;
using TALRETRA.Guardian.Common.Controls;
using TALRETRA.Guardian.Common.Helpers;
using TALRETRA.Guardian.Common.Resources.Text;
using TALRETRA.Guardian.Common.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TALRETRA.Guardian.Common.Pages.Xaml
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SafetyMapPage : ContentPage
    {
        public SafetyMapPage()
        {
            // Must run first, because it creates the named XAML elements such as GroupedView that
            // the template assignment below uses.
            InitializeComponent();

            // Each row shows a coloured square bound to FillColor inside a grey border, beside a
            // small label bound to Display and a larger upper-cased label bound to Name. Both
            // converters are looked up in the application resources each time a row is built.
            GroupedView.ItemTemplate = new DataTemplate(() =>
            {
                // With the 1-unit padding of the enclosing grid, a 12 by 12 swatch shows as a 14
                // by 14 square whose outer ring is the grey border.
                var size = 12.0;
                return new AAViewCell()
                {
                    View = new StackLayout()
                    {
                        Orientation = StackOrientation.Vertical,
                        Children =
                        {
                            new StackLayout()
                            {
                                Orientation = StackOrientation.Horizontal,
                                Padding = new Thickness(0, 2, 0, 22),
                                Children =
                                {
                                    new Grid
                                    {
                                        // Color takes channels from 0 to 1, so 224/255 (about
                                        // 0.88) on each channel gives a light grey.
                                        BackgroundColor = new Color(224.0/255, 224.0/255, 224.0/255, 1),
                                        Padding = new Thickness(1),
                                        Children =
                                        {
                                            new StackLayout
                                            {
                                                WidthRequest = size,
                                                HeightRequest = size,
                                            }
                                            .Bind(BackgroundColorProperty, nameof(AlertTypeGroup.FillColor)),
                                        },
                                    },
                                    new StackLayout()
                                    {
                                        Children =
                                        {
                                            new Label
                                            {
                                                FontSize = 10,
                                                LineBreakMode = LineBreakMode.TailTruncation,
                                            }.Bind(Label.TextProperty, nameof(AlertTypeGroup.Display), converter: (IValueConverter)Application.Current.Resources["CategoryDisplayConverter"]),
                                            new Label()
                                            {
                                                FontSize = 16,
                                                LineBreakMode = LineBreakMode.TailTruncation,
                                            }.Bind(Label.TextProperty, nameof(AlertTypeGroup.Name), converter: (IValueConverter)Application.Current.Resources["ToUpperConverter"]),
                                        },
                                    },
                                },
                            },
                        },
                    },
                };
            });

        }

        private int minZoom = 4;
        private int maxZoom = 16;

        /// <summary>
        /// Chaining to this() makes the row template exist before the view model is bound.
        /// </summary>
        public SafetyMapPage(SafetyMapPageViewModel viewModel, string aaWebSiteUrl) : this()
        {
            BindingContext = viewModel;
            viewModel.AAWebSiteUrl = aaWebSiteUrl;

            viewModel.PropertyChanged += (o, e) =>
            {
                // Reacts only to ZoomLevel changes and only when a center set exists, because the
                // scale uses those centers' latitudes. A new overlay child is added on each
                // change.
                if (viewModel.CenterSafetyMapAround != null && e.PropertyName == "ZoomLevel")
                {
                    MapScaleOverlay.Children.Add(customMap.DisplayScaleAndHideLater(viewModel.ZoomLevel, viewModel.PixelWith, viewModel.CenterSafetyMapAround.Select(c => c.Latitude).ToDoubleEnumerable()));
                }
            };
            // Checks run in a fixed order. An Android legend tap returns before map gestures are
            // turned off. Disclaimer taps, legend taps without groups and map taps while the app
            // is in the background each log a reason and stop.
            viewModel.MapGesturesHandler = (tapLocation, status, manipulation) =>
            {
                if ((tapLocation == MapGestureLocation.MapLegend) && Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.Android)
                {
                    return;
                }

                customMap.SetForceReceiveMapGestures(false);

                if (tapLocation == MapGestureLocation.BottomDisclaimerPanel)
                {
                    status.LogMessage = "BottomDisclaimerPanel";
                    return;
                }
                if (tapLocation == MapGestureLocation.MapLegend && status.DisplayTypeGroups == null)
                {
                    status.LogMessage = "MapLegend click with null displayTypeGroups";
                    return;
                }
                bool isInMapLegendOnly = tapLocation == MapGestureLocation.MapLegend;
                if (isInMapLegendOnly)
                {
                    // map zoom in/out not allowed
                    customMap.ZoomLevel = customMap.ZoomLevel;
                }
                bool isNearMap = tapLocation == MapGestureLocation.GuardianMap;
                if (isNearMap && AppLifecycleHelper.Instance.IsAppInBackground)
                {
                    status.LogMessage = "MapTouch when app in background";
                    return;
                }
                if (isNearMap)
                {
                    // center range needs panning up if in area under search box
                    var titleBarPixelCleanance = 35;
                    // Reported with 35 on every platform, before the non-Android branch may lower
                    // the clearance to 0.
                    DrawEvent.SafetyMapTapWithClearance(titleBarPixelCleanance);
                    if (Xamarin.Forms.Device.RuntimePlatform != Device.Android)
                    {
                        if (status.IsExpandedView)
                            titleBarPixelCleanance = 0;
                        var itemDetailHeight = ItemDetails.IsVisible ? ItemDetails.Height : 0;
                        // Example for a non-expanded view with a header of 40, a legend of 30 and
                        // hidden details: 20 + 40 + 30 - 35 - 0 = 55. In an expanded view the same
                        // values give 90.
                        DrawEvent.Map(0, (20 + HeaderCreationSteps.Height + LegendLayout.Height - titleBarPixelCleanance - itemDetailHeight).ToString());
                    }
                }

                bool isIntentionToMoveMap = status.MovingMap == MovingMapState.MovingMap;
                // Runs only for map taps made while the status says MovingMap. Setting MovedMap
                // afterwards keeps a later gesture from re-running this block until the status is
                // set back.
                if (isNearMap && isIntentionToMoveMap)
                {
                    if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.Android && manipulation == MapManipulation.Pan)
                    {
                        // Hides the items earlier on Android pans, although the list is hidden
                        // again below on every platform.
                        ItemsContainer.IsVisible = false;
                    }
                    // The timeout is reset before the map starts expanding, and data is refreshed
                    // against the map's new state.
                    viewModel.ResetRetentionTimeout();
                    customMap.StartCenterExpanded(manipulation);
                    viewModel.RefreshData(customMap);
                    status.MovingMap = MovingMapState.MovedMap;

                    DrawEvent.Map(manipulation.ToString());

                    ItemsContainer.IsVisible = false;
                    HeaderCreationSteps.IsVisible = false;
                }
            };
        }

        public void CenterMapAfterViewModel()
        {
            // A missing BindingContext or one of another type leaves the map uninitialised.
            if (BindingContext is SafetyMapPageViewModel viewModel)
            {
                customMap.InitializeLocalizedSafetyMap(viewModel.CenterSafetyMapAround,
                    viewModel.CenterOnLastEvent);
            }
        }
    }


    /// <summary>
    /// Keeps the order of the given groups. An empty list gives an empty collection, and a null
    /// list fails in the foreach.
    /// </summary>
    internal class AlertTypeGroups : List<AlertTypeGroup>
    {
        public AlertTypeGroups(List<AlertTypeGroup.Group> groups)
        {
            foreach (var grp in groups)
            {
                Add(new AlertTypeGroup(grp));
            }
        }
    }
}
