/*
 * Shows one trainer's profile: the constructor copies the name, image, email and profile text of a
 * TrainerDetail into the page's XAML controls and title, after InitializeComponent has created
 * them, and lays the page out right-to-left whenever the saved language is anything but "en". Each
 * time the page appears it hides the Shell tab bar.
 */
using LorraRo.ResponseModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorraRo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TrainerProfileDetailPage : ContentPage
    {
        public TrainerProfileDetailPage(TrainerDetail trainerDetail)
        {
            InitializeComponent();
            Title = trainerDetail.TrainerName;
            imgTrainer.Source = trainerDetail.UserImage;
            lblTrainerName.Text = trainerDetail.TrainerName;
            lblTrainerEmail.Text = trainerDetail.Email;
            lblTrainerProfile.Text = trainerDetail.TrainerProfile;
            FlowDirection = Preferences.Get("LanguageSelected", "en") != "en" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            Shell.SetTabBarIsVisible(this, false);
        }
    }
}
