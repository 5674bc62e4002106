/*
 * Wraps the app's calls to its backend API behind one shared instance. Each method builds a
 * request against CommonUtility.BaseUrl, sends it through a single lazily created HttpClient,
 * reads the body as a string and deserializes it with Newtonsoft.Json into a response model. The
 * two login methods post a password grant to /Token and store the username, password, tokens and
 * expiry. Every method except those two and GetStaticTranslations reads the stored token back from
 * SecureStorage and sets it as the client's default Bearer header before sending, so those calls
 * depend on a login having stored a token first. Some methods return null when the body's Success
 * flag is not true, while others return the deserialized model unchecked.
 */
using LorraRo.RequestModels;
using LorraRo.ResponseModels;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace LorraRo.Services
{
    public class ApiService
    {
        /// <summary>
        /// Single shared instance. The HttpClient and its default headers live on the instance, so
        /// all callers that go through Current share the same client and the same Bearer header.
        /// </summary>
        public static ApiService Current { get; } = new ApiService();
        HttpClient httpClient;
        /// <summary>
        /// Creates the HttpClient on first access and reuses that one instance for every request
        /// afterwards, which is why a header set on DefaultRequestHeaders by one call is still
        /// present on every later call.
        /// </summary>
        HttpClient Client => httpClient ?? (httpClient = new HttpClient());

        /// <summary>
        /// Checks the two fields, exchanges the credentials for a token and, on success, stores the
        /// session and pops the current page. Outcomes are shown to the user through alerts on the
        /// main page instead of being returned.
        /// </summary>
        public async Task LoginAsync(string username, string password)
        {
            // Only the exact empty string is rejected here; a null or whitespace-only value passes
            // on to the server. Each early return ends the method before any request is sent.
            if (username == "")
            {
                await Application.Current.MainPage.DisplayAlert("", "Username required", "OK");
                return;
            }
            if (password == "")
            {
                await Application.Current.MainPage.DisplayAlert("", "Password required", "OK");
                return;
            }

            // Form fields for the OAuth2 resource-owner password grant. FormUrlEncodedContent
            // sends them as application/x-www-form-urlencoded, not as JSON like the other calls in
            // this class.
            List<KeyValuePair<string, string>> _params = new List<KeyValuePair<string, string>>();
            _params.Add(new KeyValuePair<string, string>("username", username));
            _params.Add(new KeyValuePair<string, string>("password", password));
            _params.Add(new KeyValuePair<string, string>("grant_type", "password"));

            HttpRequestMessage httpRequestMessage = new HttpRequestMessage(HttpMethod.Post, CommonUtility.BaseUrl + "/Token");
            httpRequestMessage.Content = new FormUrlEncodedContent(_params);

            // Any Bearer header left on the shared client's defaults by an earlier call is sent
            // along with this token request too.
            var response = await Client.SendAsync(httpRequestMessage);
            string result = await response.Content.ReadAsStringAsync();

            var jsonResponse = JsonConvert.DeserializeObject<LoginResponseModel>(result);
            // Success is judged only by whether the body carries an access token; the HTTP status
            // code is never inspected.
            if (jsonResponse.AccessToken != null)
            {
                // The username goes to plain Preferences, where GetDashboardAsync reads it back.
                // The password and tokens go to SecureStorage, and the Token entry is what every
                // authenticated call later attaches.
                Preferences.Set("Username", username);
                await SecureStorage.SetAsync("Password", password);
                await SecureStorage.SetAsync("Token", jsonResponse.AccessToken);
                await SecureStorage.SetAsync("RefreshToken", jsonResponse.RefreshToken.ToString() ?? "");
                Preferences.Set("TokenExpire", jsonResponse.Expires);
                // Set before the pop, so the flag is already true when navigation returns to the
                // previous page.
                App.IsLoggedIn = true;
                // Removes the top page from the main page's navigation stack, returning to
                // whatever page pushed it.
                await Application.Current.MainPage.Navigation.PopAsync();
            }
            else
            {

                // Shown whenever no access token came back, whatever the server's reason for
                // refusing.
                await Application.Current.MainPage.DisplayAlert("Error!", "Invalid username or password", "OK");
            }
        }
        /// <summary>
        /// Performs the same token exchange and storage as LoginAsync but without the empty-field
        /// checks, alerts or navigation. It returns true when an access token came back and false
        /// otherwise, leaving all UI handling to the caller.
        /// </summary>
        public async Task<bool> LoginDashboardAsync(string username, string password)
        {
            List<KeyValuePair<string, string>> _params = new List<KeyValuePair<string, string>>();
            _params.Add(new KeyValuePair<string, string>("username", username));
            _params.Add(new KeyValuePair<string, string>("password", password));
            _params.Add(new KeyValuePair<string, string>("grant_type", "password"));

            HttpRequestMessage httpRequestMessage = new HttpRequestMessage(HttpMethod.Post, CommonUtility.BaseUrl + "/Token");
            httpRequestMessage.Content = new FormUrlEncodedContent(_params);

            var response = await Client.SendAsync(httpRequestMessage);
            string result = await response.Content.ReadAsStringAsync();

            var jsonResponse = JsonConvert.DeserializeObject<LoginResponseModel>(result);
            if (jsonResponse.AccessToken != null)
            {
                Preferences.Set("Username", username);
                await SecureStorage.SetAsync("Password", password);
                await SecureStorage.SetAsync("Token", jsonResponse.AccessToken);
                await SecureStorage.SetAsync("RefreshToken", jsonResponse.RefreshToken.ToString() ?? "");
                Preferences.Set("TokenExpire", jsonResponse.Expires);
                App.IsLoggedIn = true;
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Posts the request model as JSON and returns the deserialized model as is, without
        /// checking a Success flag. It sets no Authorization header itself, though a header left on
        /// the shared client by an earlier call is still sent.
        /// </summary>
        public async Task<GetStaticTranslationsResponseModel> GetStaticTranslations(GetStaticTranslationsRequest request)
        {
            string jsonContent = JsonConvert.SerializeObject(request);
            HttpRequestMessage httpRequestMessage = new HttpRequestMessage(HttpMethod.Post, CommonUtility.BaseUrl + "/api/app/GetStaticTranslations");
            httpRequestMessage.Content = new StringContent(jsonContent, Encoding.UTF8, "application/json");
            var response = await Client.SendAsync(httpRequestMessage);
            string result = await response.Content.ReadAsStringAsync();
            var jsonResponse = JsonConvert.DeserializeObject<GetStaticTranslationsResponseModel>(result);
            return jsonResponse;
        }
        /// <summary>
        /// Fetches the dashboard for the stored username and returns null whenever Success is not
        /// true, so callers must treat null as the failure case.
        /// </summary>
        public async Task<DashboardResponseModel> GetDashboardAsync()
        {
            // The token is re-read from SecureStorage on every call, so a token stored by a later
            // login is picked up. It is set on the shared client's defaults rather than on this
            // one request.
            Client.DefaultRequestHeaders.Authorization =
                new AuthenticationHeaderValue("Bearer", await SecureStorage.GetAsync("Token"));

            // Falls back to an empty user name when no login has stored one in Preferences.
            string jsonContent = JsonConvert.SerializeObject(new DashboardRequestModel { UserName = Preferences.Get("Username", "") });
            HttpRequestMessage httpRequestMessage = new HttpRequestMessage(HttpMethod.Post, CommonUtility.BaseUrl + "/api/app/Dashboard");
            httpRequestMessage.Content = new StringContent(jsonContent, Encoding.UTF8, "application/json");
            var response = await Client.SendAsync(httpRequestMessage);
            string result = await response.Content.ReadAsStringAsync();
            var jsonResponse = JsonConvert.DeserializeObject<DashboardResponseModel>(result);
            if (jsonResponse.Success == true)
            {
                // Builds FullName on the client by joining the two name parts with one space, e.g.
                // FirstName "Ana" and LastName "Pop" give "Ana Pop". C# concatenates a null part
                // as empty, so a null LastName gives "Ana " with a trailing space.
                jsonResponse.MelviRaMemberDetailResult.FullName = jsonResponse.MelviRaMemberDetailResult.FirstName + " " + jsonResponse.MelviRaMemberDetailResult.LastName;
                return jsonResponse;
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Posts with no body, so the Bearer token is the only member context sent. Returns null
        /// unless Success is true.
        /// </summary>
        public async Task<PersonalTrainingPageResponseModel> GetPersonalTrainingPageInitialAsync()
        {
            Client.DefaultRequestHeaders.Authorization =
                new AuthenticationHeaderValue("Bearer", await SecureStorage.GetAsync("Token"));

            HttpRequestMessage httpRequestMessage = new HttpRequestMessage(HttpMethod.Post, CommonUtility.BaseUrl + "/api/app/PersonalTraining");
            var response = await Client.SendAsync(httpRequestMessage);
            string result = await response.Content.ReadAsStringAsync();
            var jsonResponse = JsonConvert.DeserializeObject<PersonalTrainingPageResponseModel>(result);
            if (jsonResponse.Success == true)
            {
                return jsonResponse;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Loads one trainer's personal-training slots for a single day and returns null unless
        /// Success is true.
        /// </summary>
        public async Task<TrainingSlotResponseModel> GetAllPersonalSlotsForDay(DateTime bookingDate, long trainerId)
        {
            Client.DefaultRequestHeaders.Authorization =
                new AuthenticationHeaderValue("Bearer", await SecureStorage.GetAsync("Token"));

            // Both start and end time carry bookingDate, and SlotId, AreaId and BalanceCapacity
            // are fixed at zero; only the trainer id and the date vary between calls.
            string jsonContent = JsonConvert.SerializeObject(new GetAllPersonalSlotForDayRequestModel { SlotId = 0, TrainerUserId = trainerId, AreaId = 0, BalanceCapacity = 0, SlotEndTime = bookingDate, SlotStartTime = bookingDate });
            HttpRequestMessage httpRequestMessage = new HttpRequestMessage(HttpMethod.Post, CommonUtility.BaseUrl + "/api/slot/GetAllPersonalSlotsForDay");
            httpRequestMessage.Content = new StringContent(jsonContent, Encoding.UTF8, "application/json");
            var response = await Client.SendAsync(httpRequestMessage);
            string result = await response.Content.ReadAsStringAsync();
            var jsonResponse = JsonConvert.DeserializeObject<TrainingSlotResponseModel>(result);
            if (jsonResponse.Success == true)
            {
                return jsonResponse;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Books a personal-training slot for a member under the given session. The model is
        /// returned without a Success check, so the caller reads the outcome from it.
        /// </summary>
        public async Task<SimpleResponseModel> AllocateSlotToMember(long memberId, long sessionId, int slotId)
        {
            Client.DefaultRequestHeaders.Authorization =
                new AuthenticationHeaderValue("Bearer", await SecureStorage.GetAsync("Token"));

            // The same slotId value fills both the SlotId and the Sold fields of the request.
            string jsonContent = JsonConvert.SerializeObject(new AllocateSlotToMemberRequestModel { MemberId = memberId, SessionId = sessionId, Sold = slotId, SlotId = slotId });
            HttpRequestMessage httpRequestMessage = new HttpRequestMessage(HttpMethod.Post, CommonUtility.BaseUrl + "/api/personalTraining/AllocateSlotToMember");
            httpRequestMessage.Content = new StringContent(jsonContent, Encoding.UTF8, "application/json");
            var response = await Client.SendAsync(httpRequestMessage);
            string result = await response.Content.ReadAsStringAsync();
            var jsonResponse = JsonConvert.DeserializeObject<SimpleResponseModel>(result);
            return jsonResponse;
        }

        /// <summary>
        /// Has the same shape as the personal-training page call and deserializes into the same
        /// PersonalTrainingPageResponseModel; only the endpoint differs.
        /// </summary>
        public async Task<PersonalTrainingPageResponseModel> GetGroupTrainingPageInitialAsync()
        {
            Client.DefaultRequestHeaders.Authorization =
                new AuthenticationHeaderValue("Bearer", await SecureStorage.GetAsync("Token"));

            HttpRequestMessage httpRequestMessage = new HttpRequestMessage(HttpMethod.Post, CommonUtility.BaseUrl + "/api/app/GroupTraining");
            var response = await Client.SendAsync(httpRequestMessage);
            string result = await response.Content.ReadAsStringAsync();
            var jsonResponse = JsonConvert.DeserializeObject<PersonalTrainingPageResponseModel>(result);
            if (jsonResponse.Success == true)
            {
                return jsonResponse;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Reuses the personal-slot request model with the same zeroed fields and bookingDate as
        /// both start and end; only the endpoint differs from GetAllPersonalSlotsForDay.
        /// </summary>
        public async Task<TrainingSlotResponseModel> GetAllGroupSlotsForDay(DateTime bookingDate, long trainerId)
        {
            Client.DefaultRequestHeaders.Authorization =
                new AuthenticationHeaderValue("Bearer", await SecureStorage.GetAsync("Token"));

            string jsonContent = JsonConvert.SerializeObject(new GetAllPersonalSlotForDayRequestModel { SlotId = 0, TrainerUserId = trainerId, AreaId = 0, BalanceCapacity = 0, SlotEndTime = bookingDate, SlotStartTime = bookingDate });
            HttpRequestMessage httpRequestMessage = new HttpRequestMessage(HttpMethod.Post, CommonUtility.BaseUrl + "/api/slot/GetAllGroupSlotsForADay");
            httpRequestMessage.Content = new StringContent(jsonContent, Encoding.UTF8, "application/json");
            var response = await Client.SendAsync(httpRequestMessage);
            string result = await response.Content.ReadAsStringAsync();
            var jsonResponse = JsonConvert.DeserializeObject<TrainingSlotResponseModel>(result);
            if (jsonResponse.Success == true)
            {
                return jsonResponse;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Bodyless post like the other page-loading calls; a null result means Success was not
        /// true.
        /// </summary>
        public async Task<GxClassPageResponseModel> GetGxClassPageInitialAsync()
        {
            Client.DefaultRequestHeaders.Authorization =
                new AuthenticationHeaderValue("Bearer", await SecureStorage.GetAsync("Token"));

            HttpRequestMessage httpRequestMessage = new HttpRequestMessage(HttpMethod.Post, CommonUtility.BaseUrl + "/api/app/GxClass");
            var response = await Client.SendAsync(httpRequestMessage);
            string result = await response.Content.ReadAsStringAsync();
            var jsonResponse = JsonConvert.DeserializeObject<GxClassPageResponseModel>(result);
            if (jsonResponse.Success == true)
            {
                return jsonResponse;
            }
            else
            {
                return null;
            }
        }

        public async Task<GxClassBookSlotListResponseModel> GetAllGxClassSlotsForDay(DateTime bookingDate, long memberId)
        {
            Client.DefaultRequestHeaders.Authorization =
                new AuthenticationHeaderValue("Bearer", await SecureStorage.GetAsync("Token"));

            // Unlike the trainer slot queries, this one sends the member id and a TrainerUserId of
            // -1 instead of a specific trainer.
            string jsonContent = JsonConvert.SerializeObject(new GetAllGxClassSlotForDayRequestModel { SlotId = 0, MemberId = memberId, TrainerUserId = -1, AreaId = 0, BalanceCapacity = 0, SlotEndTime = bookingDate, SlotStartTime = bookingDate });
            HttpRequestMessage httpRequestMessage = new HttpRequestMessage(HttpMethod.Post, CommonUtility.BaseUrl + "/api/slot/GetAllGxClassSlotsForADay");
            httpRequestMessage.Content = new StringContent(jsonContent, Encoding.UTF8, "application/json");
            var response = await Client.SendAsync(httpRequestMessage);
            string result = await response.Content.ReadAsStringAsync();
            var jsonResponse = JsonConvert.DeserializeObject<GxClassBookSlotListResponseModel>(result);
            if (jsonResponse.Success == true)
            {
                return jsonResponse;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Reuses AllocateSlotToMemberRequestModel without a session, so SessionId serializes as
        /// its default 0. As in AllocateSlotToMember, slotId fills both SlotId and Sold, and the
        /// result is returned unchecked.
        /// </summary>
        public async Task<SimpleResponseModel> AllocateGxClassSlotToMember(long memberId, int slotId)
        {
            Client.DefaultRequestHeaders.Authorization =
                new AuthenticationHeaderValue("Bearer", await SecureStorage.GetAsync("Token"));

            string jsonContent = JsonConvert.SerializeObject(new AllocateSlotToMemberRequestModel { MemberId = memberId, Sold = slotId, SlotId = slotId });
            HttpRequestMessage httpRequestMessage = new HttpRequestMessage(HttpMethod.Post, CommonUtility.BaseUrl + "/api/GxClass/AllocateSlotToMember");
            httpRequestMessage.Content = new StringContent(jsonContent, Encoding.UTF8, "application/json");
            var response = await Client.SendAsync(httpRequestMessage);
            string result = await response.Content.ReadAsStringAsync();
            var jsonResponse = JsonConvert.DeserializeObject<SimpleResponseModel>(result);
            return jsonResponse;
        }

        /// <summary>
        /// Posts a referral under the referring member's id. The friend's details are sent exactly
        /// as given, with no checks on this side.
        /// </summary>
        public async Task<SimpleResponseModel> AddReferral(long memberId, string friendFullName, string friendMobileNo, string friendEmail)
        {
            Client.DefaultRequestHeaders.Authorization =
                new AuthenticationHeaderValue("Bearer", await SecureStorage.GetAsync("Token"));

            string jsonContent = JsonConvert.SerializeObject(new AddReferralRequestModel { RefferedByMemberId = memberId, FriendFullName = friendFullName, FriendMobileNo = friendMobileNo, FriendEmail = friendEmail });
            HttpRequestMessage httpRequestMessage = new HttpRequestMessage(HttpMethod.Post, CommonUtility.BaseUrl + "/api/Member/AddReferral");
            httpRequestMessage.Content = new StringContent(jsonContent, Encoding.UTF8, "application/json");
            var response = await Client.SendAsync(httpRequestMessage);
            string result = await response.Content.ReadAsStringAsync();
            var jsonResponse = JsonConvert.DeserializeObject<SimpleResponseModel>(result);
            return jsonResponse;
        }

        /// <summary>
        /// The only GET in this class: the member id is appended to the path, e.g. memberId 42
        /// gives BaseUrl + "/api/Member/ReferralList/42", and no body is sent.
        /// </summary>
        public async Task<ReferralListResponseModel> GetAllReferral(long memberId)
        {
            Client.DefaultRequestHeaders.Authorization =
                new AuthenticationHeaderValue("Bearer", await SecureStorage.GetAsync("Token"));

            HttpRequestMessage httpRequestMessage = new HttpRequestMessage(HttpMethod.Get, CommonUtility.BaseUrl + "/api/Member/ReferralList/" + memberId);
            var response = await Client.SendAsync(httpRequestMessage);
            string result = await response.Content.ReadAsStringAsync();
            var jsonResponse = JsonConvert.DeserializeObject<ReferralListResponseModel>(result);
            return jsonResponse;
        }

        /// <summary>
        /// Sends feedback for a member, with subject carried in the Remarks field, since the
        /// request model has no field named Subject.
        /// </summary>
        public async Task<SimpleResponseModel> AddFeedBack(long memberId, string feedbackType, string subject, string message)
        {
            Client.DefaultRequestHeaders.Authorization =
                new AuthenticationHeaderValue("Bearer", await SecureStorage.GetAsync("Token"));

            string jsonContent = JsonConvert.SerializeObject(new AddFeedBackRequestModel { MemberId = memberId, FeedbackType = feedbackType, Message = message, Remarks = subject });
            HttpRequestMessage httpRequestMessage = new HttpRequestMessage(HttpMethod.Post, CommonUtility.BaseUrl + "/api/Member/AddFeedback");
            httpRequestMessage.Content = new StringContent(jsonContent, Encoding.UTF8, "application/json");
            var response = await Client.SendAsync(httpRequestMessage);
            string result = await response.Content.ReadAsStringAsync();
            var jsonResponse = JsonConvert.DeserializeObject<SimpleResponseModel>(result);
            return jsonResponse;
        }

        /// <summary>
        /// Checks an email and mobile number pair with the server. Like the other calls, it
        /// attaches whatever token SecureStorage holds at that moment.
        /// </summary>
        public async Task<SimpleResponseModel> ForgotPasswordValidateEmailMobile(string email, string mobileNo)
        {
            Client.DefaultRequestHeaders.Authorization =
                new AuthenticationHeaderValue("Bearer", await SecureStorage.GetAsync("Token"));

            string jsonContent = JsonConvert.SerializeObject(new ValidateForgotPasswordRequestModel { Email = email, MobileNo = mobileNo });
            HttpRequestMessage httpRequestMessage = new HttpRequestMessage(HttpMethod.Post, CommonUtility.BaseUrl + "/api/Member/ValidateResetPassword");
            httpRequestMessage.Content = new StringContent(jsonContent, Encoding.UTF8, "application/json");
            var response = await Client.SendAsync(httpRequestMessage);
            string result = await response.Content.ReadAsStringAsync();
            var jsonResponse = JsonConvert.DeserializeObject<SimpleResponseModel>(result);
            return jsonResponse;
        }

        /// <summary>
        /// Sends the email and new password as a JSON body. The Password entry in SecureStorage
        /// that the login methods wrote is not changed here.
        /// </summary>
        public async Task<SimpleResponseModel> UpdatePassword(string email, string password)
        {
            Client.DefaultRequestHeaders.Authorization =
                new AuthenticationHeaderValue("Bearer", await SecureStorage.GetAsync("Token"));

            string jsonContent = JsonConvert.SerializeObject(new ResetPasswordRequestModel { Email = email, Password = password });
            HttpRequestMessage httpRequestMessage = new HttpRequestMessage(HttpMethod.Post, CommonUtility.BaseUrl + "/api/Account/ResetPassword");
            httpRequestMessage.Content = new StringContent(jsonContent, Encoding.UTF8, "application/json");
            var response = await Client.SendAsync(httpRequestMessage);
            string result = await response.Content.ReadAsStringAsync();
            var jsonResponse = JsonConvert.DeserializeObject<SimpleResponseModel>(result);
            return jsonResponse;
        }

        /// <summary>
        /// Cancels a GX class booking identified by member, slot and TxnConductionId.
        /// CancelPtBookingForMember sends the same model to the personal-training endpoint.
        /// </summary>
        public async Task<SimpleResponseModel> CancelGxClassBookingForMember(long memberId, long slotId, long TxnConductionId)
        {
            Client.DefaultRequestHeaders.Authorization =
                new AuthenticationHeaderValue("Bearer", await SecureStorage.GetAsync("Token"));

            string jsonContent = JsonConvert.SerializeObject(new CancelBookingRequestModel { MemberId = memberId, SlotId = slotId, TxnConductionId = TxnConductionId });
            HttpRequestMessage httpRequestMessage = new HttpRequestMessage(HttpMethod.Post, CommonUtility.BaseUrl + "/api/GxClass/CancelGxClassBookingForMember");
            httpRequestMessage.Content = new StringContent(jsonContent, Encoding.UTF8, "application/json");
            var response = await Client.SendAsync(httpRequestMessage);
            string result = await response.Content.ReadAsStringAsync();
            var jsonResponse = JsonConvert.DeserializeObject<SimpleResponseModel>(result);
            return jsonResponse;
        }
        public async Task<SimpleResponseModel> CancelPtBookingForMember(long memberId, long slotId, long TxnConductionId)
        {
            Client.DefaultRequestHeaders.Authorization =
                new AuthenticationHeaderValue("Bearer", await SecureStorage.GetAsync("Token"));

            string jsonContent = JsonConvert.SerializeObject(new CancelBookingRequestModel { MemberId = memberId, SlotId = slotId, TxnConductionId = TxnConductionId });
            HttpRequestMessage httpRequestMessage = new HttpRequestMessage(HttpMethod.Post, CommonUtility.BaseUrl + "/api/personalTraining/CancelPtBookingForMember");
            httpRequestMessage.Content = new StringContent(jsonContent, Encoding.UTF8, "application/json");
            var response = await Client.SendAsync(httpRequestMessage);
            string result = await response.Content.ReadAsStringAsync();
            var jsonResponse = JsonConvert.DeserializeObject<SimpleResponseModel>(result);
            return jsonResponse;
        }

        /// <summary>
        /// Posts with no body, so the Bearer token is the only member context sent. Returns null
        /// unless Success is true.
        /// </summary>
        public async Task<TrainerProfileListResponseModel> GetAllTrainerProfile()
        {
            Client.DefaultRequestHeaders.Authorization =
                new AuthenticationHeaderValue("Bearer", await SecureStorage.GetAsync("Token"));

            HttpRequestMessage httpRequestMessage = new HttpRequestMessage(HttpMethod.Post, CommonUtility.BaseUrl + "/api/Member/GetAllTrainerListByMember");
            var response = await Client.SendAsync(httpRequestMessage);
            string result = await response.Content.ReadAsStringAsync();
            var jsonResponse = JsonConvert.DeserializeObject<TrainerProfileListResponseModel>(result);
            if (jsonResponse.Success == true)
            {
                return jsonResponse;
            } else
            {
                return null;
            }
        }
        /// <summary>
        /// Returns the spot layout for one class slot, or null unless Success is true. The int ids
        /// are widened into the request model's long properties.
        /// </summary>
        public async Task<GetAvailableSpotWithLayoutResponseModel> GetAvailableSpotWithLayout(int SlotId, int MemberId)
        {
            Client.DefaultRequestHeaders.Authorization =
               new AuthenticationHeaderValue("Bearer", await SecureStorage.GetAsync("Token"));
            string jsonContent = JsonConvert.SerializeObject(new GetAvailableSpotWithLayoutRequestModel { SlotId = SlotId, MemberId = MemberId });
            HttpRequestMessage httpRequestMessage = new HttpRequestMessage(HttpMethod.Post, CommonUtility.BaseUrl + "/api/GxClass/GetAvailableSpotWithLayout/");
            httpRequestMessage.Content = new StringContent(jsonContent, Encoding.UTF8, "application/json");
            var response = await Client.SendAsync(httpRequestMessage);
            string result = await response.Content.ReadAsStringAsync();
            var jsonResponse = JsonConvert.DeserializeObject<GetAvailableSpotWithLayoutResponseModel>(result);
            if (jsonResponse.Success == true)
            {
                return jsonResponse;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Books one chosen spot within a GX class slot, such as a spot listed by
        /// GetAvailableSpotWithLayout. The response model is returned without a Success check.
        /// </summary>
        public async Task<SimpleResponseModel> AllocateSlotWithSpotToMember(long memberId, int slotId, int spotId)
        {
            Client.DefaultRequestHeaders.Authorization =
                new AuthenticationHeaderValue("Bearer", await SecureStorage.GetAsync("Token"));

            string jsonContent = JsonConvert.SerializeObject(new AllocateSlotWithSpotToMemberRequestModel { MemberId = memberId, SlotId = slotId, SpotId = spotId });
            HttpRequestMessage httpRequestMessage = new HttpRequestMessage(HttpMethod.Post, CommonUtility.BaseUrl + "/api/GxClass/AllocateSlotWithSpotToMember/");
            httpRequestMessage.Content = new StringContent(jsonContent, Encoding.UTF8, "application/json");
            var response = await Client.SendAsync(httpRequestMessage);
            string result = await response.Content.ReadAsStringAsync();
            var jsonResponse = JsonConvert.DeserializeObject<SimpleResponseModel>(result);
            return jsonResponse;
        }
    }

    /// <summary>
    /// JSON body models. Newtonsoft serializes the property names as written by default, so
    /// renaming a property changes the field name the server receives.
    /// </summary>
    public class DashboardRequestModel
    {
        public string UserName { get; set; }
    }
    /// <summary>
    /// Shared by the personal and the group per-day slot queries.
    /// </summary>
    public class GetAllPersonalSlotForDayRequestModel
    {
        public int SlotId { get; set; }
        public DateTime SlotStartTime { get; set; }
        public DateTime SlotEndTime { get; set; }
        public int AreaId { get; set; }
        public long TrainerUserId { get; set; }
        public int BalanceCapacity { get; set; }
    }
    /// <summary>
    /// Shared by both allocation calls; the GX class call leaves SessionId at 0.
    /// </summary>
    public class AllocateSlotToMemberRequestModel
    {
        public long MemberId { get; set; }
        public long SessionId { get; set; }
        public long SlotId { get; set; }
        public long Sold { get; set; }
    }

    /// <summary>
    /// Shared by the GX class and the personal-training cancel calls.
    /// </summary>
    public class CancelBookingRequestModel
    {
        public long MemberId { get; set; }
        public long TxnConductionId { get; set; }
        public long SlotId { get; set; }
    }

    /// <summary>
    /// Differs from the personal-slot model only by carrying MemberId.
    /// </summary>
    public class GetAllGxClassSlotForDayRequestModel
    {
        public int SlotId { get; set; }
        public DateTime SlotStartTime { get; set; }
        public DateTime SlotEndTime { get; set; }
        public int AreaId { get; set; }
        public long TrainerUserId { get; set; }
        public long MemberId { get; set; }
        public int BalanceCapacity { get; set; }
    }

    public class AddReferralRequestModel
    {
        public long RefferedByMemberId { get; set; }
        public string FriendFullName { get; set; }
        public string FriendMobileNo { get; set; }
        public string FriendEmail { get; set; }
    }

    /// <summary>
    /// Remarks carries the subject passed to AddFeedBack.
    /// </summary>
    public class AddFeedBackRequestModel
    {
        public long MemberId { get; set; }
        public string Remarks { get; set; }
        public string FeedbackType { get; set; }
        public string Message{ get; set; }
    }

    public class ValidateForgotPasswordRequestModel
    {
        public string Email { get; set; }
        public string MobileNo { get; set; }
    }

    public class ResetPasswordRequestModel
    {
        public string Email { get; set; }
        public string Password { get; set; }
    }

    public class GetAvailableSpotWithLayoutRequestModel
    {
        public long SlotId { get; set; }
        public long MemberId { get; set; }
    }

    public class AllocateSlotWithSpotToMemberRequestModel
    {
        public long MemberId { get; set; }
        public int SlotId { get; set; }
        public int SpotId { get; set; }
    }
}
