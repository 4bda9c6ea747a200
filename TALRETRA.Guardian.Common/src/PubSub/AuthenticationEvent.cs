using Xamarin.Auth;

namespace TALRETRA.Guardian.Common.PubSub
{
	public class AuthenticationEvent : PubSubEventBase<AuthenticationEvent>
	{
		public AuthenticationEventType EventType { get; set; } = AuthenticationEventType.Unspecified;

		/// <summary>
		/// The signed-in account, when the sender has one.
		/// </summary>
		public Account Account { get; set; }
	}
}
