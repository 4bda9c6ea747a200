/*
 * Kinds of authentication event. Unspecified is 0, the default value.
 */
namespace TALRETRA.Guardian.Common.PubSub;

public enum AuthenticationEventType
{
    Unspecified,
    SkippedAuth,
    LoggedIn,
    BeforeLogOut,
    LoggedOut,
    LoginRequested,
    VerifiedAccountRequested
}
