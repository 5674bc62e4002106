/*
 * Lets a member refer a friend and shows the member's existing referrals. The constructor and
 * OnAppearing apply localized text, and OnAppearing also loads the referral list through
 * ApiService for the MemberId stored in Preferences. Submitting runs validate first, then sends
 * the referral, shows the server's message, and reloads the list only on success. ShowLoading
 * brackets each API call so the loading overlay is visible while a request is pending.
 */
using LorraRo.ResponseModels;
using LorraRo.Services;
using System;
using System.Net.Mail;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorraRo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReferAFriendPage : ContentPage
    {
        public ReferAFriendPage()
        {
            InitializeComponent();
            SetLabels();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            Title = "Refer A Friend";
            // Reapplied on every appearance because the language preference is read fresh each
            // time, so a language change made elsewhere shows when the page returns.
            SetLabels();
            FillReferralList();
        }

        /// <summary>
        /// The handler is async void, so nothing awaits it. A failed validation shows its own alert
        /// and sends nothing.
        /// </summary>
        private async void bntReferAFriendSubmit_Clicked(object sender, EventArgs e)
        {
            if(await validate())
            {
                ShowLoading(true);
                var apiService = new ApiService();
                // A missing MemberId preference yields -1, which is sent as the member id.
                var response = await apiService.AddReferral(Preferences.Get("MemberId", -1L),
                    txtFriendName.Text,
                    txtFriendMobile.Text,
                    txtFriendEmail.Text);
                // The overlay is hidden before any alert, so the alert is not covered by the
                // loading form.
                ShowLoading(false);
                if (response != null)
                {
                    await Application.Current.MainPage.DisplayAlert("", response.Message, "Ok");
                    // The list is refreshed only when the server reports success. A null response
                    // shows no message at all.
                    if(response.Success == true)
                        FillReferralList();
                }
            }
        }

        /// <summary>
        /// Rules: name must be non-empty, and at least one of email or mobile must be non-empty.
        /// For example, name "Ann", email "", mobile "555" passes, while name "Ann" with both blank
        /// fails on the third alert.
        /// </summary>
        public async Task<bool> validate()
        {
            if(txtFriendName.Text=="" || txtFriendName.Text == null)
            {
                await Application.Current.MainPage.DisplayAlert("", "Friend's name required","Ok");
                return false;
            }
            bool emailvalidate = true, mobilevalidate = true;
            if(txtFriendEmail.Text == "" || txtFriendEmail.Text == null)
            {
                emailvalidate = false;
            }
            // A non-empty email is checked even when a mobile is given, so name "Ann", email
            // "abc", mobile "555" is rejected.
            if (txtFriendEmail.Text != "" && txtFriendEmail.Text != null && !IsValidEmail(txtFriendEmail.Text))
            {
                await Application.Current.MainPage.DisplayAlert("", "Friend's email not valid", "Ok");
                return false;
            }
            if (txtFriendMobile.Text == "" || txtFriendMobile.Text == null)
            {
                mobilevalidate = false;
            }
            if (emailvalidate == false && mobilevalidate == false)
            {
                await Application.Current.MainPage.DisplayAlert("", "Friend's email or mobile required","Ok");
                return false;
            }

            return true;
        }

        public async void FillReferralList()
        {
            try
            {
                // The overlay is also hidden in the catch block, because an exception from the
                // request skips the ShowLoading(false) call below.
                ShowLoading(true);
                var apiService = new ApiService();
                var response = await apiService.GetAllReferral(Preferences.Get("MemberId", -1L));
                ShowLoading(false);
                if(response != null)
                {
                    foreach(var referral in response.ReferralList)
                    {
                        // This is the same null test as GetJoinStatus: a referral with no JoinDate
                        // is shown as not joined.
                        if(referral.JoinDate == null)
                        {
                            referral.IsJoined = "No";
                        }
                        else
                        {
                            referral.IsJoined = "Yes";
                        }
                    }
                    viewReferral.ItemsSource = response.ReferralList;
                }
            }
            catch (Exception ex)
            {
                ShowLoading(false);
                await Application.Current.MainPage.DisplayAlert("", ex.Message, "Ok");
            }
        }

        /// <summary>
        /// Maps a null date to "No" and any date to "Yes".
        /// </summary>
        public string GetJoinStatus(DateTime? value)
        {
            if (value == null)
                return "No";
            else
                return "Yes";
        }

        /// <summary>
        /// The overlay and the indicator's enabled, running and visible states always switch
        /// together.
        /// </summary>
        public void ShowLoading(bool value)
        {
            LoadingForm.IsVisible = value;
            LoadingActivityIndicator.IsEnabled = value;
            LoadingActivityIndicator.IsRunning = value;
            LoadingActivityIndicator.IsVisible = value;
        }

        public bool IsValidEmail(string emailaddress)
        {
            try
            {
                MailAddress m = new MailAddress(emailaddress);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void SetLabels()
        {
            // Defaults to "en" when no language was saved; any other value selects the _ar
            // strings.
            string strLanguage = Preferences.Get("LanguageSelected", "en");

            if (strLanguage != "en")
            {
                // Both branches set LeftToRight, so the language choice changes only the text, not
                // the layout direction.
                FlowDirection = FlowDirection.LeftToRight;
                this.Title = LanguageUtility.Referrals_ar;
                //Set Labels As ar
                lblReferrals.Text = LanguageUtility.Referrals_ar;

                //Labels
                lblReferFriend.Text = LanguageUtility.ReferFriend_ar;
                lblFriendsName.Text = LanguageUtility.FriendsName_ar;
                lblFriendsEmail.Text = LanguageUtility.FriendsEmail_ar;
                lblFriendsMobile.Text = LanguageUtility.FriendsMobile_ar;

                //Button
                btnReferAFriendSubmit.Text = LanguageUtility.Submit_ar;

                //Labels
                lblReferrals.Text = LanguageUtility.Referrals_ar;

                //Entries
                txtFriendName.Placeholder = LanguageUtility.FriendsName_ar;
                txtFriendEmail.Placeholder = LanguageUtility.FriendsEmail_ar;
                txtFriendMobile.Placeholder = LanguageUtility.FriendsMobile_ar;
            }
            else
            {
                FlowDirection = FlowDirection.LeftToRight;
                this.Title = LanguageUtility.Referrals_en;
                //Set Labels As en
                lblReferrals.Text = LanguageUtility.Referrals_en;

                //Labels
                lblReferFriend.Text = LanguageUtility.ReferFriend_en;
                lblFriendsName.Text = LanguageUtility.FriendsName_en;
                lblFriendsEmail.Text = LanguageUtility.FriendsEmail_en;
                lblFriendsMobile.Text = LanguageUtility.FriendsMobile_en;

                //Button
                btnReferAFriendSubmit.Text = LanguageUtility.Submit_en;

                //Labels
                lblReferrals.Text = LanguageUtility.Referrals_en;

                //Entries
                txtFriendName.Placeholder = LanguageUtility.FriendsName_en;
                txtFriendEmail.Placeholder = LanguageUtility.FriendsEmail_en;
                txtFriendMobile.Placeholder = LanguageUtility.FriendsMobile_en;
            }
        }
    }
}
