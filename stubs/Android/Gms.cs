// Stand-in for Google Play services (Android.Gms.Tasks, Android.Gms.Maps; not on this machine): a map keeps what is
// added to it, with its options, and works out its camera and visible region; only the members this app calls.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Gms.Maps.Model;
using Android.StandIn;

namespace Android.Gms.Tasks
{
    public interface IOnSuccessListener
    {
        void OnSuccess(Java.Lang.Object result);
    }

    /// <summary>A finished task with its result.</summary>
    public class Task : Java.Lang.Object
    {
        internal Task(Java.Lang.Object result) => Result = result;

        public Java.Lang.Object Result { get; }

        /// <summary>
        /// Always true here, because every task is created finished with its result; Play services
        /// tasks can also end failed or cancelled, which this stub never reports.
        /// </summary>
        public bool IsSuccessful => true;

        public Task AddOnSuccessListener(IOnSuccessListener listener)
        {
            MainLoop.Post(() => listener.OnSuccess(Result));
            return this;
        }
    }
}

namespace Android.Gms.Maps
{
    public interface IOnMapReadyCallback
    {
        void OnMapReady(GoogleMap googleMap);
    }

    public class MapView : Android.Views.ViewGroup
    {
        /// <summary>The maps of the map views between OnCreate and OnDestroy.</summary>
        internal static readonly List<GoogleMap> Live = new List<GoogleMap>();

        readonly GoogleMap _map;

        public MapView(Context context) : base(context) => _map = new GoogleMap(this);

        public void GetMapAsync(IOnMapReadyCallback callback) => MainLoop.Post(() => callback.OnMapReady(_map));

        /// <summary>
        /// savedInstanceState is ignored, so no camera or map state is restored, unlike the Maps
        /// SDK's MapView.
        /// </summary>
        public void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            if (!Live.Contains(_map))
                Live.Add(_map);
        }

