/*
 * Models a JSON reply listing bookable class slots: an envelope whose "ResultList" key holds
 * GxSlotList entries, each describing one slot's date and times, area, capacity figures, trainer,
 * slot type and display texts. Unlike the spot-layout reply, the typed list sits under
 * "ResultList" and "Result" is left as an untyped object. Most members are nullable, so missing
 * keys stay null. Members without NullValueHandling.Ignore are written as explicit nulls when
 * serialized.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace LorraRo.ResponseModels
{
   public class GxClassBookSlotListResponseModel
    {
        [JsonProperty("Success", NullValueHandling = NullValueHandling.Ignore)]
        public bool? Success { get; set; }

        [JsonProperty("Message", NullValueHandling = NullValueHandling.Ignore)]
        public string Message { get; set; }

        [JsonProperty("Result")]
        public object Result { get; set; }

        [JsonProperty("ResultList", NullValueHandling = NullValueHandling.Ignore)]
        public List<GxSlotList> GxSlotList { get; set; }
    }

    /// <summary>
    /// One slot row whose values come straight from JSON, with no derived or validated fields, so
    /// callers must check for null before using counts or times.
    /// </summary>
    public class GxSlotList
    {
        [JsonProperty("SlotId", NullValueHandling = NullValueHandling.Ignore)]
        public int? SlotId { get; set; }

        [JsonProperty("SlotDescription", NullValueHandling = NullValueHandling.Ignore)]
        public string SlotDescription { get; set; }

        /// <summary>
        /// The slot date and the start and end times are separate values; nothing here combines
        /// them or checks that the end follows the start.
        /// </summary>
        [JsonProperty("SlotDate", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? SlotDate { get; set; }

        [JsonProperty("SlotStartTime", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? SlotStartTime { get; set; }

        [JsonProperty("SlotEndTime", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? SlotEndTime { get; set; }

        [JsonProperty("AreaId", NullValueHandling = NullValueHandling.Ignore)]
        public long? AreaId { get; set; }

        [JsonProperty("AreaName", NullValueHandling = NullValueHandling.Ignore)]
        public string AreaName { get; set; }

        /// <summary>
        /// Balance capacity, total capacity and Booked are separate numbers; the class does not
        /// compute any one of them from the others.
        /// </summary>
        [JsonProperty("BalanceCapacity", NullValueHandling = NullValueHandling.Ignore)]
        public long? BalanceCapacity { get; set; }

        [JsonProperty("AreaTotalCapacity", NullValueHandling = NullValueHandling.Ignore)]
        public long? AreaTotalCapacity { get; set; }

        [JsonProperty("NoOfDays", NullValueHandling = NullValueHandling.Ignore)]
        public long? NoOfDays { get; set; }

        [JsonProperty("TrainerUserId", NullValueHandling = NullValueHandling.Ignore)]
        public long? TrainerUserId { get; set; }

        [JsonProperty("MinSlotCapacity", NullValueHandling = NullValueHandling.Ignore)]
        public long? MinSlotCapacity { get; set; }

        [JsonProperty("Booked", NullValueHandling = NullValueHandling.Ignore)]
        public long? Booked { get; set; }

        [JsonProperty("TrainerName", NullValueHandling = NullValueHandling.Ignore)]
        public string TrainerName { get; set; }

        [JsonProperty("ItemSlotTypeId", NullValueHandling = NullValueHandling.Ignore)]
        public long? ItemSlotTypeId { get; set; }

        [JsonProperty("ItemSlotTypeName", NullValueHandling = NullValueHandling.Ignore)]
        public string ItemSlotTypeName { get; set; }

        /// <summary>
        /// Declared int? rather than long?, so a JSON number outside the Int32 range makes
        /// deserialization fail; with no NullValueHandling setting, a null is also written on
        /// serialization.
        /// </summary>
        [JsonProperty("MemberId")]
        public int? MemberId { get; set; }

        /// <summary>
        /// Typed as object, so whatever JSON value arrives is kept unconverted: a primitive for
        /// scalars, or a JToken for objects and arrays.
        /// </summary>
        [JsonProperty("ItemSlotTypeColor")]
        public object ItemSlotTypeColor { get; set; }

        [JsonProperty("Conducted", NullValueHandling = NullValueHandling.Ignore)]
        public long? Conducted { get; set; }
        [JsonProperty("BookingCount", NullValueHandling = NullValueHandling.Ignore)]
        public long? BookingCount { get; set; }

        [JsonProperty("TimeExpired", NullValueHandling = NullValueHandling.Ignore)]
        public bool? TimeExpired { get; set; }

        /// <summary>
        /// Booking entries are untyped, so each element holds whatever JSON node was sent.
        /// </summary>
        [JsonProperty("Bookings", NullValueHandling = NullValueHandling.Ignore)]
        public List<object> Bookings { get; set; }

        /// <summary>
        /// The JSON key is spelled "IsGXSlot"; the attribute fixes the key, so the property's
        /// casing does not affect mapping.
        /// </summary>
        [JsonProperty("IsGXSlot", NullValueHandling = NullValueHandling.Ignore)]
        public bool? IsGxSlot { get; set; }

        [JsonProperty("ClassDescription", NullValueHandling = NullValueHandling.Ignore)]
        public string ClassDescription { get; set; }

        [JsonProperty("DeviceId")]
        public string DeviceId { get; set; }

        [JsonProperty("LocationId", NullValueHandling = NullValueHandling.Ignore)]
        public long? LocationId { get; set; }

        [JsonProperty("DescriptionToShow")]
        public string DescriptionToShow { get; set; }

        [JsonProperty("RoleId")]
        public object RoleId { get; set; }
       
        /// <summary>
        /// The attribute's key spelling must match the incoming JSON exactly; renaming the C#
        /// property does not change the key.
        /// </summary>
        [JsonProperty("IsSpotBookingAvailble", NullValueHandling = NullValueHandling.Ignore)]       
        public bool? IsSpotBookingAvailble { get; set; }

        [JsonProperty("LayoutName")]
        public string LayoutName { get; set; }

        /// <summary>
        /// A nullable int here, while the item number in Item is long?, so large values fit only
        /// the latter.
        /// </summary>
        [JsonProperty("MstInvItemNo")]
        public int? MstInvItemNo { get; set; }

        [JsonProperty("ShortDescription")]
        public string ShortDescription { get; set; }

        [JsonProperty("ItemImageName")]
        public string ItemImageName { get; set; }

        [JsonProperty("SelectButtonText")]
        public string SelectButtonText { get; set; }

    }

    
}
