// Stand-in for the gym's backend server: the REST API that the LorraRo app calls through ApiService.
// ASP.NET Core minimal API, all in memory, seeded from seed.json (next to the assembly); no static
// mutable state, so several servers can run in one process. Start: --urls http://127.0.0.1:PORT
using System.Security.Cryptography;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using GymApi;

var builder = WebApplication.CreateBuilder(args);
builder.Configuration["Logging:LogLevel:Default"] = "Warning";
builder.Configuration["Logging:LogLevel:Microsoft.AspNetCore"] = "Warning";
builder.Services.ConfigureHttpJsonOptions(o =>
{
    o.SerializerOptions.PropertyNamingPolicy = null;
    o.SerializerOptions.IncludeFields = true;
    o.SerializerOptions.DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull;
    o.SerializerOptions.Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping;
});
var app = builder.Build();
var gym = new Gym(Path.Combine(AppContext.BaseDirectory, "seed.json"));

// Every call but these needs "Authorization: Bearer <token from /Token>"; the token names the member.
string[] open = { "/token", "/api/app/getstatictranslations", "/api/member/validateresetpassword", "/api/account/resetpassword" };
app.Use(async (c, next) =>
{
    if (!open.Contains(c.Request.Path.Value.TrimEnd('/').ToLowerInvariant()))
    {
        var h = c.Request.Headers.Authorization.ToString();
        Member m;
        lock (gym) m = h.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? gym.ByToken(h[7..].Trim()) : null;
        if (m == null)
        {
            c.Response.StatusCode = 401;
            await c.Response.WriteAsJsonAsync(new { Message = "Authorization has been denied for this request." });
            return;
        }
        c.Items["member"] = m;
    }
    await next();
});

app.MapPost("/Token", async (HttpContext c) =>
{
    var f = c.Request.HasFormContentType ? await c.Request.ReadFormAsync() : null;
    string grant = f?["grant_type"], user = f?["username"], password = f?["password"];
    if (grant != "password")
        return Results.Json(new { error = "unsupported_grant_type" }, statusCode: 400);
    lock (gym)
    {
        var (m, token, issued, expires) = gym.Login(user, password);
        if (m == null)
            return Results.Json(new { error = "invalid_grant", error_description = "The user name or password is incorrect." }, statusCode: 400);
        return Results.Json(new Dictionary<string, object>
        {
            ["access_token"] = token, ["token_type"] = "bearer", ["expires_in"] = (long)(expires - issued).TotalSeconds,
            ["refresh_token"] = Guid.NewGuid(), ["userName"] = m.UserName, [".issued"] = issued.ToString("R"), [".expires"] = expires.ToString("R"),
        });
    }
});

void Post(string path, Func<Member, Req, object> handle) => app.MapPost(path, async (HttpContext c) =>
{
    Req r;
    try { r = await c.Request.ReadFromJsonAsync<Req>() ?? new Req(); } catch { r = new Req(); }
    lock (gym) return Results.Json(handle(c.Items["member"] as Member, r));
});

