/*
 * Lists the member's upcoming personal-training bookings. Each appearance hides the empty-list
 * message, shows the loading overlay, fetches the personal-training page data through ApiService
 * and binds its PersonalTrainingListUpcoming to the collection view. The empty-list message
 * appears only when that list comes back with no items. Errors hide the overlay and are shown as
 * an alert, and texts and layout direction follow the LanguageSelected preference.
 */
using LorraRo.Services;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorraRo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PersonalTrainingBookedSessionPage : ContentPage
    {
        public PersonalTrainingBookedSessionPage()
        {
            InitializeComponent();
            SetLabels();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            Shell.SetTabBarIsVisible(this, false);
            SetLabels();
            InitialLoad();
        }

        public async void InitialLoad()
        {
            try
            {
                // Hidden before each fetch so that a message from an earlier load does not stay up
                // while reloading, or after a load that fails or returns null.
                lblNoRecordFound.IsVisible = false;
                ShowLoading(true);
                ApiService apiServ = new ApiService();
                var model = await apiServ.GetPersonalTrainingPageInitialAsync();
                ShowLoading(false);
                if (model != null)
                {
                    cvBookedSessionList.ItemsSource = model.PersonalTrainingListUpcoming;
                    // Expects the list to be present whenever the model is. A null list throws
                    // here and is reported through the catch below.
                    lblNoRecordFound.IsVisible = model.PersonalTrainingListUpcoming.Count == 0;
                }
            }
            catch (Exception ex)
            {
                ShowLoading(false);
                await Application.Current.MainPage.DisplayAlert("", ex.Message, "Ok");
            }
        }

        public void ShowLoading(bool value)
        {
            LoadingForm.IsVisible = value;
            LoadingActivityIndicator.IsEnabled = value;
            LoadingActivityIndicator.IsRunning = value;
            LoadingActivityIndicator.IsVisible = value;
        }

        public void SetLabels()
        {
            // Any saved language other than "en" gives the Arabic texts and a right-to-left
            // layout. A missing preference counts as "en".
            if (Preferences.Get("LanguageSelected", "en") != "en")
            {
                FlowDirection = FlowDirection.RightToLeft;
                Title = LanguageUtility.BookedSession_ar;
                lblBookedSession.Text = LanguageUtility.BookedSession_ar;
                lblNoRecordFound.Text = LanguageUtility.NoRecordsFound_ar;
            }
            else
            {
                FlowDirection = FlowDirection.LeftToRight;
                Title = LanguageUtility.BookedSession_en;
                lblBookedSession.Text = LanguageUtility.BookedSession_en;
                lblNoRecordFound.Text = LanguageUtility.NoRecordsFound_en;
            }
        }
    }
}
