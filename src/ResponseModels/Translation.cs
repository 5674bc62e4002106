/*
 * Holds one translation entry read from JSON: a numeric id, a lookup key, and its English and
 * Arabic texts, each left null when absent.
 */
using Newtonsoft.Json;

namespace LorraRo.ResponseModels
{
    public class Translation
    {
        [JsonProperty("TranslationId", NullValueHandling = NullValueHandling.Ignore)]
        public long? TranslationId { get; set; }

        /// <summary>
        /// Nothing in this class enforces that keys are unique across entries.
        /// </summary>
        [JsonProperty("TranslationKey", NullValueHandling = NullValueHandling.Ignore)]
        public string TranslationKey { get; set; }

        [JsonProperty("EnglishTranslation", NullValueHandling = NullValueHandling.Ignore)]
        public string EnglishTranslation { get; set; }

        [JsonProperty("ArabicTranslation", NullValueHandling = NullValueHandling.Ignore)]
        public string ArabicTranslation { get; set; }
    }

}