Post("/api/app/GetStaticTranslations", (m, r) => new { Success = true, Message = "Translations", Response = gym.Translations() });
Post("/api/app/Dashboard", (m, r) => gym.Dashboard(m));
Post("/api/app/PersonalTraining", (m, r) => gym.Training(m, "pt"));
Post("/api/app/GroupTraining", (m, r) => gym.Training(m, "group"));
Post("/api/app/GxClass", (m, r) => gym.GxClasses(m));
Post("/api/slot/GetAllPersonalSlotsForDay", (m, r) => gym.SlotsOfDay(m, "pt", r));
Post("/api/slot/GetAllGroupSlotsForADay", (m, r) => gym.SlotsOfDay(m, "group", r));
Post("/api/slot/GetAllGxClassSlotsForADay", (m, r) => gym.SlotsOfDay(m, "gx", r));
Post("/api/personalTraining/AllocateSlotToMember", (m, r) => gym.Book(m, r.SlotId, false, 0));
Post("/api/personalTraining/CancelPtBookingForMember", (m, r) => gym.Cancel(m, r, false));
Post("/api/GxClass/AllocateSlotToMember", (m, r) => gym.Book(m, r.SlotId, true, 0));
Post("/api/GxClass/CancelGxClassBookingForMember", (m, r) => gym.Cancel(m, r, true));
Post("/api/GxClass/GetAvailableSpotWithLayout/", (m, r) => gym.Spots(m, r.SlotId));
Post("/api/GxClass/AllocateSlotWithSpotToMember/", (m, r) => gym.Book(m, r.SlotId, true, r.SpotId));
Post("/api/Member/AddReferral", (m, r) => gym.AddReferral(m, r));
Post("/api/Member/AddFeedback", (m, r) => gym.AddFeedback(m, r));
Post("/api/Member/ValidateResetPassword", (m, r) => gym.ValidateReset(r.Email, r.MobileNo));
Post("/api/Account/ResetPassword", (m, r) => gym.ResetPassword(r.Email, r.Password));
Post("/api/Member/GetAllTrainerListByMember", (m, r) => new { Success = true, Message = "", Result = gym.Trainers.Select(t => new
{
    UserId = t.Id, t.FName, t.LName, TrainerName = t.Name, t.Email, t.NickName, UserImage = t.Image, TrainerProfile = t.Profile,
}) });
app.MapGet("/api/Member/ReferralList/{id}", (HttpContext c, long id) =>
{
    lock (gym) return Results.Json(gym.Referrals(c.Items["member"] as Member)); // the token's member, whatever the id
});

app.Run();

namespace GymApi
{
    /// <summary>One request body shape for all JSON calls (each call fills the fields it has).</summary>
    public class Req
    {
        public long SlotId, SpotId, TxnConductionId, TrainerUserId;
        public DateTime SlotStartTime;
        public string Email, MobileNo, Password, FriendFullName, FriendMobileNo, FriendEmail, FeedbackType, Remarks, Message;
    }
    public class Host { public long Id; public string Name, Email, Mobile, Image; }
    public class Balance { public long Item, Trainer; public int Sold, Left; public DateTime Expiry; }
    public class Member
    {
        public long Id, LocationId;
        public string UserName, Password, Email, Mobile, MembershipNo, FirstName, LastName, Gender, Plan, Picture, HomeClub;
        public DateTime StartDate, EndDate;
        public Host Host;
        public Balance Pt, Group;
        public string Name => FirstName + " " + LastName;
    }
    public class Trainer { public long Id; public string FName, LName, NickName, Email, Mobile, Image, Profile; public string Name => FName + " " + LName; }
    public class Package { public long No; public string Kind, Description; public double Price; public int Sessions, ExpireInDays; }
    public class Template { public string Kind, Name, Short, Image, Area, Layout; public long Trainer; public string[] Times; public int[] Days; public int Capacity = 1, Minutes = 60; }
    public class Slot { public long Id; public Template T; public Trainer Tr; public DateTime Start; public int Capacity; public string Kind => T.Kind; }
    public class Booking { public long Id, SlotId, MemberId; public string Spot; public DateTime Created; }
    public class Referral { public long Id, Member; public string Name, Email, Mobile; public DateTime Created; public DateTime? Joined; }
    public class SeedBooking { public long Member, Trainer; public string Kind, Time, Spot; public int Day; }
    public class Slider { public string Path, Caption; }
    public class Seed
    {
        public List<Member> Members; public List<Trainer> Trainers; public List<Package> Packages; public List<Template> Slots;
        public int FromDay, ToDay, EmptyDay; public Dictionary<string, string> Layouts; public List<SeedBooking> Bookings;
        public List<Referral> Referrals; public List<Slider> Sliders; public List<string[]> Translations;
    }

