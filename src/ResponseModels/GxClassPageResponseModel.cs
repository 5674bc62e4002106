/*
 * Models a JSON reply for a group-class page: a success flag and message, slider images, and class
 * sessions split into a previous list and an upcoming list. GxClassListPrevious and
 * GxClassListUpcoming carry the same slot, time, trainer, description, conduction id and image
 * fields; the upcoming type adds only a cancel-button text. Every member uses
 * NullValueHandling.Ignore, so absent keys leave nulls and nulls are omitted when written.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace LorraRo.ResponseModels
{
  public class GxClassPageResponseModel
    {

        [JsonProperty("Success", NullValueHandling = NullValueHandling.Ignore)]
        public bool? Success { get; set; }

        [JsonProperty("Message", NullValueHandling = NullValueHandling.Ignore)]
        public string Message { get; set; }

       

        [JsonProperty("SliderImages", NullValueHandling = NullValueHandling.Ignore)]
        public List<SliderImage> SliderImages { get; set; }

        /// <summary>
        /// Each list is filled only from its own key; the class does not sort sessions or decide
        /// which list a session belongs to.
        /// </summary>
        [JsonProperty("GxClassListPrevious", NullValueHandling = NullValueHandling.Ignore)]
        public List<GxClassListPrevious> GxClassListPrevious { get; set; }

        [JsonProperty("GxClassListUpcoming", NullValueHandling = NullValueHandling.Ignore)]
        public List<GxClassListUpcoming> GxClassListUpcoming { get; set; }
    }

    /// <summary>
    /// A past session; SlotId is long? here, while GxSlotList uses int? for a key of the same name.
    /// </summary>
    public class GxClassListPrevious
    {
        [JsonProperty("SlotId", NullValueHandling = NullValueHandling.Ignore)]
        public long? SlotId { get; set; }

        [JsonProperty("SlotStartTime", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? SlotStartTime { get; set; }

        [JsonProperty("SlotEndTime", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? SlotEndTime { get; set; }

        [JsonProperty("TrainerUserId", NullValueHandling = NullValueHandling.Ignore)]
        public long? TrainerUserId { get; set; }

        [JsonProperty("ClassDescription", NullValueHandling = NullValueHandling.Ignore)]
        public string ClassDescription { get; set; }

        [JsonProperty("TrainerFullName", NullValueHandling = NullValueHandling.Ignore)]
        public string TrainerFullName { get; set; }

        /// <summary>
        /// Kept as a plain nullable number; nothing here links it to SlotId.
        /// </summary>
        [JsonProperty("TxnConductionId", NullValueHandling = NullValueHandling.Ignore)]
        public long? TxnConductionId { get; set; }

        [JsonProperty("ItemImageName", NullValueHandling = NullValueHandling.Ignore)]
        public string ItemImageName { get; set; }

    }

    public class GxClassListUpcoming
    {
        [JsonProperty("SlotId", NullValueHandling = NullValueHandling.Ignore)]
        public long? SlotId { get; set; }

        [JsonProperty("SlotStartTime", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? SlotStartTime { get; set; }

        [JsonProperty("SlotEndTime", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? SlotEndTime { get; set; }

        [JsonProperty("TrainerUserId", NullValueHandling = NullValueHandling.Ignore)]
        public long? TrainerUserId { get; set; }

        [JsonProperty("ClassDescription", NullValueHandling = NullValueHandling.Ignore)]
        public string ClassDescription { get; set; }

        [JsonProperty("TrainerFullName", NullValueHandling = NullValueHandling.Ignore)]
        public string TrainerFullName { get; set; }

        /// <summary>
        /// The only field not present in GxClassListPrevious; this class carries just the label
        /// text sent by the server.
        /// </summary>
        [JsonProperty("CancelButtonText", NullValueHandling = NullValueHandling.Ignore)]
        public string CancelButtonText { get; set; }

        [JsonProperty("TxnConductionId", NullValueHandling = NullValueHandling.Ignore)]
        public long? TxnConductionId { get; set; }

        [JsonProperty("ItemImageName", NullValueHandling = NullValueHandling.Ignore)]
        public string ItemImageName { get; set; }
    }


}
