/*
 * Lets the user set a new password for the email and mobile number stored in preferences, which
 * are shown when the page appears. The reset handler validates the two entries, sends the
 * displayed email with the new password to the API, and on success closes two modal levels.
 * ShowLoading swaps the tab bar and loading overlay while the request runs.
 */
using System;
using LorraRo.ResponseModels;
using LorraRo.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorraRo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ForgotPasswordResetPage : ContentPage
    {
        public ForgotPasswordResetPage()
        {
            InitializeComponent();
            Shell.SetTabBarIsVisible(this, false);

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // A missing preference leaves the label empty, and this label's text is the email sent
            // to the API on reset.
            lblRegisteredEmail.Text = Preferences.Get("RegisteredEmail", "");
            lblRegisteredMobile.Text = Preferences.Get("RegisteredMobile", "");
        }

        void OnBack_Clicked(object sender, EventArgs e)
        {
            App.IsLoggedIn = true;
            Navigation.PopModalAsync();
        }

        async void OnReset_Clicked(object sender, EventArgs e)
        {

            // Checks run in order (empty password, empty confirm, mismatch, length); the first
            // failure shows an alert and stops.
            if (txtPassword.Text == null || txtPassword.Text == "")
            {
                await Application.Current.MainPage.DisplayAlert("", "Password is required", "Ok"); ;
                return;
            }
            if (txtConfirmPassword.Text == null || txtConfirmPassword.Text == "")
            {
                await Application.Current.MainPage.DisplayAlert("", "Confirm password is required", "Ok");
                return;
            }
            if (txtPassword.Text != txtConfirmPassword.Text)
            {
                await Application.Current.MainPage.DisplayAlert("", "Password and Confirm password not same", "Ok");
                return;
            }
            // Runs after the equality check, so testing only one field covers both.
            if (txtPassword.Text.Length < 6)
            {
                await Application.Current.MainPage.DisplayAlert("", "Password must be min 6 characters ", "Ok");
                return;
            }
            ShowLoading(true);
            ApiService objApiService = new ApiService();
            var response = await objApiService.UpdatePassword(lblRegisteredEmail.Text, txtPassword.Text);
            ShowLoading(false);
            // ShowLoading(false) just made the tab bar visible again, so it is hidden here.
            Shell.SetTabBarIsVisible(this, false);
            if (response != null)
            {
                if (response.Success == true)
                {
                    await Application.Current.MainPage.DisplayAlert("", response.Message, "Ok");
                    // With BackCount 2 and counter starting at 1, this loop pops exactly once
                    // before the pop below.
                    for (int BackCount = 2, counter = 1; counter < BackCount; counter++)
                    {
                        await Application.Current.MainPage.Navigation.PopModalAsync();
                    }
                    await Navigation.PopModalAsync();
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("", response.Message, "Ok");
                }
            }
            else
            {
                // A null response means no usable result came back from the API call.
                await Application.Current.MainPage.DisplayAlert("", "Error Occured", "Ok"); ;
            }
            Shell.SetTabBarIsVisible(this, false);
        }

        public void ShowLoading(bool value)
        {
            // The tab bar is hidden exactly while loading is shown.
            Shell.SetTabBarIsVisible(this, !value);
            LoadingForm.IsVisible = value;
            LoadingActivityIndicator.IsEnabled = value;
            LoadingActivityIndicator.IsRunning = value;
            LoadingActivityIndicator.IsVisible = value;
        }
    }
}
