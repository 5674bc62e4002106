/*
 * Models one member's profile as read from JSON: identity and contact details, the current
 * contract and plan with its dates, check-in and status data, the assigned host, account and
 * device identifiers, and home location. Dated fields are read into DateTimeOffset so any offset
 * sent is kept. All members except EmiratesId and MarketingSource use NullValueHandling.Ignore;
 * those two are written as explicit nulls when empty.
 */
using System;
using Newtonsoft.Json;

namespace LorraRo.ResponseModels
{
   public class MelviRaMemberDetailResult
    {
        /// <summary>
        /// JSON keys ending in "ID" (ID, ContractID, PlanID, HostID) map to properties ending in
        /// "Id"; the attribute fixes the key, so the C# names can change freely.
        /// </summary>
        [JsonProperty("ID", NullValueHandling = NullValueHandling.Ignore)]
        public long? Id { get; set; }

        [JsonProperty("Title", NullValueHandling = NullValueHandling.Ignore)]
        public string Title { get; set; }

        [JsonProperty("NickName", NullValueHandling = NullValueHandling.Ignore)]
        public string NickName { get; set; }

        [JsonProperty("FirstName", NullValueHandling = NullValueHandling.Ignore)]
        public string FirstName { get; set; }

        [JsonProperty("LastName", NullValueHandling = NullValueHandling.Ignore)]
        public string LastName { get; set; }

        [JsonProperty("FullName", NullValueHandling = NullValueHandling.Ignore)]
        public string FullName { get; set; }

        [JsonProperty("Gender", NullValueHandling = NullValueHandling.Ignore)]
        public string Gender { get; set; }

        /// <summary>
        /// Typed as object, so any JSON value for this key is kept unconverted.
        /// </summary>
        [JsonProperty("EmiratesID")]
        public object EmiratesId { get; set; }

        [JsonProperty("Email", NullValueHandling = NullValueHandling.Ignore)]
        public string Email { get; set; }

        /// <summary>
        /// The phone number is split into country code, area code and number strings; nothing here
        /// joins them.
        /// </summary>
        [JsonProperty("CountryCode1", NullValueHandling = NullValueHandling.Ignore)]
        public string CountryCode1 { get; set; }

        [JsonProperty("AreaCode1", NullValueHandling = NullValueHandling.Ignore)]
        public string AreaCode1 { get; set; }

        [JsonProperty("Mobile1", NullValueHandling = NullValueHandling.Ignore)]
        public string Mobile1 { get; set; }

        /// <summary>
        /// Has no JsonProperty, so Newtonsoft maps it by the property name, matching
        /// "MarketingSource" case-insensitively when reading.
        /// </summary>
        public string MarketingSource { get; set; }

        [JsonProperty("DateOfBirth", NullValueHandling = NullValueHandling.Ignore)]
        public DateTimeOffset? DateOfBirth { get; set; }

        [JsonProperty("Nationality", NullValueHandling = NullValueHandling.Ignore)]
        public string Nationality { get; set; }

        /// <summary>
        /// The key is lower-camel "isActive"; the attribute maps it to IsActive.
        /// </summary>
        [JsonProperty("isActive", NullValueHandling = NullValueHandling.Ignore)]
        public bool? IsActive { get; set; }

        [JsonProperty("MembershipNo", NullValueHandling = NullValueHandling.Ignore)]
        public string MembershipNo { get; set; }

        [JsonProperty("ContractID", NullValueHandling = NullValueHandling.Ignore)]
        public long? ContractId { get; set; }

        [JsonProperty("PlanDescription", NullValueHandling = NullValueHandling.Ignore)]
        public string PlanDescription { get; set; }

        /// <summary>
        /// Contract start and end are independent values; nothing checks that EndDate follows
        /// StartDate or that the contract is current.
        /// </summary>
        [JsonProperty("StartDate", NullValueHandling = NullValueHandling.Ignore)]
        public DateTimeOffset? StartDate { get; set; }

        [JsonProperty("EndDate", NullValueHandling = NullValueHandling.Ignore)]
        public DateTimeOffset? EndDate { get; set; }

        [JsonProperty("PlanID", NullValueHandling = NullValueHandling.Ignore)]
        public long? PlanId { get; set; }

        [JsonProperty("PlanPaymentType", NullValueHandling = NullValueHandling.Ignore)]
        public string PlanPaymentType { get; set; }

        [JsonProperty("PicturePath", NullValueHandling = NullValueHandling.Ignore)]
        public string PicturePath { get; set; }

        [JsonProperty("LastCheckin", NullValueHandling = NullValueHandling.Ignore)]
        public DateTimeOffset? LastCheckin { get; set; }

        [JsonProperty("MemberStatus", NullValueHandling = NullValueHandling.Ignore)]
        public string MemberStatus { get; set; }

        /// <summary>
        /// Unlike the other dates, the status date stays a raw string and is not parsed.
        /// </summary>
        [JsonProperty("MemberStatusDate", NullValueHandling = NullValueHandling.Ignore)]
        public string MemberStatusDate { get; set; }

        [JsonProperty("HostID", NullValueHandling = NullValueHandling.Ignore)]
        public long? HostId { get; set; }

        [JsonProperty("HostName", NullValueHandling = NullValueHandling.Ignore)]
        public string HostName { get; set; }

        [JsonProperty("HostEmail", NullValueHandling = NullValueHandling.Ignore)]
        public string HostEmail { get; set; }

        [JsonProperty("HostMobile", NullValueHandling = NullValueHandling.Ignore)]
        public string HostMobile { get; set; }

        [JsonProperty("CreatedOn", NullValueHandling = NullValueHandling.Ignore)]
        public DateTimeOffset? CreatedOn { get; set; }

        [JsonProperty("UserName", NullValueHandling = NullValueHandling.Ignore)]
        public string UserName { get; set; }

        /// <summary>
        /// A string in this key that is not in GUID format makes deserialization fail; an absent or
        /// null key leaves null.
        /// </summary>
        [JsonProperty("OwinUserId", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? OwinUserId { get; set; }

        [JsonProperty("DeviceToken", NullValueHandling = NullValueHandling.Ignore)]
        public string DeviceToken { get; set; }

        [JsonProperty("LocationId", NullValueHandling = NullValueHandling.Ignore)]
        public long? LocationId { get; set; }

        [JsonProperty("HomeClub", NullValueHandling = NullValueHandling.Ignore)]
        public string HomeClub { get; set; }
    }
}
