/*
 * Shows one class slot as a fixed room of ten image buttons and lets the member book a free spot.
 * The slot-taking constructor starts InitialLoad. InitialLoad fetches the slot's spots, keeps them
 * in spotList and binds each known spot code to its button, storing the SpotId as the button's
 * CommandParameter. OnAppearing loads the language-specific strings through SetLabels and shows
 * the class name. A button click looks up that SpotId in spotList, asks for confirmation, requests
 * the allocation and opens the confirmation page on success, so clicks rely on InitialLoad having
 * filled spotList.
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
    public partial class GxClassRoomLayout3 : ContentPage
    {
        /// <summary>
        /// Slot being shown; it supplies the ids sent to the service and the class, date and
        /// trainer text. Only the second constructor sets it.
        /// </summary>
        private GxSlotList gxSlotList;
        /// <summary>
        /// Spots from the last successful load; ImageButton_Clicked reads booking state and names
        /// from here rather than from the buttons.
        /// </summary>
        private List<SpotDetail> spotList;

        public GxClassRoomLayout3()
        {
            InitializeComponent();
        }
        /// <summary>
        /// InitialLoad is async void and not awaited, so the constructor returns while the request
        /// is still running and the page can appear before the buttons get their images.
        /// </summary>
        public GxClassRoomLayout3(GxSlotList gxSlotList)
        {
            InitializeComponent();
            this.gxSlotList = gxSlotList;
            InitialLoad();
        }


        public async void InitialLoad()
        {
            try
            {

                var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                // Converts pixels to device-independent units for WidthRequest, e.g. a width of
                // 1080 at density 3 gives 360.
                var width = mainDisplayInfo.Width / mainDisplayInfo.Density;
                pnlContainer.WidthRequest = width;

                ShowLoading(true);
                ApiService service = new ApiService();
                // A missing SlotId or MemberId is sent as -1 instead of null.
                var result = await service.GetAvailableSpotWithLayout(gxSlotList.SlotId ?? -1, gxSlotList.MemberId ?? -1);
                ShowLoading(false);
                if (result != null)
                {
                    if (result.Success == true)
                    {
                        spotList = result.SpotDetails;
                        // Codes are compared exactly, so a spot with any other code gets no
                        // button. If a code repeats, the later item overwrites the earlier
                        // binding.
                        foreach (var item in result.SpotDetails)
                        {
                            if (item.SpotCode == "A1")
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
                            if (item.SpotCode == "B1")
                            {
                                ButtonBinding(btn7, item);
                            }
                            if (item.SpotCode == "B2")
                            {
                                ButtonBinding(btn8, item);
                            }
                            if (item.SpotCode == "B3")
                            {
                                ButtonBinding(btn9, item);
                            }
                            if (item.SpotCode == "B4")
                            {
                                ButtonBinding(btn10, item);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ShowLoading(false);
                // A failure shows the exception text; if it happens before OnAppearing has run
                // SetLabels, OK is still the default "Ok".
                await Application.Current.MainPage.DisplayAlert("", ex.Message, OK);
            }
        }


        /// <summary>
        /// Sets the image a button shows and the SpotId its click handler reads back. Only IsBooked
        /// equal to 1 counts as booked. Each state uses its built-in image unless the spot supplies
        /// a non-empty URL, which then takes precedence.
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
            SetLabels();
            Shell.SetTabBarIsVisible(this, false);
            // Throws if the page was built with the parameterless constructor, because gxSlotList
            // is then null.
            lblClassName.Text = gxSlotList.ClassDescription;
        }

        public void ShowLoading(bool value)
        {
            LoadingForm.IsVisible = value;
            LoadingActivityIndicator.IsEnabled = value;
            LoadingActivityIndicator.IsRunning = value;
            LoadingActivityIndicator.IsVisible = value;
        }

        /// <summary>
        /// Defaults for the dialog texts; SetLabels replaces them each time the page appears.
        /// </summary>
        private string YES = "Yes";
        private string NO = "No";
        private string OK = "Ok";
        /// <summary>
        /// Placeholders map to class name, date, trainer and spot name, in the order of the
        /// string.Format call in ImageButton_Clicked.
        /// </summary>
        private string bookClassWithSpotConfirmationText = "Are you sure want to book class ? \n{0} with Spot {3} on,\n{1},\n with {2}.";
        private string spotAlreadyBooked = "Spot already booked";

        private async void ImageButton_Clicked(object sender, EventArgs e)
        {
            var button = sender as ImageButton;
            // Reads back the SpotId stored by ButtonBinding; a button never bound has no parameter
            // and fails here.
            var spotId = Convert.ToInt32(button.CommandParameter.ToString());
            var className = gxSlotList.ClassDescription;
            var date = CommonUtility.GetDisplayDateTime(gxSlotList.SlotStartTime);
            var trainer = gxSlotList.TrainerName;

            string spotName = "";
            // Nothing happens if spotList has no matching spot. Booking state comes from the
            // loaded list and is not refreshed before asking.
            var data = spotList.FirstOrDefault(x => x.SpotId == spotId);
            if (data != null)
            {
                spotName = data.SpotName;
                if (data.IsBooked == 1)
                {
                    DisplayAlert("", spotAlreadyBooked, OK);
                }
                else
                {
                    // Fills the confirmation text; {3} receives spotName, the fourth argument.
                    string bookClassWithSpotConfirmation = string.Format(bookClassWithSpotConfirmationText, className, date, trainer, spotName);
                    // DisplayAlert with two buttons returns true only when the first (YES) button
                    // is chosen.
                    if (await DisplayAlert("", bookClassWithSpotConfirmation, YES, NO))
                    {

                        try
                        {
                            ShowLoading(true);
                            ApiService service = new ApiService();
                            // Argument order here is member, slot, spot, unlike the
                            // slot-then-member order used when loading.
                            var result = await service.AllocateSlotWithSpotToMember(gxSlotList.MemberId ?? -1, gxSlotList.SlotId ?? -1, spotId);
                            ShowLoading(false);
                            if (result != null)
                            {
                                if (result.Success == true)
                                {
                                    // Only a successful allocation leaves this page. A null result
                                    // hides the loader without any message.
                                    await Navigation.PushAsync(new GxClassBookingConfirmationDialogPage(gxSlotList, true));
                                }
                                else
                                {
                                    await DisplayAlert("", result.Message, OK);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            ShowLoading(false);
                            await Application.Current.MainPage.DisplayAlert("", ex.Message, OK);
                        }
                    }
                }
            }
        }
        public void SetLabels()
        {
            // Any stored language other than "en" selects the _ar strings; "en" is also used when
            // nothing is stored.
            if (Preferences.Get("LanguageSelected", "en") != "en")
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
