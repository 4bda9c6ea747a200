/*
 * Turns the GeoJSON geometry of a feature into Google Maps Android overlays (polygons,
 * multipolygons, lines, multilines, point markers and circles) and adds each one to the given
 * GoogleMap at a shared z-index. Colours and widths come from DrawingHelpers.GetDrawingInfo for
 * the feature. Coordinates pass from GeoJSON Position values to LatLng through
 * GetCoordsFromGeoJson and GetAndroidCoords. Point markers are also recorded in a caller-supplied
 * dictionary keyed by marker id. The opacity helpers change only the alpha byte of ARGB ints, and
 * GetShapeIds reads overlay ids back from the returned shapes or lists of shapes.
 */
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using TALRETRA.Guardian.Common.Drawing;
using GeoAPI.Geometries;
using GeoJSON.Net.Feature;
using GeoJSON.Net.Geometry;
using Java.Util;
using NetTopologySuite;
using NetTopologySuite.Geometries;
using NetTopologySuite.Utilities;
using NetTopologySuite.Operation.Union;
using System;
using System.Collections.Generic;
using System.Linq;
using TALRETRA.Guardian.Droid.Shared.Renderers;
using TALRETRA.Guardian.Common.Extensions;
using Polygon = Android.Gms.Maps.Model.Polygon;
using Point = GeoJSON.Net.Geometry.Point;
using Position = GeoJSON.Net.Geometry.Position;

namespace TALRETRA.Guardian.Droid.Shared.NativeServices
{
    public class GMapsHelpers
    {
        /// <summary>
        /// Every overlay created here gets this z-index; Google Maps draws higher z-index overlays
        /// above lower ones.
        /// </summary>
        public const float MapFeatureZIndex = 10.0f;
        private CustomMapRendererCache _cache;

        public GMapsHelpers(CustomMapRendererCache cache)
        {
            _cache = cache;
        }

        public Polygon CreatePolygonOverlay(GoogleMap nativeMap, IGeometryObject mapItem, Feature feature)
        {
            // The as cast yields null for any geometry that is not a GeoJSON Polygon, and that
            // case is thrown here instead of being passed on.
            var polygon = mapItem as GeoJSON.Net.Geometry.Polygon;

            if (polygon == null)
            {
                throw new NullReferenceException("Polygon is null");
            }

            

            return CreatePolygonOverlay(nativeMap, polygon, feature);
        }

        public Polygon CreatePolygonOverlay(GoogleMap nativeMap, GeoJSON.Net.Geometry.Polygon polygon, Feature feature)
        {
            var drawingInfo = DrawingHelpers.GetDrawingInfo(feature);

            // In GeoJSON the first ring of a polygon is its exterior boundary and any further
            // rings are holes; First throws if the polygon has no rings.
            IEnumerable<IPosition> coords = polygon.Coordinates.First().Coordinates;
            var geoJsonPositions = GetCoordsFromGeoJson(coords);

            ArrayList exteriorLine = GetAndroidCoords(geoJsonPositions);

            // Each ring after the first becomes a LatLng list for a hole; the query is lazy, so
            // the conversion runs when the foreach below enumerates it.
            var innerRings = polygon.Coordinates.Skip(1).Select(x => GetCoordsFromGeoJson(x.Coordinates)
            ).Select(x => new ArrayList(x.Select(y => new LatLng(y.Latitude, y.Longitude)).ToArray()));


            // Polygon outlines use BorderColor and BorderWidth, while lines use StrokeColor and
            // StrokeWidth.
            var polygonOptions = new PolygonOptions()
            .AddAll(exteriorLine)
            .InvokeFillColor(drawingInfo.FillColor)
            .InvokeStrokeColor(drawingInfo.BorderColor)
            .InvokeStrokeWidth(drawingInfo.BorderWidth)
            .InvokeZIndex(MapFeatureZIndex);

            foreach (var innerRing in innerRings)
            {
                polygonOptions = polygonOptions.AddHole(innerRing);
            }

            // AddPolygon draws the shape at once and returns the native handle, whose Id is later
            // read by GetShapeIds.
            return nativeMap.AddPolygon(polygonOptions);
        }


