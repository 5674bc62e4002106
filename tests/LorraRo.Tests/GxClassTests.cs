/*
 * Exercises the GX class screens end to end: the upcoming and previous lists, booking a class from
 * a 30-day calendar, refusals for a full or already-booked class, booking a named spot on each of
 * four room layouts, Arabic texts past login, and cancelling. OpenClasses and SelectClass walk the
 * shared navigation from login to a class's confirmation page, and the helpers below turn the
 * shown lists into strings to compare with At. Some tests also call the server's API as another
 * member through Member.Api, both to change state behind the shown page and to check what the
 * server holds after an action.
 */
using LorraRo.Views;
using Xamarin.Forms;
using Xunit;

namespace LorraRo.Tests;

/// <summary>GX classes, booking one (with or without a spot), cancelling.</summary>
public class GxClassTests
{
    static Member OpenClasses(string user = "sara", string password = "sara1234")
    {
        // The Member is returned undisposed; callers own it and hold it in a using block.
        var m = new Member();
        m.Login(user, password);
        m.Tap("Classes");
        m.On<GxClassPage>();
        return m;
    }

    /// <summary>Book Class, the day <paramref name="day"/> days from today, Select on the class: its booking page.</summary>
    static void SelectClass(Member m, int day, string className, string select = "Select")
    {
        m.Tap("btnBookSession");
        m.On<GxClassBookPage>();
        // The calendar item at index day is picked, so index 1 is tomorrow, as the booked time
        // checked in BookClass_AddsItToUpcoming shows.
        m.Select("CalendarViewList", m.Ui(() => m.Get<CollectionView>("CalendarViewList").Items[day]));
        // The slot is found by its texts containing the class name; if none matches, the failure
        // message carries the whole screen.
        var item = m.Items("viewGxClassSlotList").FirstOrDefault(v => m.Texts(v).Contains(className))
                   ?? throw new Xunit.Sdk.XunitException($"No {className} on day +{day}: {m.Screen()}");
        // The Select button is tapped inside the matched item, so the right class opens even when
        // several share the day; its text is a parameter for the Arabic run.
        m.Tap(select, item);
        m.On<GxClassBookingConfirmationPage>();
    }

    /// <summary>
    /// Joins each upcoming item's first two texts, date-time then class name, to match At(...) + "
    /// " + name.
    /// </summary>
    static List<string> UpcomingClasses(Member m) => m.Items("GxClassUpcomingList").Select(v => m.Texts(v)[0] + " " + m.Texts(v)[1]).ToList();
    /// <summary>
    /// Today plus day days, hour hours and minute minutes in the list's format; At(2, 7, 30) is
    /// 07:30 AM two days from today, as "ddd dd MMM yyyy hh:mm tt".
    /// </summary>
    static string At(int day, int hour, int minute = 0) => DateTime.Today.AddDays(day).AddHours(hour).AddMinutes(minute).ToString("ddd dd MMM yyyy hh:mm tt");

    [Fact]
    public void Classes_ShowUpcomingAndPrevious()
    {
        using var m = OpenClasses();
        Assert.Equal(new[] { At(2, 7, 30) + " Yoga Flow" }, UpcomingClasses(m));
        Assert.Contains("Daniel Moreau", m.Texts(m.Items("GxClassUpcomingList")[0]));
        var previous = m.Items("GxClassBookedList");
        Assert.Single(previous);
        Assert.Equal(At(-3, 7, 30), m.Texts(previous[0])[0]);
        // The previous list starts hidden; the two labels switch which of the two views is
        // visible.
        Assert.False(m.Ui(() => m.Get<View>("viewBooked").IsVisible));
        m.Tap("lblPrevious");
        Assert.True(m.Ui(() => m.Get<View>("viewBooked").IsVisible && !m.Get<View>("viewUpcoming").IsVisible));
        m.Tap("lblUpcoming");
        Assert.True(m.Ui(() => !m.Get<View>("viewBooked").IsVisible && m.Get<View>("viewUpcoming").IsVisible));
    }

