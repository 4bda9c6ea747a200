using TALRETRA.Guardian.Common.Pages.Starting;
using System;
using System.Collections.Generic;

namespace TALRETRA.Guardian.Common.PubSub
{
	public class NavigationEvent : PubSubEventBase<NavigationEvent>, ITelemetryEvent
	{
		//A contract is achieved in the following manner: 
		/*
		 * ClearLatestModal && Reset => MainPage
		 * Push Page => Push Page that we are going to
		 * Modal Page => push/replace last modal with page given
		 */

		//Goes back if possible, no pages to navigate to, clears last modal if it was a modal
		public bool GoBackOrClearLastModal { get; set; } = false;
		//Reset to main page (for example on login) (Include vistaSelection, Series, Device, Groups)
		public bool ResetNavigationStack { get; set; } = false;

		//these should never come to the same value in the same navigation event
		//Navigate to a non modal page, pushes the page on top of stack
		public Type NavigateToPage { get; set; } =null;
		//Instantiates a new and empty stack with the given page
		public Type InstantiateNewNavigationStackWithPage { get; set; } = null;
		//Navigate to a specified modal, check for dupe modals later
		public Type NavigateToModal { get; set; } =null;

		//Pages/Starting navigation event Configuration
		//Nav drawer
		public bool OpenMenuPage { get; set; } = false;
		public string TitleBarColor { get; set; } = null;
		//Clear modals on next navigation event
		public bool ClearModals { get; set; } = false;
		public bool OpenMenuPageFiltersOnly { get; set; } = false;

		public bool IsSuccessEditNavigation { get; set; } = false;
		/// <summary>
		/// Preserved by name so the Xamarin linker keeps this getter even though only reflection or
		/// telemetry reads it.
		/// </summary>
		[Xamarin.Forms.Internals.Preserve]
		public string EventName
		{
			get
			{
				if (NavigateToPage != null)
				{
					// Page names are checked before modal names, so an event that sets both is
					// reported under the page name only.
					return "NavigationEvent.Page." + NavigateToPage.Name;
				}
				else if (NavigateToModal != null)
				{
					return "NavigationEvent.Modal." + NavigateToModal.Name;
				}
				else
					return "NavigationEvent";
			}
		}
		public bool ShouldTrackTelemetry
		{
			get
			{
				// Back, reset and clear-modal events are not tracked, even if they also set a page
				// or modal to navigate to.
				if (GoBackOrClearLastModal || ResetNavigationStack || ClearModals)
					return false;
				else
					return true;
			}
		}


		/// <summary>
		/// Created empty with each event, so callers can add keys without a null check.
		/// </summary>
		public Dictionary<string, string> Properties { get; } = new Dictionary<string, string>();
		public Type InsertBeforeCurrentPage { get; set; } = null;
		public bool AnimatePageTransition { get; set; } = false;
		/// <summary>
		/// Null unless the sender sets it; a handler must check for null before reading it.
		/// </summary>
		public Dictionary<string, object> NavigateParams { get; set; } = null; //used when passing arguments in a page constructor is inconvenient or impossible 
		public bool HideNavDraw { get; set; } = true;
	}
	/// <summary>
	/// Carries the message now on top, so subscribers do not have to work out the order of messages
	/// themselves.
	/// </summary>
	public class TopmostUserMessageChangedEvent : PubSubEventBase<TopmostUserMessageChangedEvent>
	{
		public UserMessageEvent Message { get; }

		public TopmostUserMessageChangedEvent(UserMessageEvent message)
		{
			Message = message;
		}
	}
}
