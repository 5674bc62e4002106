/*
 * These tests drive the member area through the Member helper. Each test logs in as sara, opens a
 * Shell tab, menu entry or Fit Tracker tile, then acts on named controls and checks the alerts,
 * texts and lists the app shows. Every test builds its Member inside a using, so each one gets its
 * own server and app host and releases the host at the end. The names, dates and session counts
 * expected here are the ones the server returns for that login.
 */
using LorraRo.Views;
using Xamarin.Forms;
using Xunit;

namespace LorraRo.Tests;

/// <summary>Request, referrals, trainers, Fit Tracker, group training, goal setting.</summary>
public class MemberAreaTests
{
    /// <summary>
    /// Creates a Member, which starts a server and the app, and logs in. A null tab leaves the test
    /// on whatever page the login lands on; otherwise the Shell tab with that title is selected.
    /// </summary>
    static Member LoggedIn(string tab = null)
    {
        var m = new Member();
        m.Login("sara", "sara1234");
        if (tab != null) m.Tab(tab);
        return m;
    }

    /// <summary>
    /// The back press runs on the UI thread, and the wait lets the navigation settle before the
    /// caller checks the page.
    /// </summary>
    static void Back(Member m) { m.Ui(() => m.Shell.SendBackButtonPressed()); m.Idle(); }

    [Fact]
    public void Request_IsSentAndFieldsEmptied()
    {
        using var m = LoggedIn("Request");
        m.On<RequestPage>();
        // Index 1 is a real type; the validation test below shows index 0 is also accepted, so
        // only an unset picker fails.
        m.Pick("pickerFeedbackType", 1);
        m.Type("txtSubject", "Towels");
        m.Type("txtMessage", "More towels in the spin room, please.");
        m.Tap("btnSubmitFeedback");
        // Answer closes the alert with Ok and returns its message, so the fields are read after
        // the page has finished handling the submit.
        Assert.Equal("Thank you, your suggestion has been sent", m.Answer("Ok"));
        Assert.Equal("", m.Text("txtSubject"));
        Assert.Equal("", m.Text("txtMessage"));
    }

    [Fact] // the page's validations
    public void Request_WithoutTypeSubjectOrMessage_Alerts()
    {
        // The checks run in a fixed order: type, then subject, then message. Each step corrects
        // the earlier fault, so only the next check can raise its alert.
        using var m = LoggedIn("Request");
        m.Type("txtSubject", "Towels");
        m.Type("txtMessage", "More towels.");
        m.Tap("btnSubmitFeedback");
        Assert.Equal("Please select type", m.Answer("Ok"));
        m.Pick("pickerFeedbackType", 0);
        m.Type("txtSubject", "");
        m.Tap("btnSubmitFeedback");
        Assert.Equal("Enter subject", m.Answer("Ok"));
        m.Type("txtSubject", "Towels");
        m.Type("txtMessage", "");
        m.Tap("btnSubmitFeedback");
        Assert.Equal("Enter message", m.Answer("Ok"));
        // A refused submit keeps what was typed; only a successful send empties the fields.
        Assert.Equal("Towels", m.Text("txtSubject"));
    }

    /// <summary>
    /// Each referral row becomes the list of its visible texts in screen order: name, date, then
    /// the Yes/No column.
    /// </summary>
    static List<List<string>> Referrals(Member m) => m.Items("viewReferral").Select(v => m.Texts(v)).ToList();

    [Fact]
    public void ReferFriend_IsAddedToTheList()
    {
        using var m = LoggedIn("Referrals");
        m.On<ReferAFriendPage>();
        // Before the submit there is exactly one referral.
        Assert.Equal(new[] { "Rania Odeh", "10 May 2025", "Yes" }, Referrals(m).Single());
        m.Type("txtFriendName", "Yusuf Tamer");
        m.Type("txtFriendMobile", "0507770002");
        m.Tap("btnReferAFriendSubmit");
        Assert.Equal("Thank you for referring Yusuf Tamer", m.Answer("Ok"));
        var list = Referrals(m);
        Assert.Equal(2, list.Count);
        // The new referral is shown first, dated today in dd MMM yyyy format, with No in the last
        // column.
        Assert.Equal(new[] { "Yusuf Tamer", DateTime.Today.ToString("dd MMM yyyy"), "No" }, list[0]);
    }

    [Fact] // the page's validations
    public void ReferFriend_WithoutNameOrContact_OrBadEmail_Alerts()
    {
        using var m = LoggedIn("Referrals");
        // The order here is name, then email format, then email-or-mobile presence. The final
        // Assert.Single shows that none of the refused submits added a row.
        m.Type("txtFriendEmail", "yusuf@example.test");
        m.Tap("btnReferAFriendSubmit");
        Assert.Equal("Friend's name required", m.Answer("Ok"));
        m.Type("txtFriendName", "Yusuf Tamer");
        m.Type("txtFriendEmail", "yusuf-at-example");
        m.Tap("btnReferAFriendSubmit");
        Assert.Equal("Friend's email not valid", m.Answer("Ok"));
        m.Type("txtFriendEmail", "");
        m.Tap("btnReferAFriendSubmit");
        Assert.Equal("Friend's email or mobile required", m.Answer("Ok"));
        Assert.Single(Referrals(m));
    }