    /// <summary>The gym's whole state; one per run of the program. Callers lock it.</summary>
    public class Gym
    {
        readonly Seed seed;
        public List<Trainer> Trainers => seed.Trainers;
        readonly List<Slot> slots = new();
        readonly List<Booking> bookings = new();
        readonly List<Referral> referrals;
        readonly List<(long Member, string Type, string Subject, string Message, DateTime At)> feedback = new();
        readonly Dictionary<string, (Member M, DateTime Expires)> tokens = new();
        readonly HashSet<long> resetAllowed = new();
        long nextId = 5000;

        public Gym(string seedFile)
        {
            seed = JsonSerializer.Deserialize<Seed>(File.ReadAllText(seedFile), new JsonSerializerOptions { PropertyNameCaseInsensitive = true, IncludeFields = true });
            referrals = seed.Referrals;
            var today = DateTime.SpecifyKind(DateTime.Today, DateTimeKind.Unspecified);
            long id = 1000;
            foreach (var t in seed.Slots)
                for (int d = seed.FromDay; d <= seed.ToDay; d++)
                    if (d != seed.EmptyDay && (t.Days == null || t.Days.Contains(d)))
                        foreach (var time in t.Times)
                            slots.Add(new Slot { Id = ++id, T = t, Tr = Trainer(t.Trainer), Start = today.AddDays(d) + TimeSpan.Parse(time), Capacity = t.Layout == null ? t.Capacity : SpotCodes(t.Layout).Count });
            foreach (var b in seed.Bookings)
            {
                var s = slots.First(x => x.Kind == b.Kind && x.Start == today.AddDays(b.Day) + TimeSpan.Parse(b.Time) && (b.Trainer == 0 || x.T.Trainer == b.Trainer));
                bookings.Add(new Booking { Id = ++nextId, SlotId = s.Id, MemberId = b.Member, Spot = b.Spot, Created = s.Start.AddDays(-2) });
            }
        }

        Trainer Trainer(long id) => seed.Trainers.First(t => t.Id == id);
        List<string> SpotCodes(string layout) => seed.Layouts[layout].Split(' ')
            .SelectMany(p => Enumerable.Range(1, int.Parse(p[1..])).Select(i => p[0] + i.ToString())).ToList();
        int Count(Slot s) => bookings.Count(b => b.SlotId == s.Id);
        Booking Mine(Slot s, Member m) => bookings.FirstOrDefault(b => b.SlotId == s.Id && b.MemberId == m.Id);
        Balance BalanceFor(Member m, string kind) => kind == "pt" ? m.Pt : kind == "group" ? m.Group : null;
        static object Ok(string message) => new { Success = true, Message = message };
        static object Fail(string message) => new { Success = false, Message = message };

        public (Member, string, DateTime, DateTime) Login(string user, string password)
        {
            var m = seed.Members.FirstOrDefault(x => string.Equals(x.UserName, user?.Trim(), StringComparison.OrdinalIgnoreCase) && x.Password == password);
            if (m == null || string.IsNullOrEmpty(password)) return (null, null, default, default);
            var issued = DateTime.UtcNow;
            var token = Convert.ToHexString(RandomNumberGenerator.GetBytes(24));
            tokens[token] = (m, issued.AddDays(14));
            return (m, token, issued, issued.AddDays(14));
        }

        public Member ByToken(string token) => tokens.TryGetValue(token, out var t) && t.Expires > DateTime.UtcNow ? t.M : null;

        public IEnumerable<object> Translations() => seed.Translations.Select((t, i) => new { TranslationId = i + 1, TranslationKey = t[0], EnglishTranslation = t[1], ArabicTranslation = t[2] });

        IEnumerable<object> Sliders(string name) => seed.Sliders.Select((s, i) => new
        {
            SliderId = 1, SliderName = name, SliderType = "Image", SliderDetailId = i + 1, SliderImagePath = s.Path, SliderImageCaption1 = s.Caption,
        });

