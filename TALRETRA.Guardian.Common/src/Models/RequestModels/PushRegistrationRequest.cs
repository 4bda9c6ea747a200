using TALRETRA.Guardian.Common.Models;

namespace TALRETRA.Guardian.Common.Models.RequestModels
{
    /// <summary>
    /// Body of a push registration: the platform's token for this installation.
    /// </summary>
    public class PushRegistrationRequest
    {
        public string RegistrationId { get; set; }

        public string InstallId { get; set; }

        public AppVariant AppVariant { get; set; }
    }
}
