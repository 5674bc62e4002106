/*
 * Sets up the application object and wires server translations into the app. The constructor
 * registers the Syncfusion license, tracks the app version, requests camera and storage
 * permissions, picks the UI culture from the saved language, sets a shared default style for
 * SfCalendar, subscribes to the "MappedTranslation" message, sets en-US as the default thread
 * culture and shows the login page. When the app starts and the device is online, OnStart fetches
 * static translations and sends them through that message to DashboardPage.MappedTranslation. The
 * subscription is made in the constructor, so it is in place before OnStart sends. Errors in the
 * constructor and lifecycle callbacks are caught rather than rethrown.
 */
using LorraRo.Helpers;
using LorraRo.Models;
using LorraRo.RequestModels;
using LorraRo.ResponseModels;
using LorraRo.Services;
using LorraRo.Views;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Microsoft.AppCenter;
using Syncfusion.SfCalendar.XForms;
using System.Globalization;

namespace LorraRo
{
    public partial class App : Xamarin.Forms.Application
    {
        /// <summary>
        /// Holds the message and stack trace of a constructor failure, and stays empty when setup
        /// succeeds.
        /// </summary>
        public static string UnCaughtException = string.Empty;
        public static bool IsLoggedIn;
        #region Constructor
        public App()
        {
            try
            {
                var result = LorraRo.Constants.SyncFusionLicense.Key;
                // Registered before InitializeComponent and before any Syncfusion control is
                // created, as Syncfusion licensing requires.
                Syncfusion.Licensing.SyncfusionLicenseProvider.RegisterLicense(result);
                Xamarin.Essentials.VersionTracking.Track();
                InitializeComponent();
                CheckPermissions();
                Xamarin.Forms.DataGrid.DataGridComponent.Init();
                // Chooses the UI culture from the stored language id, so it must run before the
                // first page is built.
                LoadApplicationPropertiesFromMemory();
                var DefaultCalendarStyle = new CalendarStyle();
                DefaultCalendarStyle.MonthLabelFormat = "MMMM dd, yyyy";
                DefaultCalendarStyle.SelectedMonthTextColor = Color.FromHex("#165C77");
                DefaultCalendarStyle.MonthHeaderSize = 35;
                DefaultCalendarStyle.MonthLabelFontColor = Color.FromHex("#4A4A4A");
                DefaultCalendarStyle.AmPmLabelFontColor = Color.FromHex("#4A4A4A");
                DefaultCalendarStyle.SelectedLabelColor = Color.White;
                DefaultCalendarStyle.AmPmLabelFormat = "MMMM yyyy";
                DefaultCalendarStyle.AmPmLabelSize = 50;
                DefaultCalendarStyle.MonthHeaderFontSize = 18;
                DefaultCalendarStyle.SelectionPressedBackgroundColor = Color.FromHex("#165C77");
                DefaultCalendarStyle.SelectionRadius = 8;
                DefaultCalendarStyle.SelectionPressedTextColor = Color.White;
                DefaultCalendarStyle.InactiveDatesTextColor = Color.Transparent;
                // Every calendar that uses the default style gets these colours, label formats and
                // sizes.
                SfCalendar.DefaultStyle = DefaultCalendarStyle;
                SfCalendar.DefaultHeaderHeight = 30;
            }
            catch (Exception ex)
            {
                // The failure is recorded, and InitializeComponent is called again so the XAML
                // resources are loaded when a later step was the one that failed.
                UnCaughtException = ex.Message + Environment.NewLine +
                ex.StackTrace;
                InitializeComponent();
            }
            // These steps are outside the try, so they run whether or not the setup above
            // succeeded.
            DependencyService.Register<MockDataStore>();
            // The handler calls MappedTranslation on the page passed as the sender, so whichever
            // DashboardPage is given to Send receives the list.
            MessagingCenter.Subscribe<DashboardPage, List<Translation>>(this, "MappedTranslation", (sender, translations) => sender.MappedTranslation(translations));

            SetCultureToUSEnglish();

            MainPage = new LoginPage();
        }

        /// <summary>
        /// Affects date and number formatting on threads that have no culture of their own. The UI
        /// language chosen in SetLanguageContent is set separately.
        /// </summary>
        private void SetCultureToUSEnglish()
        {
            // Set the Default Thread Culture to en-US
            System.Globalization.CultureInfo.DefaultThreadCurrentCulture = new System.Globalization.CultureInfo("en-US");
        }
        #endregion

        #region Public Property
        public static LanguageContent LanguageContent { get; private set; }
        #endregion Public Property

        #region Protected Methods

        /// <summary>
        /// The method is async void, so this try/catch is the only place its errors are handled. A
        /// failure in AppCenter, the connectivity check or the API call is swallowed, and the
        /// translations stay as they were.
        /// </summary>
        protected async override void OnStart()
        {
            try
            {
                AppCenter.Start();
                if (NetworkHelper.IsConnected)
                {
                    GetStaticTranslationsRequest request = new GetStaticTranslationsRequest();
                    var data = await ApiService.Current.GetStaticTranslations(request);
                    // A null or empty response sends nothing.
                    if (data.Response != null && data.Response.Count > 0)
                    {
                        // A new DashboardPage is created only to act as the message sender, and
                        // the constructor's handler runs MappedTranslation on it.
                        MessagingCenter.Send(new Views.DashboardPage(), "MappedTranslation", data.Response);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
            try
            {
                // Permissions are requested again each time the app resumes, not only at
                // construction.
                CheckPermissions();
                AppCenter.Start();
            }
            catch (Exception)
            {
            }
        }
        #region My Methods
        #region Load Properties

        private void LoadApplicationPropertiesFromMemory()
        {
            SetLanguageContent();
        }

        private void SetLanguageContent()
        {
            List<RadioButtonContent> Languages = new List<RadioButtonContent>();
            Languages.Add(new RadioButtonContent { Id = "en", Content = "English" });
            Languages.Add(new RadioButtonContent { Id = "ar", Content = "العربية" });
            Languages.Add(new RadioButtonContent { Id = "ch", Content = "中文" });

            LanguageContent = new LanguageContent()
            {
                Languages = Languages,
            };

            // Any stored id other than "ar", including "ch" or null, selects English. For example,
            // "ch" leads to the "en" culture.
            var lanid = ApplicationProperties.Instance.LanguageId;
            if (lanid != "ar")
                LocalizationResourceManager.Instance.SetCulture(new CultureInfo("en"));
            else
                LocalizationResourceManager.Instance.SetCulture(new CultureInfo("ar"));
        }

        public void CheckPermissions()
        {
            CameraHelpers Camerahelper = new CameraHelpers();
            Camerahelper.CameraPermission();
            // AudioRec //
            var permissions = DependencyService.Get<IPermissions>();
            permissions.WriteExternalStorage();
            // AudioRec //
        }
        #endregion

        #endregion
        #endregion
    }
}
