using System.Collections.Generic;
using GeoJSON.Net.Feature;
using NetTopologySuite.Geometries;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Position = Xamarin.Forms.Maps.Position;

namespace TALRETRA.Guardian.Common.Controls
{
    /// <summary>
    /// The app's map: draws the GeoJSON features of GeoJsonItems (through its platform renderer)
    /// and answers map events addressed to its MapId.
    /// </summary>
    public class CustomMap : Map
    {
        public static readonly BindableProperty GeoJsonItemsProperty =
            BindableProperty.Create(nameof(GeoJsonItems), typeof(IEnumerable<Feature>), typeof(CustomMap), new List<Feature>());

        public static readonly BindableProperty MapIdProperty =
            BindableProperty.Create(nameof(MapId), typeof(string), typeof(CustomMap));

        /// <summary>
        /// Set by a page before it builds its map with BuildFlightReportMap: the flight report's
        /// centre, its area and (for a cylinder) its radius in metres.
        /// </summary>
        public static NetTopologySuite.Geometries.Point FlightReportCentroid { get; set; }

        public static Geometry FlightReportGeometry { get; set; }

        public static int Radius { get; set; }

        public IEnumerable<Feature> GeoJsonItems
        {
            get => (IEnumerable<Feature>)GetValue(GeoJsonItemsProperty);
            set => SetValue(GeoJsonItemsProperty, value);
        }

        public string MapId
        {
            get => (string)GetValue(MapIdProperty);
            set => SetValue(MapIdProperty, value);
        }

        /// <summary>
        /// A map that starts centred on FlightReportCentroid, showing four times the report's
        /// radius around it (the cylinder's radius, or the app's flight report radius).
        /// </summary>
        public static CustomMap BuildFlightReportMap()
        {
            var map = new CustomMap();
            if (FlightReportCentroid != null)
            {
                var radius = Radius > 0 ? Radius : Settings.Settings.FlightReportRadiusMeters;
                map.MoveToRegion(MapSpan.FromCenterAndRadius(
                    new Position(FlightReportCentroid.Y, FlightReportCentroid.X), Distance.FromMeters(radius * 4)));
            }
            return map;
        }
    }
}
