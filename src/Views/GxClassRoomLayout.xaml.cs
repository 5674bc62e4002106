/*
 * Shows the spots of one class slot in three columns and books the spot the member taps. The
 * constructor that takes a slot stores it and starts an asynchronous load, which fetches the spots
 * for that slot and member, fills in missing images and splits the spots into columns by spot
 * code. Each time the page appears, it loads the localized strings and sets the class title. A tap
 * looks up the spot in the list saved by the load, asks for confirmation using those strings, and
 * calls the allocation service before opening the confirmation page.
 */
using LorraRo.ResponseModels;
using LorraRo.Services;
using System;
using System.Linq;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace LorraRo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GxClassRoomLayout : ContentPage
    {
        /// <summary>
        /// The slot passed to the constructor; it supplies the ids for both service calls and the
        /// class, time and trainer text shown on screen.
        /// </summary>
        GxSlotList gxSlotList;
        /// <summary>
        /// Spots from the last successful load; the click handler finds the tapped spot here by
        /// SpotId.
        /// </summary>
        List<SpotDetail> spotList;
        /// <summary>
        /// These are the default texts until SetLabels replaces them on appearing. The confirmation
        /// format takes {0} class, {1} start time, {2} trainer and {3} spot name, matching the
        /// argument order of the string.Format call in the click handler.
        /// </summary>
        string YES = "Yes", NO = "No", OK = "Ok",
            bookClassWithSpotConfirmationText = "Are you sure want to book class ? \n{0} with Spot {3} on,\n{1},\n with {2}.",
            spotAlreadyBooked = "Spot already booked";

        #region Initial
        public GxClassRoomLayout()
        {
            InitializeComponent();
        }

        public GxClassRoomLayout(GxSlotList gxSlotList)
        {
            InitializeComponent();
            this.gxSlotList = gxSlotList;
            InitialLoad();
        }

        /// <summary>
        /// The constructor starts this as async void without awaiting it, so any exception is
        /// caught here and shown as an alert.
        /// </summary>
        public async void InitialLoad()
        {
            try
            {
                // Get Metrics 
                var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                // Dividing pixels by density gives device-independent units; for example, 1080 px
                // at density 2.75 gives about 392.7.
                var screenWidth = mainDisplayInfo.Width / mainDisplayInfo.Density;
                pnlContainerWidth.WidthRequest = screenWidth;

                ShowLoading(true);
                ApiService apiService = new ApiService();
                // A missing slot or member id is sent as -1.
                GetAvailableSpotWithLayoutResponseModel getAvailableSpotWithLayoutResponseModel = await apiService.GetAvailableSpotWithLayout(gxSlotList.SlotId ?? -1, gxSlotList.MemberId ?? -1);
                ShowLoading(false);

                // When the response is null or Success is false, the columns stay empty and no
                // message is shown.
                if (getAvailableSpotWithLayoutResponseModel != null)
                {
                    if (getAvailableSpotWithLayoutResponseModel.Success == true)
                    {
                        foreach (var item in getAvailableSpotWithLayoutResponseModel.SpotDetails)
                        {
                            // A blank or null image URL is replaced with the local "t1" image, so
                            // every spot has an image source.
                            if (item.SpotImageUrl == "" || item.SpotImageUrl == null)
                            {
                                item.SpotImageUrl = "t1";
                            }
                        }

                        spotList = getAvailableSpotWithLayoutResponseModel.SpotDetails;
                        // The columns match by Contains, so a code holding more than one of A, B
                        // and C appears in each matching column.
                        cvSlotColumn1.ItemsSource = spotList.Where(x => x.SpotCode.Contains("A"));
                        cvSlotColumn2.ItemsSource = spotList.Where(x => x.SpotCode.Contains("B"));
                        cvSlotColumn3.ItemsSource = spotList.Where(x => x.SpotCode.Contains("C"));

                        // Each row is given 65 units; for example, four codes containing "A" give
                        // a height of 260.
                        cvSlotColumn1.HeightRequest = 65 * spotList.Where(x => x.SpotCode.Contains("A")).Count();
                        cvSlotColumn2.HeightRequest = 65 * spotList.Where(x => x.SpotCode.Contains("B")).Count();
                        cvSlotColumn3.HeightRequest = 65 * spotList.Where(x => x.SpotCode.Contains("C")).Count();
                    }
                }
            }
            catch (Exception ex)
            {
                ShowLoading(false);
                await App.Current.MainPage.DisplayAlert("", ex.Message, OK);
            }
        }

        /// <summary>
        /// Stores the spot id as the CommandParameter that the click handler later parses. An
        /// IsBooked value of 1 selects the booked image, and any other value selects the free
        /// image. Each falls back to the local "t1" or "t1_booked" image when its URL is blank.
        /// </summary>
        public void ButtonBinding(ImageButton button, SpotDetail spot)
        {
            button.CommandParameter = spot.SpotId;

            if (spot.IsBooked != 1)
            {
                button.Source = "t1";
                if (spot.SpotImageUrl != "" && spot.SpotImageUrl != null)
                {
                    button.Source = spot.SpotImageUrl;
                }
            }
            else
            {
                button.Source = "t1_booked";
                if (spot.SpotBookedImageUrl != "" && spot.SpotBookedImageUrl != null)
                {
                    button.Source = spot.SpotBookedImageUrl;
                }
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Running SetLabels on every appearance picks up a language change before the next
            // tap.
            SetLabels();
            Shell.SetTabBarIsVisible(this, false);
            lblClassName.Text = gxSlotList.ClassDescription;
        }

        /// <summary>
        /// One flag drives both the overlay and the spinner, so they always show and hide together.
        /// </summary>
        public void ShowLoading(bool value)
        {
            LoadingForm.IsVisible = value;
            LoadingActivityIndicator.IsEnabled = value;
            LoadingActivityIndicator.IsRunning = value;
            LoadingActivityIndicator.IsVisible = value;
        }
        #endregion

        #region "Event"
        // Booking confirmation.
        private async void ImageButton_Clicked(object sender, EventArgs e)
        {
            var button = sender as ImageButton;
            // The spot id round-trips through a string back to an int.
            int spotId = Convert.ToInt32(button.CommandParameter.ToString());

            string className = gxSlotList.ClassDescription;
            string classStartTime = CommonUtility.GetDisplayDateTime(gxSlotList.SlotStartTime);
            string trainerName = gxSlotList.TrainerName;
            string spotName = "";
            SpotDetail spotDetail = spotList.FirstOrDefault(x => x.SpotId == spotId);

            if (spotDetail != null)
            {
                spotName = spotDetail.SpotName;
            }
            else
            {
                // An id that is not in the loaded list ends the tap without any message.
                return;
            }

            if (spotDetail.IsBooked == 1)
            {
                // The spot name and id are appended directly to the localized text, with no
                // separator.
                DisplayAlert("", spotAlreadyBooked + spotName + spotDetail.SpotId.ToString(), OK);
            }
            else
            {
                string confirmationMessage = string.Format(bookClassWithSpotConfirmationText, className, classStartTime, trainerName, spotName);
                // The call returns true when the member chooses the YES text.
                bool response = await DisplayAlert("", confirmationMessage, YES, NO);

                if (response)
                {
                    try
                    {
                        ShowLoading(true);
                        ApiService apiService = new ApiService();
                        // The argument order here is member, slot, spot, unlike the load call,
                        // which passes slot then member.
                        SimpleResponseModel simpleResponseModel = await apiService.AllocateSlotWithSpotToMember(gxSlotList.MemberId ?? -1, gxSlotList.SlotId ?? -1, spotId);
                        ShowLoading(false);

                        if (simpleResponseModel != null)
                        {
                            if (simpleResponseModel.Success == true)
                            {
                                // Only a successful allocation opens the confirmation page. A
                                // failure shows the server's message, and a null response does
                                // nothing.
                                await Navigation.PushAsync(new GxClassBookingConfirmationDialogPage(gxSlotList, true));
                            }
                            else
                            {
                                await DisplayAlert("", simpleResponseModel.Message, OK);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ShowLoading(false);
                        await App.Current.MainPage.DisplayAlert("", ex.Message, OK);
                    }
                }
            }
        }
        #endregion

        #region "Language Settings"
        public void SetLabels()
        {
            // Any stored value other than "en" selects the Arabic strings and a right-to-left
            // layout.
            string selectedLanguage = Preferences.Get("LanguageSelected", "en");
            if (selectedLanguage == "en")
            {
                // Change as per the language selected.
                this.FlowDirection = FlowDirection.LeftToRight;
                YES = LanguageUtility.Yes_en;
                NO = LanguageUtility.No_en;
                OK = LanguageUtility.Ok_en;
                bookClassWithSpotConfirmationText = LanguageUtility.BookClassWithSpotConfirmationMessage_en;
                spotAlreadyBooked = LanguageUtility.SpotAlreadyBooked_en;
            }
            else
            {
                // Change as per the language selected.
                this.FlowDirection = FlowDirection.RightToLeft;
                YES = LanguageUtility.Yes_ar;
                NO = LanguageUtility.No_ar;
                OK = LanguageUtility.Ok_ar;
                bookClassWithSpotConfirmationText = LanguageUtility.BookClassWithSpotConfirmationMessage_ar;
                spotAlreadyBooked = LanguageUtility.SpotAlreadyBooked_ar;
            }
        }
        #endregion

    }
}
