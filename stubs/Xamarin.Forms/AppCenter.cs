// Stands in for the App Center SDK (Microsoft.AppCenter): AppCenter.Start() as LorraRo calls it; there is no
// analytics service here, so it sends nothing. It lives in namespace Sentinel.Helpers because that is the
// namespace App.xaml.cs imports where it calls AppCenter.Start().
namespace Sentinel.Helpers
{
    public static class AppCenter
    {
        public static void Start() { }
    }
}
