/*
 * Describes the dashboard JSON payload: an optional success flag and message, member and host
 * details, an alert, slider images and translations. Each property binds to an explicit JSON name,
 * and Newtonsoft.Json leaves it out when serializing if it is null.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace LorraRo.ResponseModels
{
    public class DashboardResponseModel
    {
        /// <summary>
        /// Nullable, so a payload lacking this field reads as null rather than false.
        /// </summary>
        [JsonProperty("Success", NullValueHandling = NullValueHandling.Ignore)]
        public bool? Success { get; set; }

        [JsonProperty("Message", NullValueHandling = NullValueHandling.Ignore)]
        public string Message { get; set; }

        [JsonProperty("MelviRa_MemberDetailResult", NullValueHandling = NullValueHandling.Ignore)]
        public MelviRaMemberDetailResult MelviRaMemberDetailResult { get; set; }

        [JsonProperty("SliderImages", NullValueHandling = NullValueHandling.Ignore)]
        public List<SliderImage> SliderImages { get; set; }

        [JsonProperty("MemberHostDetail", NullValueHandling = NullValueHandling.Ignore)]
        public MemberHostDetail MemberHostDetail { get; set; }

        [JsonProperty("AlertMessageDetail", NullValueHandling = NullValueHandling.Ignore)]
        public AlertMessageDetail AlertMessageDetail { get; set; }

        [JsonProperty("Translations", NullValueHandling = NullValueHandling.Ignore)]
        public List<Translation> Translations { get; set; }
    }
}
