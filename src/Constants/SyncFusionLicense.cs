namespace LorraRo.Constants
{
    public static class SyncFusionLicense
    {
        // The app's Syncfusion licence key: none is held here.
        public static string Key = string.Empty;
    }
}