        public List<Polygon> CreateMultiPoly(GoogleMap nativeMap, IGeometryObject mapItem, Feature feature)
        {
            // Each member polygon becomes its own native overlay, so one feature yields a List of
            // Polygon, a type that GetShapeIds handles.
            var multiPolygon = mapItem as GeoJSON.Net.Geometry.MultiPolygon;
            var polys = new List<Polygon>();
            foreach (var poly in multiPolygon.Coordinates)
            {
                polys.Add(CreatePolygonOverlay(nativeMap, poly, feature) as Polygon);
            }
            return polys;
        }

        public Polyline CreateLineString(GoogleMap nativeMap, IGeometryObject geometry, Feature feature)
        {
            // A non-LineString geometry leaves lineString null, and the Coordinates access then
            // throws NullReferenceException.
            var lineString = geometry as GeoJSON.Net.Geometry.LineString;
            var geoJsonCoords = GetCoordsFromGeoJson(lineString.Coordinates);

            ArrayList lineCoords = GetAndroidCoords(geoJsonCoords);

            var drawingInfo = DrawingHelpers.GetDrawingInfo(feature);
            var lineOptions = new PolylineOptions()
                .AddAll(lineCoords)
                .InvokeColor(drawingInfo.StrokeColor)
                .InvokeWidth(drawingInfo.StrokeWidth)
                .InvokeZIndex(MapFeatureZIndex);
            return nativeMap.AddPolyline(lineOptions);
        }

        public List<Polyline> CreateMultiLineString(GoogleMap nativeMap, IGeometryObject geometry, Feature feature)
        {
            var polylines = new List<Polyline>();
            var multiline = geometry as GeoJSON.Net.Geometry.MultiLineString;

            // Each component line becomes a separate Polyline, and all of them share the drawing
            // info of the one feature.
            foreach (var lineString in multiline.Coordinates)
            {
                polylines.Add(CreateLineString(nativeMap, lineString, feature));
            }

            return polylines;
        }

        public Marker CreatePoint(GoogleMap nativeMap, IGeometryObject mapItem, Feature feature, IDictionary<string, Feature> markerItems)
        {
            var point = mapItem as GeoJSON.Net.Geometry.Point;
            var geoJsonPoints = GetCoordsFromGeoJson(new List<IPosition> { point.Coordinates });

            var markerOptions = new MarkerOptions();
            markerOptions.SetPosition(geoJsonPoints.Select(x => new LatLng(x.Latitude, x.Longitude)).Single());
            // Colons and hyphens become underscores so the category can be matched to a drawable
            // name, e.g. "a:b-c" becomes "a_b_c"; a feature without a "detailedCategory" key
            // throws from the dictionary indexer.
            var iconName = feature.Properties["detailedCategory"].ToString().Replace(":", "_").Replace("-", "_");

            var defaultIconId = Android.App.Application.Context.Resources.GetIdentifier("warning_sm", "drawable", Android.App.Application.Context.PackageName);
            var iconId = Android.App.Application.Context.Resources.GetIdentifier(iconName, "drawable", Android.App.Application.Context.PackageName);
            // GetIdentifier returns 0 when no drawable has that name, and in that case the
            // "warning_sm" drawable is used.
            markerOptions.SetIcon(BitmapDescriptorFactory.FromResource(iconId == 0 ? defaultIconId : iconId));

            var marker = nativeMap.AddMarker(markerOptions);
            // Stores the feature under the native marker id, overwriting any earlier entry with
            // that id, so a marker can be resolved back to its feature.
            markerItems[marker.Id] = feature;
            marker.ZIndex = MapFeatureZIndex;
            return marker;
        }