        public object Dashboard(Member m) => new
        {
            Success = true,
            Message = "",
            MelviRa_MemberDetailResult = new
            {
                ID = m.Id, m.FirstName, m.LastName, FullName = m.Name, m.Gender, m.Email, Mobile1 = m.Mobile, isActive = true, m.MembershipNo,
                PlanDescription = m.Plan, m.StartDate, m.EndDate, PicturePath = m.Picture, MemberStatus = "Active", HostID = m.Host.Id,
                HostName = m.Host.Name, HostEmail = m.Host.Email, HostMobile = m.Host.Mobile, m.UserName, m.LocationId, m.HomeClub,
            },
            SliderImages = Sliders("Dashboard"),
            MemberHostDetail = new { MemberId = m.Id, HostId = m.Host.Id, HostName = m.Host.Name, m.Host.Email, MobileNo = m.Host.Mobile, HostImage = m.Host.Image },
            Translations = Translations(),
        };

        public object Training(Member m, string kind)
        {
            var bal = BalanceFor(m, kind);
            var package = seed.Packages.FirstOrDefault(p => p.No == bal?.Item);
            var mine = bookings.Where(b => b.MemberId == m.Id).Select(b => (b, s: slots.First(s => s.Id == b.SlotId))).Where(x => x.s.Kind == kind).ToList();
            object Row((Booking b, Slot s) x) => new
            {
                ID = x.b.Id, SaleDate = x.b.Created, ExpiryDate = bal?.Expiry, SaleCustomerID = m.Id, SaleCustomer = m.Name, package?.Description,
                ItemID = package?.No, Trainer = x.s.Tr.Name, TrainerID = x.s.Tr.Id, TrainerMobile = x.s.Tr.Mobile, TrainerEmail = x.s.Tr.Email,
                BookingDate = x.s.Start, SlotStartTime = x.s.Start, SlotId = x.s.Id, Duration = x.s.T.Minutes, ClassName = x.s.T.Name ?? package?.Description,
            };
            return new
            {
                Success = true,
                Message = "",
                TrainerList = seed.Trainers.Select(t => new { UserId = t.Id, t.FName, t.LName, FullName = t.Name, t.Email, t.NickName, UserImage = t.Image }),
                Items = seed.Packages.Where(p => p.Kind == kind).Select(p => new
                {
                    MstInvItemNo = p.No, p.Description, POSPrice = p.Price, p.ExpireInDays, ShowOnPOS = true, LocationID = m.LocationId,
                }),
                SliderImages = Sliders(kind == "pt" ? "Personal Training" : "Group Training"),
                LastTrainingSession = bal == null ? null : new
                {
                    SessionID = m.Id * 10 + (kind == "pt" ? 1 : 2), ExpiryDate = bal.Expiry, MemberID = m.Id, TrainerID = bal.Trainer, TrainerName = Trainer(bal.Trainer).Name,
                    MemberName = m.Name, package?.Description, TotalSold = bal.Sold, TotalExpired = 0, TotalDelivered = mine.Count(x => x.s.Start <= DateTime.Now), TotalRemaining = bal.Left,
                },
                PersonalTrainingListPrevious = mine.Where(x => x.s.Start <= DateTime.Now).OrderByDescending(x => x.s.Start).Select(Row),
                PersonalTrainingListUpcoming = mine.Where(x => x.s.Start > DateTime.Now).OrderBy(x => x.s.Start).Select(Row),
            };
        }

        public object GxClasses(Member m)
        {
            var mine = bookings.Where(b => b.MemberId == m.Id).Select(b => (b, s: slots.First(s => s.Id == b.SlotId))).Where(x => x.s.Kind == "gx").ToList();
            object Row((Booking b, Slot s) x) => new
            {
                SlotId = x.s.Id, SlotStartTime = x.s.Start, SlotEndTime = x.s.Start.AddMinutes(x.s.T.Minutes), TrainerUserId = x.s.Tr.Id,
                ClassDescription = x.s.T.Name, TrainerFullName = x.s.Tr.Name, TxnConductionId = x.b.Id, ItemImageName = x.s.T.Image,
            };
            return new
            {
                Success = true,
                Message = "",
                SliderImages = Sliders("Classes"),
                GxClassListPrevious = mine.Where(x => x.s.Start <= DateTime.Now).OrderByDescending(x => x.s.Start).Select(Row),
                GxClassListUpcoming = mine.Where(x => x.s.Start > DateTime.Now).OrderBy(x => x.s.Start).Select(Row),
            };
        }

