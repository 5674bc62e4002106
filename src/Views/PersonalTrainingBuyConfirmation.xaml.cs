/*
 * Shows a summary of a personal training purchase (trainer, package, price) and sets the page's
 * text to English or Arabic from a stored preference. The model constructor stores the model,
 * fills the summary fields from it, then sets the labels. The parameterless constructor only sets
 * the labels, leaving the summary fields unset.
 */
using LorraRo.Models;
using LorraRo.Services;
using LorraRo.ResponseModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using Xamarin.Essentials;

namespace LorraRo.Views {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PersonalTrainingBuyConfirmation : ContentPage {
        /// <summary>
        /// Assigned only by the model constructor, so it stays null on the parameterless path.
        /// </summary>
        BuyTrainingSessionModel _BuyTrainingSessionModel;
        public PersonalTrainingBuyConfirmation()
        {
            // InitializeComponent creates the named XAML controls, so it must run before SetLabels
            // touches them.
            InitializeComponent();
            SetLabels();
        }
        public PersonalTrainingBuyConfirmation(BuyTrainingSessionModel model) {
            InitializeComponent();
            _BuyTrainingSessionModel = model;
            FillData();
            SetLabels();
        }
        /// <summary>
        /// Requires the model, its SelectedTrainer and its SelectedItem to be non-null, or the
        /// first dereference throws.
        /// </summary>
        public void FillData() {
            txtSelectedTrainer.Text = _BuyTrainingSessionModel.SelectedTrainer.FullName;
            txtSelectedPackage.Text = _BuyTrainingSessionModel.SelectedItem.Description;
            txtPrice.Text = _BuyTrainingSessionModel.SelectedItem.PosPrice.ToString();
        }
        public void SetLabels() {
            // When no preference is stored this defaults to "en", and any other stored value takes
            // the Arabic branch.
            if (Preferences.Get("LanguageSelected", "en") == "en") {
                FlowDirection = FlowDirection.LeftToRight;
                lblBuyTrainingSession.Text = LanguageUtility.BuyTrainingSession_en;
                lblSelectedTrainer.Text = LanguageUtility.SelectedTrainer_en;
                lblSelectedPackage.Text = LanguageUtility.SelectedPackage_en;
                lblPrice.Text = LanguageUtility.Price_en;
                lblSelectCardType.Text = LanguageUtility.SelectCardType_en;
                pickerSelectCardType.Title = LanguageUtility.SelectCardType_en;
                btnProceedToPayment.Text = LanguageUtility.ProceedToPayment_en;
            } else {
                // Right-to-left mirrors the whole page's layout.
                FlowDirection = FlowDirection.RightToLeft;
                lblBuyTrainingSession.Text = LanguageUtility.BuyTrainingSession_ar;
                lblSelectedTrainer.Text = LanguageUtility.SelectedTrainer_ar;
                lblSelectedPackage.Text = LanguageUtility.SelectedPackage_ar;
                lblPrice.Text = LanguageUtility.Price_ar;
                lblSelectCardType.Text = LanguageUtility.SelectCardType_ar;
                pickerSelectCardType.Title = LanguageUtility.SelectCardType_ar;
                btnProceedToPayment.Text = LanguageUtility.ProceedToPayment_ar;
            }
        }
    }
}
