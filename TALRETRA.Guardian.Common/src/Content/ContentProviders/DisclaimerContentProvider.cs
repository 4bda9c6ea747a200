/*
 * Appends two labels to a list of views that the caller supplies: the heading first, then the
 * disclaimer message, which wraps at word boundaries.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace TALRETRA.Guardian.Common.Content.ContentProviders
{
    /// <summary>
    /// Fills the safety map's disclaimer panel: its title and message.
    /// </summary>
    public static class DisclaimerContentProvider
    {
        public static void PopulateDisclaimerItems(IList<View> disclaimerItems)
        {
            // Both labels are appended, so any views already in the list stay ahead of them.
            disclaimerItems.Add(new Label { Text = TextResources.SafetyMap_DisclaimerAlert_Title, StyleClass = new[] { "Heading" } });
            disclaimerItems.Add(new Label { Text = TextResources.SafetyMap_DisclaimerAlert_Message, LineBreakMode = LineBreakMode.WordWrap });
        }
    }
}
