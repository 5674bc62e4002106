/*
 * Holds display values for one calendar day: column width, day number, name, date text, text color
 * and selection flag.
 */
namespace LorraRo.Views
{
    public class CalendarDate
    {
        public double ColumnWidth { get; set; }
        public int Day { get; set; }
        public string DayName { get; set; }
        public string DayDateTime { get; set; }
        public string TextColor { get; set; }
        public bool IsSelected { get; set; }
    }
}
