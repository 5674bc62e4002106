/*
 * A Xamarin.Forms page lets a member pick one of the next 30 days and book a group training slot
 * on that day. On appearing, it sizes each day cell to a seventh of the screen width, builds the
 * day list, selects today and loads that day's slots. Choosing another day reloads slots through
 * the same FillSlotData path. Slot loading and booking both call ApiService and share
 * selectedCalendarDate, trainingSlotList and lastTrainingSession. A confirmed, successful booking
 * closes the page.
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
    public partial class GroupTrainingBookSessionPage : ContentPage
    {
        /// <summary>
        /// lastTrainingSession supplies the trainer id for the slot query and the session id for
        /// booking. selectedCalendarDate is the day whose slots are shown.
        /// </summary>
        LastTrainingSession lastTrainingSession; DateTime selectedCalendarDate;
        List<CalendarDate> list = new List<CalendarDate>();

        /// <summary>
        /// Holds the most recently loaded slots so Button_Clicked can look up the tapped slot by
        /// its id.
        /// </summary>
        List<TrainingSlotList> trainingSlotList;
        /// <summary>
        /// Starts at 100 and is replaced in OnAppearing before the calendar entries are built.
        /// </summary>
        double columnWidth = 100;
        public GroupTrainingBookSessionPage()
        {
            InitializeComponent();

            // Only this constructor hides the tab bar here; the other constructor relies on the
            // call in OnAppearing.
            Shell.SetTabBarIsVisible(this, false);
        }

        public GroupTrainingBookSessionPage(LastTrainingSession obj)
        {
            InitializeComponent();
            this.lastTrainingSession = obj;
        }

        protected override void OnAppearing()
        {

            base.OnAppearing();
            Shell.SetTabBarIsVisible(this, false);

            var display = DeviceDisplay.MainDisplayInfo;
            var width = display.Width / display.Density;

            // For example, 1080 pixels at density 3 gives 360 units, so each column is about 51.4
            // wide and seven days fill the screen.
            columnWidth = width / 7;

            // Must run after columnWidth is set, because each CalendarDate copies the width when
            // it is created.
            FillCalendarDates();

            CalendarViewList.ItemsSource = list;
            selectedCalendarDate = DateTime.Now;
            // Matches on the short date string in the format FillCalendarDates stored, so today's
            // entry, the first in the list, is found.
            CalendarViewList.SelectedItem = list.FirstOrDefault(x => x.DayDateTime == selectedCalendarDate.ToShortDateString());
            lblSelectedDate.Text = CommonUtility.GetDisplayDate(selectedCalendarDate);
            FillSlotData();
        }

        private void OnCollectionViewSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Clearing the old IsSelected flag and setting the new one keeps a single day
            // highlighted. A cleared selection returns without reloading slots.
            CalendarDate previousSelection = e.PreviousSelection.FirstOrDefault() as CalendarDate;
            CalendarDate currentSelection = e.CurrentSelection.FirstOrDefault() as CalendarDate;
            // Tasks to update the view
            if (previousSelection != null)
            {
                previousSelection.IsSelected = false;
            }

            if (currentSelection != null)
            {
                currentSelection.IsSelected = true;
            }
            else
            {
                return;
            }

            // Parsing the stored short date gives midnight of that day, whereas OnAppearing used
            // the current time.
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
                ApiService serv = new ApiService();

                // A null TrainerId is sent as -1.
                var result = await serv.GetAllGroupSlotsForDay(selectedCalendarDate, lastTrainingSession.TrainerId ?? -1);

                ShowLoading(false);

                if (result != null)
                {
                    SlotList.ItemsSource = result.SlotList;
                    trainingSlotList = result.SlotList;

                    // An empty list is still bound and kept, and the no-record label is shown.
                    if (result.SlotList.Count() == 0)
                    {
                        lblNoRecordFound.IsVisible = true;
                        return;
                    }
                }
                else
                {
                    lblNoRecordFound.IsVisible = true;
                }


            }
            catch (Exception ex)
            {
                // Hides the loading overlay first so it does not stay over the error alert.
                ShowLoading(false);
                await Application.Current.MainPage.DisplayAlert("", ex.Message, "Ok");
            }
        }



        public void FillCalendarDates()
        {
            list.Clear();
            DateTime start = DateTime.Now;
            // The loop adds 30 entries, today through 29 days ahead.
            DateTime end = start.AddDays(30);

            while (start < end)
            {
                CalendarDate obj = new CalendarDate();
                obj.Day = start.Day;
                // Keeps the first three letters of the weekday in upper case, so Monday becomes
                // MON.
                obj.DayName = start.DayOfWeek.ToString().Substring(0, 3).ToUpper();
                obj.DayDateTime = start.ToShortDateString();
                obj.ColumnWidth = columnWidth;
                obj.TextColor = "#000000";
                obj.IsSelected = false;
                list.Add(obj);
                start = start.AddDays(1);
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
                ApiService serv = new ApiService();
                var button = sender as Button;

                // Each slot button carries its SlotId in CommandParameter.
                var selectedTrainingSlot = trainingSlotList.FirstOrDefault(x => x.SlotId == Convert.ToInt32(button.CommandParameter));

                if (selectedTrainingSlot != null)
                {
                    var ans = await DisplayAlert("", "Are you sure want to book session on \n" + CommonUtility.GetDisplayDate(selectedTrainingSlot.SlotStartTime) + " with " + selectedTrainingSlot.TrainerName, "Yes", "No");

                    if (ans == true)
                    {
                        ShowLoading(true);

                        // Falls back to -1 when no member id is stored. A null SessionId is also
                        // sent as -1.
                        var memberId = Preferences.Get("MemberId", -1L);
                        var result = await serv.AllocateSlotToMember(memberId, lastTrainingSession.SessionId ?? -1, Convert.ToInt32(button.CommandParameter));

                        ShowLoading(false);
                        if (result != null)
                        {
                            if (result.Success == true)
                            {
                                await Application.Current.MainPage.DisplayAlert("", result.Message, "Ok");
                                // Success returns to the previous page. A failure keeps the user
                                // here and shows the server's message.
                                await Navigation.PopAsync();
                                return;

                            }
                            else
                            {
                                await Application.Current.MainPage.DisplayAlert("", result.Message, "Ok");
                                return;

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
    }
}
