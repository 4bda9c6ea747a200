/*
 * Where a user message is shown. Default aliases MapUserMessage, which is 0.
 */
namespace TALRETRA.Guardian.Common.PubSub;

public enum UserMessageTarget
{
    Default = MapUserMessage,
    MapUserMessage = 0,
    FlightReports = 1,
}
