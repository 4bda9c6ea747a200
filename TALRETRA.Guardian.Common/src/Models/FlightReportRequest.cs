/*
 * Input for creating a flight report: flight type and mode, text, geometry, altitude ceiling,
 * times, contact, organization, permit numbers, drone and option flags, none of which is checked
 * here.
 */
using System;
using System.Collections.Generic;
using TALRETRA.Guardian.Common.ExtendedGeoJson;
using TALRETRA.Guardian.Common.Services;
using TALRETRA.Guardian.Common.Services.Flight.Model;
using TALRETRA.Lib.FlightService.PublicTypes.FlightPlan;
using TALRETRA.Lib.FlightService.PublicTypes.Measures;
using GeoJSON.Net.Feature;
using NodaTime;

namespace TALRETRA.Guardian.Common.Models
{
    public class FlightReportRequest
    {
        public FlightTypeEnum FlightType { get; set; }

        public FlightOperationModeEnum FlightOperationMode { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// This is derived from AAFeature on every read and is null when AAFeature is null, so set
        /// AAFeature rather than this.
        /// </summary>
        public Feature Feature => AAFeature?.GeoJsonFeature;

        public AAFeature AAFeature { get; set; }

        public Altitude MaxAltitude { get; set; }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        public ContactInfo Contact { get; set; }

        public OrganizationInfo Organization { get; set; }

        public string IcaoAddress { get; set; }

        public string SfocNumber { get; set; }
        public string RocNumber { get; set; }
        public string IltNumber { get; set; }

        /// <summary>
        /// Starts as an empty DroneInfo so callers can fill in its fields without a null check.
        /// </summary>
        public DroneInfo Drone { get; set; } = new DroneInfo();

        public bool AircraftWillHaveTransponder { get; set; }

        public bool TakeOffAndLandingAtSameLocation { get; set; }

        public bool LocalFlightObstacle { get; set; }

        public string ExploitationPermit { get; set; }


        /// <summary>
        /// Has no default, so unlike Drone it stays null until assigned.
        /// </summary>
        public List<FacilityOptions> FacilityOptions { get; set; }

        public bool CreateAirspaceAlert { get; set; } = false;

        public bool SendAdvisoryReport { get; set; } = false;

        /// <summary>
        /// A NodaTime Instant, unlike the DateTime start and end above; null means no acceptance
        /// time is recorded.
        /// </summary>
        public Instant? TermsAndConditionsAcceptedAt { get; set; }
    }
}
