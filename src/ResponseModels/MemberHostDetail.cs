/*
 * Holds a member's host contact as read from JSON: ids, name, email, mobile number and image, all
 * nullable and all omitted when null on write.
 */
using Newtonsoft.Json;

namespace LorraRo.ResponseModels
{
    public class MemberHostDetail
    {
        [JsonProperty("MemberId", NullValueHandling = NullValueHandling.Ignore)]
        public long? MemberId { get; set; }

        [JsonProperty("HostId", NullValueHandling = NullValueHandling.Ignore)]
        public long? HostId { get; set; }

        [JsonProperty("HostName", NullValueHandling = NullValueHandling.Ignore)]
        public string HostName { get; set; }

        [JsonProperty("Email", NullValueHandling = NullValueHandling.Ignore)]
        public string Email { get; set; }

        [JsonProperty("MobileNo", NullValueHandling = NullValueHandling.Ignore)]
        public string MobileNo { get; set; }

        /// <summary>
        /// Kept as whatever string is sent; this class does not distinguish a URL from a file name.
        /// </summary>
        [JsonProperty("HostImage", NullValueHandling = NullValueHandling.Ignore)]
        public string HostImage { get; set; }

    }
}