        public void OnDestroy() => Live.Remove(_map);
    }

    public class UiSettings : Java.Lang.Object
    {
        public bool ZoomControlsEnabled { get; set; }
        public bool MyLocationButtonEnabled { get; set; } = true;
        public bool RotateGesturesEnabled { get; set; } = true;
        public bool TiltGesturesEnabled { get; set; } = true;
        public bool ScrollGesturesEnabled { get; set; } = true;
    }

    public class CameraUpdate : Java.Lang.Object
    {
        internal CameraUpdate(Func<GoogleMap, CameraPosition> apply) => Apply = apply;

        internal Func<GoogleMap, CameraPosition> Apply { get; }
    }

    public static class CameraUpdateFactory
    {
        public static CameraUpdate NewLatLngZoom(LatLng latLng, float zoom) => new CameraUpdate(_ => new CameraPosition(latLng, zoom, 0, 0));

        /// <summary>The camera that shows the bounds (less the padding, in pixels) as large as the view allows.</summary>
        public static CameraUpdate NewLatLngBounds(LatLngBounds bounds, int padding) => new CameraUpdate(map =>
        {
            // Before layout, the screen size stands in here for the view's size, whereas the Maps
            // SDK throws IllegalStateException when this update is used on a map that has not been
            // laid out.
            var (width, height) = map.ViewSizeDp(padding);
            double west = Mercator.X(bounds.Southwest.Longitude), east = Mercator.X(bounds.Northeast.Longitude);
            if (east < west)
                east += 1;
            double north = Mercator.Y(bounds.Northeast.Latitude), south = Mercator.Y(bounds.Southwest.Latitude);
            var zoom = Math.Min(Math.Log2(width / 256d / Math.Max(east - west, 1e-12)), Math.Log2(height / 256d / Math.Max(south - north, 1e-12)));
            var target = new LatLng(Mercator.Latitude((north + south) / 2), Mercator.Longitude((west + east) / 2));
            return new CameraPosition(target, (float)zoom, 0, 0);
        });
    }

    public class Projection : Java.Lang.Object
    {
        internal Projection(VisibleRegion visibleRegion) => VisibleRegion = visibleRegion;

        public VisibleRegion VisibleRegion { get; }
    }

    /// <summary>
    /// The map: it keeps the shapes, markers and tile overlays added to it (until their Remove), and its camera,
    /// from which it works out what its view shows (Web Mercator, 256 dp tiles).
    /// </summary>
    public class GoogleMap : Java.Lang.Object
    {
        public const int MapTypeNone = 0;
        public const int MapTypeNormal = 1;

        readonly MapView _view;
        readonly List<Polygon> _polygons = new List<Polygon>();
        readonly List<Polyline> _polylines = new List<Polyline>();
        readonly List<Circle> _circles = new List<Circle>();
        readonly List<Marker> _markers = new List<Marker>();
        readonly List<TileOverlay> _tileOverlays = new List<TileOverlay>();
        int _nextId;

        internal GoogleMap(MapView view) => _view = view;

        public IReadOnlyList<Polygon> Polygons => _polygons;
        public IReadOnlyList<Polyline> Polylines => _polylines;
        public IReadOnlyList<Circle> Circles => _circles;
        public IReadOnlyList<Marker> Markers => _markers;
        public IReadOnlyList<TileOverlay> TileOverlays => _tileOverlays;

        public CameraPosition CameraPosition { get; private set; } = new CameraPosition(new LatLng(0, 0), 2, 0, 0);

        public UiSettings UiSettings { get; } = new UiSettings();

        /// <summary>
        /// This stub does no permission check here; the Maps SDK throws SecurityException when the
        /// location permission is missing.
        /// </summary>
        public bool MyLocationEnabled { get; set; }

        public int MapType { get; set; } = MapTypeNormal;

        public event EventHandler<MapClickEventArgs> MapClick;

        public event EventHandler<MarkerClickEventArgs> MarkerClick;

        public event EventHandler CameraIdle;

        public Polygon AddPolygon(PolygonOptions options) => Add(_polygons, new Polygon("pg" + _nextId++, options, this));

        public Polyline AddPolyline(PolylineOptions options) => Add(_polylines, new Polyline("pl" + _nextId++, options, this));

        public Circle AddCircle(CircleOptions options) => Add(_circles, new Circle("ci" + _nextId++, options, this));

        /// <summary>
        /// A marker without a position is accepted here, whereas the Maps SDK rejects MarkerOptions
        /// with no position with an IllegalArgumentException.
        /// </summary>
        public Marker AddMarker(MarkerOptions options) => Add(_markers, new Marker("m" + _nextId++, options, this));

        public TileOverlay AddTileOverlay(TileOverlayOptions options) => Add(_tileOverlays, new TileOverlay("to" + _nextId++, options, this));

        internal void Remove(object shape)
        {
            _polygons.Remove(shape as Polygon);
            _polylines.Remove(shape as Polyline);
            _circles.Remove(shape as Circle);
            _markers.Remove(shape as Marker);
            _tileOverlays.Remove(shape as TileOverlay);
        }

        /// <summary>Moves the camera (zoom held between 2 and 21); the camera comes to rest at once and CameraIdle follows.</summary>
        public void MoveCamera(CameraUpdate update)
        {
            var position = update.Apply(this);
            CameraPosition = new CameraPosition(position.Target, Math.Clamp(position.Zoom, 2f, 21f), position.Tilt, position.Bearing);
            MainLoop.Post(() => CameraIdle?.Invoke(this, EventArgs.Empty));
        }

        /// <summary>
        /// The camera jumps to its new place at once, and CameraIdle follows as for MoveCamera; the
        /// Maps SDK animates the move over time and reports idle when it ends.
        /// </summary>
        public void AnimateCamera(CameraUpdate update) => MoveCamera(update);

        public Projection Projection
        {
            get
            {
                // Tilt and bearing are ignored, so the visible region is always an upright
                // rectangle around the target; the Maps SDK's projection turns the region and
                // widens its far edge for a rotated or tilted camera.
                var (width, height) = ViewSizeDp(0);
                var world = 256 * Math.Pow(2, CameraPosition.Zoom);
                var x = Mercator.X(CameraPosition.Target.Longitude);
                var y = Mercator.Y(CameraPosition.Target.Latitude);
                double halfX = Math.Min(width / world / 2, 0.5), halfY = height / world / 2;
                LatLng At(double dx, double dy) => new LatLng(Mercator.Latitude(Math.Clamp(y + dy, 0, 1)), Mercator.Longitude(x + dx));
                var bounds = new LatLngBounds(At(-halfX, halfY), At(halfX, -halfY));
                return new Projection(new VisibleRegion(At(-halfX, halfY), At(halfX, halfY), At(-halfX, -halfY), At(halfX, -halfY), bounds));
            }
        }

        /// <summary>Stand-in for a tap on the map at a point.</summary>
        public void PerformClick(LatLng point) => MapClick?.Invoke(this, new MapClickEventArgs(point));

        /// <summary>Stand-in for a tap on a marker.</summary>
        public void PerformMarkerClick(Marker marker) => MarkerClick?.Invoke(this, new MarkerClickEventArgs(true, marker));

        /// <summary>The view's size in dp, less padding; the whole screen until the view is laid out.</summary>
        internal (double Width, double Height) ViewSizeDp(int padding)
        {
            var width = _view.Width > 0 ? _view.Width : StandInDevice.WidthPixels;
            var height = _view.Height > 0 ? _view.Height : StandInDevice.HeightPixels;
            return (Math.Max(1, width - 2 * padding) / StandInDevice.Density, Math.Max(1, height - 2 * padding) / StandInDevice.Density);
        }

        T Add<T>(List<T> list, T shape)
        {
            list.Add(shape);
            return shape;
        }

        public class MapClickEventArgs : EventArgs
        {
            public MapClickEventArgs(LatLng point) => Point = point;

            public LatLng Point { get; }
        }

        public class MarkerClickEventArgs : EventArgs
        {
            public MarkerClickEventArgs(bool handled, Marker marker)
            {
                Handled = handled;
                Marker = marker;
            }

            public bool Handled { get; set; }

            public Marker Marker { get; }
        }
    }

    /// <summary>Web Mercator, the world as a unit square: x from the antimeridian eastwards, y from the north edge southwards.</summary>
    internal static class Mercator
    {
        internal static double X(double longitude) => (longitude + 180) / 360;

        internal static double Y(double latitude)
        {
            var sin = Math.Sin(Math.Clamp(latitude, -85.05112878, 85.05112878) * Math.PI / 180);
            return 0.5 - Math.Log((1 + sin) / (1 - sin)) / (4 * Math.PI);
        }

        internal static double Longitude(double x) => x * 360 - 180;

        internal static double Latitude(double y) => Math.Atan(Math.Sinh(Math.PI * (1 - 2 * y))) * 180 / Math.PI;
    }
}

