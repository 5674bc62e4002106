/*
 * Models a JSON reply for a personal-training page: success flag and message, trainers,
 * purchasable items, slider images, the last training session, and previous and upcoming session
 * lists. Both session lists share the PersonalTrainingList type and differ only by their JSON key.
 * Item describes one sellable entry with member and non-member prices, an expiry length, a class
 * and a location.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace LorraRo.ResponseModels
{
    public class PersonalTrainingPageResponseModel
    {

        [JsonProperty("Success", NullValueHandling = NullValueHandling.Ignore)]
        public bool? Success { get; set; }

        [JsonProperty("Message", NullValueHandling = NullValueHandling.Ignore)]
        public string Message { get; set; }
        
        [JsonProperty("TrainerList", NullValueHandling = NullValueHandling.Ignore)]
        public List<TrainerList> TrainerList { get; set; }

        [JsonProperty("Items", NullValueHandling = NullValueHandling.Ignore)]
        public List<Item> Items { get; set; }

        [JsonProperty("SliderImages", NullValueHandling = NullValueHandling.Ignore)]
        public List<SliderImage> SliderImages { get; set; }

        /// <summary>
        /// A single object rather than a list; it stays null when the key is absent or null.
        /// </summary>
        [JsonProperty("LastTrainingSession", NullValueHandling = NullValueHandling.Ignore)]
        public LastTrainingSession LastTrainingSession { get; set; }

        [JsonProperty("PersonalTrainingListPrevious", NullValueHandling = NullValueHandling.Ignore)]
        public List<PersonalTrainingList> PersonalTrainingListPrevious { get; set; }

        [JsonProperty("PersonalTrainingListUpcoming", NullValueHandling = NullValueHandling.Ignore)]
        public List<PersonalTrainingList> PersonalTrainingListUpcoming { get; set; }



    }
        
    public class Item
    {
        [JsonProperty("MstInvItemNo", NullValueHandling = NullValueHandling.Ignore)]
        public long? MstInvItemNo { get; set; }

        [JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore)]
        public string Description { get; set; }

        /// <summary>
        /// Prices are doubles, so decimal amounts may not be represented exactly; they are stored
        /// as sent.
        /// </summary>
        [JsonProperty("POSPrice", NullValueHandling = NullValueHandling.Ignore)]
        public double? PosPrice { get; set; }

        /// <summary>
        /// Has no NullValueHandling setting, so a null non-member price is written as null, unlike
        /// the other Item fields, which are omitted.
        /// </summary>
        [JsonProperty("NonMemberPOSPrice")]
        public double? NonMemberPosPrice { get; set; }

        /// <summary>
        /// Expiry is a day count only; nothing here turns it into a date.
        /// </summary>
        [JsonProperty("ExpireInDays", NullValueHandling = NullValueHandling.Ignore)]
        public long? ExpireInDays { get; set; }

        [JsonProperty("ItemClassID", NullValueHandling = NullValueHandling.Ignore)]
        public long? ItemClassId { get; set; }

        [JsonProperty("ShowOnPOS", NullValueHandling = NullValueHandling.Ignore)]
        public bool? ShowOnPos { get; set; }

        [JsonProperty("LocationID", NullValueHandling = NullValueHandling.Ignore)]
        public long? LocationId { get; set; }
    }
}
