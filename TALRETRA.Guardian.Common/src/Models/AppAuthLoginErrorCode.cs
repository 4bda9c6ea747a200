namespace TALRETRA.Guardian.Common.Models
{
	/// <summary>
	/// Values are grouped in thousands: 0 means none and 1000 and above are errors.
	/// </summary>
	public enum AppAuthLoginErrorCode
	{
		None = 0000,
		Generic = 1000,          // that should not be shown
		CannotCreateUser = 1001, // email missing
		MissingAccessToken = 1002,  // access to 3rd party services like such as payment services
		ExpiredAccessToken = 1003,  // access to 3rd party services like such as payment services
		pfctorttms = 1004,
		CouldNotExchangeAuthorizationCodeForToken = 1005,
		CouldNotRetrieveResource = 1006,
		UnregisteredDevice = 1007
	}
}
