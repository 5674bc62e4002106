/*
 * Shows a list of trainer profiles fetched from the API and opens a trainer's profile page when
 * one is selected. Each time the page appears it hides the tab bar, starts the fetch and applies
 * labels and flow direction based on the stored language preference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using LorraRo.ResponseModels;
using LorraRo.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorraRo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TrainerListPage : ContentPage
    {
        /// <summary>
        /// Holds the trainers from the last successful load; it stays null until then and is left
        /// unchanged when a load fails or reports no success.
        /// </summary>
        public List<TrainerDetail> trainerDetails;
        public TrainerListPage()
        {
            InitializeComponent();

            SetLabels();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            Shell.SetTabBarIsVisible(this, false);
            Title = "Trainers";
            // InitialLoad is async void, so it is not awaited; SetLabels runs once the fetch first
            // awaits and replaces the "Trainers" title with the localized one.
            InitialLoad();
            SetLabels();
        }

        public async void InitialLoad()
        {
            try
            {
                ShowLoading(true);

                ApiService api = new ApiService();
               var responseApi =  await api.GetAllTrainerProfile();

                // The loader is hidden before the result is checked, so it disappears whether the
                // response is null, unsuccessful or successful.
                ShowLoading(false);

                if (responseApi != null)
                {
                    if (responseApi.Success == true)
                    {
                        trainerDetails = responseApi.Trainers;
                        cvTrainerList.ItemsSource = trainerDetails;
                    }
                }
            }
            catch (Exception ex)
            {
                ShowLoading(false);
                // Any exception, including a network failure, is shown as an alert with its
                // message.
                await Application.Current.MainPage.DisplayAlert("", ex.Message, "Ok");
            }
        }


        public void ShowLoading(bool value)
        {
            LoadingForm.IsVisible = value;
            this.LoadingActivityIndicator.IsEnabled = value;
            this.LoadingActivityIndicator.IsRunning = value;
            this.LoadingActivityIndicator.IsVisible = value;
        }

        private async void cvTrainerList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // FirstOrDefault gives null when the selection is cleared, so no page is pushed.
            var trainer = e.CurrentSelection.FirstOrDefault();
            if (trainer != null)
            {
                await Navigation.PushAsync(new TrainerProfileDetailPage(trainer as TrainerDetail));
            }
        }

        public void SetLabels()
        {
            // Any stored value other than "en" gets the right-to-left Arabic labels; when nothing
            // is stored, the "en" default applies.
            if (Preferences.Get("LanguageSelected", "en") != "en")
            {
                this.FlowDirection = FlowDirection.RightToLeft;
                Title = LanguageUtility.Trainers_ar;
                lblTrainerContainer.Text = LanguageUtility.PersonalTraining_ar;
            }
            else
            {
                this.FlowDirection = FlowDirection.LeftToRight;
                Title = LanguageUtility.Trainers_en;
                lblTrainerContainer.Text = LanguageUtility.PersonalTraining_en;
            }

        }
    }
}
