/*
 * Wraps an access control list in a ViewModelBase subclass; the base class's events, preserved
 * data and item loading are overridden, but nothing here raises the events or loads items.
 */
using System;
using System.Collections.Generic;
using TALRETRA.Guardian.Common.ViewModels.Base;
using TALRETRA.Lib.AccessControlList;

namespace TALRETRA.Guardian.Common.ViewModels.Common
{
    public class MultiSelectableObjectViewModel : ViewModelBase
    {
        /// <summary>
        /// The list is stored as given, with no null check, and the public setter can replace it
        /// later.
        /// </summary>
        public MultiSelectableObjectViewModel(IAccessControlList accessControlList)
        {
            AccessControlList = accessControlList;
        }

        public IAccessControlList AccessControlList { get; set; }

        public override event EventHandler<EventArgs> ItemsLoaded;
        public override event EventHandler<EventArgs> ItemInserted;
        public override event EventHandler<EventArgs> AllPagesLoaded;
        public override event EventHandler PageLoaded;

        public override Dictionary<string, string> PreservedData { get; }

        public override void LoadItems(bool loadNewData = false)
        {
        }
    }
}
