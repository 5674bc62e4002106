/*
 * Shows the member's current group-training package (trainer, package description and sessions
 * left) and allows booking only while sessions remain. Each appearance runs SetLabels and
 * InitialLoad. InitialLoad fetches the page data through ApiService and keeps the last training
 * session and its remaining count in fields. OnBookSessionClicked reads those fields, so booking
 * opens only after a load has finished with a positive remaining count. A full-page loading
 * overlay covers the fetch, and any exception during the load is shown as an alert.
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
    public partial class GroupTrainingPage : ContentPage
    {
        /// <summary>
        /// Stays 0 until a load returns a session, so Book Session shows the "No session to book"
        /// alert before the first load completes and when the member has no session.
        /// </summary>
        long remainingSession;
        LastTrainingSession lastTrainingSession;

        public GroupTrainingPage()
        {
            InitializeComponent();
            SetLabels();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            Shell.SetTabBarIsVisible(this, false);
            SetLabels();
            // Not awaited (async void), so the page appears and takes taps while the request is
            // still running.
            InitialLoad();
        }

        public async void InitialLoad()
        {
            try
            {
                ShowLoading(true);
                ApiService apiServ = new ApiService();
                var model = await apiServ.GetGroupTrainingPageInitialAsync();
                ShowLoading(false);
                if (model != null)
                {
                    lastTrainingSession = model.LastTrainingSession;
                    // A null session leaves the count at 0. For example, TotalRemaining 3 gives
                    // the label "3 Session", and the book button then opens the booking page.
                    remainingSession = lastTrainingSession?.TotalRemaining ?? 0;
                    // With a null session, the trainer and package labels get null text, while the
                    // remaining label reads "0 Session".
                    lblSessionTrainerName.Text = lastTrainingSession?.TrainerName;
                    lblSessionPackageName.Text = lastTrainingSession?.Description;
                    lblSessionRemaining.Text = remainingSession.ToString() + " Session";
                }
            }
            catch (Exception ex)
            {
                ShowLoading(false);
                await Application.Current.MainPage.DisplayAlert("", ex.Message, "Ok");
            }
        }

        private async void OnBookSessionClicked(object sender, EventArgs e)
        {
            if (remainingSession > 0)
            {
                // Passes the session from the most recent load, the one whose trainer and package
                // are on screen, to the booking page.
                await Navigation.PushAsync(new GroupTrainingBookSessionPage(lastTrainingSession));
            }
            else
            {
                await Application.Current.MainPage.DisplayAlert("", "No session to book", "Ok");
            }
        }

        /// <summary>
        /// The overlay and the spinner switch together. Both the success path and the exception
        /// path in InitialLoad hide them again.
        /// </summary>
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
                Title = LanguageUtility.GroupTraining_ar;
                lblTrainingSession.Text = LanguageUtility.GroupTraining_ar;
                lblSessionTrainerNameHeading.Text = LanguageUtility.Trainers_ar;
                lblSessionPackageNameHeading.Text = LanguageUtility.Package_ar;
                lblSessionRemainingHeading.Text = LanguageUtility.Remaining_ar;
                btnBookSession.Text = LanguageUtility.BookSession_ar;
            }
            else
            {
                FlowDirection = FlowDirection.LeftToRight;
                Title = LanguageUtility.GroupTraining_en;
                lblTrainingSession.Text = LanguageUtility.GroupTraining_en;
                lblSessionTrainerNameHeading.Text = LanguageUtility.Trainers_en;
                lblSessionPackageNameHeading.Text = LanguageUtility.Package_en;
                lblSessionRemainingHeading.Text = LanguageUtility.Remaining_en;
                btnBookSession.Text = LanguageUtility.BookSession_en;
            }
        }
    }
}
