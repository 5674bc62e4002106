/*
 * Lets a member pick a feedback type, enter a subject and a message, and send them to the server,
 * with the page text and layout direction switched between English and Arabic. SetLabels runs when
 * the page is built and again each time it appears, so a language chosen elsewhere in the app
 * takes effect when the user comes back. Submitting checks the three inputs in order, shows the
 * loading overlay around the ApiService call, and then shows the server's message.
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
    public partial class RequestPage : ContentPage
    {
        public RequestPage()
        {
            InitializeComponent();

            SetLabels();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // This title is set first and then replaced by the localized title that SetLabels
            // writes on the next line.
            Title = "Request";
            SetLabels();
        }

        async void btnFeedbackSubmit(object sender, System.EventArgs e)
        {

            // Each check returns at the first empty input, so the user sees one alert at a time,
            // in the order type, subject, message.
            if (pickerFeedbackType.SelectedItem == null)
            {
                await Application.Current.MainPage.DisplayAlert("", "Please select type", "Ok");
                return;
            }
            if (txtSubject.Text == null || txtSubject.Text == "")
            {
                await Application.Current.MainPage.DisplayAlert("", "Enter subject", "Ok");
                return;
            }
            if (txtMessage.Text == null || txtMessage.Text == "")
            {
                await Application.Current.MainPage.DisplayAlert("", "Enter message", "Ok");
                return;
            }

            ShowLoading(true);

            ApiService apiService = new ApiService();

            // The member id is read from stored preferences, and -1 is sent when none has been
            // saved.
            SimpleResponseModel result = await apiService.AddFeedBack(Preferences.Get("MemberId", -1L), pickerFeedbackType.SelectedItem.ToString(), txtSubject.Text, txtMessage.Text);

            ShowLoading(false);

            // A null result shows no alert, and the overlay is already hidden by this point while
            // the inputs keep their text.
            if (result != null)
            {
                await Application.Current.MainPage.DisplayAlert("", result.Message, "Ok");
                // Subject and message are cleared only on success and stay filled after a failure,
                // while the picked type stays selected either way.
                if (result.Success == true)
                {
                    txtMessage.Text = "";
                    txtSubject.Text = "";
                }
            }

        }

        /// <summary>
        /// Keeps the overlay and spinner in step: true shows and starts both, and false hides and
        /// stops them.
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
            // Any stored language other than "en" gets the Arabic strings and right-to-left
            // layout, and when nothing is stored the default is "en".
            if (Preferences.Get("LanguageSelected", "en") != "en")
            {
                FlowDirection = FlowDirection.RightToLeft;
                Title = LanguageUtility.Request_ar;
                lblSendFeedback.Text = LanguageUtility.SendFeedback_ar;
                lblSelectType.Text = LanguageUtility.SelectType_ar;
                pickerFeedbackType.Title = LanguageUtility.SelectType_ar;
                lblSubject.Text = LanguageUtility.Subject_ar;
                txtSubject.Placeholder = LanguageUtility.Subject_ar;
                lblMessage.Text = LanguageUtility.Message_ar;
                txtMessage.Placeholder = LanguageUtility.Message_ar;
                btnSubmitFeedback.Text = LanguageUtility.Submit_ar;
            }
            else
            {
                FlowDirection = FlowDirection.LeftToRight;
                Title = LanguageUtility.Request_en;
                lblSendFeedback.Text = LanguageUtility.SendFeedback_en;
                lblSelectType.Text = LanguageUtility.SelectType_en;
                pickerFeedbackType.Title = LanguageUtility.SelectType_en;
                lblSubject.Text = LanguageUtility.Subject_en;
                txtSubject.Placeholder = LanguageUtility.Subject_en;
                lblMessage.Text = LanguageUtility.Message_en;
                txtMessage.Placeholder = LanguageUtility.Message_en;
                btnSubmitFeedback.Text = LanguageUtility.Submit_en;
            }
        }
    }
}
