/*
 * Default is an alias of Show, and both are 0. Hide is 1.
 */
namespace TALRETRA.Guardian.Common.PubSub;

public enum MessageAction
{
    Default = Show,
    Show = 0,
    Hide,
}
