/*
 * Holds the API base URL that every ApiService request is built on, and formats nullable dates for
 * display.
 */
using System;

namespace LorraRo.Services
{
    public class CommonUtility
    {
        /// <summary>
        /// Read once from LORRARO_API_URL when the type initializes, with a built-in default when
        /// the variable is unset.
        /// </summary>
        public static string BaseUrl = Environment.GetEnvironmentVariable("LORRARO_API_URL") ?? "https://gym-api.example:5263";

        /// <summary>
        /// A null date converts to DateTime.MinValue, so it prints as year 0001 instead of an empty
        /// string.
        /// </summary>
        public static string GetDisplayDate(DateTime? date)
        {
            try
            {
                DateTime dateTime = Convert.ToDateTime(date);
                return dateTime.ToString("dd MMM yyyy");
            }
            catch (Exception ex)
            {
                return "";
            }
        }



        public static string GetDisplayDateTime(DateTime? date)
        {
            try
            {
                DateTime dateTime = Convert.ToDateTime(date);
                return dateTime.ToString("dd MMM yyyy hh:mm tt");
            }
            catch (Exception ex)
            {
                return "";
            }
        }
    }
}
