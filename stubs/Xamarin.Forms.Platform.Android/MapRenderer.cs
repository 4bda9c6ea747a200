// Stand-in for Xamarin.Forms.Maps.Android's MapRenderer (no Android here): shows a Forms Map on a Google map view,
// draws its pins as markers, moves the camera to the region asked for and reports back the region the map shows.
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Xamarin.Forms.Platform.Android;
using AContext = global::Android.Content.Context;

namespace Xamarin.Forms.Maps.Android
{
    /// <summary>
    /// Only pins and the visible region are handled here; the map's type, zoom and scroll settings
    /// and user location are not applied, unlike the platform renderer.
    /// </summary>
    public class MapRenderer : ViewRenderer<Map, MapView>, IOnMapReadyCallback
    {
        readonly List<Marker> _pinMarkers = new List<Marker>();
        bool _reportingRegion;

        public MapRenderer(AContext context) : base(context)
        {
        }

        protected Map Map => Element;

        protected GoogleMap NativeMap { get; private set; }

        protected override MapView CreateNativeControl() => new MapView(Context);

        protected override void OnElementChanged(ElementChangedEventArgs<Map> e)
        {
            base.OnElementChanged(e);
            if (e.OldElement?.Pins is INotifyCollectionChanged oldPins)
                oldPins.CollectionChanged -= OnPinsChanged;
            if (e.NewElement == null)
                return;
            if (e.NewElement.Pins is INotifyCollectionChanged pins)
                pins.CollectionChanged += OnPinsChanged;
            Control.OnCreate(null);
            Control.GetMapAsync(this);
        }

        void IOnMapReadyCallback.OnMapReady(GoogleMap map)
        {
            NativeMap = map;
            map.CameraIdle += OnCameraIdle;
            OnMapReady(map);
        }

        /// <summary>Shows the pins and the region last asked for (or where the camera is).</summary>
        protected virtual void OnMapReady(GoogleMap map)
        {
            OnPinsChanged(null, null);
            if (Map?.LastMoveToRegion != null)
                MoveToRegion(Map.LastMoveToRegion);
            else
                map.MoveCamera(CameraUpdateFactory.NewLatLngZoom(map.CameraPosition.Target, map.CameraPosition.Zoom));
        }

        private protected override void PlatformElementPropertyChanged(PropertyChangedEventArgs e)
        {
            // A region set by the app (MoveToRegion) moves the camera; the one this renderer reports does not.
            if (e.PropertyName == nameof(Map.VisibleRegion) && !_reportingRegion && NativeMap != null && Map.VisibleRegion != null)
                MoveToRegion(Map.VisibleRegion);
        }

        void MoveToRegion(MapSpan span)
        {
            var southwest = new LatLng(span.Center.Latitude - span.LatitudeDegrees / 2, span.Center.Longitude - span.LongitudeDegrees / 2);
            var northeast = new LatLng(span.Center.Latitude + span.LatitudeDegrees / 2, span.Center.Longitude + span.LongitudeDegrees / 2);
            NativeMap.MoveCamera(CameraUpdateFactory.NewLatLngBounds(new LatLngBounds(southwest, northeast), 0));
        }

        void OnCameraIdle(object sender, System.EventArgs e)
        {
            if (Map == null)
                return;
            var bounds = NativeMap.Projection.VisibleRegion.LatLngBounds;
            var width = bounds.Northeast.Longitude - bounds.Southwest.Longitude;
            var center = bounds.Center;
            _reportingRegion = true;
            try
            {
                Map.SetVisibleRegion(new MapSpan(new Position(center.Latitude, center.Longitude),
                    bounds.Northeast.Latitude - bounds.Southwest.Latitude, width < 0 ? width + 360 : width));
            }
            finally
            {
                _reportingRegion = false;
            }
        }

        /// <summary>The pins are drawn again, as markers, whenever the Pins collection changes.</summary>
        void OnPinsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (NativeMap == null || Map == null)
                return;
            _pinMarkers.ForEach(m => m.Remove());
            _pinMarkers.Clear();
            // Markers get a title but no snippet from pin.Address, and all are redrawn on every
            // change, where the platform's renderer adds and removes only the pins that changed.
            foreach (var pin in Map.Pins)
                _pinMarkers.Add(NativeMap.AddMarker(new MarkerOptions()
                    .SetPosition(new LatLng(pin.Position.Latitude, pin.Position.Longitude))
                    .SetTitle(pin.Label)));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (Map?.Pins is INotifyCollectionChanged pins)
                    pins.CollectionChanged -= OnPinsChanged;
                if (NativeMap != null)
                    NativeMap.CameraIdle -= OnCameraIdle;
                Control?.OnDestroy();
            }
            base.Dispose(disposing);
        }
    }
}
