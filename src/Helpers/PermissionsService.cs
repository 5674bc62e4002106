/*
 * Implements IPermissions by requesting Xamarin.Essentials' StorageWrite permission; the
 * assembly-level Dependency attribute registers it so DependencyService.Get<IPermissions>() can
 * supply it.
 */
using System.Threading.Tasks;
using LorraRo.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;

[assembly: Dependency(typeof(PermissionsService))]
namespace LorraRo.Helpers
{
    public class PermissionsService : IPermissions
    {
        public Task<PermissionStatus> WriteExternalStorage()
        {
            return Permissions.RequestAsync<Permissions.StorageWrite>();
        }
    }
}
