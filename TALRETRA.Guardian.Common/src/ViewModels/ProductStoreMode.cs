/*
 * Whether the product store purchases or redeems. Purchase is the default.
 */
namespace TALRETRA.Guardian.Common.ViewModels;

public enum ProductStoreMode
{
    Purchase,
    Redeem
}
