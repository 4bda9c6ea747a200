/*
 * Two accounts match only when neither is null and their usernames are equal.
 */
namespace TALRETRA.Guardian.Common.Services
{
    public static class AccountExtensions
    {
        public static bool Matches(this Xamarin.Auth.Account account, Xamarin.Auth.Account check)
        {
            if (account == null || check == null) return false;
            return account.Username == check.Username;
        }
    }
}
