/*
 * Shows a class's room layout as fixed image buttons, one per spot, and lets the member book one.
 * The slot-taking constructor stores the slot and starts InitialLoad, which fetches the spot list,
 * keeps it in spotList, and gives each known spot code its button through ButtonBinding.
 * ButtonBinding stores the spot id on the button and picks its image from the booked state. A
 * click reads that id back, finds the spot in spotList, asks for confirmation and calls the
 * allocation service. OnAppearing refreshes the localized strings that the dialogs use.
 */
using LorraRo.ResponseModels;
using LorraRo.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorraRo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GxClassRoomLayout1 : ContentPage
    {
        /// <summary>
        /// The slot being booked; its SlotId, MemberId and display fields feed both service calls
        /// and the confirmation text.
        /// </summary>
        GxSlotList gxSlotList;
        /// <summary>
        /// Spot list from the last successful load; clicks look spots up here, so booked state is
        /// as of that load.
        /// </summary>
        List<SpotDetail> spotList;
        

        //Language
        string YES = "Yes";
        string NO = "No";
        string OK = "Ok";
        /// <summary>
        /// Placeholders are {0} class, {1} time, {2} trainer and {3} spot name, matching the
        /// argument order in ImageButton_Clicked; SetLabels replaces this default.
        /// </summary>
        string bookClassWithSpotConfirmationText = "Are you sure want to book class ? \n{0} with Spot {3} on,\n{1},\n with {2}.";
        string spotAlreadyBooked = "Spot already booked";
        #region constructor

        public GxClassRoomLayout1()
        {
            InitializeComponent();
        }

        /// <summary>
        /// InitialLoad is async void and not awaited, so construction returns while the request is
        /// still running.
        /// </summary>
        public GxClassRoomLayout1(GxSlotList gxSlotList)
        {
            InitializeComponent();
            this.gxSlotList = gxSlotList;
            InitialLoad();
        }

        public async void InitialLoad()
        {
            try
            {
                var mainDisplayInfo = Xamarin.Essentials.DeviceDisplay.MainDisplayInfo;
                // Converts pixels to device-independent units, e.g. 1080 px at density 3 gives a
                // 360-wide container.
                var screenWidth = mainDisplayInfo.Width / mainDisplayInfo.Density;
                pnlContainerWidth.WidthRequest = screenWidth;

                ShowLoading(true);
                // A missing SlotId or MemberId is sent as -1 rather than left out.
                GetAvailableSpotWithLayoutResponseModel response = await new ApiService().GetAvailableSpotWithLayout(gxSlotList.SlotId ?? -1, gxSlotList.MemberId ?? -1);
                ShowLoading(false);

                // A null or unsuccessful response leaves every button with its XAML defaults and
                // spotList unchanged.
                if (response != null)
                {
                    if (response.Success == true)
                    {
                        spotList = response.SpotDetails;
                        foreach (var spot in response.SpotDetails) 
                        {
                            // Row A codes A1–A11 map to btn1–btn11; any code not listed here gets
                            // no button.
                            if (spot.SpotCode == "A1") { ButtonBinding(btn1,spot); }
                            if (spot.SpotCode == "A2") { ButtonBinding(btn2, spot); }
                            if (spot.SpotCode == "A3") { ButtonBinding(btn3, spot); }
                            if (spot.SpotCode == "A4") { ButtonBinding(btn4, spot); }
                            if (spot.SpotCode == "A5") { ButtonBinding(btn5, spot); }
                            if (spot.SpotCode == "A6") { ButtonBinding(btn6, spot); }
                            if (spot.SpotCode == "A7") { ButtonBinding(btn7, spot); }
                            if (spot.SpotCode == "A8") { ButtonBinding(btn8, spot); }
                            if (spot.SpotCode == "A9") { ButtonBinding(btn9, spot); }
                            if (spot.SpotCode == "A10") { ButtonBinding(btn10, spot); }
                            if (spot.SpotCode == "A11") { ButtonBinding(btn11, spot); }

                            // Row B continues the numbering, so B1–B8 map to btn12–btn19.
                            if (spot.SpotCode == "B1") { ButtonBinding(btn12, spot); }
                            if (spot.SpotCode == "B2") { ButtonBinding(btn13, spot); }
                            if (spot.SpotCode == "B3") { ButtonBinding(btn14, spot); }
                            if (spot.SpotCode == "B4") { ButtonBinding(btn15, spot); }
                            if (spot.SpotCode == "B5") { ButtonBinding(btn16, spot); }
                            if (spot.SpotCode == "B6") { ButtonBinding(btn17, spot); }
                            if (spot.SpotCode == "B7") { ButtonBinding(btn18, spot); }
                            if (spot.SpotCode == "B8") { ButtonBinding(btn19, spot); }


                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Hides the overlay so a failed request does not leave the page blocked.
                ShowLoading(false);
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", ex.Message, OK);
            }
        }

        public void ButtonBinding(ImageButton button,SpotDetail spot)
        {
            // The click handler parses this value back to an int, so only buttons bound here carry
            // a usable spot id.
            button.CommandParameter = spot.SpotId;
            if (spot.IsBooked == 1)
            {
                button.Source = "t1_booked";
                // A null or empty server image URL keeps the local booked image name.
                if (spot.SpotBookedImageUrl != "" && spot.SpotBookedImageUrl != null) { button.Source = spot.SpotBookedImageUrl; }
            }
            else
            {
                button.Source = "t1";
                // Same fallback for free spots: the local image name stays unless the server gives
                // a URL.
                if (spot.SpotImageUrl != "" && spot.SpotImageUrl != null) { button.Source = spot.SpotImageUrl; }
            }
        }
        #endregion

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Runs on each appearance, so a language change made elsewhere applies when the page
            // is shown again.
            SetLabels();

            // Hide Bottom Navigation
            Shell.SetTabBarIsVisible(this, false);

            lblClassName.Text = gxSlotList.ClassDescription;

        }

        public void ShowLoading(bool value) 
        {
            LoadingForm.IsVisible = value;
            LoadingActivityIndicator.IsEnabled = value;
            LoadingActivityIndicator.IsRunning = value;
            LoadingActivityIndicator.IsVisible = value;
        }

        private async void ImageButton_Clicked(object sender, EventArgs e)
        {
            var btn = sender as ImageButton;

            // The id comes from ButtonBinding, which stores SpotId as the button's
            // CommandParameter.
            int spotId = Convert.ToInt32(btn.CommandParameter.ToString());



            string classDescription = gxSlotList.ClassDescription;
            string classTime = CommonUtility.GetDisplayDateTime(gxSlotList.SlotStartTime);
            string trainerName = gxSlotList.TrainerName;
            string spotName = "";

            // A null spotList, or an id not in it, ends the click with no message.
            var spotSelected = spotList?.FirstOrDefault(x => x.SpotId == spotId);
            if (spotSelected != null)
            {
                spotName = spotSelected.SpotName;
                // Booked spots are refused here without calling the service.
                if (spotSelected.IsBooked == 1)
                {
                    await DisplayAlert("", spotAlreadyBooked, OK);
                    return;
                }
            }
            else
            {
                return;
            }




            // With the English default, class "Yoga", spot "A3" gives "...book class ? \nYoga with
            // Spot A3 on,..." followed by the time and trainer lines.
            string msg = string.Format(bookClassWithSpotConfirmationText, classDescription, classTime, trainerName, spotName);

            if (await DisplayAlert("", msg, YES, NO))
            {
                try
                {
                    ShowLoading(true);
                    // Member comes before slot here, the reverse of the order
                    // GetAvailableSpotWithLayout takes.
                    SimpleResponseModel response = await new ApiService().AllocateSlotWithSpotToMember(gxSlotList.MemberId ?? -1, gxSlotList.SlotId ?? -1, spotId);
                    ShowLoading(false);
                    if (response != null)
                    {
                        if (response.Success == true)
                        {
                            // Only a successful allocation leaves this page; a failure shows the
                            // server message and stays.
                            await Navigation.PushAsync(new GxClassBookingConfirmationDialogPage(this.gxSlotList, true));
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

        public void SetLabels()
        {
            // With no stored preference "en" is used; any other value selects the Arabic strings
            // and right-to-left flow.
            if (Preferences.Get("LanguageSelected", "en") != "en")
            {
                this.FlowDirection = FlowDirection.RightToLeft;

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
