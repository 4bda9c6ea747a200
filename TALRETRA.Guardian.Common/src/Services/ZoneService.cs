using System.Collections.Generic;
using System.Threading.Tasks;
using TALRETRA.Guardian.Common.Interfaces;
using TALRETRA.Guardian.Common.Models.ECommerce;
using TALRETRA.Guardian.Common.Services.ExternalApis;

namespace TALRETRA.Guardian.Common.Services
{
    /// <summary>
    /// Reads the public contact of a zone's manager from the zone API as the signed-in user.
    /// </summary>
    public class ZoneService : IZoneService
    {
        public static ZoneService Instance = new ZoneService();

        public Task<ZoneManagerContact> GetZoneContact(string zoneId)
        {
            var client = RefitClientFactory.ForUser<IZoneClient>(Settings.Settings.Env.ZoneAPIBaseUrl);
            return client.GetZoneContact(zoneId);
        }

        /// <summary>
        /// Gives each card (whose FacilityId is its zone's id) the zone manager's name and e-mail.
        /// </summary>
        public async Task<List<T>> AddContacts<T>(List<T> cards) where T : BaseRateCard
        {
            foreach (var card in cards)
            {
                var contact = await GetZoneContact(card.FacilityId);
                card.TenantName = contact.Name;
                card.FacilityEmail = contact.Email;
            }

            return cards;
        }
    }
}