        /// <summary>
        /// Unlike CreateCircle, which uses a native Circle, this draws the circle as a 100-vertex
        /// polygon built in projected coordinates around the point.
        /// </summary>
        public Polygon CreatePolyCircle(GoogleMap nativeMap, IGeometryObject geometry, Feature feature)
        {
            Point point = geometry as GeoJSON.Net.Geometry.Point;
            var geoJsonPoints = GetCoordsFromGeoJson(new List<IPosition> { point.Coordinates }).ToArray();
            if(geoJsonPoints.Length != 1)
            {
                throw new MapRenderingException($"Can't draw circle, expected 1 point got {geoJsonPoints.Count()} on {feature.Id}");
            }

            // The radius comes from the feature's "radius" property; a missing or null value is
            // treated as a rendering error.
            int? radius = GetRadius(feature);
            if (radius == null)
            {
                throw new MapRenderingException($"Can't draw circle, couldn't find a radius on " + feature.Id);
            }

            // The NetTopologySuite Point takes x then y, so longitude is passed before latitude.
            NetTopologySuite.Geometries.Point latLongPoint = new NetTopologySuite.Geometries.Point(geoJsonPoints[0].Longitude, geoJsonPoints[0].Latitude);
            // The centre is converted with ToUtm, so the ellipse below is built in that projected
            // space; ToWgs84 then converts it back using the original point as reference.
            IGeometry centroid = latLongPoint.ToUtm();

            var drawingInfo = DrawingHelpers.GetDrawingInfo(feature);
            var factory = GeographyExtensions.GetDefaultFactory(Srids.Wgs84);
            // Size sets both width and height, so it is the diameter; e.g. radius 50 gives a
            // 100-unit-wide ellipse with equal sides, which is a circle outline of 100 points.
            GeometricShapeFactory gsf = new GeometricShapeFactory(factory) { Centre = centroid.Coordinate, Size = radius.Value * 2, NumPoints = 100 };
            IPolygon polygon = gsf.CreateEllipse();

            var drawingResult = polygon.ToWgs84(((NetTopologySuite.Geometries.Point)latLongPoint).Coordinate);

            PolygonOptions polyOptions = new PolygonOptions()
            .InvokeFillColor(drawingInfo.FillColor)
            .InvokeStrokeColor(drawingInfo.BorderColor)
            .InvokeStrokeWidth(drawingInfo.StrokeWidth)
            .InvokeZIndex(MapFeatureZIndex)
            .Add(drawingResult.Coordinates.Select(i => new LatLng(i.Y, i.X)).ToArray());

            return nativeMap.AddPolygon(polyOptions);
        }


        /// <summary>
        /// CircleOptions takes its radius in metres, so the "radius" property is used directly as
        /// metres here.
        /// </summary>
        public Circle CreateCircle(GoogleMap nativeMap, IGeometryObject mapItem, Feature feature)
        {
            var point = mapItem as GeoJSON.Net.Geometry.Point;
            var geoJsonPoints = GetCoordsFromGeoJson(new List<IPosition> { point.Coordinates }).ToArray();

            if (geoJsonPoints.Count() != 1)
            {
                throw new MapRenderingException($"Can't draw circle, expected 1 point got {geoJsonPoints.Count()} on {feature.Id}");
            }

            int? radius = GetRadius(feature);
            if (radius == null)
            {
                throw new MapRenderingException($"Can't draw circle, couldn't find a radius on " + feature.Id);
            }
            var drawingInfo = DrawingHelpers.GetDrawingInfo(feature);

            var circleOptions = new CircleOptions();
            circleOptions
                .InvokeCenter(geoJsonPoints.Select(x => new LatLng(x.Latitude, x.Longitude)).Single())
                .InvokeRadius(radius.Value)
                .InvokeFillColor(drawingInfo.FillColor)
                .InvokeStrokeColor(drawingInfo.BorderColor)
                .InvokeStrokeWidth(drawingInfo.BorderWidth)
                .InvokeZIndex(MapFeatureZIndex);

            return nativeMap.AddCircle(circleOptions);
        }

