/*
 * Newtonsoft.Json target for the translations reply: an optional success flag, a message and a
 * list of Translation items; JSON fields that are null or absent leave the matching property null.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace LorraRo.ResponseModels
{
    public class GetStaticTranslationsResponseModel
    {
        [JsonProperty("Success", NullValueHandling = NullValueHandling.Ignore)]
        public bool? Success { get; set; }

        [JsonProperty("Message", NullValueHandling = NullValueHandling.Ignore)]
        public string Message { get; set; }

        [JsonProperty("Response", NullValueHandling = NullValueHandling.Ignore)]
        public List<Translation> Response { get; set; }
    }
}
