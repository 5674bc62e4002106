/*
 * Data-transfer classes that Json.NET fills from JSON and writes back to JSON, covering trainers,
 * slider images, session summaries and personal training records, plus one class that pairs a
 * chosen trainer with a chosen Item. Each property's wire name comes from its JsonProperty
 * attribute, so the attribute string, not the C# name, must match the payload. Properties marked
 * NullValueHandling.Ignore are left out of serialized JSON when null, and JSON nulls are skipped
 * when reading them. Unmarked properties are written as explicit nulls. None of the classes hold
 * logic, so any check for missing or null fields falls to the code that reads them.
 */
using System;
using LorraRo.Models;

namespace LorraRo.ResponseModels
{
    /// <summary>
    /// Describes one trainer user. Every field is nullable or a reference type, so a payload that
    /// omits any field still deserializes and leaves that field null.
    /// </summary>
    public class TrainerList
    {
        [Newtonsoft.Json.JsonProperty("UserId", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public long? UserId { get; set; }

        [Newtonsoft.Json.JsonProperty("FName", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string FName { get; set; }

        [Newtonsoft.Json.JsonProperty("LName", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string LName { get; set; }

        /// <summary>
        /// FullName arrives as its own field; nothing here builds it from FName and LName, so the
        /// three can disagree.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("FullName", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string FullName { get; set; }

        [Newtonsoft.Json.JsonProperty("Email", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Email { get; set; }

        [Newtonsoft.Json.JsonProperty("OwinUserId", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public Guid? OwinUserId { get; set; }

        /// <summary>
        /// NickName and UserImage lack the Ignore setting, so when serialized while null they
        /// appear as explicit JSON nulls rather than being dropped.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("NickName")]
        public string NickName { get; set; }

        /// <summary>
        /// Typed as Uri rather than string, so Json.NET must turn the JSON string into a Uri when
        /// reading; TrainerDetail keeps the same field as a plain string.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("UserImage")]
        public Uri UserImage { get; set; }

        [Newtonsoft.Json.JsonProperty("RoleId", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public Guid? RoleId { get; set; }
    }

    /// <summary>
    /// One entry of an image slider, keyed by SliderId and SliderDetailId, with the image path kept
    /// as a string.
    /// </summary>
    public class SliderImage
    {
        [Newtonsoft.Json.JsonProperty("SliderId", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public long? SliderId { get; set; }

        [Newtonsoft.Json.JsonProperty("SliderName", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string SliderName { get; set; }

        [Newtonsoft.Json.JsonProperty("SliderType", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string SliderType { get; set; }

        [Newtonsoft.Json.JsonProperty("SliderDetailId", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public long? SliderDetailId { get; set; }

        [Newtonsoft.Json.JsonProperty("SliderImagePath", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string SliderImagePath { get; set; }

        [Newtonsoft.Json.JsonProperty("SliderImageCaption1", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string SliderImageCaption1 { get; set; }

        /// <summary>
        /// Typed as object, so it holds whatever value Json.NET reads for it: a primitive such as a
        /// string, a JObject or JArray for nested JSON, or null. Callers must check the runtime
        /// type before use.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("SliderActionLink")]
        public object SliderActionLink { get; set; }
    }

    /// <summary>
    /// Summary of a member's training session with a trainer, plus four counters. The class
    /// enforces no relation between the counters; each is read as sent and any one can be null.
    /// </summary>
    public class LastTrainingSession
    {
        /// <summary>
        /// The JSON names here end in "ID" while the C# names end in "Id"; the attribute fixes the
        /// exact name written out.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("SessionID", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public long? SessionId { get; set; }

        /// <summary>
        /// DateTimeOffset keeps the offset sent in the payload, unlike the DateTime-typed
        /// ExpiryDate in PersonalTrainingList.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("ExpiryDate", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public DateTimeOffset? ExpiryDate { get; set; }

        [Newtonsoft.Json.JsonProperty("MemberID", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public long? MemberId { get; set; }

        [Newtonsoft.Json.JsonProperty("TrainerID", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public long? TrainerId { get; set; }

        [Newtonsoft.Json.JsonProperty("TrainerName", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string TrainerName { get; set; }

        [Newtonsoft.Json.JsonProperty("MemberName", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string MemberName { get; set; }

        [Newtonsoft.Json.JsonProperty("Description", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Description { get; set; }

        /// <summary>
        /// Left as object with no Ignore setting, so any JSON shape is accepted and a null is
        /// written back as an explicit null.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("BookingDate")]
        public object BookingDate { get; set; }

        [Newtonsoft.Json.JsonProperty("TotalSold", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public long? TotalSold { get; set; }

        [Newtonsoft.Json.JsonProperty("TotalExpired", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public long? TotalExpired { get; set; }

        [Newtonsoft.Json.JsonProperty("TotalDelivered", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public long? TotalDelivered { get; set; }

        [Newtonsoft.Json.JsonProperty("TotalRemaining", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public long? TotalRemaining { get; set; }
    }

    /// <summary>
    /// One personal training sale or conduction record that joins sale, customer, item, trainer,
    /// host, location, slot and category details in a single flat row.
    /// </summary>
    public class PersonalTrainingList
    {

        [Newtonsoft.Json.JsonProperty("ID", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public long? Id { get; set; }

        /// <summary>
        /// Properties without NullValueHandling.Ignore, such as SessionNo and several dates below,
        /// serialize as explicit nulls when unset instead of being omitted.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("SessionNo")]
        public long? SessionNo { get; set; }

        /// <summary>
        /// These dates are DateTime, so no separate offset value is kept as a DateTimeOffset would
        /// keep it.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("SaleDate", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public DateTime? SaleDate { get; set; }

        [Newtonsoft.Json.JsonProperty("ExpiryDate", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public DateTime? ExpiryDate { get; set; }

        [Newtonsoft.Json.JsonProperty("ConductionDate")]
        public DateTime? ConductionDate { get; set; }

        [Newtonsoft.Json.JsonProperty("RestoreDate")]
        public DateTime? RestoreDate { get; set; }

        [Newtonsoft.Json.JsonProperty("SaleCustomerID", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public long? SaleCustomerId { get; set; }

        [Newtonsoft.Json.JsonProperty("SaleCustomer", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string SaleCustomer { get; set; }

        [Newtonsoft.Json.JsonProperty("Gender", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Gender { get; set; }

        [Newtonsoft.Json.JsonProperty("SaleCustomerFirstName", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string SaleCustomerFirstName { get; set; }

        [Newtonsoft.Json.JsonProperty("SaleCustomerLastName", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string SaleCustomerLastName { get; set; }

        [Newtonsoft.Json.JsonProperty("CustomerMobile", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string CustomerMobile { get; set; }

        [Newtonsoft.Json.JsonProperty("ConductionCustomerID", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public long? ConductionCustomerId { get; set; }

        [Newtonsoft.Json.JsonProperty("SaleItemID", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public long? SaleItemId { get; set; }

        [Newtonsoft.Json.JsonProperty("Description", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Description { get; set; }

        [Newtonsoft.Json.JsonProperty("ItemID", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public long? ItemId { get; set; }

        /// <summary>
        /// The amount fields are long?, so they carry whole numbers only.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("SaleItemAmount")]
        public long? SaleItemAmount { get; set; }

        [Newtonsoft.Json.JsonProperty("ItemAmount")]
        public long? ItemAmount { get; set; }

        [Newtonsoft.Json.JsonProperty("ConductionUser")]
        public long? ConductionUser { get; set; }

        [Newtonsoft.Json.JsonProperty("Trainer", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Trainer { get; set; }

        [Newtonsoft.Json.JsonProperty("SaleLocation", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public long? SaleLocation { get; set; }

        [Newtonsoft.Json.JsonProperty("SaleLocationName", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string SaleLocationName { get; set; }

        [Newtonsoft.Json.JsonProperty("ConductionLocation", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public long? ConductionLocation { get; set; }

        [Newtonsoft.Json.JsonProperty("StartDate")]
        public DateTime? StartDate { get; set; }

        [Newtonsoft.Json.JsonProperty("InvoiceNo")]
        public string InvoiceNo { get; set; }

        [Newtonsoft.Json.JsonProperty("SaleID")]
        public long? SaleId { get; set; }

        [Newtonsoft.Json.JsonProperty("DiscountAmount")]
        public long? DiscountAmount { get; set; }

        [Newtonsoft.Json.JsonProperty("TaxAmount")]
        public long? TaxAmount { get; set; }

        /// <summary>
        /// ItemSlotTypeId is object here but long? in TrainingSlotList, so code that moves the
        /// value between the two needs a conversion.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("ItemSlotTypeId")]
        public object ItemSlotTypeId { get; set; }

        [Newtonsoft.Json.JsonProperty("BookingDate")]
        public DateTime? BookingDate { get; set; }

        [Newtonsoft.Json.JsonProperty("SlotStartTime")]
        public DateTime? SlotStartTime { get; set; }

        [Newtonsoft.Json.JsonProperty("TrainerID", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public long? TrainerId { get; set; }

        [Newtonsoft.Json.JsonProperty("HostID", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public long? HostId { get; set; }

        [Newtonsoft.Json.JsonProperty("HostName", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string HostName { get; set; }

        [Newtonsoft.Json.JsonProperty("ClassCode", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public long? ClassCode { get; set; }

        [Newtonsoft.Json.JsonProperty("ClassName", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string ClassName { get; set; }

        [Newtonsoft.Json.JsonProperty("TrainerMobile", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string TrainerMobile { get; set; }

        [Newtonsoft.Json.JsonProperty("TrainerEmail", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string TrainerEmail { get; set; }

        [Newtonsoft.Json.JsonProperty("Duration")]
        public long? Duration { get; set; }

        [Newtonsoft.Json.JsonProperty("SlotId", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public long? SlotId { get; set; }

        /// <summary>
        /// The JSON names "isBuddy" and "isNoShow" start lowercase; the attribute keeps that casing
        /// on output while the C# names are Pascal case.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("isBuddy")]
        public bool? IsBuddy { get; set; }

        [Newtonsoft.Json.JsonProperty("SubCatID", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public long? SubCatId { get; set; }

        [Newtonsoft.Json.JsonProperty("CatID", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public long? CatId { get; set; }

        [Newtonsoft.Json.JsonProperty("SubCategory", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string SubCategory { get; set; }

        [Newtonsoft.Json.JsonProperty("Category", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Category { get; set; }

        [Newtonsoft.Json.JsonProperty("NoShowDate")]
        public DateTimeOffset? NoShowDate { get; set; }

        [Newtonsoft.Json.JsonProperty("isNoShow")]
        public bool? IsNoShow { get; set; }

        /// <summary>
        /// Remarks is object, so its runtime type depends on the JSON token read.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("Remarks")]
        public object Remarks { get; set; }

        /// <summary>
        /// CancelButtonText is carried as a ready string from the payload; the class does not
        /// compute it.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("CancelButtonText", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string CancelButtonText { get; set; }
    }

    /// <summary>
    /// Pairs a TrainerList with an Item from the Models namespace. It has no JsonProperty
    /// attributes, so if serialized it uses the C# property names and default null handling.
    /// </summary>
    public class BuyTrainingSessionModel
    {
        public TrainerList SelectedTrainer { get; set; }

        public Item SelectedItem { get; set; }
    }
}
