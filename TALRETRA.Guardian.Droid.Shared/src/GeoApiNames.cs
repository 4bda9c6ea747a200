// GeoAPI and NetTopologySuite 1.x are not served: their names used here, on NetTopologySuite 2.6 and ProjNET 2.0.
global using IGeometry = NetTopologySuite.Geometries.Geometry;
global using IGeometryFactory = NetTopologySuite.Geometries.GeometryFactory;
global using ILinearRing = NetTopologySuite.Geometries.LinearRing;
global using IPoint = NetTopologySuite.Geometries.Point;
global using IPolygon = NetTopologySuite.Geometries.Polygon;
global using ICoordinateTransformation = ProjNet.CoordinateSystems.Transformations.ICoordinateTransformation;

namespace GeoAPI.Geometries { }
namespace GeoAPI.CoordinateSystems.Transformations { }