    [Fact]
    public void BookClass_AddsItToUpcoming()
    {
        using var m = OpenClasses();
        SelectClass(m, 1, "Yoga Flow");
        Assert.Equal(FlowDirection.LeftToRight, m.Ui(() => m.Page.FlowDirection));
        Assert.Equal("Yoga Flow", m.Text("lblGxClassDescription"));
        Assert.Equal("By Daniel Moreau", m.Text("lblGxClassTrainerName"));
        Assert.Equal("A calm all-levels flow for strength and flexibility.", m.Text("lblGxClassShortDescription"));
        // The confirmation page uses a shorter format with no weekday; AddHours(7.5) gives 07:30.
        Assert.Equal(DateTime.Today.AddDays(1).AddHours(7.5).ToString("dd MMM yyyy hh:mm tt"), m.Text("lblGxClassTime"));
        m.Tap("btnBookGxSession");
        Assert.Contains("Yoga Flow", m.Answer("Yes"));
        m.On<GxClassBookingConfirmationDialogPage>();
        m.Tap("btnViewBooking");
        m.On<GxClassPage>();
        // Upcoming is ordered by time, so the new booking for day 1 comes before the existing one
        // for day 2.
        Assert.Equal(new[] { At(1, 7, 30) + " Yoga Flow", At(2, 7, 30) + " Yoga Flow" }, UpcomingClasses(m));
        // back from the classes page lands on the Dashboard (the booking pages were taken off the stack)
        m.Ui(() => m.Shell.SendBackButtonPressed());
        m.Idle();
        m.On<DashboardPage>();
        m.Tap("Classes");
        m.Tap("btnBookSession");
        Assert.Equal(30, m.Ui(() => m.Get<CollectionView>("CalendarViewList").Items.Count)); // a 30-day calendar
    }

    [Fact] // a full class, a class already booked, the calendar
    public void BookClass_FullOrAlreadyBooked_IsRefused()
    {
        using var m = OpenClasses();
        SelectClass(m, 1, "HIIT Blast");   // 2 places, both taken
        // A class with no places left swaps the booking button for a disabled one; tapping that by
        // its text must raise no alert and keep the page.
        Assert.False(m.Ui(() => m.Get<Button>("btnBookGxSession").IsVisible));
        Assert.True(m.Ui(() => m.Get<Button>("btnBookGxSessionDisabled").IsVisible));
        m.Tap("Book");
        Assert.Null(m.Alert);
        m.On<GxClassBookingConfirmationPage>();
        m.Ui(() => m.Shell.SendBackButtonPressed());
        m.Idle();
        m.On<GxClassBookPage>();
        // coming back keeps a 30-day calendar
        Assert.Equal(30, m.Ui(() => m.Get<CollectionView>("CalendarViewList").Items.Count));
        m.Ui(() => m.Shell.SendBackButtonPressed());
        m.Idle();

        // The day-2 Yoga Flow is already booked by this member, yet the booking button shows; the
        // refusal comes only after the confirmation is answered.
        SelectClass(m, 2, "Yoga Flow");    // sara's own booking
        Assert.True(m.Ui(() => m.Get<Button>("btnBookGxSession").IsVisible));
        m.Tap("btnBookGxSession");
        m.Answer("Yes");
        Assert.Equal("Class already booked", m.Answer("Ok"));
        m.On<GxClassBookingConfirmationPage>();
    }

    [Fact] // the class calendar opened with a training session starts on today, and keeps it when the selection is cleared
    public void BookClassCalendar_StartsOnToday_KeepsItWhenSelectionCleared()
    {
        using var m = OpenClasses();
        // The booking page is pushed directly with an empty training session to test the date its
        // calendar starts on.
        m.Ui(() => m.Page.Navigation.PushAsync(new GxClassBookPage(new ResponseModels.LastTrainingSession())));
        m.Idle();
        var today = LorraRo.Services.CommonUtility.GetDisplayDate(DateTime.Now);
        Assert.Equal(today, m.Text("lblSelectedDate"));
        m.Select("CalendarViewList", null);
        Assert.Equal(today, m.Text("lblSelectedDate"));
    }

