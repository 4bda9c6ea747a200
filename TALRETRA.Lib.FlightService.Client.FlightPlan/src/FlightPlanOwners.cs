namespace TALRETRA.Lib.FlightService.Client.FlightPlan
{
    /// <summary>
    /// Owners of flight plan represented by UserId and OrganizationId
    /// </summary>
    public class FlightPlanOwners
    {
        /// <summary>
        /// If id is user account the this properly is set. It must be identical to one of 
        /// "sub" claim values obtained from account service backend
        /// </summary>
        /// <example>a3c4a0fb-a8c7-45bd-94ee-abfdd73cd2f8</example>
        public string UserId { get; set; }
        /// <summary>
        /// If id is organization account the this properly is set. It must be one of the following airport designator.
        /// </summary>
        /// <example>ESSA, ESPE, ESSB, ESGR, ESMK, ESMS, EFTP, ESTA, ESMQ, ESMV, ESCF, ESSD, ESMT, ESMJ, ESMX, ESMC, EFHK</example>
        public string OrganizationId { get; set; }
    }
}
