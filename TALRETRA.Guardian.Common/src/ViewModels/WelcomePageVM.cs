/*
 * Pages through the image list that WelcomeExperienceService supplies, with Position as the
 * current index. MoreResourcesCmd advances Position until IsLastPage holds, and SkipCmd broadcasts
 * a NavigationEvent with GoBackOrClearLastModal set.
 */
using System.Collections.Generic;
using System.Windows.Input;
using TALRETRA.Guardian.Common.PubSub;
using TALRETRA.Guardian.Common.Services;
using Xamarin.Forms;

namespace TALRETRA.Guardian.Common.ViewModels
{
    /// <summary>
    /// Pages through the welcome images; a tap moves to the next image and skip closes the modal.
    /// </summary>
    public class WelcomePageVM : NotifyPropertyChangedBase
    {
        private int _position;

        public WelcomePageVM(WelcomeExperienceService welcomeExperienceService)
        {
            // A null image list becomes an empty one, so WelcomePages is never null. With an empty
            // list IsLastPage is already true at 0, since 0 >= -1.
            WelcomePages = welcomeExperienceService.WelcomeExperienceImages ?? new List<string>();

            SkipCmd = new Command(() =>
                new NavigationEvent { GoBackOrClearLastModal = true }.Broadcast());

            MoreResourcesCmd = new Command(() =>
            {
                if (!IsLastPage)
                {
                    Position++;
                }
            });
        }

        public List<string> WelcomePages { get; }

        public int Position
        {
            get => _position;
            set
            {
                _position = value;
                OnPropChanged();
                OnPropChanged(nameof(IsLastPage));
            }
        }

        /// <summary>
        /// With three images the last index is 2, so IsLastPage turns true once Position reaches 2.
        /// </summary>
        public bool IsLastPage => Position >= WelcomePages.Count - 1;

        public ICommand SkipCmd { get; }

        public ICommand MoreResourcesCmd { get; }
    }
}