    /// <summary>
    /// Collects each named ImageButton on the layout page, with its CommandParameter as the spot id
    /// and its image source as text; "t1_booked" marks a taken spot and "t1" a free one.
    /// </summary>
    static List<(ImageButton Button, int Id, string Source)> Spots(Member m) => m.Ui(() => Xamarin.Forms.Platform.Host.Descendants(m.Page)
        .OfType<ImageButton>().Where(b => Xamarin.Forms.Platform.Host.NameOf(b) != null) // (the unnamed one is the trainer's place)
        .Select(b => (b, Convert.ToInt32(b.CommandParameter), b.Source.ToString())).ToList());

    /// <summary>
    /// Columns: day offset, class name, expected layout page type, spot count, taken spot id, start
    /// hour and minute, and a second member's login used to take a spot behind the page; the counts
    /// follow the rows, A4 B4 C4 being 12 spots and A11 B8 being 19.
    /// </summary>
    [Theory] // on each of the four layouts: the spots, the taken one marked and refused, a free one booked
    [InlineData(1, "Zumba Party", typeof(GxClassRoomLayout), 12, 6, 17, 0, "mona", "mona1234")]     // Layout A4 B4 C4, B2 taken
    [InlineData(1, "Spin Cycle", typeof(GxClassRoomLayout1), 19, 2, 19, 0, "mona", "mona1234")]     // Layout1 A11 B8, A2 taken
    [InlineData(2, "Reformer Pilates", typeof(GxClassRoomLayout2), 14, 10, 10, 0, "ali", "ali12345")] // Layout2 A7 B7, B3 taken
    [InlineData(2, "Boxing Circuit", typeof(GxClassRoomLayout3), 10, 1, 12, 0, "mona", "mona1234")]  // Layout3 A6 B4, A1 taken
    public void BookClassOnSpot_BooksAFreeSpot_RefusesATakenOne(int day, string className, Type layout, int spotCount, int takenId, int hour, int minute, string rival, string rivalPassword)
    {
        using var m = OpenClasses();
        SelectClass(m, day, className);
        m.Tap("btnBookGxSession");
        // Booking a class with spots opens its room layout page instead of the confirmation alert.
        Assert.Equal(layout, m.Page.GetType());
        var spots = Spots(m);
        Assert.Equal(spotCount, spots.Count);
        // Spot ids must run from 1 to spotCount with no gap or duplicate, and the taken spot must
        // be the only one drawn as booked.
        Assert.Equal(Enumerable.Range(1, spotCount), spots.Select(s => s.Id).OrderBy(i => i));
        Assert.Equal(new[] { takenId }, spots.Where(s => s.Source == "t1_booked").Select(s => s.Id));

        // Ui takes a function that returns a value, so the click is wrapped in a lambda returning
        // 0; a spot drawn as taken is refused with no confirmation question.
        m.Ui(() => { spots.First(s => s.Id == takenId).Button.SendClicked(); return 0; });
        m.Idle();
        Assert.StartsWith("Spot already booked", m.Answer("Ok"));
        Assert.Equal(layout, m.Page.GetType());

        // a spot another member takes after the layout was shown: the server's refusal, still on the layout
        var lost = spots.Last(s => s.Id != takenId);
        // The second member finds that day's slot by class name and books the spot through the
        // API, so the page still draws it as free.
        var slot = m.Api(rival, rivalPassword, "/api/slot/GetAllGxClassSlotsForADay", new { SlotStartTime = DateTime.Today.AddDays(day) })
            .GetProperty("ResultList").EnumerateArray().First(s => s.GetProperty("ClassDescription").GetString() == className);
        m.Api(rival, rivalPassword, "/api/GxClass/AllocateSlotWithSpotToMember/", new { SlotId = slot.GetProperty("SlotId").GetInt64(), SpotId = lost.Id });
        m.Ui(() => { lost.Button.SendClicked(); return 0; });
        m.Idle();
        // After Yes, the server's refusal arrives as an alert read with no button given.
        m.Answer("Yes");
        Assert.Equal("Spot already booked", m.Answer());
        Assert.Equal(layout, m.Page.GetType());

        // the server out of reach: the error, the loading overlay gone, still on the layout
        var free = spots.First(s => s.Id != takenId);
        // With the base URL unreachable the booking request fails; the overlay must be hidden
        // again and the page kept, and the URL is restored to the harness's server before the real
        // booking.
        LorraRo.Services.CommonUtility.BaseUrl = Member.OutOfReach;
        m.Ui(() => { free.Button.SendClicked(); return 0; });
        m.Idle();
        m.Answer("Yes");
        Assert.NotEmpty(m.Answer());
        Assert.False(m.Ui(() => m.Get<View>("LoadingForm").IsVisible));
        Assert.Equal(layout, m.Page.GetType());
        LorraRo.Services.CommonUtility.BaseUrl = m.Url;

        m.Ui(() => { free.Button.SendClicked(); return 0; });
        m.Idle();
        Assert.Contains(className, m.Answer("Yes"));
        m.On<GxClassBookingConfirmationDialogPage>();
        m.Tap("btnViewBooking");
        m.On<GxClassPage>();
        Assert.Contains(At(day, hour, minute) + " " + className, UpcomingClasses(m));
        // on the server, the spot is now sara's
        var slotId = m.Ui(() => m.Get<CollectionView>("GxClassUpcomingList").Items.Cast<ResponseModels.GxClassListUpcoming>().First(c => c.ClassDescription == className).SlotId);
        var spot = m.Api("ali", "ali12345", "/api/GxClass/GetAvailableSpotWithLayout/", new { SlotId = slotId })
            .GetProperty("Result").EnumerateArray().First(x => x.GetProperty("SpotId").GetInt32() == free.Id);
        // The spot's MemberId must be the id of the member who just booked it.
        Assert.Equal(101, spot.GetProperty("MemberId").GetInt32());

    }

