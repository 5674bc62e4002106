/*
 * Confirms a personal-training booking by showing the booked slot's start time, formatted through
 * CommonUtility, and its trainer's name. It hides both the Shell tab bar and the navigation bar
 * while it is shown. Its one button goes back past the booking page by removing that page from the
 * stack first and then popping this one.
 */
using LorraRo.ResponseModels;
using LorraRo.Services;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorraRo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PersonalTrainingConfirmationDialogPage : ContentPage
    {
        public PersonalTrainingConfirmationDialogPage(TrainingSlotList trainingSlot)
        {
            InitializeComponent();
            SetLabels();
            lblSessionTime.Text = CommonUtility.GetDisplayDateTime(trainingSlot.SlotStartTime);
            lblTrainerName.Text = trainingSlot.TrainerName;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            SetLabels();
            Shell.SetTabBarIsVisible(this, false);
            Shell.SetNavBarIsVisible(this, false);
        }

        // Back on Personal Training, the booking page taken off the stack.
        private async void Button_Clicked(object sender, EventArgs e)
        {
            // Needs at least two pages on the stack. With [Personal Training, booking page, this
            // page], Count - 2 = 1 picks the booking page, and the pop that follows lands on
            // Personal Training.
            Navigation.RemovePage(Navigation.NavigationStack[Navigation.NavigationStack.Count - 2]);
            await Navigation.PopAsync();
        }

        public void SetLabels()
        {
            if (Preferences.Get("LanguageSelected", "en") != "en")
            {
                FlowDirection = FlowDirection.RightToLeft;
                lblBookedSession.Text = LanguageUtility.BookedSession_ar;
                btnViewBooking.Text = LanguageUtility.ViewBookings_ar;
            }
            else
            {
                FlowDirection = FlowDirection.LeftToRight;
                lblBookedSession.Text = LanguageUtility.BookedSession_en;
                btnViewBooking.Text = LanguageUtility.ViewBookings_en;
            }
        }
    }
}
