/*
 * These tests cover the Personal Training page. sara's login has a 10-session package with 5
 * sessions left and one upcoming booking; mona's has no sessions left. Each test logs in, taps the
 * Personal Training tile and checks pickers, labels, lists and alerts. Dates are built from
 * DateTime.Today, so they match whatever day the test runs.
 */
using LorraRo.Views;
using Xamarin.Forms;
using Xunit;

namespace LorraRo.Tests;

/// <summary>The Personal Training page, buying a package, booking and cancelling a session.</summary>
public class PersonalTrainingTests
{
    /// <summary>
    /// Uses its own Member for the given login and fails at once unless the tile opens
    /// PersonalTrainingPage.
    /// </summary>
    static Member OpenPersonalTraining(string user, string password)
    {
        var m = new Member();
        m.Login(user, password);
        m.Tap("Personal Training");
        m.On<PersonalTrainingPage>();
        return m;
    }

    /// <summary>
    /// Reads the picker's item strings on the UI thread.
    /// </summary>
    static List<string> PickerItems(Member m, string name) => m.Ui(() => m.Get<Picker>(name).Items.ToList());

    [Fact]
    public void PersonalTraining_ShowsPickersPackageAndBookings()
    {
        using var m = OpenPersonalTraining("sara", "sara1234");
        Assert.Equal(new[] { "Karim Nassar", "Huda Aziz", "Daniel Moreau" }, PickerItems(m, "pickerSelectTrainer"));
        Assert.Equal(new[] { "PT 10 Sessions", "PT 5 Sessions", "PT Single Session" }, PickerItems(m, "pickerSelectPackage"));
        Assert.Equal("Karim Nassar", m.Text("lblSessionTrainerName"));
        Assert.Equal("PT 10 Sessions", m.Text("lblSessionPackageName"));
        Assert.Equal("5 Session", m.Text("lblSessionRemaining"));

        var upcoming = m.Items("PtUpcomingList");
        Assert.Single(upcoming);
        // The existing booking is two days ahead at 09:00, shown in ddd dd MMM yyyy hh:mm tt
        // format.
        var day2 = DateTime.Today.AddDays(2).AddHours(9);
        Assert.Contains(day2.ToString("ddd dd MMM yyyy hh:mm tt"), m.Texts(upcoming[0]));
        Assert.Contains("Karim Nassar", m.Texts(upcoming[0]));
        Assert.Equal(2, m.Items("PtPreviousList").Count);

        // the two tabs switch the lists
        Assert.True(m.Ui(() => m.Get<View>("viewUpcoming").IsVisible && !m.Get<View>("viewPrevious").IsVisible));
        // Tapping the Previous label shows the previous list and hides the upcoming one; Upcoming
        // switches them back.
        m.Tap("lblPrevious");
        Assert.True(m.Ui(() => !m.Get<View>("viewUpcoming").IsVisible && m.Get<View>("viewPrevious").IsVisible));
        m.Tap("lblUpcoming");
        Assert.True(m.Ui(() => m.Get<View>("viewUpcoming").IsVisible && !m.Get<View>("viewPrevious").IsVisible));
    }

    [Fact]
    public void BuyPackage_ShowsConfirmation()
    {
        using var m = OpenPersonalTraining("sara", "sara1234");
        // Trainer index 1 is Huda Aziz and package index 0 is PT 10 Sessions, which the
        // confirmation page prices at 2500.
        m.Pick("pickerSelectTrainer", 1);
        m.Pick("pickerSelectPackage", 0);
        m.Tap("btnBuyNowPersonalTraining");
        m.On<PersonalTrainingBuyConfirmation>();
        Assert.Equal("Huda Aziz", m.Text("txtSelectedTrainer"));
        Assert.Equal("PT 10 Sessions", m.Text("txtSelectedPackage"));
        Assert.Equal("2500", m.Text("txtPrice"));
        Assert.Equal(new[] { "Visa / Master", "MADA" }, PickerItems(m, "pickerSelectCardType"));
    }

