/*
 * Holds a plan's phone number and registration ids, beside the contact, organisation and facility
 * option types.
 */
using System.Collections.Generic;

namespace TALRETRA.Lib.FlightService.PublicTypes.FlightPlan
{
    public class ContactDetails
    {
        public string PhoneNumber { get; set; }

        /// <summary>
        /// Keyed by the names in FlightConsts.
        /// </summary>
        public Dictionary<string, string> RegistrationIds { get; set; }
    }

    public class ContactInfo
    {
    }

    public class OrganizationInfo
    {
    }

    public class FacilityOptions
    {
    }
}
