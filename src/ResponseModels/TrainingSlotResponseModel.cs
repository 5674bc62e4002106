/*
 * Json.NET models for a response listing bookable training slots. The wrapper's "ResultList" field
 * fills SlotList with TrainingSlotList entries, each joining slot timing, area capacity, trainer,
 * item slot type, booking counts and display text. Most fields are nullable and skip JSON nulls,
 * so a slot missing any value still deserializes with that property null.
 */
using System;
using System.Collections.Generic;

namespace LorraRo.ResponseModels
{
    public class TrainingSlotResponseModel
    {
        [Newtonsoft.Json.JsonProperty("Success", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? Success { get; set; }

        [Newtonsoft.Json.JsonProperty("Message", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Message { get; set; }

        [Newtonsoft.Json.JsonProperty("Result")]
        public object Result { get; set; }

        /// <summary>
        /// A missing or null "ResultList" leaves SlotList null, not empty.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("ResultList", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public List<TrainingSlotList> SlotList { get; set; }
    }

    public class TrainingSlotList
    {
        [Newtonsoft.Json.JsonProperty("SlotId", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public long? SlotId { get; set; }

        [Newtonsoft.Json.JsonProperty("SlotDescription", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string SlotDescription { get; set; }

        /// <summary>
        /// SlotDate is a DateTimeOffset while the start and end times are DateTime, so the date and
        /// time parts of one slot may carry different offset handling.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("SlotDate", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public DateTimeOffset? SlotDate { get; set; }

        [Newtonsoft.Json.JsonProperty("SlotStartTime", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public DateTime? SlotStartTime { get; set; }

        [Newtonsoft.Json.JsonProperty("SlotEndTime", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public DateTime? SlotEndTime { get; set; }

        /// <summary>
        /// AreaId and TrainerUserId are int?, unlike the long? IDs elsewhere; a JSON number outside
        /// the Int32 range cannot be read into them and deserialization fails.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("AreaId", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? AreaId { get; set; }

        [Newtonsoft.Json.JsonProperty("AreaName", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string AreaName { get; set; }

        /// <summary>
        /// BalanceCapacity, AreaTotalCapacity, MinSlotCapacity, Booked, Conducted and BookingCount
        /// arrive as separate values. The class computes none of them from another, so any one can
        /// be null while the rest are set.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("BalanceCapacity", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public long? BalanceCapacity { get; set; }

        [Newtonsoft.Json.JsonProperty("AreaTotalCapacity", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public long? AreaTotalCapacity { get; set; }

        [Newtonsoft.Json.JsonProperty("NoOfDays", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public long? NoOfDays { get; set; }

        [Newtonsoft.Json.JsonProperty("TrainerUserId", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? TrainerUserId { get; set; }

        [Newtonsoft.Json.JsonProperty("MinSlotCapacity", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public long? MinSlotCapacity { get; set; }

        [Newtonsoft.Json.JsonProperty("Booked", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public long? Booked { get; set; }

        [Newtonsoft.Json.JsonProperty("TrainerName", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string TrainerName { get; set; }

        [Newtonsoft.Json.JsonProperty("ItemSlotTypeId", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public long? ItemSlotTypeId { get; set; }

        [Newtonsoft.Json.JsonProperty("ItemSlotTypeName", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string ItemSlotTypeName { get; set; }

        /// <summary>
        /// MemberId is object with no Ignore setting, so it is read as whatever token arrives and
        /// written back as null when unset.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("MemberId")]
        public object MemberId { get; set; }

        [Newtonsoft.Json.JsonProperty("ItemSlotTypeColor", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string ItemSlotTypeColor { get; set; }

        [Newtonsoft.Json.JsonProperty("Conducted", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public long? Conducted { get; set; }

        [Newtonsoft.Json.JsonProperty("BookingCount", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public long? BookingCount { get; set; }

        /// <summary>
        /// TimeExpired comes from the payload; nothing here compares the slot times with the
        /// current clock.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("TimeExpired", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? TimeExpired { get; set; }

        /// <summary>
        /// Bookings is a list of untyped entries; each element holds whatever Json.NET produces for
        /// its token, such as a JObject for a JSON object.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("Bookings", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public List<object> Bookings { get; set; }

        /// <summary>
        /// The JSON name is "IsGXSlot" and the C# property uses different casing, so the attribute
        /// string controls the name written out.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("IsGXSlot", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? IsGxSlot { get; set; }

        [Newtonsoft.Json.JsonProperty("ClassDescription", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string ClassDescription { get; set; }

        [Newtonsoft.Json.JsonProperty("DeviceId")]
        public object DeviceId { get; set; }

        [Newtonsoft.Json.JsonProperty("LocationId", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public long? LocationId { get; set; }

        [Newtonsoft.Json.JsonProperty("DescriptionToShow", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string DescriptionToShow { get; set; }

        [Newtonsoft.Json.JsonProperty("RoleId")]
        public object RoleId { get; set; }

        [Newtonsoft.Json.JsonProperty("IsSpotBookingAvailble", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? IsSpotBookingAvailble { get; set; }

        [Newtonsoft.Json.JsonProperty("LayoutName")]
        public object LayoutName { get; set; }

        /// <summary>
        /// BookButtonText is object-typed, and the Ignore setting drops it from output when null;
        /// its runtime type follows the JSON token read.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("BookButtonText", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public object BookButtonText { get; set; }
    }
}
