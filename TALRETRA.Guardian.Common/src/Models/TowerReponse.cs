/*
 * The response tree for a weather and advisory lookup. Weather holds a forecast with current and
 * upcoming conditions, the period it applies to and its area. Advisories hold an overall hazard
 * rating, per-category ratings and individual hazard features. None of the members carry JSON
 * attributes, so keys are mapped by these names and renaming one changes what is read.
 */
using System;
using System.Collections.Generic;

namespace TALRETRA.Guardian.Common.Models
{
    public class TowerReponse
    {
        public Weather weather { get; set; }
        public Advisories advisories { get; set; }
    }

    public class Weather
    {
        public Forecast forecast { get; set; }
    }

    public class Forecast
    {
        public Current current { get; set; }
        public Upcoming upcoming { get; set; }
        public Effective effective { get; set; }
        public Geography geography { get; set; }
    }

    /// <summary>
    /// Current and Upcoming hold the same fields, one set for now and one for later, with units in
    /// the names: Celsius, kilometers per hour, hectopascals and millimeters.
    /// </summary>
    public class Current
    {
        public string summary { get; set; }
        public double temperatureC { get; set; }
        public DateTime at { get; set; }
        public double cloudCoverPercent { get; set; }
        public double uvIndex { get; set; }
        /// <summary>
        /// Wind is given both as a compass point and as a heading in degrees.
        /// </summary>
        public CompassPoint windDirection { get; set; }
        public double windHeadingDegrees { get; set; }
        public double windSpeedKph { get; set; }
        public double precipitationPercent { get; set; }
        public double humidityPercent { get; set; }
        public double meanSeaLevelPressureHPa { get; set; }
        public double dewPointC { get; set; }
        public double snowMillimeters { get; set; }
        public double rainfallMillimeters { get; set; }
    }

    public class Upcoming
    {
        public string summary { get; set; }
        public double temperatureC { get; set; }
        public DateTime at { get; set; }
        public double cloudCoverPercent { get; set; }
        public double uvIndex { get; set; }
        public CompassPoint windDirection { get; set; }
        public double windHeadingDegrees { get; set; }
        public double windSpeedKph { get; set; }
        public double precipitationPercent { get; set; }
        public double humidityPercent { get; set; }
        public double meanSeaLevelPressureHPa { get; set; }
        public double dewPointC { get; set; }
        public double snowMillimeters { get; set; }
        public double rainfallMillimeters { get; set; }
    }

    /// <summary>
    /// The time span the forecast applies to, with a flag for approximate bounds and a type string.
    /// </summary>
    public class Effective
    {
        public DateTime start { get; set; }
        public DateTime end { get; set; }
        public bool approx { get; set; }
        public string type { get; set; }
    }

    public class Geography
    {
        public Center center { get; set; }
        public double radius { get; set; }
        public double numPoints { get; set; }
        public string type { get; set; }
    }

    public class Center
    {
        /// <summary>
        /// The center coordinates are floats, unlike the doubles used elsewhere in this tree.
        /// </summary>
        public float lat { get; set; }
        public float lng { get; set; }
    }

    public class Advisories
    {
        public Summary summary { get; set; }
        public HazardFeature[] features { get; set; }
    }

    public class Summary
    {
        public Overall overall { get; set; }
        /// <summary>
        /// Keyed by category name string, each entry with its own factor name and numeric factor,
        /// the same shape as Overall.
        /// </summary>
        public Dictionary<string, Hazard> categories { get; set; }
    }

    public class Overall
    {
        public string hazardFactorName { get; set; }
        public double hazardFactor { get; set; }
    }

    public class Hazard
    {
        public string hazardFactorName { get; set; }
        public double hazardFactor { get; set; }
    }

    /// <summary>
    /// One hazard in the advisory, tagged with its category and detailed category and carrying its
    /// own factor.
    /// </summary>
    public class HazardFeature
    {
        public string id { get; set; }
        public string name { get; set; }
        public string category { get; set; }
        public string detailedCategory { get; set; }
        public string hazardFactorName { get; set; }
        public double hazardFactor { get; set; }
    }
}
