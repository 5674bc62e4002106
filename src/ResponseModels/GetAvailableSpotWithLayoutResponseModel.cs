/*
 * Models a JSON reply listing bookable spots for a layout: an envelope with a success flag and a
 * message, plus a list of SpotDetail entries, one per spot. The envelope's JSON key "Result" holds
 * the typed spot list, while "ResultList" is kept as an untyped object.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace LorraRo.ResponseModels
{
    public class GetAvailableSpotWithLayoutResponseModel
    {
        [JsonProperty("Success", NullValueHandling = NullValueHandling.Ignore)]
        public bool? Success { get; set; }

        [JsonProperty("Message", NullValueHandling = NullValueHandling.Ignore)]
        public string Message { get; set; }

        [JsonProperty("Result", NullValueHandling = NullValueHandling.Ignore)]
        public List<SpotDetail> SpotDetails { get; set; }

        /// <summary>
        /// Has no NullValueHandling setting, so a null value is written out as an explicit null
        /// rather than omitted.
        /// </summary>
        [JsonProperty("ResultList")]
        public object ResultList { get; set; }
    }   


    public class SpotDetail
    {
        [JsonProperty("SpotId", NullValueHandling = NullValueHandling.Ignore)]
        public long? SpotId { get; set; }

        [JsonProperty("SpotName", NullValueHandling = NullValueHandling.Ignore)]
        public string SpotName { get; set; }
             
        /// <summary>
        /// Booking state arrives as a nullable number, not a boolean, and is stored as sent without
        /// interpretation.
        /// </summary>
        [JsonProperty("IsBooked", NullValueHandling = NullValueHandling.Ignore)]
        public long? IsBooked { get; set; }


        [JsonProperty("SpotCode", NullValueHandling = NullValueHandling.Ignore)]
        public string SpotCode { get; set; }


        /// <summary>
        /// Two image URLs are carried, one named for the booked state; this class only holds them
        /// and does not choose between them.
        /// </summary>
        [JsonProperty("SpotImageUrl", NullValueHandling = NullValueHandling.Ignore)]
        public string SpotImageUrl { get; set; }


        [JsonProperty("SpotBookedImageUrl", NullValueHandling = NullValueHandling.Ignore)]
        public string SpotBookedImageUrl { get; set; }

        [JsonProperty("MemberId", NullValueHandling = NullValueHandling.Ignore)]
        public long? MemberId { get; set; }

    }
}
