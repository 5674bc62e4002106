using LorraRo.Core.Helpers;
using LorraRo.Core.ViewModels;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorraRo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashboardPage : ContentPage
    {
        public static List<string> sliders = new List<string>();
        public DashboardPage()
        {
            InitializeComponent();
            SliderCarouselView.ItemTemplate = CreateSliderItemTemplate();
        }

        private static DataTemplate CreateSliderItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var image = new Image
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                image.SetBinding(Image.SourceProperty, new Binding("."));
                return image;
            });
        }
    }
}
