/*
 * Lets a member pick one of the next 30 days from a calendar strip and see the group class slots
 * for that day. Each time the page appears it rebuilds the day list, sizes each day cell to a
 * seventh of the screen width, reselects the remembered date and reloads the slots. Picking a day
 * stores it in selectedCalendarDate and calls FillSlotData, which fetches that day's slots from
 * ApiService and keeps them in gxSlotList. The book button looks up its slot in that same list, so
 * slots must have loaded before a booking page can open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorraRo.ResponseModels;
using LorraRo.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorraRo.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]

	public partial class GxClassBookPage : ContentPage
    {
        /// <summary>
        /// Backing list for CalendarViewList; FillCalendarDates clears and refills it in place.
        /// </summary>
        private List<CalendarDate> list = new List<CalendarDate>();

        /// <summary>
        /// Date whose slots are shown; it survives across OnAppearing calls, so returning to the
        /// page keeps the chosen day.
        /// </summary>
        private DateTime selectedCalendarDate;

        /// <summary>
        /// Width of one day cell in device-independent units; OnAppearing overwrites it before the
        /// days are built.
        /// </summary>
        private double columnWidth = 100;
        /// <summary>
        /// Caption copied onto every slot; SetLabels must run before FillSlotData so the slots get
        /// the localized text.
        /// </summary>
        public string SelectButtonText = "Select";

        /// <summary>
        /// Slots from the last successful load, searched by btnBook_Clicked to find the tapped
        /// slot.
        /// </summary>
        List<GxSlotList> gxSlotList;

        public GxClassBookPage()
        {
            InitializeComponent();
            Shell.SetTabBarIsVisible(this, false);
            SetLabels();
            selectedCalendarDate = DateTime.Now;
        }

        public GxClassBookPage(LastTrainingSession obj)
        {
            InitializeComponent();
            SetLabels();
            selectedCalendarDate = DateTime.Now;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            Shell.SetTabBarIsVisible(this, false);
            SetLabels();
            // Dividing pixel width by density gives device-independent units, e.g. 1080 px at
            // density 3 is 360, so each of seven visible columns is about 51.4.
            var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
            var width = mainDisplayInfo.Width / mainDisplayInfo.Density;

            columnWidth = width / 7;
            FillCalendarDates();
            CalendarViewList.ItemsSource = list;
            // Matching is done on the short date string, so the remembered day is found even
            // though the stored DateTime and the list entries carry different times of day.
            CalendarViewList.SelectedItem = list.FirstOrDefault(x => x.DayDateTime == selectedCalendarDate.ToShortDateString());
            lblSelectedDate.Text = CommonUtility.GetDisplayDate(selectedCalendarDate);
            FillSlotData();
        }

        private void OnCollectionViewSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var previousSelection = e.PreviousSelection.FirstOrDefault() as CalendarDate;
            var currentSelection = e.CurrentSelection.FirstOrDefault() as CalendarDate;

            // The flags live on the items so the template can style the chosen day; clearing the
            // previous one keeps a single day marked.
            if (previousSelection != null) { previousSelection.IsSelected = false; }
            if (currentSelection != null) { currentSelection.IsSelected = true; }
            // A null selection leaves the shown date and slots unchanged.
            if (currentSelection == null) { return; }
            selectedCalendarDate = Convert.ToDateTime(currentSelection.DayDateTime);

            lblSelectedDate.Text = CommonUtility.GetDisplayDate(Convert.ToDateTime(currentSelection.DayDateTime));

            FillSlotData();
        }

        public async void FillSlotData()
        {
            try
            {
                lblNoRecordFound.IsVisible = false;
                ShowLoading(true);
                ApiService apiService = new ApiService();
                // Passes -1 when no member id has been stored.
                long memberId = Preferences.Get("MemberId", -1L);
                var response = await apiService.GetAllGxClassSlotsForDay(selectedCalendarDate, memberId);
                ShowLoading(false);
                if (response != null)
                {
                    gxSlotList = response.GxSlotList;

                    foreach (var item in gxSlotList)
                    {
                        item.SelectButtonText = SelectButtonText;
                    }
                    viewGxClassSlotList.ItemsSource = response.GxSlotList;
                    // Each slot row takes 190 units, so the panel and list are sized to hold every
                    // row, e.g. 3 slots give 570; zero slots collapse them and show the empty
                    // message.
                    pnlGxList.HeightRequest = 190 * response.GxSlotList.Count();
                    viewGxClassSlotList.HeightRequest = 190 * response.GxSlotList.Count();
                    if (response.GxSlotList.Count() == 0)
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
                // Hides the spinner in case the exception was thrown before it was turned off.
                ShowLoading(false);
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", ex.Message, "Ok");
            }
        }
        public void FillCalendarDates()
        {
            list.Clear();
            // Builds 30 entries starting with today; only the date parts of each value are stored,
            // so the time of day does not matter.
            var startDate = DateTime.Now;
            var endDate = startDate.AddDays(30);
            while (startDate < endDate)
            {
                CalendarDate newDay = new CalendarDate();
                newDay.Day = startDate.Day;
                // Takes the first three letters of the enum name, e.g. Monday becomes MON.
                newDay.DayName = startDate.DayOfWeek.ToString().Substring(0, 3).ToUpper();
                newDay.DayDateTime = startDate.ToShortDateString();
                newDay.ColumnWidth = columnWidth;
                newDay.TextColor = "#000000";
                newDay.IsSelected = false;
                list.Add(newDay);
                startDate = startDate.AddDays(1);
            }
        }
        public void ShowLoading(bool value)
        {
            LoadingForm.IsVisible = value;
            LoadingActivityIndicator.IsEnabled = value;
            LoadingActivityIndicator.IsRunning = value;
            LoadingActivityIndicator.IsVisible = value;
        }

        private async void btnBook_Clicked(object sender, EventArgs e)
        {
            try
            {
                var btn = sender as Button;
                // CommandParameter carries the slot id; a non-numeric value throws and is reported
                // by the catch below.
                var selectedSlot = gxSlotList.FirstOrDefault(x => x.SlotId == Convert.ToInt32(btn.CommandParameter));

                if (selectedSlot != null)
                {
                    await Navigation.PushAsync(new GxClassBookingConfirmationPage(selectedSlot));
                }
            }
            catch (Exception ex)
            {
                ShowLoading(false);
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", ex.Message, "Ok");
            }
        }

        public void SetLabels()
        {
            // Any stored language other than "en" selects the _ar strings.
            string selectedLanguage = Preferences.Get("LanguageSelected", "en");
            if (selectedLanguage != "en")
            {
                this.FlowDirection = FlowDirection.LeftToRight;
                this.Title = LanguageUtility.BookClass_ar;
                lblNoRecordFound.Text = LanguageUtility.NoSessionAavailable_ar;
                SelectButtonText = LanguageUtility.Select_ar;
            }
            else
            {
                this.FlowDirection = FlowDirection.LeftToRight;
                this.Title = LanguageUtility.BookClass_en;
                lblNoRecordFound.Text = LanguageUtility.NoSessionAavailable_en;
                SelectButtonText = LanguageUtility.Select_en;
            }
        }

    }
}
