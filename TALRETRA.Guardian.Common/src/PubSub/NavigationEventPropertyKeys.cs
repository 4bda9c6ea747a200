/*
 * Holds a string constant used as a key in navigation event properties.
 */
namespace TALRETRA.Guardian.Common.PubSub;

public static class NavigationEventPropertyKeys
{
    public const string ReturningFromPayment = "ReturningFromPayment";
}
