/*
 * Fetches an e-commerce order model by its order id asynchronously.
 */
using System.Threading.Tasks;
using TALRETRA.ECommerce.Types.Models;

namespace TALRETRA.Guardian.Common.Interfaces
{
	public interface IOrderService
	{
		Task<OrderModel> GetOrder(string orderId);
	}
}
