/*
 * Holds four optional alert and prompt texts read from JSON with Newtonsoft.Json, each JSON key
 * mapped to the string property of the same name.
 */
using Newtonsoft.Json;


namespace LorraRo.ResponseModels
{
    public class AlertMessageDetail
    {
        /// <summary>
        /// NullValueHandling.Ignore skips null values when reading and writing, so an absent or
        /// null key leaves the property null and it is left out of serialized output.
        /// </summary>
        [JsonProperty("RedemptionNotAllowedText", NullValueHandling = NullValueHandling.Ignore)]
        public string RedemptionNotAllowedText { get; set; }

        [JsonProperty("PleaseProvideTextToSearchMessage", NullValueHandling = NullValueHandling.Ignore)]
        public string PleaseProvideTextToSearchMessage { get; set; }

        [JsonProperty("NoSecurityQuestionRegisteredMessage", NullValueHandling = NullValueHandling.Ignore)]
        public string NoSecurityQuestionRegisteredMessage { get; set; }

        [JsonProperty("SecurityQuestionCheckBoxMessage", NullValueHandling = NullValueHandling.Ignore)]
        public string SecurityQuestionCheckBoxMessage { get; set; }
    }


}
