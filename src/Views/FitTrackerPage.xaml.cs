/*
 * Code-behind for a Xamarin.Forms page that fills a carousel with image URLs, sizes the carousel
 * from the screen width, sets the page title each time the page appears, and pushes other pages
 * onto the navigation stack from tap handlers.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace LorraRo.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class FitTrackerPage : ContentPage
	{
		public FitTrackerPage()
		{
			// The display info is read here so the carousel height can be set after
			// InitializeComponent creates SliderCarouselView.
			var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
			InitializeComponent();

			List<string> items = new List<string>();
			items.Add("https://gallery.example:785/Uploads/Gallery/gallery_202062159738880068.jpg");
			items.Add("https://gallery.example:785/Uploads/Gallery/gallery_202062159738880068.jpg");
			items.Add("https://gallery.example:785/Uploads/Gallery/gallery_202062159738880068.jpg");

			SliderCarouselView.ItemsSource = items;
			// Width is in pixels and dividing by Density gives device-independent units, e.g. 1080
			// px at density 3: 1080 / 1.612 ≈ 670, then / 3 ≈ 223.
			SliderCarouselView.HeightRequest = (mainDisplayInfo.Width / 1.612) / mainDisplayInfo.Density;
		}
		protected override void OnAppearing()
		{
			base.OnAppearing();
			Title = "Fit Tracker";
		}

		// Personal Training
		async void OnPersonalTrainingButtonTapped(object sender, EventArgs e)
		{
			// PushAsync needs this page to be hosted inside a NavigationPage.
			await Navigation.PushAsync(new PersonalTrainingPage());
		}

		// Group Training
		async void OnGroupTrainingButtonTapped(object sender, EventArgs e)
		{
			await Navigation.PushAsync(new GroupTrainingPage());
		}

		// Gx Class
		async void OnGxClassButtonTapped(object sender, EventArgs e)
		{
			await Navigation.PushAsync(new GxClassPage());
		}

		// Inbody Tracking
		async void OnInbodyButtonTapped(object sender, EventArgs e)
		{

		}

		// My Zone
		async void OnMyzoneButtonTapped(object sender, EventArgs e)
		{
			await Navigation.PushAsync(new PersonalTrainingPage());
		}

		// Goal Setting
		async void OnGoalSettingButtonTapped(object sender, EventArgs e)
		{
			await Navigation.PushAsync(new GoalSettingPage());
		}
	}
}
