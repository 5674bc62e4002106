/*
 * Copies server-supplied texts into the English and Arabic members of LanguageUtility.
 * MappedTranslation walks the list once and compares each item's TranslationKey with a fixed set
 * of key strings. A match copies EnglishTranslation and ArabicTranslation into the matching _en
 * and _ar pair. App.OnStart delivers the list through the "MappedTranslation" message, which the
 * App constructor routes here, so these values change only after that fetch succeeds. Three
 * confirmation messages also turn a backslash followed by n into a real line break, and they keep
 * their old value when a translation is null.
 */
using Newtonsoft.Json;
using LorraRo.Constants;
using LorraRo.Helpers;
using LorraRo.Models;
using LorraRo.RequestModels;
using LorraRo.ResponseModels;
using LorraRo.Services;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorraRo.Views
{
    public partial class DashboardPage : ContentPage
    {
        /// <summary>
        /// Each item is tested against every key with separate if statements rather than else-if,
        /// so a matched item still runs the remaining comparisons. Because the keys are distinct
        /// strings, at most one branch fires per item. Unknown keys are ignored. When a key appears
        /// twice, the later item overwrites the earlier one. For example, given
        /// [Email,"E-mail","X"] then [Email,"Email","Y"], the result is Email_en = "Email" and
        /// Email_ar = "Y".
        /// </summary>
        public void MappedTranslation(List<Translation> translations)
        {
            // Any exception, such as from a null list or a null item, ends the loop at that point
            // and is swallowed. Assignments made for earlier items remain, and later items are
            // never applied.
            try
            {
                // Items are applied in list order, which matters only when a key repeats.
                foreach (var data in translations)
                {
                    // String == is an ordinal, case-sensitive comparison, so "email" or "Email "
                    // matches no branch and is dropped. A null translation is copied as null and
                    // replaces any existing text.
                    if (data.TranslationKey == "Email")
                    {
                        LanguageUtility.Email_en = data.EnglishTranslation;
                        LanguageUtility.Email_ar = data.ArabicTranslation;
                    }
                    // Only the exact key "Password" lands here; "NewPassword" and
                    // "ConfirmPassword" have their own branches further down.
                    if (data.TranslationKey == "Password")
                    {
                        LanguageUtility.Password_en = data.EnglishTranslation;
                        LanguageUtility.Password_ar = data.ArabicTranslation;
                    }
                    // In every branch the English and Arabic values of one item update together,
                    // so a single item cannot change only one language.
                    if (data.TranslationKey == "RememberMe")
                    {
                        LanguageUtility.RememberMe_en = data.EnglishTranslation;
                        LanguageUtility.RememberMe_ar = data.ArabicTranslation;
                    }
                    // An empty string from the server is stored as empty, not skipped, as in every
                    // plain branch.
                    if (data.TranslationKey == "ForgotPassword")
                    {
                        LanguageUtility.ForgotPassword_en = data.EnglishTranslation;
                        LanguageUtility.ForgotPassword_ar = data.ArabicTranslation;
                    }
                    // Whole-string equality means "Login" never fills the "Logout" pair, which has
                    // its own branch.
                    if (data.TranslationKey == "Login")
                    {
                        LanguageUtility.Login_en = data.EnglishTranslation;
                        LanguageUtility.Login_ar = data.ArabicTranslation;
                    }
                    // Separate from "Name", "FirstName" and "TrainerName", each of which is
                    // compared on its own.
                    if (data.TranslationKey == "Username")
                    {
                        LanguageUtility.Username_en = data.EnglishTranslation;
                        LanguageUtility.Username_ar = data.ArabicTranslation;
                    }
                    // Matching is not by prefix or suffix: "RegisteredEmail" fills only this pair
                    // and never the "Email" pair above.
                    if (data.TranslationKey == "RegisteredEmail")
                    {
                        LanguageUtility.RegisteredEmail_en = data.EnglishTranslation;
                        LanguageUtility.RegisteredEmail_ar = data.ArabicTranslation;
                    }
                    // "MobileNo" and "RegisteredMobileNo" map to separate pairs by the same
                    // exact-match rule.
                    if (data.TranslationKey == "MobileNo")
                    {
                        LanguageUtility.MobileNo_en = data.EnglishTranslation;
                        LanguageUtility.MobileNo_ar = data.ArabicTranslation;
                    }
                    if (data.TranslationKey == "RegisteredMobileNo")
                    {
                        LanguageUtility.RegisteredMobileNo_en = data.EnglishTranslation;
                        LanguageUtility.RegisteredMobileNo_ar = data.ArabicTranslation;
                    }
                    // Branch order carries no meaning, because no two branches test the same key.
                    if (data.TranslationKey == "Back")
                    {
                        LanguageUtility.Back_en = data.EnglishTranslation;
                        LanguageUtility.Back_ar = data.ArabicTranslation;
                    }
                    // Overwritten each time a "Recover" item appears in the list.
                    if (data.TranslationKey == "Recover")
                    {
                        LanguageUtility.Recover_en = data.EnglishTranslation;
                        LanguageUtility.Recover_ar = data.ArabicTranslation;
                    }
                    // NewPassword has its own pair and is not derived from the "Password" values.
                    if (data.TranslationKey == "NewPassword")
                    {
                        LanguageUtility.NewPassword_en = data.EnglishTranslation;
                        LanguageUtility.NewPassword_ar = data.ArabicTranslation;
                    }
                    // ConfirmPassword is set independently of NewPassword.
                    if (data.TranslationKey == "ConfirmPassword")
                    {
                        LanguageUtility.ConfirmPassword_en = data.EnglishTranslation;
                        LanguageUtility.ConfirmPassword_ar = data.ArabicTranslation;
                    }
                    // A null EnglishTranslation clears Reset_en to null here, unlike the three
                    // message keys near the end, which keep their old text.
                    if (data.TranslationKey == "Reset")
                    {
                        LanguageUtility.Reset_en = data.EnglishTranslation;
                        LanguageUtility.Reset_ar = data.ArabicTranslation;
                    }
                    // A multi-word message copied verbatim. No escape handling is done here, so a
                    // backslash followed by n from the server stays as two characters.
                    if (data.TranslationKey == "PasswordResetSuccessfully")
                    {
                        LanguageUtility.PasswordResetSuccessfully_en = data.EnglishTranslation;
                        LanguageUtility.PasswordResetSuccessfully_ar = data.ArabicTranslation;
                    }
                    // Same verbatim copy as the message above.
                    if (data.TranslationKey == "PasswordAndConfirmPasswordNotSame")
                    {
                        LanguageUtility.PasswordAndConfirmPasswordNotSame_en = data.EnglishTranslation;
                        LanguageUtility.PasswordAndConfirmPasswordNotSame_ar = data.ArabicTranslation;
                    }
                    // The key must be "Ok" with this exact casing; "OK" falls through every
                    // branch.
                    if (data.TranslationKey == "Ok")
                    {
                        LanguageUtility.Ok_en = data.EnglishTranslation;
                        LanguageUtility.Ok_ar = data.ArabicTranslation;
                    }
                    // Copied as received, with no trimming or formatting.
                    if (data.TranslationKey == "InvalidUsernameOrPassword")
                    {
                        LanguageUtility.InvalidUsernameOrPassword_en = data.EnglishTranslation;
                        LanguageUtility.InvalidUsernameOrPassword_ar = data.ArabicTranslation;
                    }
                    // Only the keys listed here are recognised. A new server key needs its own
                    // branch and matching LanguageUtility members before its text reaches the app.
                    if (data.TranslationKey == "Dashboard")
                    {
                        LanguageUtility.Dashboard_en = data.EnglishTranslation;
                        LanguageUtility.Dashboard_ar = data.ArabicTranslation;
                    }
                    // Written whenever the key appears, even when the text is unchanged.
                    if (data.TranslationKey == "FitTracker")
                    {
                        LanguageUtility.FitTracker_en = data.EnglishTranslation;
                        LanguageUtility.FitTracker_ar = data.ArabicTranslation;
                    }
                    // Exact "Request" only; "RequestPincode", "MyRequest" and
                    // "CancellationRequest" each have their own branch.
                    if (data.TranslationKey == "Request")
                    {
                        LanguageUtility.Request_en = data.EnglishTranslation;
                        LanguageUtility.Request_ar = data.ArabicTranslation;
                    }
                    if (data.TranslationKey == "ReferFriend")
                    {
                        LanguageUtility.ReferFriend_en = data.EnglishTranslation;
                        LanguageUtility.ReferFriend_ar = data.ArabicTranslation;
                    }
                    // As everywhere, the last matching item in the list decides the final text.
                    if (data.TranslationKey == "MyProfile")
                    {
                        LanguageUtility.MyProfile_en = data.EnglishTranslation;
                        LanguageUtility.MyProfile_ar = data.ArabicTranslation;
                    }
                    // Compared as a whole string, so it cannot collide with longer keys that start
                    // with the same letters.
                    if (data.TranslationKey == "Hey")
                    {
                        LanguageUtility.Hey_en = data.EnglishTranslation;
                        LanguageUtility.Hey_ar = data.ArabicTranslation;
                    }
                    // Distinct from "EditProfileDetail", which has its own pair.
                    if (data.TranslationKey == "PersonalDetail")
                    {
                        LanguageUtility.PersonalDetail_en = data.EnglishTranslation;
                        LanguageUtility.PersonalDetail_ar = data.ArabicTranslation;
                    }
                    // Matched only as the whole string "RequestPincode", never through the
                    // "Request" branch.
                    if (data.TranslationKey == "RequestPincode")
                    {
                        LanguageUtility.RequestPincode_en = data.EnglishTranslation;
                        LanguageUtility.RequestPincode_ar = data.ArabicTranslation;
                    }
                    // CreditCardDetails, CreditCardNumber, CardNumber and MyCard are four keys,
                    // each with its own pair.
                    if (data.TranslationKey == "CreditCardDetails")
                    {
                        LanguageUtility.CreditCardDetails_en = data.EnglishTranslation;
                        LanguageUtility.CreditCardDetails_ar = data.ArabicTranslation;
                    }
                    if (data.TranslationKey == "MyCard")
                    {
                        LanguageUtility.MyCard_en = data.EnglishTranslation;
                        LanguageUtility.MyCard_ar = data.ArabicTranslation;
                    }
                    // "EditProfileDetail" does not match here.
                    if (data.TranslationKey == "Edit")
                    {
                        LanguageUtility.Edit_en = data.EnglishTranslation;
                        LanguageUtility.Edit_ar = data.ArabicTranslation;
                    }
                    // Copied as text, with no number formatting.
                    if (data.TranslationKey == "MembershipNumber")
                    {
                        LanguageUtility.MembershipNumber_en = data.EnglishTranslation;
                        LanguageUtility.MembershipNumber_ar = data.ArabicTranslation;
                    }
                    if (data.TranslationKey == "Gender")
                    {
                        LanguageUtility.Gender_en = data.EnglishTranslation;
                        LanguageUtility.Gender_ar = data.ArabicTranslation;
                    }
                    // "EmailId" is a different string from "Email", so the two pairs can hold
                    // different texts.
                    if (data.TranslationKey == "EmailId")
                    {
                        LanguageUtility.EmailId_en = data.EnglishTranslation;
                        LanguageUtility.EmailId_ar = data.ArabicTranslation;
                    }
                    // Only the text is stored here; no date value is involved.
                    if (data.TranslationKey == "DateOfBirth")
                    {
                        LanguageUtility.DateOfBirth_en = data.EnglishTranslation;
                        LanguageUtility.DateOfBirth_ar = data.ArabicTranslation;
                    }
                    if (data.TranslationKey == "Address")
                    {
                        LanguageUtility.Address_en = data.EnglishTranslation;
                        LanguageUtility.Address_ar = data.ArabicTranslation;
                    }
                    if (data.TranslationKey == "Nationality")
                    {
                        LanguageUtility.Nationality_en = data.EnglishTranslation;
                        LanguageUtility.Nationality_ar = data.ArabicTranslation;
                    }
                    // Independent of both the "Edit" and "PersonalDetail" pairs.
                    if (data.TranslationKey == "EditProfileDetail")
                    {
                        LanguageUtility.EditProfileDetail_en = data.EnglishTranslation;
                        LanguageUtility.EditProfileDetail_ar = data.ArabicTranslation;
                    }
                    // FirstName, LastName and NickName each have separate branches and separate
                    // pairs.
                    if (data.TranslationKey == "FirstName")
                    {
                        LanguageUtility.FirstName_en = data.EnglishTranslation;
                        LanguageUtility.FirstName_ar = data.ArabicTranslation;
                    }
                    if (data.TranslationKey == "LastName")
                    {
                        LanguageUtility.LastName_en = data.EnglishTranslation;
                        LanguageUtility.LastName_ar = data.ArabicTranslation;
                    }
                    if (data.TranslationKey == "NickName")
                    {
                        LanguageUtility.NickName_en = data.EnglishTranslation;
                        LanguageUtility.NickName_ar = data.ArabicTranslation;
                    }
                    // CountryCode and AreaCode are text pairs like the rest; nothing here parses
                    // or checks codes.
                    if (data.TranslationKey == "CountryCode")
                    {
                        LanguageUtility.CountryCode_en = data.EnglishTranslation;
                        LanguageUtility.CountryCode_ar = data.ArabicTranslation;
                    }
                    if (data.TranslationKey == "AreaCode")
                    {
                        LanguageUtility.AreaCode_en = data.EnglishTranslation;
                        LanguageUtility.AreaCode_ar = data.ArabicTranslation;
                    }
                    if (data.TranslationKey == "Update")
                    {
                        LanguageUtility.Update_en = data.EnglishTranslation;
                        LanguageUtility.Update_ar = data.ArabicTranslation;
                    }
                    // Distinct from "RequestPincode".
                    if (data.TranslationKey == "SendPin")
                    {
                        LanguageUtility.SendPin_en = data.EnglishTranslation;
                        LanguageUtility.SendPin_ar = data.ArabicTranslation;
                    }
                    // Exact "Name" only; "FirstName", "NameOnCard", "TrainerName" and
                    // "FriendsName" never reach this branch.
                    if (data.TranslationKey == "Name")
                    {
                        LanguageUtility.Name_en = data.EnglishTranslation;
                        LanguageUtility.Name_ar = data.ArabicTranslation;
                    }
                    if (data.TranslationKey == "CreditCardNumber")
                    {
                        LanguageUtility.CreditCardNumber_en = data.EnglishTranslation;
                        LanguageUtility.CreditCardNumber_ar = data.ArabicTranslation;
                    }
                    // "SelectCardType" is matched separately further down.
                    if (data.TranslationKey == "CardType")
                    {
                        LanguageUtility.CardType_en = data.EnglishTranslation;
                        LanguageUtility.CardType_ar = data.ArabicTranslation;
                    }
                    if (data.TranslationKey == "Information")
                    {
                        LanguageUtility.Information_en = data.EnglishTranslation;
                        LanguageUtility.Information_ar = data.ArabicTranslation;
                    }
                    // The longest plain key, still copied verbatim with no newline conversion.
                    if (data.TranslationKey == "PleaseContactTheClubToChangeTheCardInformation")
                    {
                        LanguageUtility.PleaseContactTheClubToChangeTheCardInformation_en = data.EnglishTranslation;
                        LanguageUtility.PleaseContactTheClubToChangeTheCardInformation_ar = data.ArabicTranslation;
                    }
                    // Left untouched when no item carries this key, so the member keeps whatever
                    // value it held before.
                    if (data.TranslationKey == "MyHost")
                    {
                        LanguageUtility.MyHost_en = data.EnglishTranslation;
                        LanguageUtility.MyHost_ar = data.ArabicTranslation;
                    }
                    if (data.TranslationKey == "LastGymAccess")
                    {
                        LanguageUtility.LastGymAccess_en = data.EnglishTranslation;
                        LanguageUtility.LastGymAccess_ar = data.ArabicTranslation;
                    }
                    if (data.TranslationKey == "MoreVisits")
                    {
                        LanguageUtility.MoreVisits_en = data.EnglishTranslation;
                        LanguageUtility.MoreVisits_ar = data.ArabicTranslation;
                    }
                    // PersonalTrainingSession and PersonalTraining are two different exact keys,
                    // and neither is matched as a prefix of the other.
                    if (data.TranslationKey == "PersonalTrainingSession")
                    {
                        LanguageUtility.PersonalTrainingSession_en = data.EnglishTranslation;
                        LanguageUtility.PersonalTrainingSession_ar = data.ArabicTranslation;
                    }
                    if (data.TranslationKey == "PersonalTraining")
                    {
                        LanguageUtility.PersonalTraining_en = data.EnglishTranslation;
                        LanguageUtility.PersonalTraining_ar = data.ArabicTranslation;
                    }
                    // Separate from the bare "Request" key.
                    if (data.TranslationKey == "MyRequest")
                    {
                        LanguageUtility.MyRequest_en = data.EnglishTranslation;
                        LanguageUtility.MyRequest_ar = data.ArabicTranslation;
                    }
                    // Pending and Actioned are independent pairs, so setting one leaves the other
                    // as it was.
                    if (data.TranslationKey == "Pending")
                    {
                        LanguageUtility.Pending_en = data.EnglishTranslation;
                        LanguageUtility.Pending_ar = data.ArabicTranslation;
                    }
                    if (data.TranslationKey == "Actioned")
                    {
                        LanguageUtility.Actioned_en = data.EnglishTranslation;
                        LanguageUtility.Actioned_ar = data.ArabicTranslation;
                    }
                    if (data.TranslationKey == "TrainerName")
                    {
                        LanguageUtility.TrainerName_en = data.EnglishTranslation;
                        LanguageUtility.TrainerName_ar = data.ArabicTranslation;
                    }
                    // Kept at its previous value if the server omits this key.
                    if (data.TranslationKey == "WeightTracker")
                    {
                        LanguageUtility.WeightTracker_en = data.EnglishTranslation;
                        LanguageUtility.WeightTracker_ar = data.ArabicTranslation;
                    }
                    // Exact "Kgs" only. Keys such as "CurrentweightKgs" and "WeightKgs" end the
                    // same way but are matched by their own branches.
                    if (data.TranslationKey == "Kgs")
                    {
                        LanguageUtility.Kgs_en = data.EnglishTranslation;
                        LanguageUtility.Kgs_ar = data.ArabicTranslation;
                    }
                    // Casing matters: "TargetWeight" here and "TargetweightKgs" below differ in
                    // the case of w as well as in the suffix.
                    if (data.TranslationKey == "TargetWeight")
                    {
                        LanguageUtility.TargetWeight_en = data.EnglishTranslation;
                        LanguageUtility.TargetWeight_ar = data.ArabicTranslation;
                    }
                    // Separate from "WeightToLose".
                    if (data.TranslationKey == "ToLose")
                    {
                        LanguageUtility.ToLose_en = data.EnglishTranslation;
                        LanguageUtility.ToLose_ar = data.ArabicTranslation;
                    }
                    // Distinct from "GoalSettings".
                    if (data.TranslationKey == "Settings")
                    {
                        LanguageUtility.Settings_en = data.EnglishTranslation;
                        LanguageUtility.Settings_ar = data.ArabicTranslation;
                    }
                    // Not affected by the "Login" branch.
                    if (data.TranslationKey == "Logout")
                    {
                        LanguageUtility.Logout_en = data.EnglishTranslation;
                        LanguageUtility.Logout_ar = data.ArabicTranslation;
                    }
                    // FriendsName, FriendsEmail and FriendsMobile are three separate pairs, each
                    // keyed exactly.
                    if (data.TranslationKey == "FriendsName")
                    {
                        LanguageUtility.FriendsName_en = data.EnglishTranslation;
                        LanguageUtility.FriendsName_ar = data.ArabicTranslation;
                    }
                    if (data.TranslationKey == "FriendsEmail")
                    {
                        LanguageUtility.FriendsEmail_en = data.EnglishTranslation;
                        LanguageUtility.FriendsEmail_ar = data.ArabicTranslation;
                    }
                    if (data.TranslationKey == "FriendsMobile")
                    {
                        LanguageUtility.FriendsMobile_en = data.EnglishTranslation;
                        LanguageUtility.FriendsMobile_ar = data.ArabicTranslation;
                    }
                    if (data.TranslationKey == "Submit")
                    {
                        LanguageUtility.Submit_en = data.EnglishTranslation;
                        LanguageUtility.Submit_ar = data.ArabicTranslation;
                    }
                    if (data.TranslationKey == "Referrals")
                    {
                        LanguageUtility.Referrals_en = data.EnglishTranslation;
                        LanguageUtility.Referrals_ar = data.ArabicTranslation;
                    }
                    // Text only; no date is stored.
                    if (data.TranslationKey == "DateReferred")
                    {
                        LanguageUtility.DateReferred_en = data.EnglishTranslation;
                        LanguageUtility.DateReferred_ar = data.ArabicTranslation;
                    }
                    if (data.TranslationKey == "Joined")
                    {
                        LanguageUtility.Joined_en = data.EnglishTranslation;
                        LanguageUtility.Joined_ar = data.ArabicTranslation;
                    }
                    // Separate from the "Feedback" key below.
                    if (data.TranslationKey == "SendFeedback")
                    {
                        LanguageUtility.SendFeedback_en = data.EnglishTranslation;
                        LanguageUtility.SendFeedback_ar = data.ArabicTranslation;
                    }
                    // Exact "SelectType"; the bare "Select" key has its own branch.
                    if (data.TranslationKey == "SelectType")
                    {
                        LanguageUtility.SelectType_en = data.EnglishTranslation;
                        LanguageUtility.SelectType_ar = data.ArabicTranslation;
                    }
                    // Feedback, Suggestion and Complaint are three separate pairs.
                    if (data.TranslationKey == "Feedback")
                    {
                        LanguageUtility.Feedback_en = data.EnglishTranslation;
                        LanguageUtility.Feedback_ar = data.ArabicTranslation;
                    }
                    if (data.TranslationKey == "Suggestion")
                    {
                        LanguageUtility.Suggestion_en = data.EnglishTranslation;
                        LanguageUtility.Suggestion_ar = data.ArabicTranslation;
                    }
                    if (data.TranslationKey == "Complaint")
                    {
                        LanguageUtility.Complaint_en = data.EnglishTranslation;
                        LanguageUtility.Complaint_ar = data.ArabicTranslation;
                    }
                    if (data.TranslationKey == "Subject")
                    {
                        LanguageUtility.Subject_en = data.EnglishTranslation;
                        LanguageUtility.Subject_ar = data.ArabicTranslation;
                    }
                    // Copied verbatim, unlike the ConfirmationMessage keys near the end, which
                    // convert escaped newlines.
                    if (data.TranslationKey == "Message")
                    {
                        LanguageUtility.Message_en = data.EnglishTranslation;
                        LanguageUtility.Message_ar = data.ArabicTranslation;
                    }
                    // Not matched by "Cancel" or "Request", because equality is on the whole key.
                    if (data.TranslationKey == "CancellationRequest")
                    {
                        LanguageUtility.CancellationRequest_en = data.EnglishTranslation;
                        LanguageUtility.CancellationRequest_ar = data.ArabicTranslation;
                    }
                    if (data.TranslationKey == "FromDate")
                    {
                        LanguageUtility.FromDate_en = data.EnglishTranslation;
                        LanguageUtility.FromDate_ar = data.ArabicTranslation;
                    }
                    // The possible reasons follow as separate keys below.
                    if (data.TranslationKey == "Reason")
                    {
                        LanguageUtility.Reason_en = data.EnglishTranslation;
                        LanguageUtility.Reason_ar = data.ArabicTranslation;
                    }
                    if (data.TranslationKey == "Other")
                    {
                        LanguageUtility.Other_en = data.EnglishTranslation;
                        LanguageUtility.Other_ar = data.ArabicTranslation;
                    }
                    // MovedHome, MedicalReason, NoTimeToTrain, NotGettingResults,
                    // NotHappyWithGymFacilities and MoveJobLocation each fill their own pair.
                    // Adding a reason means adding a branch.
                    if (data.TranslationKey == "MovedHome")
                    {
                        LanguageUtility.MovedHome_en = data.EnglishTranslation;
                        LanguageUtility.MovedHome_ar = data.ArabicTranslation;
                    }
                    if (data.TranslationKey == "MedicalReason")
                    {
                        LanguageUtility.MedicalReason_en = data.EnglishTranslation;
                        LanguageUtility.MedicalReason_ar = data.ArabicTranslation;
                    }
                    if (data.TranslationKey == "NoTimeToTrain")
                    {
                        LanguageUtility.NoTimeToTrain_en = data.EnglishTranslation;
                        LanguageUtility.NoTimeToTrain_ar = data.ArabicTranslation;
                    }
                    // Starts with "No" but never matches the "No" key, since a match needs the
                    // whole string.
                    if (data.TranslationKey == "NotGettingResults")
                    {
                        LanguageUtility.NotGettingResults_en = data.EnglishTranslation;
                        LanguageUtility.NotGettingResults_ar = data.ArabicTranslation;
                    }
                    if (data.TranslationKey == "NotHappyWithGymFacilities")
                    {
                        LanguageUtility.NotHappyWithGymFacilities_en = data.EnglishTranslation;
                        LanguageUtility.NotHappyWithGymFacilities_ar = data.ArabicTranslation;
                    }
                    if (data.TranslationKey == "MoveJobLocation")
                    {
                        LanguageUtility.MoveJobLocation_en = data.EnglishTranslation;
                        LanguageUtility.MoveJobLocation_ar = data.ArabicTranslation;
                    }
                    if (data.TranslationKey == "Remarks")
                    {
                        LanguageUtility.Remarks_en = data.EnglishTranslation;
                        LanguageUtility.Remarks_ar = data.ArabicTranslation;
                    }
                    if (data.TranslationKey == "GroupTraining")
                    {
                        LanguageUtility.GroupTraining_en = data.EnglishTranslation;
                        LanguageUtility.GroupTraining_ar = data.ArabicTranslation;
                    }
                    // Exact "GXClass"; "BookGXClass", "PreviouslyBookedGXClass" and "GXClassList"
                    // each have their own branch.
                    if (data.TranslationKey == "GXClass")
                    {
                        LanguageUtility.GXClass_en = data.EnglishTranslation;
                        LanguageUtility.GXClass_ar = data.ArabicTranslation;
                    }
                    // Separate from "InbodyScore".
                    if (data.TranslationKey == "InbodyTracker")
                    {
                        LanguageUtility.InbodyTracker_en = data.EnglishTranslation;
                        LanguageUtility.InbodyTracker_ar = data.ArabicTranslation;
                    }
                    // The key is "Myzone" with this exact casing.
                    if (data.TranslationKey == "Myzone")
                    {
                        LanguageUtility.Myzone_en = data.EnglishTranslation;
                        LanguageUtility.Myzone_ar = data.ArabicTranslation;
                    }
                    if (data.TranslationKey == "GoalSettings")
                    {
                        LanguageUtility.GoalSettings_en = data.EnglishTranslation;
                        LanguageUtility.GoalSettings_ar = data.ArabicTranslation;
                    }
                    if (data.TranslationKey == "MyGoal")
                    {
                        LanguageUtility.MyGoal_en = data.EnglishTranslation;
                        LanguageUtility.MyGoal_ar = data.ArabicTranslation;
                    }
                    // Only the text is stored; no number is set here.
                    if (data.TranslationKey == "TargetVisitsPerMonth")
                    {
                        LanguageUtility.TargetVisitsPerMonth_en = data.EnglishTranslation;
                        LanguageUtility.TargetVisitsPerMonth_ar = data.ArabicTranslation;
                    }
                    // Uses a lower-case w, so "CurrentWeightKgs" from the server would not match.
                    if (data.TranslationKey == "CurrentweightKgs")
                    {
                        LanguageUtility.CurrentweightKgs_en = data.EnglishTranslation;
                        LanguageUtility.CurrentweightKgs_ar = data.ArabicTranslation;
                    }
                    // Also needs the lower-case w to match.
                    if (data.TranslationKey == "TargetweightKgs")
                    {
                        LanguageUtility.TargetweightKgs_en = data.EnglishTranslation;
                        LanguageUtility.TargetweightKgs_ar = data.ArabicTranslation;
                    }
                    if (data.TranslationKey == "BodyComposition")
                    {
                        LanguageUtility.BodyComposition_en = data.EnglishTranslation;
                        LanguageUtility.BodyComposition_ar = data.ArabicTranslation;
                    }
                    // Independent of the bare "Kgs" key.
                    if (data.TranslationKey == "WeightKgs")
                    {
                        LanguageUtility.WeightKgs_en = data.EnglishTranslation;
                        LanguageUtility.WeightKgs_ar = data.ArabicTranslation;
                    }
                    if (data.TranslationKey == "BodyFatMass")
                    {
                        LanguageUtility.BodyFatMass_en = data.EnglishTranslation;
                        LanguageUtility.BodyFatMass_ar = data.ArabicTranslation;
                    }
                    if (data.TranslationKey == "BodyMassIndex")
                    {
                        LanguageUtility.BodyMassIndex_en = data.EnglishTranslation;
                        LanguageUtility.BodyMassIndex_ar = data.ArabicTranslation;
                    }
                    if (data.TranslationKey == "PercentageBodyFat")
                    {
                        LanguageUtility.PercentageBodyFat_en = data.EnglishTranslation;
                        LanguageUtility.PercentageBodyFat_ar = data.ArabicTranslation;
                    }
                    if (data.TranslationKey == "InbodyScore")
                    {
                        LanguageUtility.InbodyScore_en = data.EnglishTranslation;
                        LanguageUtility.InbodyScore_ar = data.ArabicTranslation;
                    }
                    // Independent of the "ToLose" key.
                    if (data.TranslationKey == "WeightToLose")
                    {
                        LanguageUtility.WeightToLose_en = data.EnglishTranslation;
                        LanguageUtility.WeightToLose_ar = data.ArabicTranslation;
                    }
                    if (data.TranslationKey == "TestDate")
                    {
                        LanguageUtility.TestDate_en = data.EnglishTranslation;
                        LanguageUtility.TestDate_ar = data.ArabicTranslation;
                    }
                    // BookGXClass and BookClass are separate exact keys, and neither fills the
                    // "Book" pair.
                    if (data.TranslationKey == "BookGXClass")
                    {
                        LanguageUtility.BookGXClass_en = data.EnglishTranslation;
                        LanguageUtility.BookGXClass_ar = data.ArabicTranslation;
                    }
                    if (data.TranslationKey == "BookClass")
                    {
                        LanguageUtility.BookClass_en = data.EnglishTranslation;
                        LanguageUtility.BookClass_ar = data.ArabicTranslation;
                    }
                    if (data.TranslationKey == "PreviouslyBookedGXClass")
                    {
                        LanguageUtility.PreviouslyBookedGXClass_en = data.EnglishTranslation;
                        LanguageUtility.PreviouslyBookedGXClass_ar = data.ArabicTranslation;
                    }
                    if (data.TranslationKey == "Slots")
                    {
                        LanguageUtility.Slots_en = data.EnglishTranslation;
                        LanguageUtility.Slots_ar = data.ArabicTranslation;
                    }
                    if (data.TranslationKey == "SelectBookingDate")
                    {
                        LanguageUtility.SelectBookingDate_en = data.EnglishTranslation;
                        LanguageUtility.SelectBookingDate_ar = data.ArabicTranslation;
                    }
                    if (data.TranslationKey == "GXClassList")
                    {
                        LanguageUtility.GXClassList_en = data.EnglishTranslation;
                        LanguageUtility.GXClassList_ar = data.ArabicTranslation;
                    }
                    // SelectYourTrainer, SelectTrainer and SelectedTrainer are three different
                    // keys with three pairs.
                    if (data.TranslationKey == "SelectYourTrainer")
                    {
                        LanguageUtility.SelectYourTrainer_en = data.EnglishTranslation;
                        LanguageUtility.SelectYourTrainer_ar = data.ArabicTranslation;
                    }
                    if (data.TranslationKey == "SelectTrainer")
                    {
                        LanguageUtility.SelectTrainer_en = data.EnglishTranslation;
                        LanguageUtility.SelectTrainer_ar = data.ArabicTranslation;
                    }
                    // Matched only on the exact string "SelctGroupPT" as written; any other
                    // spelling falls through.
                    if (data.TranslationKey == "SelctGroupPT")
                    {
                        LanguageUtility.SelctGroupPT_en = data.EnglishTranslation;
                        LanguageUtility.SelctGroupPT_ar = data.ArabicTranslation;
                    }
                    // Separate from "BuyTrainingSession".
                    if (data.TranslationKey == "Buy")
                    {
                        LanguageUtility.Buy_en = data.EnglishTranslation;
                        LanguageUtility.Buy_ar = data.ArabicTranslation;
                    }
                    // NextTrainingSession and NextBookedSession are distinct keys.
                    if (data.TranslationKey == "NextTrainingSession")
                    {
                        LanguageUtility.NextTrainingSession_en = data.EnglishTranslation;
                        LanguageUtility.NextTrainingSession_ar = data.ArabicTranslation;
                    }
                    if (data.TranslationKey == "NextBookedSession")
                    {
                        LanguageUtility.NextBookedSession_en = data.EnglishTranslation;
                        LanguageUtility.NextBookedSession_ar = data.ArabicTranslation;
                    }
                    // Matched only on the exact string "NoSessionAavailable" as written.
                    if (data.TranslationKey == "NoSessionAavailable")
                    {
                        LanguageUtility.NoSessionAavailable_en = data.EnglishTranslation;
                        LanguageUtility.NoSessionAavailable_ar = data.ArabicTranslation;
                    }
                    if (data.TranslationKey == "MonthlyEvent")
                    {
                        LanguageUtility.MonthlyEvent_en = data.EnglishTranslation;
                        LanguageUtility.MonthlyEvent_ar = data.ArabicTranslation;
                    }
                    if (data.TranslationKey == "BuyTrainingSession")
                    {
                        LanguageUtility.BuyTrainingSession_en = data.EnglishTranslation;
                        LanguageUtility.BuyTrainingSession_ar = data.ArabicTranslation;
                    }
                    // SelectPackage differs from "SelectedPackage" by one letter, and each has its
                    // own branch.
                    if (data.TranslationKey == "SelectPackage")
                    {
                        LanguageUtility.SelectPackage_en = data.EnglishTranslation;
                        LanguageUtility.SelectPackage_ar = data.ArabicTranslation;
                    }
                    // Not filled by the bare "Book" key.
                    if (data.TranslationKey == "BookSession")
                    {
                        LanguageUtility.BookSession_en = data.EnglishTranslation;
                        LanguageUtility.BookSession_ar = data.ArabicTranslation;
                    }
                    if (data.TranslationKey == "SessionsLeft")
                    {
                        LanguageUtility.SessionsLeft_en = data.EnglishTranslation;
                        LanguageUtility.SessionsLeft_ar = data.ArabicTranslation;
                    }
                    // Separate from "Package".
                    if (data.TranslationKey == "TrainingPackage")
                    {
                        LanguageUtility.TrainingPackage_en = data.EnglishTranslation;
                        LanguageUtility.TrainingPackage_ar = data.ArabicTranslation;
                    }
                    // Exact "Book" only; the many keys that begin with Book are matched elsewhere.
                    if (data.TranslationKey == "Book")
                    {
                        LanguageUtility.Book_en = data.EnglishTranslation;
                        LanguageUtility.Book_ar = data.ArabicTranslation;
                    }
                    if (data.TranslationKey == "JoinNow")
                    {
                        LanguageUtility.JoinNow_en = data.EnglishTranslation;
                        LanguageUtility.JoinNow_ar = data.ArabicTranslation;
                    }
                    // "BookedSession" below is a separate pair.
                    if (data.TranslationKey == "SessionList")
                    {
                        LanguageUtility.SessionList_en = data.EnglishTranslation;
                        LanguageUtility.SessionList_ar = data.ArabicTranslation;
                    }
                    if (data.TranslationKey == "BookedSession")
                    {
                        LanguageUtility.BookedSession_en = data.EnglishTranslation;
                        LanguageUtility.BookedSession_ar = data.ArabicTranslation;
                    }
                    // Text only; no amount is stored.
                    if (data.TranslationKey == "Price")
                    {
                        LanguageUtility.Price_en = data.EnglishTranslation;
                        LanguageUtility.Price_ar = data.ArabicTranslation;
                    }
                    if (data.TranslationKey == "ProceedToPayment")
                    {
                        LanguageUtility.ProceedToPayment_en = data.EnglishTranslation;
                        LanguageUtility.ProceedToPayment_ar = data.ArabicTranslation;
                    }
                    if (data.TranslationKey == "SelectedTrainer")
                    {
                        LanguageUtility.SelectedTrainer_en = data.EnglishTranslation;
                        LanguageUtility.SelectedTrainer_ar = data.ArabicTranslation;
                    }
                    if (data.TranslationKey == "SelectedPackage")
                    {
                        LanguageUtility.SelectedPackage_en = data.EnglishTranslation;
                        LanguageUtility.SelectedPackage_ar = data.ArabicTranslation;
                    }
                    // Separate from the "CardType" pair.
                    if (data.TranslationKey == "SelectCardType")
                    {
                        LanguageUtility.SelectCardType_en = data.EnglishTranslation;
                        LanguageUtility.SelectCardType_ar = data.ArabicTranslation;
                    }
                    if (data.TranslationKey == "Plan")
                    {
                        LanguageUtility.Plan_en = data.EnglishTranslation;
                        LanguageUtility.Plan_ar = data.ArabicTranslation;
                    }
                    if (data.TranslationKey == "ExpiryDate")
                    {
                        LanguageUtility.ExpiryDate_en = data.EnglishTranslation;
                        LanguageUtility.ExpiryDate_ar = data.ArabicTranslation;
                    }
                    // Not reached by the "Name" branch.
                    if (data.TranslationKey == "NameOnCard")
                    {
                        LanguageUtility.NameOnCard_en = data.EnglishTranslation;
                        LanguageUtility.NameOnCard_ar = data.ArabicTranslation;
                    }
                    // Separate from "CreditCardNumber".
                    if (data.TranslationKey == "CardNumber")
                    {
                        LanguageUtility.CardNumber_en = data.EnglishTranslation;
                        LanguageUtility.CardNumber_ar = data.ArabicTranslation;
                    }
                    // Distinct from "TrainerName" and "SelectTrainer".
                    if (data.TranslationKey == "Trainers")
                    {
                        LanguageUtility.Trainers_en = data.EnglishTranslation;
                        LanguageUtility.Trainers_ar = data.ArabicTranslation;
                    }
                    // Exact "Package"; "SelectPackage", "SelectedPackage" and "TrainingPackage" do
                    // not match here.
                    if (data.TranslationKey == "Package")
                    {
                        LanguageUtility.Package_en = data.EnglishTranslation;
                        LanguageUtility.Package_ar = data.ArabicTranslation;
                    }
                    if (data.TranslationKey == "Remaining")
                    {
                        LanguageUtility.Remaining_en = data.EnglishTranslation;
                        LanguageUtility.Remaining_ar = data.ArabicTranslation;
                    }
                    // Upcoming and Previous are separate pairs.
                    if (data.TranslationKey == "Upcoming")
                    {
                        LanguageUtility.Upcoming_en = data.EnglishTranslation;
                        LanguageUtility.Upcoming_ar = data.ArabicTranslation;
                    }
                    if (data.TranslationKey == "Previous")
                    {
                        LanguageUtility.Previous_en = data.EnglishTranslation;
                        LanguageUtility.Previous_ar = data.ArabicTranslation;
                    }
                    // Exact "Cancel"; "CancellationRequest" has its own branch.
                    if (data.TranslationKey == "Cancel")
                    {
                        LanguageUtility.Cancel_en = data.EnglishTranslation;
                        LanguageUtility.Cancel_ar = data.ArabicTranslation;
                    }
                    // Exact "Select"; each key that starts with Select has its own branch.
                    if (data.TranslationKey == "Select")
                    {
                        LanguageUtility.Select_en = data.EnglishTranslation;
                        LanguageUtility.Select_ar = data.ArabicTranslation;
                    }
                    if (data.TranslationKey == "ViewBookings")
                    {
                        LanguageUtility.ViewBookings_en = data.EnglishTranslation;
                        LanguageUtility.ViewBookings_ar = data.ArabicTranslation;
                    }
                    // Yes and No are separate pairs.
                    if (data.TranslationKey == "Yes")
                    {
                        LanguageUtility.Yes_en = data.EnglishTranslation;
                        LanguageUtility.Yes_ar = data.ArabicTranslation;
                    }
                    // Exact "No"; longer keys such as "NoRecordsFound" and "NoTimeToTrain" are not
                    // caught here.
                    if (data.TranslationKey == "No")
                    {
                        LanguageUtility.No_en = data.EnglishTranslation;
                        LanguageUtility.No_ar = data.ArabicTranslation;
                    }
                    // Unlike the plain branches, every backslash-and-n pair in the server text
                    // becomes a real newline, and ?? keeps the current value when a translation is
                    // null. For example, "Book?" then backslash, n, "Sure" becomes two lines,
                    // "Book?" and "Sure".
                    if (data.TranslationKey == "BookClassConfirmationMessage")
                    {
                        // English and Arabic are null-checked separately, so one language can
                        // update while the other keeps its previous text.
                        LanguageUtility.BookClassConfirmationMessage_en = data.EnglishTranslation?.Replace("\\n", "\n") ?? LanguageUtility.BookClassConfirmationMessage_en;
                        LanguageUtility.BookClassConfirmationMessage_ar = data.ArabicTranslation?.Replace("\\n", "\n") ?? LanguageUtility.BookClassConfirmationMessage_ar;
                    }
                    // Same newline conversion and null fallback as the previous message.
                    if (data.TranslationKey == "BookClassWithSpotConfirmationMessage")
                    {
                        LanguageUtility.BookClassWithSpotConfirmationMessage_en = data.EnglishTranslation?.Replace("\\n", "\n") ?? LanguageUtility.BookClassWithSpotConfirmationMessage_en;
                        LanguageUtility.BookClassWithSpotConfirmationMessage_ar = data.ArabicTranslation?.Replace("\\n", "\n") ?? LanguageUtility.BookClassWithSpotConfirmationMessage_ar;
                    }
                    // Same conversion and fallback. An empty string is not null, so it still
                    // replaces the old text.
                    if (data.TranslationKey == "SpotAlreadyBooked")
                    {
                        LanguageUtility.SpotAlreadyBooked_en = data.EnglishTranslation?.Replace("\\n", "\n") ?? LanguageUtility.SpotAlreadyBooked_en;
                        LanguageUtility.SpotAlreadyBooked_ar = data.ArabicTranslation?.Replace("\\n", "\n") ?? LanguageUtility.SpotAlreadyBooked_ar;
                    }
                    // Copied verbatim with no newline conversion.
                    if (data.TranslationKey == "Classes")
                    {
                        LanguageUtility.Classes_en = data.EnglishTranslation;
                        LanguageUtility.Classes_ar = data.ArabicTranslation;
                    }
                    // The "No" branch above does not fire for this key.
                    if (data.TranslationKey == "NoRecordsFound")
                    {
                        LanguageUtility.NoRecordsFound_en = data.EnglishTranslation;
                        LanguageUtility.NoRecordsFound_ar = data.ArabicTranslation;
                    }
                    // The last key checked; after it the loop moves on to the next item.
                    if (data.TranslationKey == "Home")
                    {
                        LanguageUtility.Home_en = data.EnglishTranslation;
                        LanguageUtility.Home_ar = data.ArabicTranslation;
                    }
                }
            }
            catch (Exception) { }
        }
    }
}
