/*
 * Lets a member pick one of the next 30 days from a horizontal date strip and book a personal
 * training slot with the trainer of a given session. OnAppearing sets the localized labels, builds
 * the date list and loads today's slots. Selecting a date reloads the slots through FillSlotData.
 * Pressing a slot's button confirms the booking, sends it and, on success, opens the confirmation
 * page. The selected date, the last session and the loaded slot list are shared fields read by
 * these handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorraRo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PersonalTrainingBookSessionPage : ContentPage
    {
        DateTime selectedCalendarDate;
        /// <summary>
        /// Supplies the trainer id for slot loading and the session id for booking; only the second
        /// constructor sets it.
        /// </summary>
        ResponseModels.LastTrainingSession lastTrainingSession;
        /// <summary>
        /// Holds the slots shown for the selected day, so that Button_Clicked can find a slot by
        /// the id on its button.
        /// </summary>
        List<ResponseModels.TrainingSlotList> trainingSlotList;
        List<CalendarDate> list = new List<CalendarDate>();
        double columnWidth = 100;
        /// <summary>
        /// Copied onto every loaded slot so the row buttons show the text that SetLabels chose.
        /// </summary>
        public string BookButtonText = "Book";
        public PersonalTrainingBookSessionPage()
        {
            InitializeComponent();
            Shell.SetTabBarIsVisible(this, false);
            SetLabels();
        }
        public PersonalTrainingBookSessionPage(ResponseModels.LastTrainingSession obj)
        {
            InitializeComponent();
            lastTrainingSession = obj;
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            Shell.SetTabBarIsVisible(this, false);
            Title = "Book Session";
            // Runs after the fixed Title above, so the localized title replaces it.
            SetLabels();

            DisplayInfo device = DeviceDisplay.MainDisplayInfo;
            // Converts the width from pixels to device-independent units, e.g. 1080 / 3 = 360, and
            // 360 / 7 ≈ 51.4 per column, which fits seven dates across the screen.
            double width = device.Width / device.Density;
            columnWidth = width / 7;
            // columnWidth must be set before this, because each date copies it.
            FillCalendarDates();
            CalendarViewList.ItemsSource = list;
            selectedCalendarDate = DateTime.Now;
            // Today is matched by its short-date string, so the time part of DateTime.Now plays no
            // role and the first entry is selected.
            CalendarViewList.SelectedItem = list.FirstOrDefault(x => x.DayDateTime == selectedCalendarDate.ToShortDateString());
            lblSelectedDate.Text = LorraRo.Services.CommonUtility.GetDisplayDate(selectedCalendarDate);
            FillSlotData();
        }
        void OnCollectionViewSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var previousCalendarDate = e.PreviousSelection.FirstOrDefault() as CalendarDate;
            var currentCalendarDate = e.CurrentSelection.FirstOrDefault() as CalendarDate;
            // Clears the old item's flag so only one date is marked selected.
            if (previousCalendarDate != null)
            {
                previousCalendarDate.IsSelected = false;
            }

            if (currentCalendarDate != null)
            {
                currentCalendarDate.IsSelected = true;
            }
            else
            {
                // A cleared selection leaves the current slots and date label as they are.
                return;
            }
            // Parses the short-date string back in the current culture, which gives midnight on
            // that day.
            selectedCalendarDate = Convert.ToDateTime(currentCalendarDate.DayDateTime);
            lblSelectedDate.Text = LorraRo.Services.CommonUtility.GetDisplayDate(Convert.ToDateTime(currentCalendarDate.DayDateTime));
            FillSlotData();
        }
        /// <summary>
        /// Reads selectedCalendarDate at call time. Any error, including a failed request, hides
        /// the spinner and is shown as an alert.
        /// </summary>
        public async void FillSlotData()
        {
            try
            {
                lblNoRecordFound.IsVisible = false;
                ShowLoading(true);
                LorraRo.Services.ApiService service = new LorraRo.Services.ApiService();
                // A missing trainer id is sent as -1.
                var result = await service.GetAllPersonalSlotsForDay(selectedCalendarDate, lastTrainingSession.TrainerId ?? -1);
                ShowLoading(false);
                if (result != null)
                {
                    trainingSlotList = result.SlotList;
                    foreach (var item in trainingSlotList)
                    {
                        item.BookButtonText = BookButtonText;
                    }
                    SlotList.ItemsSource = trainingSlotList;
                    // An empty list is still bound, so older rows are cleared before the empty
                    // label appears.
                    if (result.SlotList.Count() == 0)
                    {
                        lblNoRecordFound.IsVisible = true;
                    }
                }
                else
                {
                    lblNoRecordFound.IsVisible = true;
                }

            }
            catch (Exception ex)
            {
                ShowLoading(false);
                await Application.Current.MainPage.DisplayAlert("", ex.Message, "Ok");
            }
        }
        public void FillCalendarDates()
        {
            list.Clear();
            // Starting at the current moment and stopping before the same moment 30 days later
            // gives exactly 30 entries, today through day 29.
            for (DateTime start = DateTime.Now, end = start.AddDays(30); start < end; start = start.AddDays(1))
            {

                CalendarDate cdate = new CalendarDate();
                cdate.Day = start.Day;
                // Keeps the first three letters of the day name, e.g. Wednesday becomes WED.
                cdate.DayName = start.DayOfWeek.ToString().Substring(0, 3).ToUpper();
                cdate.DayDateTime = start.ToShortDateString();
                cdate.ColumnWidth = columnWidth;
                cdate.TextColor = "#000000";
                cdate.IsSelected = false;
                list.Add(cdate);
            }
        }
        public void ShowLoading(bool value)
        {
            LoadingForm.IsVisible = value;
            LoadingActivityIndicator.IsEnabled = value;
            LoadingActivityIndicator.IsRunning = value;
            LoadingActivityIndicator.IsVisible = value;
        }
        private async void Button_Clicked(object sender, EventArgs e)
        {
            try
            {
                LorraRo.Services.ApiService serv = new LorraRo.Services.ApiService();
                var button = sender as Button;
                // The button's CommandParameter carries the slot id; it is used both to find the
                // slot here and as the id sent when booking.
                var slot = trainingSlotList.FirstOrDefault(x => x.SlotId == Convert.ToInt32(button.CommandParameter));
                if (slot != null)
                {
                    if (await DisplayAlert("", "Are you sure want to book session on \n" + Services.CommonUtility.GetDisplayDateTime(slot.SlotStartTime) + " with " + slot.TrainerName, "Yes", "No"))
                    {
                        ShowLoading(true);
                        // A member id that was never stored is sent as -1, and the same holds for
                        // a missing session id.
                        var memberId = Preferences.Get("MemberId", -1L);
                        var result = await serv.AllocateSlotToMember(memberId, lastTrainingSession.SessionId ?? -1, Convert.ToInt32(button.CommandParameter));
                        ShowLoading(false);
                        if (result != null)
                        {
                            if (result.Success == true)
                            {
                                // The confirmation page only opens when the server reports
                                // success. Otherwise its message is shown, or a generic error if
                                // there is no response.
                                await Navigation.PushAsync(new LorraRo.Views.PersonalTrainingConfirmationDialogPage(slot));
                            }
                            else
                            {
                                await Application.Current.MainPage.DisplayAlert("", result.Message, "Ok");
                            }

                        }
                        else
                        {
                            await Application.Current.MainPage.DisplayAlert("", "Error Occured", "Ok");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ShowLoading(false);
                await Application.Current.MainPage.DisplayAlert("", ex.Message, "Ok");
            }
        }
        public void SetLabels()
        {
            // Every language other than the default "en" uses the second text set. It has to run
            // before FillSlotData so that BookButtonText is ready.
            if (Preferences.Get("LanguageSelected", "en") != "en")
            {
                FlowDirection = FlowDirection.LeftToRight;
                Title = Services.LanguageUtility.BookSession_ar;
                lblNoRecordFound.Text = Services.LanguageUtility.NoSessionAavailable_ar;
                BookButtonText = Services.LanguageUtility.Book_ar;
            }
            else
            {
                FlowDirection = FlowDirection.LeftToRight;
                Title = Services.LanguageUtility.BookSession_en;
                lblNoRecordFound.Text = Services.LanguageUtility.NoSessionAavailable_en;
                BookButtonText = Services.LanguageUtility.Book_en;
            }
        }

    }
}
