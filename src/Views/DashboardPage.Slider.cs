/*
 * Holds a static list of strings and builds a data template whose Image fills the width and takes
 * each bound item as its source.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorraRo.Views
{
    public partial class DashboardPage : ContentPage
    {
        /// <summary>
        /// Being static, one list is shared by every DashboardPage instance.
        /// </summary>
        public static List<string> sliders = new List<string>();
        private static DataTemplate CreateSliderItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var image = new Image
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // The "." path binds to the item itself, so a string item becomes the image source
                // directly.
                image.SetBinding(Image.SourceProperty, new Binding("."));
                return image;
            });
        }
    }
}
