/*
 * Shows one group-exercise slot (image, start time, description, trainer) and lets the member book
 * it. The constructor that takes a GxSlotList fills the view and shows exactly one of two book
 * buttons, depending on remaining capacity. A click either opens a classroom layout page for
 * picking a spot, or asks for confirmation and calls ApiService.AllocateGxClassSlotToMember. On
 * success it pushes GxClassBookingConfirmationDialogPage. SetLabels overwrites the prompt strings
 * and the message template with the chosen language's text, and it runs on construction and again
 * on every appearance.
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
    public partial class GxClassBookingConfirmationPage : ContentPage
    {

        /// <summary>
        /// Stays null when the parameterless constructor is used, in which case the book handler
        /// does nothing.
        /// </summary>
        GxSlotList gxSlotList;

        /// <summary>
        /// These English defaults are replaced by SetLabels before any prompt is shown.
        /// </summary>
        String YES = "Yes";
        String NO = "No";
        String OK = "Ok";
        /// <summary>
        /// String.Format fills {0} with the class description, {1} with the display start time and
        /// {2} with the trainer name, so a localized template should use only these three indices.
        /// </summary>
        String bookClassConfirmationMessage = "Are you sure want to book class ? \n{0} on,\n{1},\n with {2}.";


        public GxClassBookingConfirmationPage()
        {
            InitializeComponent();
            SetLabels();
        }
        public GxClassBookingConfirmationPage(GxSlotList gxSlotList)
        {
            InitializeComponent();
            SetLabels();
            this.gxSlotList = gxSlotList;
            imgGxClassImage.Source = gxSlotList.ItemImageName;
            lblGxClassTime.Text = CommonUtility.GetDisplayDateTime(gxSlotList.SlotStartTime);
            lblGxClassDescription.Text = gxSlotList.ClassDescription;
            lblGxClassTrainerName.Text = "By " + gxSlotList.TrainerName;
            lblGxClassShortDescription.Text = gxSlotList.ShortDescription;

            // A zero or negative balance shows the disabled button instead of the active one.
            if (gxSlotList.BalanceCapacity <= 0)
            {
                btnBookGxSession.IsVisible = false;
                btnBookGxSessionDisabled.IsVisible = true;
            }
            else
            {
                btnBookGxSession.IsVisible = true;
                btnBookGxSessionDisabled.IsVisible = false;
            }
            DisplayInfo displayInfo = DeviceDisplay.MainDisplayInfo;
            // Dividing pixel width by density gives device-independent units; for example, 1080 px
            // at density 3 gives 360, so the image height becomes about 223.3.
            double screenWidth = displayInfo.Width / displayInfo.Density;
            imgGxClassImage.HeightRequest = (screenWidth / 1.612);
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            Shell.SetTabBarIsVisible(this, false);
            Title = "Gx Class Booking";
            // Runs after the Title assignment above, so the localized title replaces it.
            SetLabels();
            DisplayInfo displayInfo = DeviceDisplay.MainDisplayInfo;
            double screenWidth = displayInfo.Width / displayInfo.Density;
            // Leaves a 20-unit margin across the width of the container.
            containerPanel.WidthRequest = screenWidth - 20;
        }

        private async void btnBookGxSession_Clicked(object sender, EventArgs e)
        {
            try
            {
                ApiService serv = new ApiService();
                if (gxSlotList != null)
                {
                    // A layout page is chosen by an exact LayoutName match; an unknown name only
                    // shows an alert, which is not awaited.
                    if (gxSlotList.IsSpotBookingAvailble == true)
                    {
                        if (gxSlotList.LayoutName == "Layout1")
                        {
                            await Navigation.PushAsync(new GxClassRoomLayout1(gxSlotList));
                        }
                        else if (gxSlotList.LayoutName == "Layout2"){
                            await Navigation.PushAsync(new GxClassRoomLayout2(gxSlotList));
                        }
                        else if (gxSlotList.LayoutName == "Layout3"){
                            await Navigation.PushAsync(new GxClassRoomLayout3(gxSlotList));
                        }
                        else if (gxSlotList.LayoutName == "Layout"){
                            await Navigation.PushAsync(new GxClassRoomLayout(gxSlotList));}
                        else
                        {
                            DisplayAlert("", "No layout defined", OK);
                        }

                    }
                    else
                    {

                        String classDescription = gxSlotList.ClassDescription;
                        String time = CommonUtility.GetDisplayDateTime(gxSlotList.SlotStartTime);
                        String trainerName = gxSlotList.TrainerName;
                        String message = String.Format(bookClassConfirmationMessage, classDescription, time, trainerName);
                        // The result is true when the member taps the YES text.
                        bool answer = await DisplayAlert("", message, YES, NO);
                        if (answer)
                        {
                            ShowLoading(true);
                            // When no member id is stored, -1 is sent to the service.
                            long memberId = Preferences.Get("MemberId", -1L);

                            // A missing SlotId is passed as -1.
                            var response = await serv.AllocateGxClassSlotToMember(memberId, gxSlotList.SlotId ?? -1);

                            // The overlay is hidden before any navigation or alert, so it never
                            // covers the result.
                            ShowLoading(false);
                            if (response != null)
                            {

                                if (response.Success == true)
                                {
                                    await Navigation.PushAsync(new GxClassBookingConfirmationDialogPage(gxSlotList));
                                }
                                else
                                {

                                    // A failed allocation shows the server's own message.
                                    await Application.Current.MainPage.DisplayAlert("", response.Message, OK);

                                }
                            }
                            else
                            {
                                // A null response, meaning no usable reply, gets a generic error
                                // instead.
                                await Application.Current.MainPage.DisplayAlert("", "Error Occured", OK);
                            }

                        }
                    }

                }


            }
            catch (Exception ex)
            {
                // Any exception from formatting, the service call or navigation hides the overlay
                // and shows the exception text, so the page is not left blocked.
                ShowLoading(false);
                await Application.Current.MainPage.DisplayAlert("", ex.Message, OK);
            }
        }

        public void ShowLoading(Boolean value)
        {
            // The overlay and the activity indicator are switched together from the one flag.
            LoadingForm.IsVisible = value;
            LoadingActivityIndicator.IsEnabled = value;
            LoadingActivityIndicator.IsRunning = value;
            LoadingActivityIndicator.IsVisible = value;
        }


        //Add to Include Language Support

        public void SetLabels()
        {
            // Defaults to "en" when nothing is stored; any other value switches to the Arabic
            // strings and right-to-left layout.
            String Language = Preferences.Get("LanguageSelected", "en");
            if (Language != "en")
            {
                //Temporary change flow direction to support AR

                FlowDirection = FlowDirection.RightToLeft;
                Title = LanguageUtility.BookClass_ar;
                btnBookGxSession.Text = LanguageUtility.Book_ar;
                btnBookGxSessionDisabled.Text = LanguageUtility.Book_ar;
                YES = LanguageUtility.Yes_ar;
                NO = LanguageUtility.No_ar;
                OK = LanguageUtility.Ok_ar;
                bookClassConfirmationMessage = LanguageUtility.BookClassConfirmationMessage_ar;

            }
            else
            {
                //Temporary change flow direction to support EN
                FlowDirection = FlowDirection.LeftToRight;
                Title = LanguageUtility.BookClass_en;
                btnBookGxSession.Text = LanguageUtility.Book_en;
                btnBookGxSessionDisabled.Text = LanguageUtility.Book_en;
                YES = LanguageUtility.Yes_en;
                NO = LanguageUtility.No_en;
                OK = LanguageUtility.Ok_en;
                bookClassConfirmationMessage = LanguageUtility.BookClassConfirmationMessage_en;
            }

        }
    }
}