namespace Android.Gms.Maps.Model
{
    using Android.Gms.Maps;

    public class LatLng : Java.Lang.Object
    {
        /// <summary>Latitude is held within -90..90; longitude is brought into -180..180.</summary>
        public LatLng(double latitude, double longitude)
        {
            Latitude = Math.Clamp(latitude, -90, 90);
            Longitude = longitude >= -180 && longitude < 180 ? longitude : ((longitude - 180) % 360 + 360) % 360 - 180;
        }

        public double Latitude { get; }

        public double Longitude { get; }

        public override string ToString() => $"lat/lng: ({Latitude},{Longitude})";
    }

    public class LatLngBounds : Java.Lang.Object
    {
        /// <summary>
        /// This constructor does not check that the southwest corner lies south of the northeast
        /// one; the Maps SDK throws IllegalArgumentException in that case.
        /// </summary>
        public LatLngBounds(LatLng southwest, LatLng northeast)
        {
            Southwest = southwest;
            Northeast = northeast;
        }

        public LatLng Southwest { get; }

        public LatLng Northeast { get; }

        /// <summary>Midway in latitude and, eastwards from the west edge (across the antimeridian if need be), in longitude.</summary>
        public LatLng Center
        {
            get
            {
                var east = Northeast.Longitude < Southwest.Longitude ? Northeast.Longitude + 360 : Northeast.Longitude;
                return new LatLng((Southwest.Latitude + Northeast.Latitude) / 2, (Southwest.Longitude + east) / 2);
            }
        }
    }

    public class VisibleRegion : Java.Lang.Object
    {
        public VisibleRegion(LatLng nearLeft, LatLng nearRight, LatLng farLeft, LatLng farRight, LatLngBounds latLngBounds)
        {
            NearLeft = nearLeft;
            NearRight = nearRight;
            FarLeft = farLeft;
            FarRight = farRight;
            LatLngBounds = latLngBounds;
        }

        public LatLng NearLeft { get; }
        public LatLng NearRight { get; }
        public LatLng FarLeft { get; }
        public LatLng FarRight { get; }
        public LatLngBounds LatLngBounds { get; }
    }

