// Stand-in for the GeoJSON.Net library (not served here): Position and the geometries the app reads and builds.
using System.Collections.Generic;
using System.Linq;
using GeoJSON.Net.Converters;
using Newtonsoft.Json;

namespace GeoJSON.Net.Geometry
{
    [JsonConverter(typeof(GeometryConverter))]
    public interface IGeometryObject
    {
        GeoJSONObjectType Type { get; }
    }

    public interface IPosition
    {
        double Latitude { get; }

        double Longitude { get; }

        double? Altitude { get; }
    }

    /// <summary>
    /// Written in GeoJSON as [longitude, latitude] or [longitude, latitude, altitude].
    /// </summary>
    public class Position : IPosition
    {
        public Position(double latitude, double longitude, double? altitude = null)
        {
            Latitude = latitude;
            Longitude = longitude;
            Altitude = altitude;
        }

        public double Latitude { get; }

        public double Longitude { get; }

        public double? Altitude { get; }
    }

    [JsonConverter(typeof(GeometryConverter))]
    public class Point : IGeometryObject
    {
        /// <summary>
        /// A null position is kept here, whereas GeoJSON.Net's Point throws ArgumentNullException.
        /// </summary>
        public Point(IPosition coordinates) => Coordinates = coordinates;

        public GeoJSONObjectType Type => GeoJSONObjectType.Point;

        public IPosition Coordinates { get; }
    }

    [JsonConverter(typeof(GeometryConverter))]
    public class MultiPoint : IGeometryObject
    {
        public MultiPoint(IEnumerable<Point> coordinates) => Coordinates = coordinates.ToList();

        public GeoJSONObjectType Type => GeoJSONObjectType.MultiPoint;

        public IReadOnlyList<Point> Coordinates { get; }
    }

    [JsonConverter(typeof(GeometryConverter))]
    public class LineString : IGeometryObject
    {
        /// <summary>
        /// Any number of positions is taken here, whereas GeoJSON.Net's LineString throws when
        /// given fewer than two.
        /// </summary>
        public LineString(IEnumerable<IPosition> coordinates) => Coordinates = coordinates.ToList();

        public GeoJSONObjectType Type => GeoJSONObjectType.LineString;

        public IReadOnlyList<IPosition> Coordinates { get; }
    }

    [JsonConverter(typeof(GeometryConverter))]
    public class MultiLineString : IGeometryObject
    {
        public MultiLineString(IEnumerable<LineString> coordinates) => Coordinates = coordinates.ToList();

        public GeoJSONObjectType Type => GeoJSONObjectType.MultiLineString;

        public IReadOnlyList<LineString> Coordinates { get; }
    }

    /// <summary>
    /// The first ring is the outer boundary, any further rings are holes.
    /// </summary>
    [JsonConverter(typeof(GeometryConverter))]
    public class Polygon : IGeometryObject
    {
        /// <summary>
        /// Rings are not checked here, whereas GeoJSON.Net's Polygon throws unless every ring is
        /// closed and has at least four positions.
        /// </summary>
        public Polygon(IEnumerable<LineString> coordinates) => Coordinates = coordinates.ToList();

        public GeoJSONObjectType Type => GeoJSONObjectType.Polygon;

        public IReadOnlyList<LineString> Coordinates { get; }
    }

    [JsonConverter(typeof(GeometryConverter))]
    public class MultiPolygon : IGeometryObject
    {
        public MultiPolygon(IEnumerable<Polygon> coordinates) => Coordinates = coordinates.ToList();

        public GeoJSONObjectType Type => GeoJSONObjectType.MultiPolygon;

        public IReadOnlyList<Polygon> Coordinates { get; }
    }

    [JsonConverter(typeof(GeometryConverter))]
    public class GeometryCollection : IGeometryObject
    {
        public GeometryCollection(IEnumerable<IGeometryObject> geometries) => Geometries = geometries.ToList();

        public GeoJSONObjectType Type => GeoJSONObjectType.GeometryCollection;

        public IReadOnlyList<IGeometryObject> Geometries { get; }
    }
}
