/*
 * Shows a classroom seat map for one class slot and lets the member book a free spot. The
 * constructor stores the slot, whose slot and member ids are then used by InitialLoad to fetch the
 * spot list from ApiService. InitialLoad keeps that list in spotList and paints fourteen fixed
 * image buttons from it through ButtonBinding. OnAppearing runs SetLabels, so the captions and
 * prompts are in the chosen language before a tap. A tap looks up its spot in spotList, asks for
 * confirmation, calls the allocation API and, on success, pushes the booking confirmation page.
 */
using LorraRo.Services;
using LorraRo.ResponseModels;
using System;
using System.Linq;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorraRo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GxClassRoomLayout2 : ContentPage
    {
        /// <summary>
        /// Slot being booked; it supplies the ids for both API calls and the class name, start time
        /// and trainer for the prompt. The parameterless constructor leaves it unset.
        /// </summary>
        GxSlotList gxSlotList;
        /// <summary>
        /// Spots from the last successful load; the click handler finds the tapped spot here by the
        /// SpotId stored in the button's CommandParameter.
        /// </summary>
        List<SpotDetail> spotList;
        /// <summary>
        /// Default captions and messages; SetLabels overwrites all five with language-specific text
        /// each time the page appears.
        /// </summary>
        string YES = "Yes";
        string NO = "No";
        string OK = "Ok";
        /// <summary>
        /// Placeholders follow the argument order in ImageButton_Clicked: {0} class description,
        /// {1} display date and time, {2} trainer name, {3} spot name.
        /// </summary>
        string bookClassWithSpotConfirmationText = "Are you sure want to book class ? \n{0} with Spot {3} on,\n{1},\n with {2}.";
        string spotAlreadyBooked = "Spot already booked";
        public GxClassRoomLayout2()
        {
            InitializeComponent();
            
        }
        /// <summary>
        /// Stores the slot and starts the load. InitialLoad is not awaited, so the constructor
        /// returns once the API call is pending, and the buttons are bound later when it completes.
        /// </summary>
        public GxClassRoomLayout2(GxSlotList gxSlotList)
        {
            InitializeComponent();
            this.gxSlotList = gxSlotList;
            InitialLoad();
        }
        public async void InitialLoad()
        {
            try
            {
                // Pixel width divided by density gives device-independent units, which size the
                // container to the screen. For example, 1080 px at density 2.75 gives about 392.7.
                DisplayInfo mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                double width = mainDisplayInfo.Width / mainDisplayInfo.Density;
                pnlContainerWidth.WidthRequest = width;
                ShowLoading(true);
                ApiService apiService = new ApiService();
                // A null slot or member id is sent as -1.
                GetAvailableSpotWithLayoutResponseModel response = await apiService.GetAvailableSpotWithLayout(gxSlotList.SlotId ?? -1, gxSlotList.MemberId  ?? -1);
                ShowLoading(false);
                if (response != null)
                {
                    // A null response, or a Success value other than true, leaves each button with
                    // its XAML image and leaves spotList unchanged.
                    if (response.Success == true)
                    {
                        spotList = response.SpotDetails;
                        // Each spot code maps to one fixed button. Row A codes A1 to A7 go to btn1
                        // to btn7, and row B codes B1 to B7 go to btn8 to btn14, so B3 goes to
                        // btn10. Codes outside these fourteen stay in spotList but get no button.
                        foreach (SpotDetail item in response.SpotDetails)
                        {
                            if(item.SpotCode=="A1")
                            {
                                ButtonBinding(btn1, item);
                            }
                            if (item.SpotCode == "A2")
                            {
                                ButtonBinding(btn2, item);
                            }
                            if (item.SpotCode == "A3")
                            {
                                ButtonBinding(btn3, item);
                            }
                            if (item.SpotCode == "A4")
                            {
                                ButtonBinding(btn4, item);
                            }
                            if (item.SpotCode == "A5")
                            {
                                ButtonBinding(btn5, item);
                            }
                            if (item.SpotCode == "A6")
                            {
                                ButtonBinding(btn6, item);
                            }
                            if (item.SpotCode == "A7")
                            {
                                ButtonBinding(btn7, item);
                            }
                            if (item.SpotCode == "B1")
                            {
                                ButtonBinding(btn8, item);
                            }
                            if (item.SpotCode == "B2")
                            {
                                ButtonBinding(btn9, item);
                            }
                            if (item.SpotCode == "B3")
                            {
                                ButtonBinding(btn10, item);
                            }
                            if (item.SpotCode == "B4")
                            {
                                ButtonBinding(btn11, item);
                            }
                            if (item.SpotCode == "B5")
                            {
                                ButtonBinding(btn12, item);
                            }
                            if (item.SpotCode == "B6")
                            {
                                ButtonBinding(btn13, item);
                            }
                            if (item.SpotCode == "B7")
                            {
                                ButtonBinding(btn14, item);
                            }
                        }
                      
                        return;
                    }
                }
                return;
            }
            catch (Exception ex)
            {
                // Hides the spinner on failure too and shows the exception message through the
                // application's main page.
                ShowLoading(false);
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", ex.Message, OK);
                return;
            }
        }
        /// <summary>
        /// Stores the spot id in CommandParameter for the click handler. A booked spot (IsBooked ==
        /// 1) shows the bundled t1_booked image and any other spot shows t1. A non-null, non-empty
        /// URL from the spot replaces that default.
        /// </summary>
        public void ButtonBinding(ImageButton button, SpotDetail spot)
        {
            button.CommandParameter = spot.SpotId;
            if (spot.IsBooked == 1)
            {
                button.Source = "t1_booked"; if (spot.SpotBookedImageUrl != "" && spot.SpotBookedImageUrl != null)
                {
                    button.Source = spot.SpotBookedImageUrl;
                }
            }
            else
            {
                button.Source = "t1";
                if (spot.SpotImageUrl != "" && spot.SpotImageUrl != null)
                {
                    button.Source = spot.SpotImageUrl;
                }
            }
        }
        /// <summary>
        /// Runs SetLabels on every appearance, so a language change takes effect when the page is
        /// shown again. It also hides the shell tab bar for this page.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            SetLabels();
            Shell.SetTabBarIsVisible(this, false);
            lblClassName.Text = gxSlotList.ClassDescription;
         
        }
      
        /// <summary>
        /// Switches the overlay and the activity indicator together. Each API call on this page
        /// pairs ShowLoading(true) with ShowLoading(false) on both its success and exception paths.
        /// </summary>
        public void ShowLoading(bool value)
        {
            LoadingForm.IsVisible = value;
            LoadingActivityIndicator.IsEnabled = value;
            LoadingActivityIndicator.IsRunning = value;
            LoadingActivityIndicator.IsVisible = value;
        }

        private async void ImageButton_Clicked(object sender, EventArgs e)
        {
            ImageButton btn = sender as ImageButton;
            // Recovers the spot id that ButtonBinding stored on the button.
            int spotId = Convert.ToInt32(btn.CommandParameter.ToString());
            string classDesc = gxSlotList.ClassDescription;
            string dateTimeStr = CommonUtility.GetDisplayDateTime(gxSlotList.SlotStartTime);
            string trainerName = gxSlotList.TrainerName;
            string spotName = "";
            // A tap whose id is not in spotList does nothing. The booked check uses the state from
            // the last load.
            SpotDetail spot = spotList.FirstOrDefault(x => x.SpotId == spotId);
            if (spot != null)
            {
                spotName = spot.SpotName;
                if (spot.IsBooked == 1)
                {
                    await DisplayAlert("", spotAlreadyBooked, OK);
                }
                else
                {
                    string messageConfirmation = string.Format(bookClassWithSpotConfirmationText, classDesc, dateTimeStr, trainerName, spotName);
                    // With accept and cancel captions, DisplayAlert returns true only when the YES
                    // caption is chosen.
                    if (await DisplayAlert("", messageConfirmation, YES, NO))
                    {
                        try
                        {
                            ShowLoading(true);
                            ApiService apiService = new ApiService();
                            SimpleResponseModel response = await apiService.AllocateSlotWithSpotToMember(gxSlotList.MemberId ?? -1, gxSlotList.SlotId ?? -1, spotId);
                            ShowLoading(false);
                            if (response != null)
                            {
                                if (response.Success == true)
                                {
                                    // On success, pushes the confirmation page with the same slot.
                                    // A failed response shows the server message and stays on the
                                    // map, and a null response shows nothing.
                                    await this.Navigation.PushAsync(new GxClassBookingConfirmationDialogPage(gxSlotList, true));
                                }
                                else
                                {

                                    await DisplayAlert("", response.Message, OK);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            ShowLoading(false);
                            await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", ex.Message, OK);
                        }
                    }
                }
            }


        }
        public void SetLabels()
        {
            // The default is "en" when nothing is stored. Any other stored value takes the _ar
            // strings.
            string lang = Preferences.Get("LanguageSelected", "en");
            if (lang != "en")
            {
                this.FlowDirection = FlowDirection.LeftToRight;
                YES = LanguageUtility.Yes_ar;
                NO = LanguageUtility.No_ar;
                OK = LanguageUtility.Ok_ar;
                bookClassWithSpotConfirmationText = LanguageUtility.BookClassWithSpotConfirmationMessage_ar;
                spotAlreadyBooked = LanguageUtility.SpotAlreadyBooked_ar;
            }
            else
            {
                this.FlowDirection = FlowDirection.LeftToRight;
                YES = LanguageUtility.Yes_en;
                NO = LanguageUtility.No_en;
                OK = LanguageUtility.Ok_en;
                bookClassWithSpotConfirmationText = LanguageUtility.BookClassWithSpotConfirmationMessage_en;
                spotAlreadyBooked = LanguageUtility.SpotAlreadyBooked_en;
            }
        }
    }
}
