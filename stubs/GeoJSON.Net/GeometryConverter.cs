// Stand-in for the GeoJSON.Net library (not served here): the converter that reads and writes geometries, chosen by "type".
using System;
using System.Collections.Generic;
using System.Linq;
using GeoJSON.Net.Geometry;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GeoJSON.Net.Converters
{
    public class GeometryConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType) => typeof(IGeometryObject).IsAssignableFrom(objectType);

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var token = JToken.ReadFrom(reader);
            // A null token gives null, and every other token is cast to an object, so an array of
            // geometries throws in this stub, unlike GeoJSON.Net, whose converter reads an array
            // as a list of geometries.
            return token.Type == JTokenType.Null ? null : ReadGeometry((JObject)token);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value is JToken token)
            {
                // Geometry that is already JSON (such as the app's raw geometry objects) is written as it is.
                token.WriteTo(writer);
                return;
            }
            WriteGeometry((IGeometryObject)value).WriteTo(writer);
        }

        private static IGeometryObject ReadGeometry(JObject json)
        {
            var type = json["type"].ToObject<GeoJSONObjectType>();
            var coordinates = json["coordinates"];
            switch (type)
            {
                case GeoJSONObjectType.Point:
                    return ReadPoint(coordinates);
                case GeoJSONObjectType.MultiPoint:
                    return new MultiPoint(coordinates.Select(ReadPoint));
                case GeoJSONObjectType.LineString:
                    return ReadLineString(coordinates);
                case GeoJSONObjectType.MultiLineString:
                    return new MultiLineString(coordinates.Select(ReadLineString));
                case GeoJSONObjectType.Polygon:
                    return ReadPolygon(coordinates);
                case GeoJSONObjectType.MultiPolygon:
                    return new MultiPolygon(coordinates.Select(ReadPolygon));
                case GeoJSONObjectType.GeometryCollection:
                    return new GeometryCollection(json["geometries"].Select(g => ReadGeometry((JObject)g)));
                default:
                    throw new JsonSerializationException($"{type} is not a geometry type");
            }
        }

        private static Point ReadPoint(JToken coordinates) => new Point(ReadPosition(coordinates));

        private static LineString ReadLineString(JToken coordinates) => new LineString(coordinates.Select(ReadPosition));

        private static Polygon ReadPolygon(JToken coordinates) => new Polygon(coordinates.Select(ReadLineString));

        private static IPosition ReadPosition(JToken coordinates)
        {
            var values = coordinates.Values<double>().ToArray();
            return new Position(values[1], values[0], values.Length > 2 ? values[2] : (double?)null);
        }

        private static JObject WriteGeometry(IGeometryObject geometry)
        {
            var json = new JObject { ["type"] = geometry.Type.ToString() };
            if (geometry is GeometryCollection collection)
            {
                json["geometries"] = new JArray(collection.Geometries.Select(WriteGeometry));
            }
            else
            {
                json["coordinates"] = WriteCoordinates(geometry);
            }
            return json;
        }

        private static JToken WriteCoordinates(IGeometryObject geometry)
        {
            switch (geometry)
            {
                case Point point:
                    return WritePosition(point.Coordinates);
                case MultiPoint multiPoint:
                    return new JArray(multiPoint.Coordinates.Select(WriteCoordinates));
                case LineString lineString:
                    return new JArray(lineString.Coordinates.Select(WritePosition));
                case MultiLineString multiLineString:
                    return new JArray(multiLineString.Coordinates.Select(WriteCoordinates));
                case Polygon polygon:
                    return new JArray(polygon.Coordinates.Select(WriteCoordinates));
                case MultiPolygon multiPolygon:
                    return new JArray(multiPolygon.Coordinates.Select(WriteCoordinates));
                default:
                    throw new JsonSerializationException($"Cannot write {geometry.GetType()} as GeoJSON");
            }
        }

        private static JArray WritePosition(IPosition position)
        {
            var values = new List<double> { position.Longitude, position.Latitude };
            if (position.Altitude.HasValue)
            {
                values.Add(position.Altitude.Value);
            }
            return new JArray(values);
        }
    }
}