    public class CameraPosition : Java.Lang.Object
    {
        /// <summary>
        /// The values are stored as given; the Maps SDK rejects a null target or a tilt outside 0
        /// to 90 and brings the bearing into 0 to 360.
        /// </summary>
        public CameraPosition(LatLng target, float zoom, float tilt, float bearing)
        {
            Target = target;
            Zoom = zoom;
            Tilt = tilt;
            Bearing = bearing;
        }

        public LatLng Target { get; }
        public float Zoom { get; }
        public float Tilt { get; }
        public float Bearing { get; }
    }

    public class BitmapDescriptor : Java.Lang.Object
    {
        internal BitmapDescriptor(int resourceId) => ResourceId = resourceId;

        /// <summary>Stand-in: the drawable the image comes from (0 for the default marker).</summary>
        public int ResourceId { get; }
    }

    public static class BitmapDescriptorFactory
    {
        public static BitmapDescriptor FromResource(int resourceId) => new BitmapDescriptor(resourceId);

        public static BitmapDescriptor DefaultMarker() => new BitmapDescriptor(0);
    }

    public interface ITileProvider
    {
    }

    public abstract class UrlTileProvider : Java.Lang.Object, ITileProvider
    {
        protected UrlTileProvider(int width, int height)
        {
            TileWidth = width;
            TileHeight = height;
        }

        public int TileWidth { get; }

        public int TileHeight { get; }

        public abstract Java.Net.URL GetTileUrl(int x, int y, int zoom);
    }

    public class PolygonOptions : Java.Lang.Object
    {
        public List<LatLng> Points { get; } = new List<LatLng>();
        public List<List<LatLng>> Holes { get; } = new List<List<LatLng>>();
        public int FillColor { get; private set; }
        public int StrokeColor { get; private set; } = unchecked((int)0xFF000000);
        public float StrokeWidth { get; private set; } = 10;
        public float ZIndex { get; private set; }

        public PolygonOptions Add(params LatLng[] points) => Do(() => Points.AddRange(points));
        public PolygonOptions AddAll(Java.Lang.IIterable points) => Do(() => Points.AddRange(points.OfType<LatLng>()));
        public PolygonOptions AddHole(Java.Lang.IIterable points) => Do(() => Holes.Add(points.OfType<LatLng>().ToList()));
        public PolygonOptions InvokeFillColor(int color) => Do(() => FillColor = color);
        public PolygonOptions InvokeStrokeColor(int color) => Do(() => StrokeColor = color);
        public PolygonOptions InvokeStrokeWidth(float width) => Do(() => StrokeWidth = width);
        public PolygonOptions InvokeZIndex(float zIndex) => Do(() => ZIndex = zIndex);

        PolygonOptions Do(Action set)
        {
            set();
            return this;
        }
    }

    public class PolylineOptions : Java.Lang.Object
    {
        public List<LatLng> Points { get; } = new List<LatLng>();
        public int Color { get; private set; } = unchecked((int)0xFF000000);
        public float Width { get; private set; } = 10;
        public float ZIndex { get; private set; }

        public PolylineOptions AddAll(Java.Lang.IIterable points) => Do(() => Points.AddRange(points.OfType<LatLng>()));
        public PolylineOptions InvokeColor(int color) => Do(() => Color = color);
        public PolylineOptions InvokeWidth(float width) => Do(() => Width = width);
        public PolylineOptions InvokeZIndex(float zIndex) => Do(() => ZIndex = zIndex);

        PolylineOptions Do(Action set)
        {
            set();
            return this;
        }
    }

    public class CircleOptions : Java.Lang.Object
    {
        public LatLng Center { get; private set; }
        public double Radius { get; private set; }
        public int FillColor { get; private set; }
        public int StrokeColor { get; private set; } = unchecked((int)0xFF000000);
        public float StrokeWidth { get; private set; } = 10;
        public float ZIndex { get; private set; }

        public CircleOptions InvokeCenter(LatLng center) => Do(() => Center = center);
        public CircleOptions InvokeRadius(double radius) => Do(() => Radius = radius);
        public CircleOptions InvokeFillColor(int color) => Do(() => FillColor = color);
        public CircleOptions InvokeStrokeColor(int color) => Do(() => StrokeColor = color);
        public CircleOptions InvokeStrokeWidth(float width) => Do(() => StrokeWidth = width);
        public CircleOptions InvokeZIndex(float zIndex) => Do(() => ZIndex = zIndex);

        CircleOptions Do(Action set)
        {
            set();
            return this;
        }
    }

