/*
 * True only when Xamarin.Essentials reports full internet access; constrained or local access
 * counts as offline.
 */
using Xamarin.Essentials;

namespace LorraRo.Helpers
{
    public static class NetworkHelper
    {
        public static bool IsConnected => Connectivity.NetworkAccess == NetworkAccess.Internet;
    }
}
