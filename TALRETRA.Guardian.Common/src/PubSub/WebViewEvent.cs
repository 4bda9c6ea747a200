namespace TALRETRA.Guardian.Common.PubSub
{
	public class WebViewEvent : PubSubEventBase<WebViewEvent>
	{
		public WebViewStatus Status { get; set; }

		/// <summary>
		/// Extra text for the status, such as the code or URL the page returned.
		/// </summary>
		public string Description { get; set; }
	}
}