        /// <summary>
        /// Parses the string form of the "radius" property as an int and returns null when the key
        /// is missing or its value is null; text such as "12.5" makes int.Parse throw
        /// FormatException.
        /// </summary>
        public static int? GetRadius(Feature fullItem)
        {
            if (fullItem.Properties.ContainsKey("radius") && fullItem.Properties["radius"] != null)
            {
                return int.Parse(fullItem.Properties["radius"].ToString());
            }
            return null;
        }


        private IEnumerable<Position> GetCoordsFromGeoJson(IEnumerable<IPosition> geoJsonCoords)
        {
            // The cast is lazy and throws InvalidCastException during enumeration if an item is
            // not a concrete Position.
            return geoJsonCoords.Cast<Position>();
        }

        private ArrayList GetAndroidCoords(IEnumerable<Position> exteriorLine)
        {
            LatLng[] boundaryPoints = exteriorLine.Select(x => new LatLng(x.Latitude, x.Longitude)).ToArray();
            return new ArrayList(boundaryPoints);
        }

        public int MultiplyOpacity(int originalColor, float multiplier)
        {
            // Alpha is the top byte of the ARGB int; the sign extension of a negative int is
            // masked away, so 0x80FF0000 gives a = 128.
            var a = (uint)((originalColor & 0xFF000000) >> 24);
            // Only alpha is scaled and then clamped to 255 while RGB is kept: 0x80FF0000 with
            // multiplier 1.5 becomes 0xC0FF0000, and with multiplier 3 it becomes 0xFFFF0000.
            a = Math.Max(0, Math.Min(255, (uint) (a * multiplier)));

            return (int) (a << 24 | ((uint)originalColor & 0x00FFFFFF));
        }

        public int MakeMoreOpaque(int originalColor)
        {
            var a = (uint)((originalColor & 0xFF000000) >> 24);
            // Moves alpha halfway toward fully opaque using integer division: 0 becomes 127, 128
            // becomes 191 and 255 stays 255.
            a = (255 + a) / 2;
            return (int)(a << 24 | ((uint)originalColor & 0x00FFFFFF));
        }

        public int DivideOpacity(int originalColor, float divisor)
        {
            var a = (uint)((originalColor & 0xFF000000) >> 24);
            // Divides only the alpha: 0xC0 with divisor 2 becomes 0x60, and RGB is unchanged.
            a = Math.Max(0, Math.Min(255, (uint)(a / divisor)));

            return (int)(a << 24 | ((uint)originalColor & 0x00FFFFFF));
        }

        public int SetOpacity(int originalColor, byte newOpacity)
        {
            // Replaces the alpha byte outright, e.g. SetOpacity(0x12345678, 0x40) gives
            // 0x40345678; the final cast keeps the low 32 bits.
            return (int)(newOpacity << 24 | ((uint)originalColor & 0x00FFFFFF));
        }

        /// <summary>
        /// Matches the exact runtime type, so subclasses and other collection types yield no ids;
        /// as an iterator, the body runs only when the result is enumerated.
        /// </summary>
        public static IEnumerable<string> GetShapeIds(object obj)
        {
            var aType = obj.GetType();

            if (aType == typeof(Polygon))
            {
                yield return ((Polygon)obj).Id;
            }
            else if (aType == typeof(Circle))
            {
                yield return ((Circle)obj).Id;
            }
            else if (aType == typeof(Marker))
            {
                yield return ((Marker)obj).Id;
            }
            else if (aType == typeof(Polyline))
            {
                yield return ((Polyline)obj).Id;
            }
            else if (aType == typeof(List<Polyline>))
            {
                foreach (var polyline in (List<Polyline>) obj)
                {
                    yield return polyline.Id;
                }
            }
            else if (aType == typeof(List<Polygon>))
            {
                foreach (var polygon in (List<Polygon>)obj)
                {
                    yield return polygon.Id;
                }
            }
        }
    }
}