    [Fact] // the page's validations
    public void BuyPackage_WithoutTrainerOrPackage_Alerts()
    {
        using var m = OpenPersonalTraining("sara", "sara1234");
        m.Tap("btnBuyNowPersonalTraining");
        Assert.Equal("Please select trainer", m.Answer("Ok"));
        m.Pick("pickerSelectTrainer", 0);
        m.Tap("btnBuyNowPersonalTraining");
        Assert.Equal("Please select package", m.Answer("Ok"));
        // Setting the index to -1 clears the trainer, so the trainer check fires again even though
        // a package is set.
        m.Pick("pickerSelectTrainer", -1);
        m.Pick("pickerSelectPackage", 0);
        m.Tap("btnBuyNowPersonalTraining");
        Assert.Equal("Please select trainer", m.Answer("Ok"));
        m.On<PersonalTrainingPage>();
    }

    [Fact]
    public void BookSession_AddsUpcomingAndTakesASession()
    {
        using var m = OpenPersonalTraining("sara", "sara1234");
        m.Tap("btnBookSession");
        m.On<PersonalTrainingBookSessionPage>();
        var days = m.Ui(() => m.Get<CollectionView>("CalendarViewList").Items.ToList());

        // a day without slots
        m.Select("CalendarViewList", days[3]);
        Assert.Empty(m.Items("SlotList"));
        Assert.True(m.Ui(() => m.Get<Label>("lblNoRecordFound").IsVisible));
        Assert.Equal(Services.LanguageUtility.NoSessionAavailable_en, m.Text("lblNoRecordFound"));

        // the trainer's slots of tomorrow
        m.Select("CalendarViewList", days[1]);
        Assert.False(m.Ui(() => m.Get<Label>("lblNoRecordFound").IsVisible));
        var slots = m.Items("SlotList");
        Assert.Equal(new[] { "07:00 AM", "09:00 AM", "05:00 PM", "07:00 PM" }, slots.Select(s => m.Texts(s)[0]));
        m.Tap("Book", slots[2]);
        // Yes answers the confirmation naming the trainer, which leads to the confirmation dialog
        // page.
        Assert.Contains("Karim Nassar", m.Answer("Yes"));
        m.On<PersonalTrainingConfirmationDialogPage>();
        Assert.Equal("Karim Nassar", m.Text("lblTrainerName"));
        Assert.Equal(DateTime.Today.AddDays(1).AddHours(17).ToString("dd MMM yyyy hh:mm tt"), m.Text("lblSessionTime"));

        m.Tap("btnViewBooking");
        m.On<PersonalTrainingPage>();
        // Booking takes one session: 5 becomes 4. The new booking comes before the one two days
        // ahead, so it is first in the list.
        Assert.Equal("4 Session", m.Text("lblSessionRemaining"));
        var upcoming = m.Items("PtUpcomingList");
        Assert.Equal(2, upcoming.Count);
        Assert.Contains(DateTime.Today.AddDays(1).AddHours(17).ToString("ddd dd MMM yyyy hh:mm tt"), m.Texts(upcoming[0]));
        // back from Personal Training lands on the Dashboard (the booking page was taken off the stack)
        m.Ui(() => m.Shell.SendBackButtonPressed());
        m.Idle();
        m.On<DashboardPage>();
        // The 30 days were read before booking; this check comes last so that a wrong count does
        // not stop the booking path from being tested.
        Assert.Equal(30, days.Count); // a 30-day calendar (checked last so the booking path is checked too)
    }

    [Fact] // no session left
    public void BookSession_WithNoSessionLeft_IsRefused()
    {
        // mona has no session left, so Book Session is refused with an alert and the page stays
        // put.
        using var m = OpenPersonalTraining("mona", "mona1234");
        m.Tap("btnBookSession");
        Assert.Equal("No session to book", m.Answer("Ok"));
        m.On<PersonalTrainingPage>();
    }

    [Fact]
    public void CancelSession_RemovesItAndGivesTheSessionBack()
    {
        using var m = OpenPersonalTraining("sara", "sara1234");
        // The root limits the tap to the first upcoming row's cancel button.
        m.Tap("btnBookingCancel", m.Items("PtUpcomingList")[0]);
        Assert.Contains("Karim Nassar", m.Answer("Yes"));
        Assert.Equal("Session booking cancelled successfully", m.Answer("Ok"));
        Assert.Empty(m.Items("PtUpcomingList"));
        Assert.True(m.Ui(() => m.Get<Label>("lblNoRecordFound2").IsVisible));
        // Cancelling gives the session back: 5 becomes 6, and the empty upcoming list shows its
        // no-record label.
        Assert.Equal("6 Session", m.Text("lblSessionRemaining"));
    }
}
