/*
 * Holds whether the root menu's swipe gesture is enabled and raises a change notification on each
 * set. On iOS it stays false; elsewhere it starts true and then follows each SlideMenuEvent's
 * Enabled value, with that subscription kept in the inherited Subscriptions set.
 */
using TALRETRA.Guardian.Common.Extensions;
using TALRETRA.Guardian.Common.PubSub;
using System;
using TALRETRA.Guardian.Common.Utilities;
using Xamarin.Forms;

namespace TALRETRA.Guardian.Common.ViewModels
{
    public class RootMasterVM : NotifyPropertyChangedBase
    {
        private bool isGestureEnabled;
        public bool IsGestureEnabled
        {
            get => isGestureEnabled;
            set
            {
                isGestureEnabled = value;
                OnPropChanged();
            }
        }

        public RootMasterVM()
        {
            if (Device.RuntimePlatform == "iOS")
            {//gesture only enabled on android. We allow the menu to be opened programmatically
                IsGestureEnabled = false;
            }
            else
            {
                IsGestureEnabled = true;
                PubSubEventBase<SlideMenuEvent>.Subscribe(ev =>
                {
                    IsGestureEnabled = ev.Enabled;
                }).AddToCompositeDisposable(Subscriptions);
            }
        }
    }
}
