/*
 * Starts password recovery. The recover button sends the entered email and mobile number to the
 * API for validation, showing a loading overlay during the call. On success it saves both values
 * in Preferences and opens the reset page modally; otherwise it shows the server message or a
 * generic error.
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
    public partial class ForgotPasswordPage : ContentPage
    {
        public ForgotPasswordPage()
        {
            InitializeComponent();

            // These are hidden again in OnAppearing so they stay hidden whenever the page
            // reappears.
            Shell.SetTabBarIsVisible(this, false);
            Shell.SetNavBarIsVisible(this, false);
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            Shell.SetTabBarIsVisible(this, false);
            Shell.SetNavBarIsVisible(this, false);
        }
        void OnBack_Clicked(object sender, EventArgs e)
        {
            App.IsLoggedIn = false;
            Navigation.PopModalAsync();
        }
        async void OnRecover_Clicked(object sender, EventArgs e)
        {
            ShowLoading(true);

            ApiService apiService = new ApiService();
            SimpleResponseModel response = await apiService.ForgotPasswordValidateEmailMobile(txtRegisteredEmail.Text, txtRegisteredMobileNo.Text);

            ShowLoading(false);
            // ShowLoading(false) makes the tab bar visible, so it is hidden again right after.
            Shell.SetTabBarIsVisible(this, false);
            if (response != null)
            {
                    if (response.Success == true)
                    {
                        // These are saved under these keys before the reset page is pushed.
                        Preferences.Set("RegisteredEmail", txtRegisteredEmail.Text);
                        Preferences.Set("RegisteredMobile", txtRegisteredMobileNo.Text);

                        await Navigation.PushModalAsync(new ForgotPasswordResetPage());
                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert("", response.Message, "Ok");
                    }
            }
            else
            {
                // A null response is treated as a failed call.
                await Application.Current.MainPage.DisplayAlert("", "Error Occured", "Ok");
            }

            Shell.SetTabBarIsVisible(this, false);
        }
        public void ShowLoading(bool value)
        {
            // The tab bar is shown only when loading is off.
            Shell.SetTabBarIsVisible(this, !value);
            LoadingForm.IsVisible = value;

            LoadingActivityIndicator.IsEnabled = value;
            LoadingActivityIndicator.IsRunning = value;
            LoadingActivityIndicator.IsVisible = value;
        }
    }
}
