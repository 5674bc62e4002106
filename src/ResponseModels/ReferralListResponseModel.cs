/*
 * Json.NET models for a response that carries a list of referred people with their referrer and
 * point details. The wrapper's "ResultList" JSON field fills the ReferralList property, while
 * "Result" stays an untyped object that is written even when null.
 */
using System;
using System.Collections.Generic;

namespace LorraRo.ResponseModels
{
    public class ReferralListResponseModel
    {

        [Newtonsoft.Json.JsonProperty("Success", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? Success { get; set; }

        [Newtonsoft.Json.JsonProperty("Message", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Message { get; set; }

        [Newtonsoft.Json.JsonProperty("Result")]
        public object Result { get; set; }

        /// <summary>
        /// The JSON name "ResultList" differs from the C# name ReferralList; renaming the property
        /// is harmless, but changing the attribute string breaks the mapping. A missing list leaves
        /// the property null rather than empty.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("ResultList", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public List<ReferralList> ReferralList { get; set; }
    }
    /// <summary>
    /// One referred person. Referrer data comes both as names and as IDs, with RefferedByLeadId
    /// untyped and RefferedByMemberId a long?.
    /// </summary>
    public class ReferralList
    {
        [Newtonsoft.Json.JsonProperty("ID", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public long? Id { get; set; }

        [Newtonsoft.Json.JsonProperty("Name", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Name { get; set; }

        [Newtonsoft.Json.JsonProperty("NickName", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string NickName { get; set; }

        [Newtonsoft.Json.JsonProperty("Mobile1", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Mobile1 { get; set; }

        [Newtonsoft.Json.JsonProperty("CreatedOn", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public DateTime? CreatedOn { get; set; }

        /// <summary>
        /// Gender, RefferedByLeadId and Pin are object-typed, so their runtime type follows the
        /// JSON token and callers must check it.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("Gender")]
        public object Gender { get; set; }

        [Newtonsoft.Json.JsonProperty("Email", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Email { get; set; }

        [Newtonsoft.Json.JsonProperty("ReferredByName", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string ReferredByName { get; set; }

        [Newtonsoft.Json.JsonProperty("RefferedByLeadID")]
        public object RefferedByLeadId { get; set; }

        [Newtonsoft.Json.JsonProperty("ReferredByMemberName", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string ReferredByMemberName { get; set; }

        [Newtonsoft.Json.JsonProperty("RefferedByMemberID", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public long? RefferedByMemberId { get; set; }

        [Newtonsoft.Json.JsonProperty("JoinDate")]
        public DateTime? JoinDate { get; set; }

        [Newtonsoft.Json.JsonProperty("PIN")]
        public object Pin { get; set; }

        /// <summary>
        /// Points are whole numbers; the class does not total RefferalPoints and JoiningPoints.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("RefferalPoints", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public long? RefferalPoints { get; set; }

        [Newtonsoft.Json.JsonProperty("JoiningPoints", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public long? JoiningPoints { get; set; }

        [Newtonsoft.Json.JsonProperty("isReferralUsed", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? IsReferralUsed { get; set; }

        /// <summary>
        /// IsJoined is a string, not a bool like IsReferralUsed, so comparisons must be on its
        /// text.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("IsJoined", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string IsJoined { get; set; }
    }
}
