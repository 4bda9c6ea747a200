/*
 * Projects NetTopologySuite geometries between WGS84 longitude/latitude and UTM, and converts
 * geometries to GeoJSON JSON and GeoJSON.Net objects. One WGS84 point picks the zone and
 * hemisphere: GetUtmZone chooses the zone, a ProjNet transformation is built from it, and
 * Transform applies that transformation. Transform splits collections into their parts and
 * rewrites each part's coordinates through TransformationEditor. ToWgs84 needs a point in the zone
 * and hemisphere that ToUtm used. Going to GeoJSON.Net, a geometry is serialized and wrapped as
 * raw JSON; coming back, the feature is serialized and reread by NetTopologySuite's reader.
 */
using System;
using System.IO;
using System.Linq;
using GeoAPI.CoordinateSystems;
using GeoAPI.CoordinateSystems.Transformations;
using GeoAPI.Geometries;
using NetTopologySuite.Geometries;
using NetTopologySuite.Geometries.Utilities;
using NetTopologySuite.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using GeoJSON.Net;
using GeoJSON.Net.Feature;
using GeoJSON.Net.Geometry;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;
using PrecisionModel = NetTopologySuite.Geometries.PrecisionModel;
using Point = NetTopologySuite.Geometries.Point;

namespace TALRETRA.Guardian.Common.Extensions
{
    public static class GeographyExtensions
    {
        /// <summary>
        /// Keeps Z, unlike TransformationEditor, which drops it.
        /// </summary>
        public static IPoint ToPoint(this Coordinate coordinate) =>
            new Point(coordinate.X, coordinate.Y, coordinate.Z);

        /// <summary>
        /// Passing null for the factory and editor lets the four-argument overload build defaults
        /// from the transformation's authority code.
        /// </summary>
        public static IGeometry Transform(this ICoordinateTransformation transformation, IGeometry geometry) =>
            transformation.Transform(geometry, null, null);
        
        /// <summary>
        /// Only the first coordinate of the transformed geometry is used to build the returned
        /// point.
        /// </summary>
        public static IPoint Transform(this IPoint geometry, ICoordinateTransformation transformation) =>
            transformation.Transform((IGeometry) geometry).Coordinates[0].ToPoint();

        public static IGeometry Transform(this IGeometry geometry, ICoordinateTransformation transformation) =>
            transformation.Transform(geometry);

        public static IGeometry Transform(this ICoordinateTransformation transformation, IGeometry geometry,
            GeometryFactory factory, GeometryEditor editor)
        {
            // The default factory takes its SRID from the transformation's authority code, so
            // output geometries are tagged with that code.
            factory = factory ?? GetDefaultFactory((int) transformation.AuthorityCode);
            editor = editor ?? new GeometryEditor(factory);
            // Collections are mapped part by part, recursing with the same factory and editor so
            // every part shares one SRID; other geometries go straight through the editor.
            if (geometry is IGeometryCollection collection)
            {
                return GeometryCollectionMapper.Map(collection, g => transformation.Transform(g, factory, editor));
            }

            return editor.Edit(geometry, new TransformationEditor(transformation));
        }

        public static IGeometry ToUtm(this IGeometry geometry)
        {
            // The zone comes from the geometry's representative Coordinate, read as X = longitude
            // and Y = latitude. The input must already be WGS84, and the whole shape is projected
            // into that one zone.
            var transformation = GetWgs84ToUtmTransformation(geometry.Coordinate.ToPoint());
            return transformation.Transform(geometry);
        }

        public static IGeometry ToUtm(this IGeometry geometry, out IGeometryFactory factory)
        {
            var transformation = GetWgs84ToUtmTransformation(geometry.Coordinate.ToPoint());
            // Hands back a factory whose SRID matches the transformation, for building further
            // geometries in the same UTM system.
            factory = GetDefaultFactory(Srids.FromTransformation(transformation));
            return transformation.Transform(geometry);
        }

        public static IGeometry ToWgs84(this IGeometry geometry, Coordinate zoneWgs84Coord)
        {
            // zoneWgs84Coord is a longitude/latitude point, not a UTM one; it only selects the
            // zone and hemisphere.
            var transformation = GetUtmTransformationToWgs84(zoneWgs84Coord.ToPoint());
            return transformation.Transform(geometry);
        }
        
        public static ICoordinateTransformation GetWgs84ToUtmTransformation(IPoint utmSelectionPoint)
        {
            var zone = GetUtmZone(utmSelectionPoint.Y, utmSelectionPoint.X);
            var factory = new CoordinateTransformationFactory();
            var source = GeographicCoordinateSystem.WGS84;
            // Latitude above zero selects the northern hemisphere; zero or below selects the
            // southern one.
            var target = ProjectedCoordinateSystem.WGS84_UTM(zone, utmSelectionPoint.Y > 0);
            return factory.CreateFromCoordinateSystems(source, target);
        }
        
        public static ICoordinateTransformation GetUtmTransformationToWgs84(IPoint utmSelectionPoint)
        {
            var zone = GetUtmZone(utmSelectionPoint.Y, utmSelectionPoint.X);
            var factory = new CoordinateTransformationFactory();
            var target = GeographicCoordinateSystem.WGS84;
            // Same zone and hemisphere choice as GetWgs84ToUtmTransformation, with source and
            // target swapped.
            var source = ProjectedCoordinateSystem.WGS84_UTM(zone, utmSelectionPoint.Y > 0);
            return factory.CreateFromCoordinateSystems(source, target);
        }   

