/*
 * A shared instance that switches the UI language by setting CurrentUICulture; CurrentCulture,
 * which formats numbers and dates, is left unchanged.
 */
using System.Globalization;

namespace LorraRo.Helpers
{
    public class LocalizationResourceManager
    {
        public static LocalizationResourceManager Instance { get; } = new LocalizationResourceManager();

        public void SetCulture(CultureInfo culture)
        {
            CultureInfo.CurrentUICulture = culture;
        }
    }
}
