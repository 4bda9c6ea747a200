/*
 * Base for rate-card view models, holding the facility and tenant details shown with the card.
 * Setting TenantName or FacilityEmail raises a change notice for the matching Show flag, so bound
 * views can hide empty fields.
 */
using TALRETRA.Guardian.Common.ViewModels;

namespace TALRETRA.Guardian.Common.Models.ECommerce
{
    /// <summary>
    /// The base rate card.
    /// </summary>
    public class BaseRateCard: NotifyPropertyChangedBase
    {
        private string _tenantName;
        private string _facilityEmail;
        
        public string FacilityId { get; set; }
        public string FacilityName { get; set; }
        /// <summary>
        /// Formats the tenant name into a localized template; ShowAdministeredBy tells the view
        /// whether there is a name to show.
        /// </summary>
        public string AdministeredBy => string.Format(TextResources.FlyNow_ECommerce_AdministeredBy, TenantName);
        
        public string FacilityEmail
        {
            get => _facilityEmail;
            set
            {
                _facilityEmail = value;
                // ShowFacilityEmail is computed from this field, so bindings on it refresh only
                // through this notice.
                OnPropChanged(nameof(ShowFacilityEmail));
            }
        }

        public string TenantName
        {
            get => _tenantName;
            set
            {
                _tenantName = value;
                // Same pattern as FacilityEmail: ShowAdministeredBy is derived from _tenantName
                // and is refreshed through this notice.
                OnPropChanged(nameof(ShowAdministeredBy));
            }
        }

        public bool ShowAdministeredBy => !string.IsNullOrEmpty(_tenantName);
        public bool ShowFacilityEmail => !string.IsNullOrEmpty(_facilityEmail);
    }
}
