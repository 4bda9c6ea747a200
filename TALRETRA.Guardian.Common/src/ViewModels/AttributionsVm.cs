/*
 * Exposes the configured attributions, read from settings once when the view model is created.
 */
using TALRETRA.Guardian.Common.Models;
using TALRETRA.Guardian.Common.ViewModels.Base;

namespace TALRETRA.Guardian.Common.ViewModels
{
    public class AttributionsVm : ViewModelBase
    {
        public Attribution[] Attributions { get; } = Settings.Settings.Attributions;
    }
}
