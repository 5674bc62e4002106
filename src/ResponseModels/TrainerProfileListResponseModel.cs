/*
 * Json.NET models for a response listing trainer profiles. Here the JSON "Result" field carries
 * the list of TrainerDetail objects and "ResultList" is an untyped object, the reverse of the
 * referral and slot responses.
 */
using System;
using System.Collections.Generic;

namespace LorraRo.ResponseModels
{
    public class TrainerProfileListResponseModel
    {
        [Newtonsoft.Json.JsonProperty("Success", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? Success { get; set; }

        [Newtonsoft.Json.JsonProperty("Message", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Message { get; set; }

        /// <summary>
        /// A null or missing "Result" leaves Trainers null, so callers must check before iterating.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("Result", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public List<TrainerDetail> Trainers { get; set; }

        [Newtonsoft.Json.JsonProperty("ResultList")]
        public object ResultList { get; set; }
    }

    /// <summary>
    /// Close to TrainerList, but with TrainerName in place of FullName, a string UserImage instead
    /// of a Uri, and an extra TrainerProfile text. The two types are separate and nothing converts
    /// between them.
    /// </summary>
    public class TrainerDetail
    {
        [Newtonsoft.Json.JsonProperty("UserId", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public long? UserId { get; set; }

        [Newtonsoft.Json.JsonProperty("FName", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string FName { get; set; }

        [Newtonsoft.Json.JsonProperty("LName", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string LName { get; set; }

        [Newtonsoft.Json.JsonProperty("TrainerName", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string TrainerName { get; set; }

        [Newtonsoft.Json.JsonProperty("Email", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Email { get; set; }

        [Newtonsoft.Json.JsonProperty("OwinUserId", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public Guid? OwinUserId { get; set; }

        /// <summary>
        /// NickName and UserImage are written as explicit nulls when unset, since they lack the
        /// Ignore setting.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("NickName")]
        public string NickName { get; set; }

        [Newtonsoft.Json.JsonProperty("UserImage")]
        public string UserImage { get; set; }

        [Newtonsoft.Json.JsonProperty("RoleId", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public Guid? RoleId { get; set; }

        [Newtonsoft.Json.JsonProperty("TrainerProfile", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string TrainerProfile { get; set; }
    }
}
