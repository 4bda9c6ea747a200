// Stand-in for Xamarin.Essentials (the projects reference this instead of the served package, whose netstandard build throws off-device): Permissions; the stand-in device grants every permission.
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Permissions
    {
        public static Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission, new() =>
            new TPermission().CheckStatusAsync();

        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new() =>
            new TPermission().RequestAsync();

        public abstract class BasePermission
        {
            public virtual Task<PermissionStatus> CheckStatusAsync() => Task.FromResult(PermissionStatus.Granted);

            public virtual Task<PermissionStatus> RequestAsync() => CheckStatusAsync();
        }

        public class LocationWhenInUse : BasePermission
        {
        }
    }

    public enum PermissionStatus
    {
        Unknown,
        Denied,
        Granted
    }
}
