// Stands in for the App Center SDK (Microsoft.AppCenter): AppCenter.Start() as LorraRo calls it. It lives in
// namespace Sentinel.Helpers because that is the namespace App.xaml.cs imports where it calls AppCenter.Start().
namespace Sentinel.Helpers
{
    public static class AppCenter
    {
        public static bool Started { get; private set; }
        public static void Start(params System.Type[] services) { Started = true; }
        public static void Start(string appSecret, params System.Type[] services) { Started = true; }
    }
}
