/*
 * Hosts the app's shell with its flyout menu and tabs, filling the member name and email from
 * stored preferences and setting titles in one of two languages. App.IsLoggedIn is the shared
 * state: one constructor sets it, logout clears it, and the back-button handler reads it. Logging
 * out removes the stored token and replaces the main page with a login page.
 */
using LorraRo.Views;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace LorraRo
{
    public partial class AppShell : Shell
    {
        public AppShell()
        {
            InitializeComponent();
            lblMemberName.Text = Preferences.Get("MemberName", "");
            lblMemberEmail.Text = Preferences.Get("MemberEmail", "");
            SetLabels();
        }

        /// <summary>
        /// Takes the login state from the caller and stores it in App.IsLoggedIn before the labels
        /// are filled, so the back-button handler later acts on it.
        /// </summary>
        public AppShell(bool loggedIn)
        {
            InitializeComponent();
            App.IsLoggedIn = loggedIn;
            lblMemberName.Text = Preferences.Get("MemberName", "");
            lblMemberEmail.Text = Preferences.Get("MemberEmail", "");
            SetLabels();
        }

        private void Logout_Clicked(object sender, System.EventArgs e)
        {
            // The token is removed and the flag cleared before MainPage is replaced, so the new
            // login page starts with no stored session.
            SecureStorage.Remove("Token");
            App.IsLoggedIn = false;
            FlyoutIsPresented = false;
            Shell.SetTabBarIsVisible(this, false);
            Shell.SetNavBarIsVisible(this, false);
            Application.Current.MainPage = new LoginPage();   
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Titles are set again each time the shell appears, so a language preference changed
            // while it was hidden takes effect.
            SetLabels();
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true in both branches consumes the back press, so the platform's default
            // back handling never runs here.
            if (!App.IsLoggedIn)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    System.Diagnostics.Process currentProcess = System.Diagnostics.Process.GetCurrentProcess();
                    if (currentProcess != null)
                        currentProcess.CloseMainWindow();
                });
            }
            else
            {
                Navigation.PopAsync();
            }
            return true;
        }

        private void TrainerMenuItem_Clicked(object sender, System.EventArgs e)
        {
            // The flyout is closed first so the pushed trainer list isn't left behind an open
            // menu.
            FlyoutIsPresented = false;
            Navigation.PushAsync(new TrainerListPage());
        }

        public void SetLabels()
        {
            // A missing preference defaults to "en", and any value other than "en" selects the _ar
            // strings.
            if (Preferences.Get("LanguageSelected", "en") != "en")
            {
                FlowDirection = FlowDirection.LeftToRight;
                lblMenuHome.Title = Services.LanguageUtility.Home_ar;
                tabDashboard.Title = Services.LanguageUtility.Dashboard_ar;
                tabRequest.Title = Services.LanguageUtility.Request_ar;
                tabReferrals.Title = Services.LanguageUtility.Referrals_ar;
                tabFitTracker.Title = Services.LanguageUtility.FitTracker_ar;
                lblMenuTrainers.Text = Services.LanguageUtility.Trainers_ar;
                lblMenuLogout.Text = Services.LanguageUtility.Logout_ar;
            }
            else
            {
                FlowDirection = FlowDirection.LeftToRight;
                lblMenuHome.Title = Services.LanguageUtility.Home_en;
                tabDashboard.Title = Services.LanguageUtility.Dashboard_en;
                tabRequest.Title = Services.LanguageUtility.Request_en;
                tabReferrals.Title = Services.LanguageUtility.Referrals_en;
                tabFitTracker.Title = Services.LanguageUtility.FitTracker_en;
                lblMenuTrainers.Text = Services.LanguageUtility.Trainers_en;
                lblMenuLogout.Text = Services.LanguageUtility.Logout_en;
            }
        }
    }
}
