/*
 * Read model for one flight report as shown to the user. It combines plan identity, times,
 * geometry, approval and plan status, drone and organization details, facility options, and order
 * and payment state. FlightPlanId, AlertIsActive and ApprovalState carry explicit JSON keys, and
 * every other member uses its own name. IsCompletable is the only derived value.
 */
using System;
using System.Collections.Generic;
using TALRETRA.ECommerce.Types.Models;
using TALRETRA.Guardian.Common.Models.Alert;
using TALRETRA.Guardian.Common.Models.ECommerce;
using TALRETRA.Guardian.Common.Models.FlightReport;
using TALRETRA.Lib.FlightService.PublicTypes.Flight;
using TALRETRA.Lib.FlightService.PublicTypes.FlightApproval;
using TALRETRA.Lib.FlightService.PublicTypes.FlightPlan;
using TALRETRA.Lib.FlightService.PublicTypes.Measures;
using GeoJSON.Net.Feature;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;

namespace TALRETRA.Guardian.Common.Models
{
    public class FlightReportSummary
    {
        [JsonProperty("flightId")]
        public string FlightPlanId { get; set; }

        public string RtdAlertId { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public DateTime StartUtc { get; set; }

        public DateTime EndUtc { get; set; }

        [JsonProperty("alertIsActive")]
        public bool AlertIsActive { get; set; }

        public LatLon Location { get; set; }

        public string PreFlightReportUri { get; set; }

        public List<FlightPart> FlightParts { get; set; }

        public FlightCapability FlightCapability { get; set; }

        public FlightReason FlightReason { get; set; }

        public FlightOperationMode FlightOperationMode { get; set; }

        public string IcaoAddress { get; set; }

        /// <summary>
        /// There is no StringEnumConverter here, unlike FlightReportResponseModel, so the
        /// serializer's own enum settings decide how this key is written.
        /// </summary>
        [JsonProperty("state")]
        public FlightReportApprovalState? ApprovalState { get; set; }

        public FlightPlanStatus FlightPlanState { get; set; }

        public Feature Feature { get; set; }

        public ContactDetails ContactDetails { get; set; }

        public TALRETRA.Lib.FlightService.PublicTypes.Measures.Altitude Altitude { get; set; }

        /// <summary>
        /// A raw JSON object kept untyped, so its fields must be read by key.
        /// </summary>
        public JObject DataFields { get; set; }

        /// <summary>
        /// True only for NotRequired or Approved; any other state, including null, gives false.
        /// </summary>
        public bool IsCompletable => ApprovalState == FlightReportApprovalState.NotRequired || ApprovalState == FlightReportApprovalState.Approved;

        /// <summary>
        /// Show more than the core details
        /// </summary>
        public bool IsFullDetails { get; set; } = false;

        public FlightPlanDetailDroneDetails DroneDetails { get; set; }

        public FlightPlanDetailOrganization Organization { get; set; }

        public Conformance Conformance { get; set; }

        /// <summary>
        /// These three lists start empty rather than null, so views can bind to them or iterate
        /// them without checks.
        /// </summary>
        public List<string> ApprovalComments { get; set; } = new List<string>();

        public List<FacilityOptionViewModel> FacilityOptions { get; set; } = new List<FacilityOptionViewModel>();

        public List<FacilityOptionViewModel> HistoricFacilityOptions { get; set; } = new List<FacilityOptionViewModel>();

        /// <summary>
        /// Nullable, so a missing duration stays distinct from 0.
        /// </summary>
        public int? Duration { get; set; }
        public string OrderId { get; set; }

        /// <summary>
        /// The totals are preformatted strings, not numbers, so no arithmetic is done on them here.
        /// </summary>
        public string OrderTotal { get; set; }

        public string OutstandingOrderTotal { get; set; }

        public string DroneSerialNumber { get; set; }

        public bool PaymentMethodIsSetup { get; set; }

        public bool PaymentNotRequired { get; set; }

        public bool AllApprovalsArePaid { get; set; }

        public OrderModel Order { get; set; }
    }
}
