/*
 * Names why an API request failed; None comes first, so it is the zero default.
 */
namespace TALRETRA.Guardian.Common.ExtendedGeoJson
{
	public enum ApiErrorReasons
	{
        None,
	    ValidationFailure,
        QueryAreaTooLarge,
        AlreadyExists,
        NoCountriesFound,
        InvalidCountryCode,
        AuthorizationFailure,
        ServiceUnavailiable,
	    UserNotFound
	}
}