    [Fact]
    public void Trainers_ListAndProfile()
    {
        using var m = LoggedIn();
        m.Menu("Trainers");
        m.On<TrainerListPage>();
        // The bound items are taken so the third one can be selected. The names are checked
        // separately from the first text of each rendered row.
        var trainers = m.Ui(() => m.Get<CollectionView>("cvTrainerList").Items.ToList());
        Assert.Equal(new[] { "Karim Nassar", "Huda Aziz", "Daniel Moreau" }, m.Items("cvTrainerList").Select(v => m.Texts(v)[0]));
        m.Select("cvTrainerList", trainers[2]);
        m.On<TrainerProfileDetailPage>();
        Assert.Equal("Daniel Moreau", m.Text("lblTrainerName"));
        Assert.Equal("daniel@lorraro.test", m.Text("lblTrainerEmail"));
        Assert.Equal("Yoga and Pilates teacher, mobility and posture specialist.", m.Text("lblTrainerProfile"));
    }

    [Fact]
    public void FitTracker_TilesOpenTheirPages()
    {
        using var m = LoggedIn("Fit Tracker");
        m.On<FitTrackerPage>();
        // Each tile is paired with the page it should open: Inbody Tracker keeps FitTrackerPage on
        // top, and My Zone opens PersonalTrainingPage. A null Alert means the tap raised no
        // message.
        foreach (var (tile, page) in new[]
        {
            ("Personal Training", typeof(PersonalTrainingPage)), ("Group Training", typeof(GroupTrainingPage)), ("Gx Class", typeof(GxClassPage)),
            ("Inbody Tracker", typeof(FitTrackerPage)), ("My Zone", typeof(PersonalTrainingPage)), ("Goal Settings", typeof(GoalSettingPage)),
        })
        {
            m.Tap(tile);
            Assert.Equal(page, m.Page.GetType());
            Assert.Null(m.Alert);
            if (page != typeof(FitTrackerPage)) Back(m);
            m.On<FitTrackerPage>();
        }
    }

    [Fact]
    public void GroupTraining_BookSession()
    {
        using var m = LoggedIn("Fit Tracker");
        m.Tap("Group Training");
        m.On<GroupTrainingPage>();
        Assert.Equal("Huda Aziz", m.Text("lblSessionTrainerName"));
        Assert.Equal("Group PT 8 Sessions", m.Text("lblSessionPackageName"));
        // sara starts with 4 group sessions; the one booking below leaves 3.
        Assert.Equal("4 Session", m.Text("lblSessionRemaining"));
        m.Tap("btnBookSession");
        m.On<GroupTrainingBookSessionPage>();
        var days = m.Ui(() => m.Get<CollectionView>("CalendarViewList").Items.ToList());
        m.Select("CalendarViewList", days[1]);
        var slots = m.Items("SlotList");
        Assert.Equal(new[] { "08:00 AM", "06:30 PM" }, slots.Select(s => m.Texts(s)[0]));
        // The root limits the search to the second slot's view, so its Book button is tapped
        // (06:30 PM) and not the first Book on the page.
        m.Tap("Book", slots[1]);
        // The first alert is the Yes/No confirmation naming the trainer; the success alert follows
        // it.
        Assert.Contains("Huda Aziz", m.Answer("Yes"));
        Assert.Equal("Session booked successfully", m.Answer("Ok"));
        m.On<GroupTrainingPage>();
        Assert.Equal("3 Session", m.Text("lblSessionRemaining"));
        Assert.Equal(30, days.Count); // a 30-day calendar
    }

    [Fact]
    public void GoalSetting_IsSavedAndShownAgain()
    {
        using var m = LoggedIn("Fit Tracker");
        m.Tap("Goal Settings");
        // The values are saved, Save returns to Fit Tracker, and reopening the page must show the
        // same three values again.
        m.Type("txtTargetVisitsPerMonth", "12");
        m.Type("txtCurrentWeight", "68");
        m.Type("txtTargetWeight", "62");
        m.Tap("btnSaveGoal");
        m.On<FitTrackerPage>();
        m.Tap("Goal Settings");
        m.On<GoalSettingPage>();
        Assert.Equal(new[] { "12", "68", "62" }, new[] { "txtTargetVisitsPerMonth", "txtCurrentWeight", "txtTargetWeight" }.Select(n => m.Text(n)));
    }
}
