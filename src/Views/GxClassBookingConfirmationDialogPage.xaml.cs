/*
 * Shows a booking confirmation with the class image and one button that unwinds the navigation
 * stack past the booking flow; text and layout direction follow the stored language and are
 * reapplied whenever the page appears.
 */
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
        GxSlotList gxSlotList;
        bool isSpot;
        public GxClassBookingConfirmationDialogPage()
        {
            InitializeComponent();
            SetLabels();
        }
        public GxClassBookingConfirmationDialogPage(GxSlotList gxSlotList)
        {
            InitializeComponent();
            SetLabels();
            this.gxSlotList = gxSlotList;
            // The parameterless constructor sets no slot or image.
            imgGxClassImage.Source = this.gxSlotList.ItemImageName;
        }

        public GxClassBookingConfirmationDialogPage(GxSlotList gxSlotList, bool isSpot)
        {
            InitializeComponent();
            SetLabels();
            this.gxSlotList = gxSlotList;
            imgGxClassImage.Source = this.gxSlotList.ItemImageName;
            this.isSpot = isSpot;
        }


        /// <summary>
        /// Reapplying labels here picks up a language change made while this page was hidden.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            SetLabels();
            Shell.SetTabBarIsVisible(this, false);
            Shell.SetNavBarIsVisible(this, false);
        }


        private async void Button_Clicked(object sender, EventArgs e)
        {
            int backCount = 3;

            // A spot booking sits one page deeper, so four pages are removed instead of three.
            if (isSpot)
            {
                backCount = 4;
            }

            // With backCount 3, this removes the two pages just below this one, always at index
            // Count-2; PopAsync then drops this page. The stack needs more than backCount pages.
            for (int i = 1; i < backCount; i++)
            {
                Navigation.RemovePage(Navigation.NavigationStack[Navigation.NavigationStack.Count - 2]);
            }

            await Navigation.PopAsync();

        }

        public void SetLabels()
        {
            // Any stored language other than "en" gets the right-to-left layout; an unset
            // preference counts as "en".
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
