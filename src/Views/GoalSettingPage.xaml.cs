/*
 * Lets the member enter a monthly visit target, a current weight and a target weight, and keeps
 * each one as text in Xamarin.Essentials Preferences under its own Goal key. The constructor fills
 * the three entries from those keys, with empty text for a key that was never saved. The save
 * button writes the entries back and closes the page, so the next time the page is built it shows
 * what was saved. Title, labels and layout direction follow the LanguageSelected preference.
 */
using LorraRo.Services;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorraRo.Views
{
    // No backend call exists for goals: the member's goals are kept on the phone.
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GoalSettingPage : ContentPage
    {
        public GoalSettingPage()
        {
            InitializeComponent();
            SetLabels();
            txtTargetVisitsPerMonth.Text = Preferences.Get("GoalTargetVisitsPerMonth", "");
            txtCurrentWeight.Text = Preferences.Get("GoalCurrentWeight", "");
            txtTargetWeight.Text = Preferences.Get("GoalTargetWeight", "");
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            Shell.SetTabBarIsVisible(this, false);
            // Runs on every appearance as well as in the constructor, so a language change made
            // while this page was off screen is picked up.
            SetLabels();
        }

        private async void OnSaveGoal_Clicked(object sender, EventArgs e)
        {
            // No number check is made: whatever text each entry holds is stored as typed, and a
            // null Text is stored as an empty string.
            Preferences.Set("GoalTargetVisitsPerMonth", txtTargetVisitsPerMonth.Text ?? "");
            Preferences.Set("GoalCurrentWeight", txtCurrentWeight.Text ?? "");
            Preferences.Set("GoalTargetWeight", txtTargetWeight.Text ?? "");
            await Navigation.PopAsync();
        }

        public void SetLabels()
        {
            // Any saved language other than "en" selects the Arabic strings and right-to-left
            // layout. A missing preference counts as "en".
            if (Preferences.Get("LanguageSelected", "en") != "en")
            {
                FlowDirection = FlowDirection.RightToLeft;
                Title = LanguageUtility.GoalSettings_ar;
                lblMyGoal.Text = LanguageUtility.MyGoal_ar;
                lblTargetVisitsPerMonth.Text = LanguageUtility.TargetVisitsPerMonth_ar;
                lblCurrentWeight.Text = LanguageUtility.CurrentweightKgs_ar;
                lblTargetWeight.Text = LanguageUtility.TargetweightKgs_ar;
                btnSaveGoal.Text = LanguageUtility.Update_ar;
            }
            else
            {
                FlowDirection = FlowDirection.LeftToRight;
                Title = LanguageUtility.GoalSettings_en;
                lblMyGoal.Text = LanguageUtility.MyGoal_en;
                lblTargetVisitsPerMonth.Text = LanguageUtility.TargetVisitsPerMonth_en;
                lblCurrentWeight.Text = LanguageUtility.CurrentweightKgs_en;
                lblTargetWeight.Text = LanguageUtility.TargetweightKgs_en;
                btnSaveGoal.Text = LanguageUtility.Update_en;
            }
        }
    }
}
