/*
 * E-commerce step modes: not locked in, or three locked-in variants.
 */
namespace TALRETRA.Guardian.Common.Models.ECommerce
{
    public enum ECommerceStepMode
    {
        NotLockedIn,
        AdditionalWithExistingLockedIn,
		NoAdditionalWithExistingLockedIn,
        NoPaymentZoneWithExistingLockedIn

    }
}
