/*
 * Converts NetTopologySuite geometries between WGS84 longitude/latitude and UTM metres using
 * ProjNet, and wraps geometries as GeoJSON.Net objects. Both directions pick the UTM zone and
 * hemisphere from a single WGS84 point through GetUtmZone. A geometry sent to UTM by ToUtm
 * therefore comes back correctly through ToWgs84 only when it is given a WGS84 coordinate in the
 * same zone and hemisphere.
 */
using System;
using TALRETRA.Guardian.Common.Extensions;
using GeoAPI.CoordinateSystems.Transformations;
using GeoAPI.Geometries;
using GeoJSON.Net.Geometry;
using NetTopologySuite.Geometries;
using Newtonsoft.Json.Linq;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;

namespace TALRETRA.Guardian.Common.Services.Flight
{
    public static class GeographyExtensions
    {
        /// <summary>
        /// The zone comes from geometry.Coordinate, a single vertex, so a geometry spanning several
        /// zones is projected wholly into that vertex's zone. The factory is handed back rather
        /// than applied here; it carries the SRID that Srids derives from the transformation.
        /// </summary>
        public static IGeometry ToUtm(IGeometry geometry, out IGeometryFactory factory)
        {
            var coordinateTransformation = GetWgs84ToUtmTransformation(geometry.Coordinate.ToPoint());
            factory = GetDefaultFactory(Srids.FromTransformation(coordinateTransformation));

            return coordinateTransformation.Transform(geometry);
        }

        /// <summary>
        /// X is read as longitude and Y as latitude in degrees; only Y greater than zero selects
        /// the northern hemisphere, so a point exactly on the equator gets the southern projection.
        /// </summary>
        public static ICoordinateTransformation GetWgs84ToUtmTransformation(IPoint utmSelectionPoint)
        {
            var utmZone = GetUtmZone(utmSelectionPoint.Y, utmSelectionPoint.X);
            var ctFactory = new CoordinateTransformationFactory();
            var geoCS = GeographicCoordinateSystem.WGS84;
            var projCS = ProjectedCoordinateSystem.WGS84_UTM(utmZone, utmSelectionPoint.Y > 0);
            // Projected
            return ctFactory.CreateFromCoordinateSystems(geoCS, projCS);
        }
        
        // 56 degrees 0' 0'' N 	-    64 degrees 0' 0'' N 	and 	       003 degrees 0' 0'' E 	-   012 degrees 0' 0'' E   then   zone 32
        // 72 degrees 0' 0'' N 	-    84 degrees 0' 0'' N    			0 degrees 0' 0'' E 	 - 008 degrees 59' 59'' E     then         31
        // 72 degrees 0' 0'' N 	-    84 degrees 0' 0'' N 	and 	009 degrees 0' 0'' E 	 - 020 degrees 59' 59'' E     then         33
        // 72 degrees 0' 0'' N 	-    84 degrees 0' 0'' N 	and 	021 degrees 0' 0'' E 	 - 032 degrees 59' 59'' E     then         35
        // 72 degrees 0' 0'' N 	-    84 degrees 0' 0'' N 	and 	033 degrees 0' 0'' E 	 - 041 degrees 59' 59'' E	  then         37
        // Otherwise '6deg rule', zone = round up ((Lon + 180) / 6)
        public static int GetUtmZone(double latitude, double longitude)
        {
            // Upper bounds are exclusive, so longitude 13 at latitude 60 falls through to the
            // general rule: (13 + 180) / 6 = 32.17, giving zone 33.
            if (latitude >= 56 && latitude < 64 && longitude >= 3 && longitude < 13)
                return 32;
            if (latitude >= 72 && latitude < 84)
            {
                if (longitude >= 0 && longitude < 9)
                    return 31;
                if (longitude >= 9 && longitude < 21)
                    return 33;
                if (longitude >= 21 && longitude < 33)
                    return 35;
                if (longitude >= 33 && longitude < 42)
                    return 37;
            }

            // Example: longitude 10 gives (10 + 180) / 6 = 31.67, rounded up to zone 32. On a
            // boundary Ceiling leaves the whole number as it is, so longitude -174 gives zone 1,
            // not 2.
            return (int)Math.Ceiling((longitude + 180) / 6);
        }

        public static GeometryFactory GetDefaultFactory(int srid)
        {
            return new GeometryFactory(new PrecisionModel(PrecisionModels.Floating), srid);
        }

        /// <summary>
        /// zoneWgs84Coord must be in degrees, not UTM metres, because it only chooses the zone; the
        /// geometry itself is expected in UTM.
        /// </summary>
        public static IGeometry ToWgs84(IGeometry geometry, Coordinate zoneWgs84Coord)
        {
            return GetUtmTransformationToWgs84(zoneWgs84Coord.ToPoint()).Transform(geometry);
        }
        public static ICoordinateTransformation GetUtmTransformationToWgs84(IPoint utmSelectionPoint)
        {
            var utmZone = GetUtmZone(utmSelectionPoint.Y, utmSelectionPoint.X);
            var ctFactory = new CoordinateTransformationFactory();
            var geoCS = GeographicCoordinateSystem.WGS84;
            var projCS = ProjectedCoordinateSystem.WGS84_UTM(utmZone, utmSelectionPoint.Y > 0);
            // Projected
            return ctFactory.CreateFromCoordinateSystems(projCS, geoCS);
        }

        /// <summary>
        /// The text from ToGeoJson is embedded without parsing, and the OGC type sets the GeoJSON
        /// type tag; any type outside the seven mapped ones throws ArgumentOutOfRangeException.
        /// </summary>
        public static IGeometryObject ToGeometryObject(IGeometry geometry)
        {
            var geoJsonObject = geometry.ToGeoJson();
            return new RawGeometryObject(geoJsonObject, geometry.OgcGeometryType switch
            {
                OgcGeometryType.Point => GeoJSON.Net.GeoJSONObjectType.Point,
                OgcGeometryType.LineString => GeoJSON.Net.GeoJSONObjectType.LineString,
                OgcGeometryType.Polygon => GeoJSON.Net.GeoJSONObjectType.Polygon,
                OgcGeometryType.MultiPoint => GeoJSON.Net.GeoJSONObjectType.MultiPoint,
                OgcGeometryType.MultiLineString => GeoJSON.Net.GeoJSONObjectType.MultiLineString,
                OgcGeometryType.MultiPolygon => GeoJSON.Net.GeoJSONObjectType.MultiPolygon,
                OgcGeometryType.GeometryCollection => GeoJSON.Net.GeoJSONObjectType.GeometryCollection,
                _ => throw new ArgumentOutOfRangeException(),
            });
        }
        
        /// <summary>
        /// As a JRaw it is written verbatim by Json.NET, so the geometry JSON is not serialised
        /// again, while IGeometryObject lets it stand wherever GeoJSON.Net expects a geometry.
        /// </summary>
        private class RawGeometryObject : JRaw, IGeometryObject
        {
            private readonly GeoJSON.Net.GeoJSONObjectType _type;

            public RawGeometryObject(object rawJson, GeoJSON.Net.GeoJSONObjectType type) : base(rawJson)
            {
                _type = type;
            }

            GeoJSON.Net.GeoJSONObjectType IGeometryObject.Type => _type;
        }
    }
}
