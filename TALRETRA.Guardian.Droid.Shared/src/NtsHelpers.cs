/*
 * Finds the GeoJSON features that lie near a given WGS84 coordinate. HitTest runs HitTestInternal
 * and keeps one feature per Id. HitTestInternal picks one UTM transformation from the given point
 * and turns the given bounds into a hit circle in that projection. It then converts each feature
 * with CreateNtsUtmGeometries under the same transformation, so all intersection tests happen in
 * one projected plane. The remaining helpers map GeoJSON positions to NTS coordinates, with
 * longitude as X and latitude as Y.
 */
namespace TALRETRA.Guardian.Droid.Shared
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using TALRETRA.Guardian.Common.Extensions;
    using TALRETRA.Guardian.Droid.Shared.NativeServices;
    using GeoAPI.CoordinateSystems.Transformations;
    using GeoAPI.Geometries;
    using GeoJSON.Net.Feature;
    using GeoJSON.Net.Geometry;
    using NetTopologySuite.Geometries;
    using NetTopologySuite.Utilities;
    using Android.Gms.Maps.Model;
    using GeoJSON.Net;
    using Point = GeoJSON.Net.Geometry.Point;
    using Position = GeoJSON.Net.Geometry.Position;
    using LineString = GeoJSON.Net.Geometry.LineString;
    using Polygon = GeoJSON.Net.Geometry.Polygon;
    using MultiPolygon = GeoJSON.Net.Geometry.MultiPolygon;
    public static class NtsHelpers
    {
        /// <summary>
        /// Despite its name, the second parameter is a bounding box, not a distance; its diagonal
        /// sets the size of the hit circle.
        /// </summary>
        public static IEnumerable<Feature> HitTest(this IDictionary<string, Feature> features, Coordinate wgs84Coord,
            LatLngBounds radiusMeters)
        {
            // A feature Id that appears under more than one dictionary key is returned only once.
            return LinqExtensions.DistinctBy(HitTestInternal(features, wgs84Coord, radiusMeters), i => i.Id);
        }
        /// <summary>
        /// Converts one feature into NTS geometries in the UTM plane of the transform. A
        /// multipolygon gives one geometry per polygon; the other handled types give at most one.
        /// </summary>
        private static IEnumerable<IGeometry> CreateNtsUtmGeometries(this Feature feature,
            ICoordinateTransformation transform)
        {
            var factory = GeometryFactory.Default;
            IGeometry ntsGeom = null;

            // Marks a geometry that is already built in UTM, so the shared tail does not project
            // it a second time.
            bool isCircle = false;
            switch (feature.Geometry.Type)
            {
                case GeoJSONObjectType.Point:
                    var point = (Point)feature.Geometry;
                    var radius = GMapsHelpers.GetRadius(feature);
                    if (radius.HasValue)
                    {
                        // GeometricShapeFactory.Size is a diameter, so a radius of 50 gives Size
                        // 100. The centre is projected first, so the circle is drawn in UTM units
                        // around the projected point.
                        var circle = new GeometricShapeFactory(factory)
                        {
                            Centre = point.ToNtsCoord().ToPoint().Transform(transform).Coordinate,
                            Size = radius.Value * 2,
                            NumPoints = 100
                        };
                        ntsGeom = circle.CreateCircle();
                        isCircle = true;
                        // The MultiPoint case acts as a shared tail that projects ntsGeom when
                        // needed and wraps it in an array.
                        goto case GeoJSONObjectType.MultiPoint;
                    }
                    ntsGeom = factory.CreatePoint(ToNtsCoord(point));
                    goto case GeoJSONObjectType.MultiPoint;
                case GeoJSONObjectType.LineString:
                    var lineString = (LineString)feature.Geometry;
                    ntsGeom = factory.CreateLineString(ToNtsCoordArray(lineString));
                    goto case GeoJSONObjectType.MultiPoint;
                case GeoJSONObjectType.Polygon:
                    var poly = (Polygon)feature.Geometry;
                    ntsGeom = CreateNtsPolygon(poly);
                    goto case GeoJSONObjectType.MultiPoint;
                case GeoJSONObjectType.MultiPolygon:
                    var multiPoly = (MultiPolygon)feature.Geometry;
                    // Each polygon is projected separately, so a hit on any one of them counts.
                    return multiPoly.Coordinates.Select(p => CreateNtsPolygon(p).Transform(transform)).ToList();
                case GeoJSONObjectType.MultiPoint:
                case GeoJSONObjectType.MultiLineString:
                case GeoJSONObjectType.GeometryCollection:
                case GeoJSONObjectType.Feature:
                case GeoJSONObjectType.FeatureCollection:
                    // Entered directly for MultiPoint, MultiLineString and the collection types,
                    // ntsGeom is still null, so those geometries never produce a hit.
                    if (ntsGeom == null) return new IGeometry[0];
                    if(!isCircle) ntsGeom = ntsGeom.Transform(transform);
                    return new[] {ntsGeom};
                default:
                    throw new ArgumentOutOfRangeException($"Unknown type: {feature.Geometry.Type}");
            }

            // Uses the first ring as the shell and any later rings as holes. It also stores the
            // result in the captured ntsGeom, which the shared tail then reads.
            IGeometry CreateNtsPolygon(Polygon poly)
            {
                if (poly.Coordinates.Count > 1)
                {
                    ntsGeom = factory.CreatePolygon(ToNtsRing(poly.Coordinates[0], factory),
                        poly.Coordinates.Skip(1).Select(i => ToNtsRing(i, factory)).ToArray());
                }
                else
                {
                    ntsGeom = factory.CreatePolygon(ToNtsRing(poly.Coordinates[0], GeometryFactory.Default));
                }
                return ntsGeom;
            }
        }

        private static IEnumerable<Feature> HitTestInternal(IDictionary<string, Feature> features, Coordinate wgs84Coord,
LatLngBounds bounds)
        {
            var factory = GeometryFactory.Default;
            var wgs84Pt = wgs84Coord.ToPoint();
            // The transformation is chosen from the hit point and reused for the bounds and for
            // every feature, so all distances are measured in one plane.
            var transform = GeographyExtensions.GetWgs84ToUtmTransformation(wgs84Pt);

            var utmCoord = transform.Transform((IGeometry)wgs84Pt).Coordinate;

            var utmNe = ((IPoint)new NetTopologySuite.Geometries.Point(bounds.Northeast.Longitude, bounds.Northeast.Latitude)).Transform(transform);
            var utmSw = ((IPoint)new NetTopologySuite.Geometries.Point(bounds.Southwest.Longitude, bounds.Southwest.Latitude)).Transform(transform);
            // Example: a diagonal of 2400 between the corners gives 200. Size treats that as the
            // diameter, so the hit circle reaches 100 from the point.
            var radius = utmSw.Distance(utmNe) / 12d;
            
            //create a "box" around to make hit-test out of
            var circle = new GeometricShapeFactory(factory)
            {
                Centre = utmCoord,
                Size = radius,
                NumPoints = 100
            };
            var utmHitTestRegion = circle.CreateCircle();


            // This method is an iterator, so no feature is converted or tested until the caller
            // enumerates the results.
            foreach (var kvp in features)
            {
                var ntsGeoms = kvp.Value.CreateNtsUtmGeometries(transform);
                // Features with this Id are never returned, although their geometries have already
                // been built.
                if (kvp.Value.Id == "ExcludedOverlay") continue;
                // A feature matches if any of its geometries touches or overlaps the hit circle.
                if(ntsGeoms.Any(x => x.Intersects(utmHitTestRegion)))
                {
                    yield return kvp.Value;
                }
            }
        }

        private static Coordinate[] ToNtsCoordArray(LineString line)
        {
            return ToNtsCoordArray(line.Coordinates);
        }

        private static Coordinate[] ToNtsCoordArray(IEnumerable<IPosition> coordinates)
        {
            // Each position is cast to the concrete Position type to read its latitude and
            // longitude.
            return coordinates.Select(i => ToNtsCoord((Position)i)).ToArray();
        }

        public static Coordinate ToNtsCoord(this Point other)
        {
            var point = (Position)other.Coordinates;
            return ToNtsCoord(point);
        }
        private static Coordinate ToNtsCoord(Position point)
        {
            // NTS takes X as longitude and Y as latitude, the reverse of the latitude-first order
            // used by map coordinates.
            return new Coordinate(point.Longitude, point.Latitude);
        }

        private static ILinearRing ToNtsRing(LineString line, IGeometryFactory factory)
        {
            return factory.CreateLinearRing(ToNtsCoordArray(line.Coordinates));
        }
    }
}
