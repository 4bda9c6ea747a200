/*
 * Returns the client secret of a Stripe setup intent, when one is available.
 */
namespace TALRETRA.ECommerce.Types.Models.Response;

public class PaymentMethodCreationResponse
{
    public string? StripeSetupIntentClientSecret { get; set; }
}