    [Fact] // the language past the Login page: the trainer picker and a room layout's confirmation in Arabic
    public void Arabic_ReachesTrainerPickerAndRoomLayout()
    {
        using var m = new Member();
        m.Tap("lblLanguageSelection");
        m.Login("sara", "sara1234");
        // The Personal Training tile is tapped by its Arabic text, and its trainer picker title
        // must be Arabic too.
        m.Tap(LorraRo.Services.LanguageUtility.PersonalTraining_ar);
        Assert.Equal(LorraRo.Services.LanguageUtility.SelectTrainer_ar, m.Ui(() => m.Get<Picker>("pickerSelectTrainer").Title));
        m.Host.SendBackButton();
        m.Idle();
        m.Tap(LorraRo.Services.LanguageUtility.Classes_ar);
        SelectClass(m, 1, "Spin Cycle", LorraRo.Services.LanguageUtility.Select_ar);
        m.Tap("btnBookGxSession");
        // The first free spot is clicked, and its confirmation must offer Arabic Yes and No
        // buttons.
        var free = Spots(m).First(s => s.Source == "t1");
        m.Ui(() => { free.Button.SendClicked(); return 0; });
        m.Idle();
        Assert.Equal(new[] { LorraRo.Services.LanguageUtility.Yes_ar, LorraRo.Services.LanguageUtility.No_ar }, m.Alert.Buttons);
    }

    [Fact]
    public void CancelClass_RemovesItAndFreesThePlace()
    {
        using var m = OpenClasses();
        // Cancel is tapped inside the single upcoming item; a question naming the class is
        // confirmed, then a success alert follows.
        m.Tap("Cancel", m.Items("GxClassUpcomingList")[0]);
        Assert.Contains("Yoga Flow", m.Answer("Yes"));
        Assert.Equal("Class booking cancelled successfully", m.Answer("Ok"));
        Assert.Empty(m.Items("GxClassUpcomingList"));
        Assert.True(m.Ui(() => m.Get<Label>("lblNoRecordFound2").IsVisible));
        // The day-2 slot is read again through another member's session, and its balance capacity
        // must count the freed place.
        var yoga = m.Api("ali", "ali12345", "/api/slot/GetAllGxClassSlotsForADay", new { SlotStartTime = DateTime.Today.AddDays(2) })
            .GetProperty("ResultList").EnumerateArray().First(s => s.GetProperty("ClassDescription").GetString() == "Yoga Flow");
        Assert.Equal(10, yoga.GetProperty("BalanceCapacity").GetInt32());
    }
}
