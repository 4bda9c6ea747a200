using System.Threading.Tasks;
using TALRETRA.IdentityManager.Types;
using Refit;

namespace TALRETRA.IdentityManager.Client
{
    /// <summary>
    /// User profiles held by the identity manager. The caller's HttpClient carries the sign-in.
    /// </summary>
    public interface IUserProfileService
    {
        /// <summary>
        /// "me" names the signed-in user.
        /// </summary>
        [Get("/users/{userId}")]
        Task<ApiResponse<UserProfile>> GetUserAsync(string userId);
    }
}
