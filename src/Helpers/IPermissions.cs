/*
 * Contract for requesting storage-write permission, resolving to a Xamarin.Essentials permission
 * status.
 */
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace LorraRo.Helpers
{
    public interface IPermissions
    {
        Task<PermissionStatus> WriteExternalStorage();
    }
}