        // The slots of the day asked for that have not started yet (for pt and group: of the trainer asked for, if any).
        public object SlotsOfDay(Member m, string kind, Req r) => new
        {
            Success = true,
            Message = "",
            ResultList = slots.Where(s => s.Kind == kind && s.Start.Date == r.SlotStartTime.Date && s.Start > DateTime.Now
                                          && (kind == "gx" || r.TrainerUserId <= 0 || s.T.Trainer == r.TrainerUserId))
                .OrderBy(s => s.Start).Select(s => new
                {
                    SlotId = s.Id, SlotDescription = s.T.Name ?? "Personal Training with " + s.Tr.Name, SlotDate = s.Start.Date, SlotStartTime = s.Start,
                    SlotEndTime = s.Start.AddMinutes(s.T.Minutes), AreaId = 1, AreaName = s.T.Area ?? "PT Studio", BalanceCapacity = s.Capacity - Count(s),
                    AreaTotalCapacity = s.Capacity, TrainerUserId = s.Tr.Id, Booked = Mine(s, m) == null ? 0 : 1, TrainerName = s.Tr.Name,
                    MemberId = m.Id, BookingCount = Count(s), IsGXSlot = kind == "gx", ClassDescription = s.T.Name,
                    IsSpotBookingAvailble = s.T.Layout != null, LayoutName = s.T.Layout, ShortDescription = s.T.Short, ItemImageName = s.T.Image,
                }),
        };

        public object Spots(Member m, long slotId)
        {
            var s = slots.FirstOrDefault(x => x.Id == slotId && x.Kind == "gx");
            if (s?.T.Layout == null) return Fail("This class has no spot booking");
            return new
            {
                Success = true,
                Message = "",
                Result = SpotCodes(s.T.Layout).Select((code, i) =>
                {
                    var b = bookings.FirstOrDefault(b => b.SlotId == s.Id && b.Spot == code);
                    return new { SpotId = i + 1, SpotName = code, IsBooked = b == null ? 0 : 1, SpotCode = code, SpotImageUrl = b == null ? "" : "t1_booked", SpotBookedImageUrl = "", MemberId = b?.MemberId ?? 0 };
                }),
            };
        }

        // Personal and group slots (gx=false) take a session from the member's balance; classes take a place, or a spot (spotId>0).
        public object Book(Member m, long slotId, bool gx, long spotId)
        {
            var s = slots.FirstOrDefault(x => x.Id == slotId && (x.Kind == "gx") == gx);
            if (s == null) return Fail(gx ? "Class not found" : "Slot not found");
            if (s.Start <= DateTime.Now) return Fail(gx ? "This class has already started" : "This slot has already started");
            if (Mine(s, m) != null) return Fail(gx ? "Class already booked" : "Slot already booked");
            string spot = null;
            if (gx && spotId > 0)
            {
                var codes = s.T.Layout == null ? new List<string>() : SpotCodes(s.T.Layout);
                if (spotId > codes.Count) return Fail("Spot not found");
                spot = codes[(int)spotId - 1];
                if (bookings.Any(b => b.SlotId == s.Id && b.Spot == spot)) return Fail("Spot already booked");
            }
            else if (s.T.Layout != null) return Fail("Please choose a spot for this class");
            if (Count(s) >= s.Capacity) return Fail(gx ? "Class is full" : "Slot is full");
            var bal = BalanceFor(m, s.Kind);
            if (!gx && (bal == null || bal.Left <= 0)) return Fail("No session balance");
            if (bal != null) bal.Left--;
            bookings.Add(new Booking { Id = ++nextId, SlotId = s.Id, MemberId = m.Id, Spot = spot, Created = DateTime.Now });
            return gx ? Ok(spot == null ? "Class booked successfully" : "Class booked successfully on spot " + spot) : Ok("Session booked successfully");
        }

