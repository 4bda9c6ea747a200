using System.Collections.Generic;
using TALRETRA.Guardian.Common.Pages.Xaml.DroneRegistrationScheme;

namespace TALRETRA.Guardian.Common.PubSub
{
	/// <summary>
	/// Asks the navigation service to show an action sheet; the chosen item's Action runs with
	/// CommandParameter.
	/// </summary>
	public class ActionSheetEvent : PubSubEventBase<ActionSheetEvent>
	{
		public string Description { get; set; }
		public IEnumerable<DisplaySheetItem> ActionItems { get; set; } = new List<DisplaySheetItem>();
		/// <summary>
		/// Shown as the sheet's destructive button when set.
		/// </summary>
		public DisplaySheetItem DeleteActionItem { get; set; }
		public object CommandParameter { get; set; }
	}
}
