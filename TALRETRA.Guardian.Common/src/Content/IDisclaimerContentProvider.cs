/*
 * Fills a caller-supplied list of Xamarin.Forms views with disclaimer content.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace TALRETRA.Guardian.Common.Content
{
	public interface IDisclaimerContentProvider
	{
		void PopulateDisclaimerItems(IList<View> disclaimerItems);
	}
}
