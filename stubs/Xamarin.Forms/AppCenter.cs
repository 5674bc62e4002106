// Stands in for the App Center SDK (Microsoft.AppCenter): AppCenter.Start() as LorraRo calls it; there is no
// analytics service here, so it sends nothing.
namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        /// <summary>
        /// Empty body: unlike the real SDK's Start, nothing is configured or started.
        /// </summary>
        public static void Start() { }
    }
}
