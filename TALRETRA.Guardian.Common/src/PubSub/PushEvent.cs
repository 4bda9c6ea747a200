/*
 * Push notification events: received, clicked, unregister and reregister.
 */
namespace TALRETRA.Guardian.Common.PubSub;

public enum PushEvent
{
    Received,
    Clicked,
    Unregister,
    Reregister
}