        /// <summary>
        /// The southwest Norway and Svalbard exceptions are tested before the general 6-degree
        /// formula.
        /// </summary>
        public static int GetUtmZone(double latitude, double longitude)
        {
            // Norway exception: latitude 60, longitude 5 returns 32 here instead of the 31 the
            // formula would give.
            if (latitude >= 56.0 && latitude < 64.0 && longitude >= 3.0 && longitude < 13.0)
            {
                return 32;
            }

            // Svalbard band: only zones 31, 33, 35 and 37 are used between longitudes 0 and 42.
            // For example, latitude 75, longitude 10 returns 33 rather than 32. Longitudes outside
            // 0–42 fall through to the formula.
            if (latitude >= 72.0 && latitude < 84.0)
            {
                if (longitude >= 0.0 && longitude < 9.0)
                {
                    return 31;
                }

                if (longitude >= 9.0 && longitude < 21.0)
                {
                    return 33;
                }

                if (longitude >= 21.0 && longitude < 33.0)
                {
                    return 35;
                }

                if (longitude >= 33.0 && longitude < 42.0)
                {
                    return 37;
                }
            }

            // General case: longitude -75 gives ceil(105 / 6) = ceil(17.5) = 18.
            return (int) Math.Ceiling((longitude + 180) / 6);
        }

        /// <summary>
        /// The default PrecisionModel is floating, so coordinates are not rounded.
        /// </summary>
        public static GeometryFactory GetDefaultFactory(int srid) =>
            new GeometryFactory(new PrecisionModel(), srid);
        
        /// <summary>
        /// srid, when given, overrides the geometry's own SRID for the serializer's factory.
        /// NetTopologySuite's GeoJsonSerializer writes the geometry as text, which is then parsed
        /// into a JToken.
        /// </summary>
        public static JToken ToGeoJson(this IGeometry geometry, int? srid = null)
        {
            using (var memoryStream = new StringWriter())
            using (var writer = new JsonTextWriter(memoryStream))
            {
                var factory = GetDefaultFactory(srid ?? geometry.SRID);

                var serializer = GeoJsonSerializer.Create(factory);
                serializer.Serialize(writer, geometry);
                writer.Flush();
                return JToken.Parse(memoryStream.ToString());
            }
        }

        /// <summary>
        /// Coordinate operation that GeometryEditor applies to each coordinate sequence of a
        /// geometry.
        /// </summary>
        private class TransformationEditor : GeometryEditor.CoordinateOperation
        {
            private readonly ICoordinateTransformation _transformation;

            public TransformationEditor(ICoordinateTransformation transformation) => _transformation = transformation;

            public override Coordinate[] Edit(Coordinate[] coordinates, IGeometry geometry)
            {
                // Only X and Y go through the math transform, so any Z is lost in the result.
                return coordinates
                    .Select(i => _transformation.MathTransform.Transform(new[] {i.X, i.Y}))
                    .Select(i => new Coordinate(i[0], i[1]))
                    .ToArray();
            }
        }

        #region GeoJson.net integration

        /// <summary>
        /// Round-trips through JSON (see ReadToGeometry), so only the geometry is returned and the
        /// feature's properties are not.
        /// </summary>
        public static IGeometry FeatureToGeometry(this Feature feature)
        {
            var reader = new GeoJsonReader();
            return reader.ReadToGeometry(feature);
        }

        public static Feature GeometryToFeature(this IGeometry geometry)
        {
            return new Feature(geometry.ToGeometryObject());
        }
        
        public static IGeometry ReadToGeometry(this GeoJsonReader reader, Feature feature)
        {
            // Bridges the two libraries: Json.NET writes the GeoJSON.Net feature as text, which is
            // read back as a NetTopologySuite feature.
            var serializedFeature = JsonConvert.SerializeObject(feature);
            return (IGeometry)reader.Read<NetTopologySuite.Features.Feature>(serializedFeature).Geometry;
        }

        /// <summary>
        /// OGC types outside the seven listed throw ArgumentOutOfRangeException.
        /// </summary>
        public static IGeometryObject ToGeometryObject(this IGeometry geometry)
        {
            GeoJSONObjectType type;
            switch (geometry.OgcGeometryType)
            {
                case OgcGeometryType.Point:
                    type = GeoJSONObjectType.Point;
                    break;
                case OgcGeometryType.LineString:
                    type = GeoJSONObjectType.LineString;
                    break;
                case OgcGeometryType.Polygon:
                    type = GeoJSONObjectType.Polygon;
                    break;
                case OgcGeometryType.MultiPoint:
                    type = GeoJSONObjectType.MultiPoint;
                    break;
                case OgcGeometryType.MultiLineString:
                    type = GeoJSONObjectType.MultiLineString;
                    break;
                case OgcGeometryType.MultiPolygon:
                    type = GeoJSONObjectType.MultiPolygon;
                    break;
                case OgcGeometryType.GeometryCollection:
                    type = GeoJSONObjectType.GeometryCollection;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            // The geometry is serialized with its own SRID and carried as raw JSON together with
            // the matching GeoJSON type.
            return new RawGeometryObject(geometry.ToGeoJson(), type);
        }
        
        
        /// <summary>
        /// Json.NET raw token that also satisfies IGeometryObject, so a GeoJSON.Net Feature can
        /// hold geometry JSON produced by NetTopologySuite.
        /// </summary>
        private class RawGeometryObject : JRaw, IGeometryObject
        {
            private readonly GeoJSONObjectType _type;

            public RawGeometryObject(object rawJson, GeoJSONObjectType type) : base(rawJson) => _type = type;

            /// <summary>
            /// Explicit implementation returning the type chosen in ToGeometryObject.
            /// </summary>
            GeoJSONObjectType IGeometryObject.Type => _type;
        }
        #endregion
    }
}