    public class MarkerOptions : Java.Lang.Object
    {
        public LatLng Position { get; private set; }
        public string Title { get; private set; }
        public BitmapDescriptor Icon { get; private set; } = BitmapDescriptorFactory.DefaultMarker();

        public MarkerOptions SetPosition(LatLng position)
        {
            Position = position;
            return this;
        }

        public MarkerOptions SetTitle(string title)
        {
            Title = title;
            return this;
        }

        public MarkerOptions SetIcon(BitmapDescriptor icon)
        {
            Icon = icon;
            return this;
        }
    }

    public class TileOverlayOptions : Java.Lang.Object
    {
        public ITileProvider TileProvider { get; private set; }
        public float Transparency { get; private set; }
        public float ZIndex { get; private set; }

        public TileOverlayOptions InvokeTileProvider(ITileProvider tileProvider) => Do(() => TileProvider = tileProvider);
        public TileOverlayOptions InvokeTransparency(float transparency) => Do(() => Transparency = transparency);
        public TileOverlayOptions InvokeZIndex(float zIndex) => Do(() => ZIndex = zIndex);

        TileOverlayOptions Do(Action set)
        {
            set();
            return this;
        }
    }

    public class Polygon : Java.Lang.Object
    {
        readonly GoogleMap _map;

        internal Polygon(string id, PolygonOptions options, GoogleMap map)
        {
            Id = id;
            _map = map;
            Points = options.Points.ToList();
            Holes = options.Holes.Select(h => h.ToList()).ToList();
            FillColor = options.FillColor;
            StrokeColor = options.StrokeColor;
            StrokeWidth = options.StrokeWidth;
            ZIndex = options.ZIndex;
        }

        public string Id { get; }
        public IList<LatLng> Points { get; }
        public IList<List<LatLng>> Holes { get; }
        public int FillColor { get; set; }
        public int StrokeColor { get; set; }
        public float StrokeWidth { get; set; }
        public float ZIndex { get; set; }

        public void Remove() => _map.Remove(this);
    }

    public class Polyline : Java.Lang.Object
    {
        readonly GoogleMap _map;

        internal Polyline(string id, PolylineOptions options, GoogleMap map)
        {
            Id = id;
            _map = map;
            Points = options.Points.ToList();
            Color = options.Color;
            Width = options.Width;
            ZIndex = options.ZIndex;
        }

        public string Id { get; }
        public IList<LatLng> Points { get; }
        public int Color { get; set; }
        public float Width { get; set; }
        public float ZIndex { get; set; }

        public void Remove() => _map.Remove(this);
    }

    public class Circle : Java.Lang.Object
    {
        readonly GoogleMap _map;

        internal Circle(string id, CircleOptions options, GoogleMap map)
        {
            Id = id;
            _map = map;
            Center = options.Center;
            Radius = options.Radius;
            FillColor = options.FillColor;
            StrokeColor = options.StrokeColor;
            StrokeWidth = options.StrokeWidth;
            ZIndex = options.ZIndex;
        }

        public string Id { get; }
        public LatLng Center { get; set; }
        public double Radius { get; set; }
        public int FillColor { get; set; }
        public int StrokeColor { get; set; }
        public float StrokeWidth { get; set; }
        public float ZIndex { get; set; }

        public void Remove() => _map.Remove(this);
    }

    public class Marker : Java.Lang.Object
    {
        readonly GoogleMap _map;

        internal Marker(string id, MarkerOptions options, GoogleMap map)
        {
            Id = id;
            _map = map;
            Position = options.Position;
            Title = options.Title;
            Icon = options.Icon;
        }

        public string Id { get; }
        public LatLng Position { get; set; }
        public string Title { get; set; }
        public BitmapDescriptor Icon { get; }
        public float ZIndex { get; set; }
        public float Alpha { get; set; } = 1;

        public void Remove() => _map.Remove(this);
    }

    public class TileOverlay : Java.Lang.Object
    {
        readonly GoogleMap _map;

        internal TileOverlay(string id, TileOverlayOptions options, GoogleMap map)
        {
            Id = id;
            _map = map;
            TileProvider = options.TileProvider;
            Transparency = options.Transparency;
            ZIndex = options.ZIndex;
        }

        public string Id { get; }
        public ITileProvider TileProvider { get; }
        public float Transparency { get; set; }
        public float ZIndex { get; set; }

        public void Remove() => _map.Remove(this);
    }
}
