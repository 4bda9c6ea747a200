/*
 * Web view states. Numbering starts at 1, so 0 names no member.
 */
namespace TALRETRA.Guardian.Common.PubSub; 

public enum WebViewStatus
{
    Loaded = 1,
    LoginAppError,
    Auth,
    Closed,
    Refresh,
    ShowExternalUri
}
