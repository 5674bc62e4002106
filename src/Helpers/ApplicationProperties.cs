using Xamarin.Essentials;

namespace LorraRo.Helpers
{
    public class ApplicationProperties
    {
        public static ApplicationProperties Instance { get; } = new ApplicationProperties();

        // The language the member chose on the Login page.
        public string LanguageId => Preferences.Get("LanguageSelected", "en");
    }
}
