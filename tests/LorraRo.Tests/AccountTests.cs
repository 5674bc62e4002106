/*
 * Drives the app's account flows end to end through a Member test harness: the Login page at
 * start, the language switch and whether it is kept, login and its refusals, automatic login from
 * a kept token, the server out of reach, logout, the two-page forgot-password flow, and
 * translations from the server. Each test creates its own Member in a using block, so it is
 * disposed when the test ends. Tests that restart the app pass one temporary preferences file to
 * both the first Member and Restart, so kept settings carry over.
 */
using LorraRo.Services;
using LorraRo.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace LorraRo.Tests;

/// <summary>Start, language, login, staying logged in, forgot password, translations, logout.</summary>
public class AccountTests
{
    /// <summary>
    /// Builds a unique JSON path in the temp folder from a fresh GUID in "N" form, so tests that
    /// keep preferences never read each other's file.
    /// </summary>
    static string TempPrefs() => Path.Combine(Path.GetTempPath(), "lorraro-prefs-" + Guid.NewGuid().ToString("N") + ".json");

    [Fact]
    public void Start_OpensLoginPage()
    {
        using var m = new Member();
        m.On<LoginPage>();
        // The user name entry must be visible and the password entry masked.
        Assert.True(m.Ui(() => m.Get<Entry>("txtUserName").IsVisible && m.Get<Entry>("txtPassword").IsPassword));
        var screen = m.Texts();
        Assert.Contains("Login", screen);
        Assert.Contains("Forgot Password", screen);
        Assert.Contains("عربى", screen);
        Assert.Null(m.Alert);
    }

    [Fact]
    public void LanguageSwitch_TurnsLoginToArabic_AndIsKept()
    {
        var prefs = TempPrefs();
        using var m = new Member(prefs);
        m.Tap("lblLanguageSelection");
        // The choice is stored under the LanguageSelected preference, which the restarts below
        // rely on to bring Arabic back.
        Assert.Equal("ar", Preferences.Get("LanguageSelected", ""));
        Assert.Equal(LanguageUtility.Login_ar, m.Text("btnLogin"));
        Assert.Equal(LanguageUtility.ForgotPassword_ar, m.Text("btnForgotPassword"));
        Assert.Equal("English", m.Text("lblLanguageSelection"));
        Assert.Equal(FlowDirection.RightToLeft, m.Ui(() => m.Page.FlowDirection));

        // kept: a new start shows the Login page in Arabic, and the pages after login set their texts in it
        m.Restart(prefs);
        Assert.Equal(LanguageUtility.Login_ar, m.Text("btnLogin"));
        m.Login("sara", "sara1234");
        // The title of the dashboard's first shell tab shows that pages after login also read the
        // kept language.
        Assert.Equal(LanguageUtility.Dashboard_ar, m.Ui(() => m.Shell.CurrentItem.Items[0].Title));
        Assert.Equal(LanguageUtility.PersonalTraining_ar, m.Text("lblPersonalTraining"));

        // and back
        m.Restart(prefs);
        // The menu item is found by its Arabic title because the app starts in Arabic again here;
        // the kept token lands on the dashboard, so logging out is needed to reach the switch.
        m.Menu(LanguageUtility.Logout_ar);
        m.Tap("lblLanguageSelection");
        Assert.Equal("en", Preferences.Get("LanguageSelected", ""));
        Assert.Equal("Login", m.Text("btnLogin"));
        Assert.Equal("عربى", m.Text("lblLanguageSelection"));
    }

    [Fact]
    public void Login_OpensDashboardWithMemberAndHost()
    {
        using var m = new Member();
        m.Login("sara", "sara1234");
        var dash = m.On<DashboardPage>();
        // The dashboard must be the page at the end of the shell's current-item chain, not merely
        // one that was created somewhere.
        Assert.Same(dash, m.Ui(() => m.Shell.CurrentItem.CurrentItem.CurrentItem.Page));
        Assert.Equal("Sara Haddad", m.Text("lblMemberFullNameValue"));
        Assert.Equal("LR-10101", m.Text("lblMembershipNoValue"));
        Assert.Equal("Gold 12 Months", m.Text("lblPlanNameValue"));
        Assert.Equal("31 Mar 2029", m.Text("lblExpiryDateValue"));
        Assert.Equal("Omar Khalid", m.Text("lblHostNameValue"));
        Assert.Equal("0559000011", m.Text("lblHostMobileNoValue"));
        Assert.Equal("omar.khalid@lorraro.test", m.Text("lblHostEmailValue"));
        Assert.Equal(3, m.Items("SliderCarouselView").Count);
        // The flyout header is read as an Element so its texts can be gathered; it must show the
        // logged-in member's name and email.
        var header = m.Texts(m.Ui(() => (Element)m.Shell.FlyoutHeader));
        Assert.Contains("Sara Haddad", header);
        Assert.Contains("sara@lorraro.test", header);
    }

    [Fact] // refusals
    public async Task Login_WrongPasswordOrEmptyField_IsRefused()
    {
        using var m = new Member();
        // Four cases: wrong password, empty password, empty user name and unknown user; each must
        // give the same alert and leave the Login page open.
        foreach (var (user, password) in new[] { ("sara", "wrong-pass"), ("sara", ""), ("", "sara1234"), ("nobody", "sara1234") })
        {
            m.Login(user, password);
            Assert.Equal("Invalid username or password", m.Answer("Ok"));
            m.On<LoginPage>();
        }
        // No refused attempt may leave a token in secure storage.
        Assert.Null(await SecureStorage.GetAsync("Token"));
    }