        public object Cancel(Member m, Req r, bool gx)
        {
            var b = bookings.FirstOrDefault(x => x.MemberId == m.Id && (r.TxnConductionId > 0 ? x.Id == r.TxnConductionId : x.SlotId == r.SlotId));
            var s = b == null ? null : slots.First(x => x.Id == b.SlotId);
            if (s == null || (s.Kind == "gx") != gx) return Fail("Booking not found");
            if (s.Start <= DateTime.Now) return Fail("A past booking cannot be cancelled");
            bookings.Remove(b);
            var bal = BalanceFor(m, s.Kind);
            if (bal != null) bal.Left++;
            return Ok(gx ? "Class booking cancelled successfully" : "Session booking cancelled successfully");
        }

        public object AddReferral(Member m, Req r)
        {
            string name = r.FriendFullName?.Trim(), email = r.FriendEmail?.Trim() ?? "", mobile = r.FriendMobileNo?.Trim() ?? "";
            if (string.IsNullOrEmpty(name)) return Fail("Friend's name required");
            if (email == "" && mobile == "") return Fail("Friend's email or mobile required");
            bool Same(string a, string b) => a != "" && string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
            if (seed.Members.Any(x => Same(email, x.Email) || Same(mobile, x.Mobile))) return Fail("Your friend is already a member");
            if (referrals.Any(x => Same(email, x.Email) || Same(mobile, x.Mobile))) return Fail("Your friend has already been referred");
            referrals.Add(new Referral { Id = ++nextId, Member = m.Id, Name = name, Email = email, Mobile = mobile, Created = DateTime.Now });
            return Ok("Thank you for referring " + name);
        }

        public object Referrals(Member m) => new
        {
            Success = true,
            Message = "",
            ResultList = referrals.Where(x => x.Member == m.Id).OrderByDescending(x => x.Created).Select(x => new
            {
                ID = x.Id, x.Name, Mobile1 = x.Mobile, CreatedOn = x.Created, x.Email, ReferredByMemberName = m.Name,
                RefferedByMemberID = m.Id, JoinDate = x.Joined, isReferralUsed = x.Joined != null, IsJoined = x.Joined == null ? "No" : "Yes",
            }),
        };

        public object AddFeedback(Member m, Req r)
        {
            if (new[] { r.FeedbackType, r.Remarks, r.Message }.Any(string.IsNullOrWhiteSpace)) return Fail("Type, subject and message are required");
            feedback.Add((m.Id, r.FeedbackType, r.Remarks, r.Message, DateTime.Now));
            return Ok("Thank you, your " + r.FeedbackType.ToLowerInvariant() + " has been sent");
        }

        public object ValidateReset(string email, string mobile)
        {
            var m = seed.Members.FirstOrDefault(x => string.Equals(x.Email, email?.Trim(), StringComparison.OrdinalIgnoreCase) && x.Mobile == mobile?.Trim());
            if (m == null) return Fail("No member found with this email and mobile");
            resetAllowed.Add(m.Id);
            return Ok("Please set your new password");
        }

        // Only after ValidateResetPassword for that member; the new password is the one /Token takes from then on.
        public object ResetPassword(string email, string password)
        {
            var m = seed.Members.FirstOrDefault(x => string.Equals(x.Email, email?.Trim(), StringComparison.OrdinalIgnoreCase));
            if (m == null) return Fail("No member found with this email");
            if (!resetAllowed.Contains(m.Id)) return Fail("Please verify your email and mobile first");
            if ((password ?? "").Length < 6) return Fail("Password must be at least 6 characters");
            m.Password = password;
            resetAllowed.Remove(m.Id);
            return Ok("Password reset successfully");
        }
    }
}
