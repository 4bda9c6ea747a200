using System.Threading.Tasks;
using TALRETRA.ECommerce.Types.Models;
using TALRETRA.Guardian.Common.Interfaces;
using TALRETRA.Guardian.Common.Services.ExternalApis;

namespace TALRETRA.Guardian.Common.Services
{
    /// <summary>
    /// Reads e-commerce orders (the payment side of a plan's approvals), removed line items included, as the signed-in user.
    /// </summary>
    public class OrderService : IOrderService
    {
        public static OrderService Instance = new OrderService();

        public Task<OrderModel> GetOrder(string orderId)
        {
            var client = RefitClientFactory.ForUser<IOrderClient>(Settings.Settings.Env.EcommerceAPIBaseUrl);
            return client.GetOrder(orderId, includeRemovedLineItems: true);
        }
    }
}
