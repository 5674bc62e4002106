/*
 * Shows a member's personal training page: the latest package with its trainer and remaining
 * sessions, upcoming and previous bookings in two switchable tabs, and trainer and package pickers
 * for buying more sessions. On each appearance, SetLabels applies localized text and then
 * InitialLoad fetches the page data from ApiService, fills the labels and lists, and sets the
 * model as BindingContext. InitialLoad stores the remaining count, last session and upcoming list
 * in fields, and the booking and cancel handlers read those fields. A successful cancellation
 * reloads the page data.
 */
using LorraRo.ResponseModels;
using LorraRo.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace LorraRo.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PersonalTrainingPage : ContentPage
	{
		/// <summary>
		/// Text for every upcoming item's cancel button. SetLabels overwrites it with the localized
		/// text and InitialLoad copies it onto each item, so SetLabels has to run before
		/// InitialLoad.
		/// </summary>
		public string CancelButtonText = "Cancel";
		/// <summary>
		/// Taken from the last session's TotalRemaining and set to zero when there is no last
		/// session; it decides whether booking is allowed.
		/// </summary>
		long remainingSession;
		LastTrainingSession lastTrainingSession;
		List<PersonalTrainingList> personalTrainingListUpcoming;
		public PersonalTrainingPage()
		{
			// SetLabels needs the XAML controls, so it can only run after InitializeComponent.
			InitializeComponent();

			SetLabels();
		}
		protected override void OnAppearing()
		{
			base.OnAppearing();
			Shell.SetTabBarIsVisible(this, false);
			this.Title = "Personal Training";

			SetLabels();

			// InitialLoad is async void and is not awaited, so the tab reset below runs before the
			// data arrives.
			InitialLoad();
			// Reopens on the upcoming list, but the tab underline styling set by the tap handlers
			// is left as it was.
			viewUpcoming.IsVisible = true;
			viewPrevious.IsVisible = false;
		}

		private async void OnViewBookedSessionClicked(object sender, EventArgs e)
		{
			await Navigation.PushAsync(new PersonalTrainingBookedSessionPage());
		}

		private async void OnBookSessionClicked(object sender, EventArgs e)
		{

			// A remaining count of 0 shows an alert instead of opening the booking page.
			if (remainingSession > 0)
			{
				await Navigation.PushAsync(new PersonalTrainingBookSessionPage(lastTrainingSession));
			}
			else
			{
				await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", "No session to book", "Ok");
			}
		}

		public async void InitialLoad()
		{
			try
			{
				// Hides the empty-list labels from an earlier load until the new lists are known.
				lblNoRecordFound1.IsVisible = false;
				lblNoRecordFound2.IsVisible = false;
				ShowLoading(true);
				ApiService apiServ = new ApiService();
				var model = await apiServ.GetPersonalTrainingPageInitialAsync();
				ShowLoading(false);
				if (model != null)
				{
					foreach (var trainer in model.TrainerList)
					{
						// Builds the display name from both parts, so FName "A" and LName "B" give
						// "A B".
						trainer.FullName = trainer.FName + " " + trainer.LName;
					}
					// GetValueOrDefault turns a null TotalRemaining into 0.
					if (model.LastTrainingSession != null)
						remainingSession = model.LastTrainingSession.TotalRemaining.GetValueOrDefault();
					else
						remainingSession = 0;
					lastTrainingSession = model.LastTrainingSession;
					lblSessionTrainerName.Text = model.LastTrainingSession?.TrainerName;
					lblSessionPackageName.Text = model.LastTrainingSession?.Description;
					// A remaining count of 3 is shown as "3 Session".
					lblSessionRemaining.Text = remainingSession.ToString() + " Session";
					personalTrainingListUpcoming = model.PersonalTrainingListUpcoming;
					foreach (var ptp in personalTrainingListUpcoming)
					{
						ptp.CancelButtonText = CancelButtonText;
					}
					PtPreviousList.ItemsSource = model.PersonalTrainingListPrevious;
					PtUpcomingList.ItemsSource = personalTrainingListUpcoming;
					// lblNoRecordFound1 belongs to the previous list and lblNoRecordFound2 to the
					// upcoming list; each shows only when its list is empty.
					if (model.PersonalTrainingListPrevious.Count() == 0)
					{
						lblNoRecordFound1.IsVisible = true;
					}
					if (model.PersonalTrainingListUpcoming.Count() == 0)
					{
						lblNoRecordFound2.IsVisible = true;
					}
					// Lets XAML bindings resolve against the loaded model.
					this.BindingContext = model;
				}
			}
			catch (Exception ex)
			{
				// Hides the spinner before showing the exception message, so a failed call does
				// not leave the overlay up.
				ShowLoading(false);
				await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", ex.Message, "Ok");
			}
		}
		public void ShowLoading(bool value)
		{
			// Turns the overlay and the activity indicator on or off together.
			LoadingForm.IsVisible = value;
			LoadingActivityIndicator.IsEnabled = value;
			LoadingActivityIndicator.IsRunning = value;
			LoadingActivityIndicator.IsVisible = value;
		}
		private void BuyPersonalTraining_Clicked(object sender, EventArgs e)
		{
			// Checks the trainer first and then the package; the first missing choice shows an
			// alert and stops navigation.
			if (pickerSelectTrainer.SelectedItem == null)
			{
				Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", "Please select trainer", "Ok");
				return;
			}
			if (pickerSelectPackage.SelectedItem == null)
			{
				Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", "Please select package", "Ok");
				return;
			}
			var model = new BuyTrainingSessionModel();
			// The as casts give null if the picker item is not of the expected type.
			model.SelectedTrainer = pickerSelectTrainer.SelectedItem as TrainerList;
			model.SelectedItem = pickerSelectPackage.SelectedItem as Item;
			this.Navigation.PushAsync(new PersonalTrainingBuyConfirmation(model));
		}

		public void OnUpcomingTapped(object sender, EventArgs e)
		{
			viewUpcoming.IsVisible = true;
			viewPrevious.IsVisible = false;

			lblPrevious.TextColor = Color.Black;
			lblPreviousLine.HeightRequest = 1;
			lblPreviousLine.BackgroundColor = Color.Gray;

			lblUpcoming.TextColor = Color.Gray;
			lblUpcomingLine.HeightRequest = 3;
			lblUpcomingLine.BackgroundColor = Color.Black;
		}
		public void OnPreviousTapped(object sender, EventArgs e)
		{
			viewUpcoming.IsVisible = false;
			viewPrevious.IsVisible = true;

			lblUpcoming.TextColor = Color.Black;
			lblUpcomingLine.HeightRequest = 1;
			lblUpcomingLine.BackgroundColor = Color.Gray;

			lblPrevious.TextColor = Color.Gray;
			lblPreviousLine.HeightRequest = 3;
			lblPreviousLine.BackgroundColor = Color.Black;
		}

		private async void btnBookingCancel_Clicked(object sender, EventArgs e)
		{
			try
			{
				ApiService service = new ApiService();
				var button = sender as Button;
				// The button's CommandParameter holds the slot id, which is converted to int and
				// matched against the loaded upcoming list; if nothing matches, nothing happens.
				var slot = personalTrainingListUpcoming.FirstOrDefault(x => x.SlotId == Convert.ToInt32(button.CommandParameter));
				if (slot != null)
				{
					if (await DisplayAlert("", "Are you sure want to cancel booking  \n with " + slot.Trainer + ".", "Yes", "No"))
					{
						ShowLoading(true);
						// MemberId comes from Preferences and defaults to -1 when not stored; a
						// null SlotId or Id is sent as -1.
						var result = await service.CancelPtBookingForMember(Preferences.Get("MemberId", -1L), slot.SlotId ?? -1, slot.Id ?? -1);
						ShowLoading(false);
						if (result != null)
						{
							if (result.Success.GetValueOrDefault())
							{
								await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", result.Message, "Ok");
								// Reloads so the remaining count and both lists reflect the
								// cancellation.
								InitialLoad();
							}
							else
							{
								await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", result.Message, "Ok");
							}
						}
						else
						{
							// A null response shows a generic message instead of the server's.
							await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", "Error Occured", "Ok");
						}

					}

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
			var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
			// Converts the pixel width to device-independent units: 1080 pixels at density 2.75
			// gives about 392.7.
			var displayWidth = mainDisplayInfo.Width / mainDisplayInfo.Density;
			pnlContainer.WidthRequest = displayWidth;
			// Any stored language other than "en" selects the _ar strings; a missing preference
			// defaults to "en".
			if (Preferences.Get("LanguageSelected", "en") != "en")
			{
				this.FlowDirection = FlowDirection.LeftToRight;
				Title = LanguageUtility.PersonalTraining_ar;
				lblBuyTrainingSession.Text = LanguageUtility.BuyTrainingSession_ar;
				lblSelectTrainer.Text = LanguageUtility.SelectedTrainer_ar;
				pickerSelectTrainer.Title = LanguageUtility.SelectTrainer_ar;
				lblSelectPackage.Text = LanguageUtility.SelectedPackage_ar;
				pickerSelectPackage.Title = LanguageUtility.SelectPackage_ar;
				btnBuyNowPersonalTraining.Text = LanguageUtility.Buy_ar;
				lblTrainingSession.Text = LanguageUtility.PersonalTrainingSession_ar;
				lblSessionTrainerNameHeading.Text = LanguageUtility.Trainers_ar;
				lblSessionPackageNameHeading.Text = LanguageUtility.Package_ar;
				lblSessionRemainingHeading.Text = LanguageUtility.Remaining_ar;
				lblUpcoming.Text = LanguageUtility.Upcoming_ar;
				lblPrevious.Text = LanguageUtility.Previous_ar;
				btnBookSession.Text = LanguageUtility.BookSession_ar;
				CancelButtonText = LanguageUtility.Cancel_ar;
				lblNoRecordFound1.Text = LanguageUtility.NoRecordsFound_ar;
				lblNoRecordFound2.Text = LanguageUtility.NoRecordsFound_ar;
			}
			else
			{
				this.FlowDirection = FlowDirection.LeftToRight;
				Title = LanguageUtility.PersonalTraining_en;
				lblBuyTrainingSession.Text = LanguageUtility.BuyTrainingSession_en;
				lblSelectTrainer.Text = LanguageUtility.SelectedTrainer_en;
				pickerSelectTrainer.Title = LanguageUtility.SelectTrainer_en;
				lblSelectPackage.Text = LanguageUtility.SelectedPackage_en;
				pickerSelectPackage.Title = LanguageUtility.SelectPackage_en;
				btnBuyNowPersonalTraining.Text = LanguageUtility.Buy_en;
				lblTrainingSession.Text = LanguageUtility.PersonalTrainingSession_en;
				lblSessionTrainerNameHeading.Text = LanguageUtility.Trainers_en;
				lblSessionPackageNameHeading.Text = LanguageUtility.Package_en;
				lblSessionRemainingHeading.Text = LanguageUtility.Remaining_en;
				lblUpcoming.Text = LanguageUtility.Upcoming_en;
				lblPrevious.Text = LanguageUtility.Previous_en;
				btnBookSession.Text = LanguageUtility.BookSession_en;
				CancelButtonText = LanguageUtility.Cancel_en;
				lblNoRecordFound1.Text = LanguageUtility.NoRecordsFound_en;
				lblNoRecordFound2.Text = LanguageUtility.NoRecordsFound_en;
			}
		}
	}

}
