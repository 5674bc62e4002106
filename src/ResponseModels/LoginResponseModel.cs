/*
 * Holds the fields of an OAuth 2.0 token reply, mapping snake_case and dotted JSON keys to
 * PascalCase properties.
 */
using System;
using Newtonsoft.Json;

namespace LorraRo.ResponseModels
{
    public class LoginResponseModel
    {
        [JsonProperty("access_token")]
        public string AccessToken { get; set; }

        [JsonProperty("token_type")]
        public string TokenType { get; set; }

        /// <summary>
        /// Non-nullable, so an absent key leaves 0 and a JSON null makes deserialization fail.
        /// </summary>
        [JsonProperty("expires_in")]
        public long ExpiresIn { get; set; }

        /// <summary>
        /// Parsed as a Guid, so a refresh token that is not in GUID format makes deserialization
        /// fail.
        /// </summary>
        [JsonProperty("refresh_token")]
        public Guid RefreshToken { get; set; }

        [JsonProperty("userName")]
        public string UserName { get; set; }

        /// <summary>
        /// Issue and expiry times stay as raw strings and are not parsed here.
        /// </summary>
        [JsonProperty(".issued")]
        public string Issued { get; set; }

        [JsonProperty(".expires")]
        public string Expires { get; set; }
    }
}
