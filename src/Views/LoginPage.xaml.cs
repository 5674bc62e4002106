/*
 * Login screen that checks credentials against a dashboard API, caches the member's details in
 * preferences, then either replaces the app's main page with the shell or pops back to a caller
 * that subscribed to LoginSucceeded. Construction applies localized labels and, if secure storage
 * holds a token, tries a silent re-login with the saved username and password while the form is
 * hidden. A tappable label switches the saved language between "en" and "ar", and SetLabels
 * rereads that preference to set text and layout direction. ShowLoading drives the overlay around
 * each network call, and several paths hide the Shell tab and nav bars so they stay hidden however
 * the page is shown.
 */
using LorraRo.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorraRo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        /// <summary>
        /// Having a subscriber changes what happens after login: the page pops back to root and
        /// raises this event instead of replacing MainPage.
        /// </summary>
        public event EventHandler LoginSucceeded;
        public LoginPage()
        {
            InitializeComponent();
            var tGesture = new TapGestureRecognizer();
            // Any stored value other than "en" turns into "en", so an unexpected value falls back
            // to English.
            tGesture.Tapped += (s, e) =>
            {
                if (Preferences.Get("LanguageSelected", "en") == "en")
                    Preferences.Set("LanguageSelected", "ar");
                else
                    Preferences.Set("LanguageSelected", "en");
                // Reapplied at once so the new language shows without leaving the page.
                SetLabels();
            };
            lblLanguageSelection.GestureRecognizers.Add(tGesture);
            SetLabels();
            // Not awaited, so the constructor returns before the silent login finishes and the
            // page may show briefly before MainPage is replaced.
            checkLogin();
            Shell.SetTabBarIsVisible(this, false);
            Shell.SetNavBarIsVisible(this, false);
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Set again on each appearance as well as in the constructor.
            Shell.SetTabBarIsVisible(this, false);
            Shell.SetNavBarIsVisible(this, false);
        }
        private async void OnLogin_Clicked(object sender, EventArgs e)
        {
            try
            {
                ShowLoading(true);
                var apiservice = new ApiService();
                var isValidLogin = await apiservice.LoginDashboardAsync(txtUserName.Text, txtPassword.Text);
                // Hidden before branching so the alert and the success path run without the
                // overlay; GetInitialData shows it again for its own call.
                ShowLoading(false);
                if (isValidLogin == true)
                {
                    App.IsLoggedIn = true;
                    // Member data is cached before navigating so pages shown next can read it from
                    // preferences.
                    await GetInitialData();

                    if (LoginSucceeded!=null)
                    {
                        //Pop login page off the Stack to return to landing page
                        await Navigation.PopToRootAsync();
                        // Raised after the pop, so handlers run once the root page is back on top.
                        LoginSucceeded(this, EventArgs.Empty);
                    }
                    else
                        Application.Current.MainPage = new AppShell();


                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("", "Invalid username or password", "Ok");
                }
            }
            catch (Exception ex)
            {
                // Failures from the login call, data fetch or navigation all land here; clearing
                // the overlay keeps the form usable.
                ShowLoading(false);
                await Application.Current.MainPage.DisplayAlert("", ex.Message, "Ok");
            }
        }

        public async void checkLogin()
        {
            // A missing token comes back null and is coalesced to empty, so only a non-empty token
            // starts the silent login.
            if ((await SecureStorage.GetAsync("Token") ?? "") != "")
            {
                // Hidden while the saved credentials are replayed and shown again on a failed
                // login or an exception.
                layoutRelativeContainer.IsVisible = false;
                try
                {
                    var apiservice = new ApiService();
                    var isValidLogin = await apiservice.LoginDashboardAsync(Preferences.Get("Username",""), await SecureStorage.GetAsync("Password"));
                    if (isValidLogin == true)
                    {
                        Application.Current.MainPage = new AppShell();
                    
                    }
                    else
                        layoutRelativeContainer.IsVisible = true;
                }
                catch (Exception)
                {
                    layoutRelativeContainer.IsVisible = true;
                }
            }
            Shell.SetTabBarIsVisible(this, false);
            Shell.SetNavBarIsVisible(this, false);
        }
        public async Task<bool> GetInitialData()
        {
            try
            {
                ShowLoading(true);
                var apiService = new ApiService();
                var dashboard = await apiService.GetDashboardAsync();
                ShowLoading(false);
                // A null dashboard leaves preferences unchanged.
                if (dashboard != null)
                {
                    Preferences.Set("MemberName", dashboard.MelviRaMemberDetailResult.FullName);
                    Preferences.Set("MembershipNo", dashboard.MelviRaMemberDetailResult.MembershipNo);
                    Preferences.Set("PlanName", dashboard.MelviRaMemberDetailResult.PlanDescription);
                    // Concatenating with an empty string stores EndDate as text, and a null
                    // EndDate as an empty string.
                    Preferences.Set("EndDate", "" +dashboard.MelviRaMemberDetailResult.EndDate);

                    Preferences.Set("HostName", dashboard.MemberHostDetail.HostName);
                    Preferences.Set("HostEmail", dashboard.MemberHostDetail.Email);
                    Preferences.Set("HostMobile", dashboard.MemberHostDetail.MobileNo);

                    // Null ids are stored as -1, so readers always get a long.
                    Preferences.Set("MemberId", dashboard.MelviRaMemberDetailResult.Id == null ? -1 : (long)dashboard.MelviRaMemberDetailResult.Id);
                    Preferences.Set("HomeLocationId", dashboard.MelviRaMemberDetailResult.LocationId == null ? -1 : (long)dashboard.MelviRaMemberDetailResult.LocationId);
                    Preferences.Set("MemberName", dashboard.MelviRaMemberDetailResult.FullName);
                    Preferences.Set("MemberEmail", dashboard.MelviRaMemberDetailResult.Email);

                    // Only the image paths are kept, in a static list the dashboard page reads.
                    DashboardPage.sliders = dashboard.SliderImages.Select(x => x.SliderImagePath).ToList();
                    }
                return true;
            }
            catch(Exception ex)
            {
                ShowLoading(false);
                // Errors are shown rather than rethrown, and every path returns true, so the
                // caller carries on with navigation.
                await Application.Current.MainPage.DisplayAlert("", ex.Message, "Ok");
            }
            return true;


        }
        private void OnForgotPassword_Clicked(object sender, EventArgs e)
        {
            // Not awaited; the forgot-password page is pushed modally over this one.
            Navigation.PushModalAsync(new ForgotPasswordPage());
        }
        public void ShowLoading(bool value)
        {
            // All four properties follow the same flag, so the overlay and spinner appear and
            // disappear together.
            LoadingForm.IsVisible = value;
            LoadingActivityIndicator.IsEnabled = value;
            LoadingActivityIndicator.IsRunning = value;
            LoadingActivityIndicator.IsVisible = value;
        }
        public void SetLabels()
        {
            // Any value other than "en" is treated as Arabic: right-to-left layout, with the
            // switch label offering "English".
            if (Preferences.Get("LanguageSelected", "en") != "en")
            {
                FlowDirection = FlowDirection.RightToLeft;
                lblLanguageSelection.Text = "English";
                lblLogin.Text = LanguageUtility.Login_ar;
                txtUserName.Placeholder = LanguageUtility.Username_ar;
                txtPassword.Placeholder = LanguageUtility.Password_ar;
                btnLogin.Text = LanguageUtility.Login_ar;
                btnForgotPassword.Text = LanguageUtility.ForgotPassword_ar;

            }
            else
            {
                FlowDirection = FlowDirection.LeftToRight;
                // The switch label shows the name of the other language.
                lblLanguageSelection.Text = "عربى";
                lblLogin.Text = LanguageUtility.Login_en;
                txtUserName.Placeholder = LanguageUtility.Username_en;
                txtPassword.Placeholder = LanguageUtility.Password_en;
                btnLogin.Text = LanguageUtility.Login_en;
                btnForgotPassword.Text = LanguageUtility.ForgotPassword_en;

            }
            // Reapplied here because this runs on construction and after each language toggle.
            Shell.SetTabBarIsVisible(this, false);
            Shell.SetNavBarIsVisible(this, false);

        }
    }
}
