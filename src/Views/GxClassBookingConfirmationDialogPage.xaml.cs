using LorraRo.RequestModels;
using LorraRo.ResponseModels;
using LorraRo.Services;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorraRo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GxClassBookingConfirmationDialogPage : ContentPage
    {
        GxSlotList gGxSlotList;
        bool isSpot;
        public GxClassBookingConfirmationDialogPage()
        {
            InitializeComponent();
            SetLabels();
        }
        public GxClassBookingConfirmationDialogPage(GxSlotList gGxSlotList)
        {
            InitializeComponent();
            SetLabels();
            this.gGxSlotList = gGxSlotList;
            imgGxClassImage.Source = this.gGxSlotList.ItemImageName;
        }

        public GxClassBookingConfirmationDialogPage(GxSlotList gGxSlotList, bool isSpot)
        {
            InitializeComponent();
            SetLabels();
            this.gGxSlotList = gGxSlotList;
            imgGxClassImage.Source = this.gGxSlotList.ItemImageName;
            this.isSpot = isSpot;
        }


        protected override void OnAppearing()
        {
            base.OnAppearing();
            SetLabels();
            Shell.SetTabBarIsVisible(this, false);
            Shell.SetNavBarIsVisible(this, false);
        }


        private async void Button_Clicked(object sender, EventArgs e)
        {
            int x = 3;

            if (isSpot)
            {
                x = 4;
            }

            for (int i = 1; i < x; i++)
            {
                Navigation.RemovePage(Navigation.NavigationStack[Navigation.NavigationStack.Count - 2]);
            }

            await Navigation.PopAsync();

        }

        public void SetLabels()
        {
            if (Preferences.Get("LanguageSelected", "en") != "en") // Arabic
            {
                FlowDirection = FlowDirection.RightToLeft;
                btnViewBooking.Text = LanguageUtility.ViewBookings_ar;
            }
            else
            {
                FlowDirection = FlowDirection.LeftToRight;
                btnViewBooking.Text = LanguageUtility.ViewBookings_en;
            }
        }
    }
}