    [Fact]
    public async Task NewStart_WithKeptToken_LogsInByItself()
    {
        var prefs = TempPrefs();
        using var m = new Member(prefs);
        m.Login("sara", "sara1234");
        m.On<DashboardPage>();
        // the password and the token are in secure storage, not in the preferences file
        var token = await SecureStorage.GetAsync("Token");
        Assert.NotNull(token);
        // Reading the preferences file as plain text checks that neither the token nor the
        // password was written to it.
        Assert.DoesNotContain(token, File.ReadAllText(prefs));
        Assert.DoesNotContain("sara1234", File.ReadAllText(prefs));
        // Restarting with the same preferences file and a kept token must open the dashboard with
        // the member's data, with no login step.
        m.Restart(prefs);
        m.On<DashboardPage>();
        Assert.Equal("Sara Haddad", m.Text("lblMemberFullNameValue"));
    }

    [Fact] // login and a new start with the server out of reach: the error or the Login page, not a crash
    public void ServerOutOfReach_DashboardStartAndLogin_DoNotCrash()
    {
        var prefs = TempPrefs();
        using var m = new Member(prefs);
        m.Login("sara", "sara1234");
        // Pointing the base URL elsewhere after login makes later requests fail; switching to
        // Request and back to Dashboard makes the dashboard load again and show an error alert,
        // while the page stays.
        CommonUtility.BaseUrl = Member.OutOfReach;
        m.Tab("Request");
        m.Tab("Dashboard");
        Assert.NotEmpty(m.Answer());
        m.On<DashboardPage>();
        // Restarting against the unreachable URL must fall back to the Login page's layout despite
        // the kept token, and a fresh login must show an error and stay there.
        m.Restart(prefs, Member.OutOfReach);
        Assert.True(m.Ui(() => m.Get<View>("layoutRelativeContainer").IsVisible));
        m.Login("sara", "sara1234");
        Assert.NotEmpty(m.Answer());
        m.On<LoginPage>();
    }

    [Fact]
    public async Task Logout_ShowsLogin_AndNewStartStaysThere()
    {
        var prefs = TempPrefs();
        using var m = new Member(prefs);
        m.Login("sara", "sara1234");
        m.Menu("Logout");
        m.On<LoginPage>();
        // Logout must remove the token, so the next start does not log in by itself.
        Assert.Null(await SecureStorage.GetAsync("Token"));
        m.Restart(prefs);
        m.On<LoginPage>();
        Assert.True(m.Ui(() => m.Get<View>("layoutRelativeContainer").IsVisible));
    }

    [Fact]
    public void ForgotPassword_ResetsPassword()
    {
        using var m = new Member();
        m.Tap("btnForgotPassword");
        m.On<ForgotPasswordPage>();
        m.Type("txtRegisteredEmail", "sara@lorraro.test");
        m.Type("txtRegisteredMobileNo", "0501110001");
        // Email and mobile must match a member for Recover to move on to the reset page, which
        // shows the email being reset.
        m.Tap("Recover");
        m.On<ForgotPasswordResetPage>();
        Assert.Equal("sara@lorraro.test", m.Text("lblRegisteredEmail"));
        m.Type("txtPassword", "newpass99");
        m.Type("txtConfirmPassword", "newpass99");
        m.Tap("Reset");
        Assert.Equal("Password reset successfully", m.Answer("Ok"));
        m.On<LoginPage>();

        // The old password is refused after the reset and the new one is accepted.
        m.Login("sara", "sara1234");
        Assert.Equal("Invalid username or password", m.Answer("Ok"));
        m.Login("sara", "newpass99");
        m.On<DashboardPage>();
    }

    [Fact] // the server's refusal and the page's validations
    public void ForgotPassword_UnknownMember_AndPasswordValidations()
    {
        using var m = new Member();
        m.Tap("btnForgotPassword");
        m.Type("txtRegisteredEmail", "nobody@lorraro.test");
        m.Type("txtRegisteredMobileNo", "0500000000");
        m.Tap("Recover");
        Assert.Equal("No member found with this email and mobile", m.Answer("Ok"));
        m.On<ForgotPasswordPage>();

        m.Type("txtRegisteredEmail", "sara@lorraro.test");
        m.Type("txtRegisteredMobileNo", "0501110001");
        m.Tap("Recover");
        m.On<ForgotPasswordResetPage>();
        // Each row is a password, its confirmation and the alert the page must raise; after each,
        // the reset page stays open.
        foreach (var (pw, confirm, alert) in new[]
        {
            ("", "", "Password is required"),
            ("abcdef", "", "Confirm password is required"),
            ("abcdef", "abcdeg", "Password and Confirm password not same"),
            ("abc", "abc", "Password must be min 6 characters "),
        })
        {
            m.Type("txtPassword", pw);
            m.Type("txtConfirmPassword", confirm);
            m.Tap("Reset");
            Assert.Equal(alert, m.Answer("Ok"));
            m.On<ForgotPasswordResetPage>();
        }
        // nothing was changed on the server
        m.Tap("Back");
        m.Tap("Back");
        m.Login("sara", "sara1234");
        m.On<DashboardPage>();
    }

    [Fact]
    public void Translations_FromServer_ReplaceTexts()
    {
        // The text is a static field, so setting it to a value different from the server's
        // translation before start shows whether the translations overwrite it.
        LanguageUtility.MembershipNumber_en = "Memebership No";
        using var m = new Member();
        Assert.Equal("Membership No", LanguageUtility.MembershipNumber_en); // App.OnStart applied them
        // Set again so that only the translations delivered with the dashboard data can restore
        // the label's text.
        LanguageUtility.MembershipNumber_en = "Memebership No";
        m.Login("sara", "sara1234");   // and the dashboard data applies them again
        Assert.Equal("Membership No", m.Text("lblMembershipNo"));
    }
}
