/*
 * Drives a member dashboard with an image carousel, member and host details, and buttons that open
 * personal training and class pages. Every time the page appears it looks for a stored token;
 * without one it pushes a login page whose success event loads the data, otherwise it logs in
 * again with the stored username and password and then loads the dashboard. Loaded values are
 * written to Preferences first and the labels are then filled from Preferences, so the same keys
 * serve other screens. ShowLoading wraps each API call, and SetLabels picks label texts from the
 * stored language.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using LorraRo.Models;
using LorraRo.ResponseModels;
using LorraRo.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorraRo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashboardPage : ContentPage
    {
        public DashboardPage()
        {  

            InitializeComponent();
            SliderCarouselView.ItemTemplate = CreateSliderItemTemplate();
            SetLabels();

            var displayInfo = DeviceDisplay.MainDisplayInfo;
            // MainDisplayInfo.Width is in pixels, so dividing by Density gives device-independent
            // units, and the 1.51 divisor keeps the carousel about 1.51 times wider than tall; for
            // example 1080 px at density 2.75 gives 1080 / 1.51 ≈ 715.2, then / 2.75 ≈ 260 units.
            SliderCarouselView.HeightRequest = displayInfo.Width / 1.51 / displayInfo.Density;
            SetLabels();
        }


        /// <summary>
        /// Runs on every appearance, including the return from pushed pages, so the login check and
        /// the data reload repeat each time; labels are set both before and after the await so a
        /// language stored in the meantime is shown.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            this.Title = "";
            SetLabels();
            await CheckLoginStatus();
            SetLabels();
        }
        async void OnPersonalTrainingButtonTapped(object sender, EventArgs e)
        {
            // The tab bar is hidden on this page before pushing the next one.
            Shell.SetTabBarIsVisible(this, false);
            await Navigation.PushAsync(new PersonalTrainingPage());
        }

        async void OnGxClassButtonTapped(object sender, EventArgs e)
        {
            Shell.SetTabBarIsVisible(this, false);
            await Navigation.PushAsync(new GxClassPage());
        }

        public async Task<bool> CheckLoginStatus()
        {
            // A null token is turned into an empty string, so a missing key and an empty stored
            // value both lead to the login page.
            if ((await SecureStorage.GetAsync("Token") ?? "") == "")
            {
                App.IsLoggedIn = false;
                var loginPage = new LoginPage();
                // The data load for this path happens only through this event, since the method
                // does not load data after pushing the login page.
                loginPage.LoginSucceeded += LoginPage_LoginSucceeded;
                await Navigation.PushAsync(loginPage);
            }
            else
            {
                try
                {
                    // The overlay must be switched off on both the success and the exception path,
                    // otherwise the tab bar stays hidden and the indicator keeps running.
                    ShowLoading(true);
                    ApiService _apiService = new ApiService();
                    var result = await _apiService.LoginDashboardAsync(Preferences.Get("Username", ""), await SecureStorage.GetAsync("Password"));
                    ShowLoading(false);
                    if (result == false)
                    {
                        await Navigation.PushAsync(new LoginPage());
                    }
                    await GetInitialData();
                }
                catch (Exception ex)
                {
                    ShowLoading(false);
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", ex.Message, "Ok");
                }
            }
            // Returns true on every path; failures are reported only through the alert.
            return true;
        }

        private async void LoginPage_LoginSucceeded(object sender, EventArgs e)
        {
            await GetInitialData();
        }

        public async Task<bool> GetInitialData()
        {
            try
            {
                // On a null result nothing on the page changes and the overlay is simply removed.
                ShowLoading(true);
                ApiService _apiService = new ApiService();
                var result = await _apiService.GetDashboardAsync();
                ShowLoading(false);
                if (result != null)
                {
                    Preferences.Set("MemberName", result.MelviRaMemberDetailResult.FullName);
                    Preferences.Set("MembershipNo", result.MelviRaMemberDetailResult.MembershipNo);
                    Preferences.Set("PlanName", result.MelviRaMemberDetailResult.PlanDescription);
                    Preferences.Set("EndDate", result.MelviRaMemberDetailResult.EndDate.ToString() ?? "");
                    Preferences.Set("HostName", result.MemberHostDetail.HostName);
                    Preferences.Set("HostEmail", result.MemberHostDetail.Email);
                    Preferences.Set("HostMobile", result.MemberHostDetail.MobileNo);
                    // A missing id is stored as -1, and the same applies to the location id below.
                    Preferences.Set("MemberId", result.MelviRaMemberDetailResult.Id ?? -1);
                    Preferences.Set("HomeLocationId", result.MelviRaMemberDetailResult.LocationId ?? -1);
                    Preferences.Set("MemberName", result.MelviRaMemberDetailResult.FullName);
                    Preferences.Set("MemberEmail", result.MelviRaMemberDetailResult.Email);

                    // Only the image paths are kept; they become the carousel items shown through
                    // the template set in the constructor.
                    sliders = result.SliderImages.Select(x => x.SliderImagePath).ToList();
                    SliderCarouselView.ItemsSource = sliders;

                    lblMemberFullNameValue.Text = Preferences.Get("MemberName", "");
                    lblMembershipNoValue.Text = Preferences.Get("MembershipNo", "");
                    lblPlanNameValue.Text = Preferences.Get("PlanName", "");
                    try
                    {
                        imgMemberProfile.Source = result.MelviRaMemberDetailResult.PicturePath;
                    }
                    catch (Exception)
                    {
                        imgMemberProfile.Source = "profile.png";
                    }
                    string endDate = Preferences.Get("EndDate", "");
                    try
                    {
                        // An empty stored end date leaves the expiry label unchanged, and a date
                        // that Convert.ToDateTime cannot parse is ignored so the remaining fields
                        // still get filled.
                        if (endDate != "")
                        {
                            lblExpiryDateValue.Text = CommonUtility.GetDisplayDate(Convert.ToDateTime(endDate));
                        }                        
                    }
                    catch (Exception)
                    {

                    }
                    

                    lblHostNameValue.Text = Preferences.Get("HostName", "");
                    lblHostEmailValue.Text = Preferences.Get("HostEmail", "");
                    lblHostMobileNoValue.Text = Preferences.Get("HostMobile", "");
                    // Assigning the image source is wrapped so that a failure falls back to the
                    // bundled profile.png.
                    try
                    {
                        imgHostProfile.Source = result.MemberHostDetail.HostImage;
                    }
                    catch (Exception)
                    {
                        imgHostProfile.Source = "profile.png";
                    }
                    MappedTranslation(result.Translations);
                }

            }
            catch (Exception ex)
            {
                ShowLoading(false);
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", ex.Message, "Ok");
            }

            return true;
        }
        /// <summary>
        /// True shows the overlay and running indicator and hides the tab bar; false reverses all
        /// of these.
        /// </summary>
        public void ShowLoading(bool value)
        {
            Shell.SetTabBarIsVisible(this, !value);
            LoadingForm.IsVisible = value;
            LoadingActivityIndicator.IsEnabled = value;
            LoadingActivityIndicator.IsRunning = value;
            LoadingActivityIndicator.IsVisible = value;
        }

        public void SetLabels()
        {
            // The default is "en" when no language is stored, and any value other than "en"
            // selects the _ar texts.
            if (Preferences.Get("LanguageSelected", "en") != "en")
            {
                this.FlowDirection = FlowDirection.LeftToRight;
                this.Title = LanguageUtility.Dashboard_ar;
                lblPersonalTraining.Text = LanguageUtility.PersonalTraining_ar;
                lblGxClass.Text = LanguageUtility.Classes_ar;
                lblMyProfile.Text = LanguageUtility.MyProfile_ar;
                lblMembershipNo.Text = LanguageUtility.MembershipNumber_ar;
                lblPlan.Text = LanguageUtility.Plan_ar;
                lblExpiryDate.Text = LanguageUtility.ExpiryDate_ar;
                lblMyHost.Text = LanguageUtility.MyHost_ar;
                lblMobileNo.Text = LanguageUtility.MobileNo_ar;
                lblEmail.Text = LanguageUtility.Email_ar;
            }
            else
            {
                this.FlowDirection = FlowDirection.LeftToRight;
                this.Title = LanguageUtility.Dashboard_en;
                lblPersonalTraining.Text = LanguageUtility.PersonalTraining_en;
                lblGxClass.Text = LanguageUtility.Classes_en;
                lblMyProfile.Text = LanguageUtility.MyProfile_en;
                lblMembershipNo.Text = LanguageUtility.MembershipNumber_en;
                lblPlan.Text = LanguageUtility.Plan_en;
                lblExpiryDate.Text = LanguageUtility.ExpiryDate_en;
                lblMyHost.Text = LanguageUtility.MyHost_en;
                lblMobileNo.Text = LanguageUtility.MobileNo_en;
                lblEmail.Text = LanguageUtility.Email_en;
            }
        }
    }
}
