/*
 * Shows a member's upcoming and previous class sessions, switches between the two lists, opens a
 * booking page and cancels an upcoming booking. Each time the page appears, SetLabels picks the
 * language strings, including CancelButtonText, and then InitialLoad fetches both lists in one API
 * call and copies that text onto every upcoming item. Cancelling looks up the tapped slot in the
 * upcoming list kept from the last load, calls the cancel API, and reloads on success. ShowLoading
 * shows and hides the busy overlay around each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LorraRo.ResponseModels;
using LorraRo.Services;

namespace LorraRo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GxClassPage : ContentPage
    {
        /// <summary>
        /// Stays null until a load succeeds, so a cancel tap before that throws inside the
        /// handler's try and only shows the exception message.
        /// </summary>
        List<GxClassListUpcoming> gxClassListUpcoming;
        /// <summary>
        /// Set by SetLabels for the current language and copied onto each upcoming item by
        /// InitialLoad.
        /// </summary>
        public string CancelButtonText = "";

        public GxClassPage()
        {
            InitializeComponent();
            Shell.SetTabBarIsVisible(this, false);
            SetLabels();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            Shell.SetTabBarIsVisible(this, false);
            Title = "Gx Class";
            // Runs before InitialLoad so CancelButtonText already holds the current language's
            // text when it is copied onto the items.
            SetLabels();
            // InitialLoad is async void and not awaited, so the visibility lines below run while
            // the request is still pending.
            InitialLoad();
            viewUpcoming.IsVisible = true;
            viewBooked.IsVisible = false;
        }

        private async void OnBookSessionClicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new GxClassBookPage());
        }

        public async void InitialLoad()
        {
            try{
                // Both empty-list labels are hidden first, so one shown by an earlier load does
                // not stay visible after a reload.
                lblNoRecordFound1.IsVisible = false;
                lblNoRecordFound2.IsVisible = false;
                ShowLoading(true);
                ApiService serv = new ApiService();
                GxClassPageResponseModel response = await serv.GetGxClassPageInitialAsync();
                // The overlay is hidden before the response is checked; on a null response or
                // Success false, the lists keep their previous items and no message appears.
                ShowLoading(false);
                if (response != null)
                {
                    if(response.Success == true){
                        gxClassListUpcoming = response.GxClassListUpcoming;
                        // update labels in upcomingList
                        foreach(GxClassListUpcoming s in gxClassListUpcoming){
                            // Gives every upcoming item the localized cancel text, so the item
                            // carries its own button label.
                            s.CancelButtonText = CancelButtonText;
                        }
                        GxClassBookedList.ItemsSource = response.GxClassListPrevious;
                        GxClassUpcomingList.ItemsSource = gxClassListUpcoming;
                        // lblNoRecordFound2 goes with the upcoming list and lblNoRecordFound1 with
                        // the previous list.
                        if(response.GxClassListUpcoming.Count() == 0){
                            lblNoRecordFound2.IsVisible = true;
                        }
                        if(response.GxClassListPrevious.Count() == 0){
                            lblNoRecordFound1.IsVisible = true;
                        }
                        Shell.SetTabBarIsVisible(this, false);
                    }
                }
            }catch(Exception ex){
                // Catches every exception from the call or from the list handling, for example a
                // null list reaching Count(), and shows only its message.
                ShowLoading(false);
                await Application.Current.MainPage.DisplayAlert("", ex.Message, "Ok");
            }
        }

        private async void btnBookingCancel_Clicked(object sender, EventArgs e)
        {
            try{
                ApiService serv = new ApiService();
                // get the session to cancel from upcomingList
                Button button = sender as Button;
                // The button's CommandParameter is converted to int and matched against SlotId: a
                // parameter of "42" finds the slot whose SlotId is 42. If no slot matches, the tap
                // does nothing.
                GxClassListUpcoming slot = gxClassListUpcoming.FirstOrDefault(x => x.SlotId == Convert.ToInt32(button.CommandParameter));
                if(slot != null){
                    // show popup asking for cancelling booking
                    bool answer = await DisplayAlert("", "Are you sure want to cancel booking at  " + '\n' + CommonUtility.GetDisplayDateTime(slot.SlotStartTime) + " for " + slot.ClassDescription, "Yes", "No");
                    if(answer == true){
                        ShowLoading(true);
                        // Defaults to -1 when no MemberId is stored, and that value is sent to the
                        // API as is.
                        long memberId = Preferences.Get("MemberId", -1L);
                        // Null slot or conduction ids are sent as -1.
                        SimpleResponseModel res = await serv.CancelGxClassBookingForMember(memberId, slot.SlotId ?? -1, slot.TxnConductionId ?? -1);
                        ShowLoading(false);
                        if (res != null)
                        {
                            if(res.Success == true){
                                await Application.Current.MainPage.DisplayAlert("", res.Message, "Ok");
                                // get latest list of upcoming and previous sessions now
                                InitialLoad();
                            }else{
                                await Application.Current.MainPage.DisplayAlert("", res.Message, "Ok");
                            }
                        }else{
                            // A null response gets a generic message instead of a server message.
                            await Application.Current.MainPage.DisplayAlert("", "Error Occured", "Ok");
                        }    
                    }
                }
            }catch(Exception ex){
                ShowLoading(false);
                await Application.Current.MainPage.DisplayAlert("", ex.Message, "Ok");
            }
        }
        
        /// <summary>
        /// One flag drives the overlay and every property of the indicator together.
        /// </summary>
        public void ShowLoading(bool value){
            LoadingForm.IsVisible = value;
            LoadingActivityIndicator.IsEnabled = value;
            LoadingActivityIndicator.IsRunning = value;
            LoadingActivityIndicator.IsVisible = value;    
        }

        public void OnUpcomingTapped(object sender, EventArgs e)
        {
            // show upcoming sessions
            viewUpcoming.IsVisible = true;
            viewBooked.IsVisible = false;
            // change label colors
            lblPrevious.TextColor = Color.Black;
            lblPreviousLine.HeightRequest = 1;
            lblPreviousLine.BackgroundColor = Color.Gray;
            lblUpcoming.TextColor = Color.Gray;
            lblUpcomingLine.HeightRequest = 3;
            lblUpcomingLine.BackgroundColor = Color.Black;
        }
        
        public void OnPreviousTapped(object sender, EventArgs e)
        {
            // show previous sessions
            viewUpcoming.IsVisible = false;
            viewBooked.IsVisible = true;
            // change label colors
            lblUpcoming.TextColor = Color.Black;
            lblUpcomingLine.HeightRequest = 1;
            lblUpcomingLine.BackgroundColor = Color.Gray;
            lblPrevious.TextColor = Color.Gray;
            lblPreviousLine.HeightRequest = 3;
            lblPreviousLine.BackgroundColor = Color.Black;
        }
        
        public void SetLabels()
        {
            // get the device display width
            DisplayInfo mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
            // Width comes in pixels, so dividing by Density gives device-independent units: 1080
            // pixels at density 3 gives 360.
            double width = mainDisplayInfo.Width/mainDisplayInfo.Density;
            // Android page width problem
            pnlContainer.WidthRequest = width;
            // hide back button text
            NavigationPage.SetBackButtonTitle(this, "");
            // Defaults to "en" when nothing is stored; any other stored value selects the _ar
            // strings, and both branches keep left-to-right flow.
            string selectedLanguage =  Preferences.Get("LanguageSelected","en");
            if(selectedLanguage != "en"){
                FlowDirection = FlowDirection.LeftToRight;
                Title = LanguageUtility.Classes_ar;
                lblBookGxClassContainer.Text = LanguageUtility.Classes_ar;
                btnBookSession.Text = LanguageUtility.BookClass_ar;
                lblUpcoming.Text = LanguageUtility.Upcoming_ar;
                lblPrevious.Text = LanguageUtility.Previous_ar;
                // This only reaches the list items through the next InitialLoad.
                CancelButtonText = LanguageUtility.Cancel_ar;
                lblNoRecordFound1.Text = LanguageUtility.NoRecordsFound_ar;
                lblNoRecordFound2.Text = LanguageUtility.NoRecordsFound_ar;
            }else{
                FlowDirection = FlowDirection.LeftToRight;
                Title = LanguageUtility.Classes_en;
                lblBookGxClassContainer.Text = LanguageUtility.Classes_en;
                btnBookSession.Text = LanguageUtility.BookClass_en;
                lblUpcoming.Text = LanguageUtility.Upcoming_en;
                lblPrevious.Text = LanguageUtility.Previous_en;
                CancelButtonText = LanguageUtility.Cancel_en;
                lblNoRecordFound1.Text = LanguageUtility.NoRecordsFound_en;
                lblNoRecordFound2.Text = LanguageUtility.NoRecordsFound_en;
            }
        }
    }
}
