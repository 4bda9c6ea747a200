/*
 * Exposes the account-deletion page address from the current environment settings, read on each
 * access.
 */
using TALRETRA.Guardian.Common.Settings;
using TALRETRA.Guardian.Common.ViewModels.Base;

namespace TALRETRA.Guardian.Common.ViewModels
{
    public class DeleteAccountPageVm : ViewModelBase
    {
        public string DeleteAccountPageSource => Settings.Settings.Env.DeleteAccountUrl;
    }
}
