/*
 * Platform push notification service that exposes a single clear-all call.
 */
namespace TALRETRA.Guardian.Common.Interfaces
{
    public interface INativePushService
    {
        void ClearAll();
    }
}
