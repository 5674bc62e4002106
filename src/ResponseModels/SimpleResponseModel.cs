/*
 * Generic Json.NET response wrapper with a success flag, a message, and untyped Result and
 * ResultList values. ResultList is written as an explicit null when unset, while Result is
 * omitted.
 */
namespace LorraRo.ResponseModels
{
    public class SimpleResponseModel
    {
        [Newtonsoft.Json.JsonProperty("Success", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? Success { get; set; }

        [Newtonsoft.Json.JsonProperty("Message", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Message { get; set; }

        [Newtonsoft.Json.JsonProperty("Result", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public object Result { get; set; }

        [Newtonsoft.Json.JsonProperty("ResultList")]
        public object ResultList { get; set; }
    }
}
