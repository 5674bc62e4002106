// Stands in for the members LorraRo calls from Syncfusion (licensing, SfCalendar's defaults and CalendarStyle)
// and from Xamarin.Forms.DataGrid (DataGridComponent.Init).
using System;
using Xamarin.Forms;

namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        internal static string Key;
        public static void RegisterLicense(string licenseKey) { Key = licenseKey; }
    }
}

namespace Syncfusion.SfCalendar.XForms
{
    public class CalendarStyle
    {
        public string MonthLabelFormat { get; set; }
        public Color SelectedMonthTextColor { get; set; }
        public double MonthHeaderSize { get; set; }
        public Color MonthLabelFontColor { get; set; }
        public Color AmPmLabelFontColor { get; set; }
        public Color SelectedLabelColor { get; set; }
        public string AmPmLabelFormat { get; set; }
        public double AmPmLabelSize { get; set; }
        public double MonthHeaderFontSize { get; set; }
        public Color SelectionPressedBackgroundColor { get; set; }
        public double SelectionRadius { get; set; }
        public Color SelectionPressedTextColor { get; set; }
        public Color InactiveDatesTextColor { get; set; }
    }

    public class SfCalendar : View
    {
        public static CalendarStyle DefaultStyle { get; set; }
        public static double DefaultHeaderHeight { get; set; }
    }
}

namespace Xamarin.Forms.DataGrid
{
    public static class DataGridComponent { public static void Init() { } }
}
