/*
 * Requests camera permission through Xamarin.Essentials and returns a task with the resulting
 * status.
 */
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace LorraRo.Helpers
{
    public class CameraHelpers
    {
        public Task<PermissionStatus> CameraPermission()
        {
            return Permissions.RequestAsync<Permissions.Camera>();
        }
    }
}
