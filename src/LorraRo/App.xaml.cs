using System.Resources;
using System.Threading;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using LorraRo.Services;
using LorraRo.Views;
using System.Globalization;
using LorraRo.ViewModels;

namespace LorraRo
{
    public partial class App : Application
    {
        public static bool IsLoggedIn;

        public App()
        {
            InitializeComponent();
            DependencyService.Register<MockDataStore>();

            SetCultureToUSEnglish();

            MainPage = new LoginPage();
        }

        private void SetCultureToUSEnglish()
        {
            // Set the Default Thread Culture to en-US
            System.Globalization.CultureInfo.DefaultThreadCurrentCulture = new System.Globalization.CultureInfo("en-US");
        }

        protected override void OnStart()
        {
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
    }
}
