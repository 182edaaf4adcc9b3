/*
 * Shared constants, enums and plain data types for the challenge UI: a log category, the wizard
 * step numbers, a one-member log-status enum, a tuple that Json.NET writes under named keys, and
 * the request bodies for marketing logs and mission executions. None of the types has logic beyond
 * storing its constructor arguments. A MarketingLogDataModel is the payload that ends up in the
 * Dimensions string of a MarketingLogModel. The two mission request types are alternative bodies
 * for the two execution endpoints.
 */
using System;
using Newtonsoft.Json;

namespace RenvoVio.X.Challenge.UI.Main
{
    /// <summary>
    /// Build category written as the last argument of ServerLog.ServerWriteLog.
    /// </summary>
    public static class AppInfo
    {
        /// <summary>
        /// As a const, this value is copied into every assembly that reads it at compile time, so
        /// changing it only takes effect in callers that are rebuilt.
        /// </summary>
        public const string Builder_TYPE = "appdebug";
    }

    /// <summary>
    /// Steps of the challenge entry wizard (EntryChallengePage).
    /// </summary>
    public enum EntryType
    {
        /// <summary>
        /// Numbering starts at 1, so default(EntryType), which is 0, matches no step; casting the
        /// ints 1 to 3 gives the steps in order.
        /// </summary>
        Step1 = 1,
        Step2 = 2,
        Step3 = 3,
    }

    public static class WelveTraEnums
    {
        /// <summary>
        /// Log categories of ServerLog.ServerWriteLog.
        /// </summary>
        public enum CheckStatus
        {
            /// <summary>
            /// This is the only member, so its value is 0 and its ToString() is "Exception", the
            /// same text that callers pass literally as the category.
            /// </summary>
            Exception,
        }
    }

    /// <summary>
    /// Challenge info handed on as JSON (ChallengeID, ChallengeName, ChallengeIconImage, extra,
    /// ChallengeTypeCode) when the challenge is switched; the JSON carries ChallengeInfoModel's names.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ChallengeInfoTuple<T1, T2, T3, T4, T5> : Tuple<T1, T2, T3, T4, T5>
    {
        /// <summary>
        /// Values are fixed here because Tuple items are read-only, so a changed challenge needs a
        /// new instance.
        /// </summary>
        public ChallengeInfoTuple(T1 item1, T2 item2, T3 item3, T4 item4, T5 item5) : base(item1, item2, item3, item4, item5)
        {
        }

        /// <summary>
        /// Under OptIn, Json.NET writes only the members marked [JsonProperty]. Item1 to Item5 are
        /// therefore left out, and so is the fourth value, which has no named property. For
        /// example, ("C1", "Run", "i.png", "x", 2) is written with ChallengeID "C1", ChallengeName
        /// "Run", ChallengeIconImage "i.png" and ChallengeTypeCode 2, and without "x".
        /// </summary>
        [JsonProperty] public T1 ChallengeID => Item1;
        [JsonProperty] public T2 ChallengeName => Item2;
        [JsonProperty] public T3 ChallengeIconImage => Item3;
        [JsonProperty] public T5 ChallengeTypeCode => Item5;
    }

    /// <summary>
    /// Body of ChargedChallenge/SetMarketingLog: the dimensions go as a JSON string.
    /// </summary>
    public class MarketingLogModel
    {
        public string LanguageCode { get; set; }
        public string EventCode { get; set; }
        public string UID { get; set; }
        /// <summary>
        /// Because this property is a string, a serialized dimensions object sits in the body as
        /// one quoted, escaped string and not as a nested JSON object.
        /// </summary>
        public string Dimensions { get; set; }

        /// <summary>
        /// Arguments are stored as given, with no null checks or defaults.
        /// </summary>
        public MarketingLogModel(string languageCode, string eventCode, string uid, string dimensions)
        {
            LanguageCode = languageCode;
            EventCode = eventCode;
            UID = uid;
            Dimensions = dimensions;
        }
    }

    /// <summary>
    /// Dimensions of a marketing log entry.
    /// </summary>
    public class MarketingLogDataModel
    {
        /// <summary>
        /// Property names are used as the keys when this object is serialized, so renaming one,
        /// including the lower-case screenName, changes the key that is sent.
        /// </summary>
        public string screenName { get; set; }
        public string UID { get; set; }
        public string Company { get; set; }
        public string Email { get; set; }
        public string CUID { get; set; }
        public string ChallengeID { get; set; }

        public MarketingLogDataModel(string screenName, string uid, string company, string email, string cuid, string challengeID)
        {
            // The this. prefix is required because the parameter has the same name as the
            // property; without it, the parameter would be assigned to itself and the property
            // would stay null.
            this.screenName = screenName;
            UID = uid;
            Company = company;
            Email = email;
            CUID = cuid;
            ChallengeID = challengeID;
        }
    }

    /// <summary>
    /// Body of ChargedChallenge/SetChargedMissionExecutionV2: the photo is referenced by its blob URL.
    /// </summary>
    public class MissionExecutionRequestParameter
    {
        public string ChallengeID { get; set; }
        public string CUID { get; set; }
        public string MissionCode { get; set; }
        public string MissionDate { get; set; }
        public string ImageURL { get; set; }
        public string Comment { get; set; }
        public string QuestionToExpert { get; set; }
        public string CertificateCheckBoxIDs { get; set; }
        public string MissionType { get; set; }

        /// <summary>
        /// The argument order differs from MissionExecutionRequestParameterBefore: here the image
        /// URL comes fifth, and there the image data comes eighth. Since nearly all parameters are
        /// strings, a call copied between the two still compiles with its values in the wrong
        /// fields.
        /// </summary>
        public MissionExecutionRequestParameter(string challengeID, string cuid, string missionCode, string missionDate, string imageURL,
            string comment, string questionToExpert, string certificateCheckBoxIDs, string missionType)
        {
            ChallengeID = challengeID;
            CUID = cuid;
            MissionCode = missionCode;
            MissionDate = missionDate;
            ImageURL = imageURL;
            Comment = comment;
            QuestionToExpert = questionToExpert;
            CertificateCheckBoxIDs = certificateCheckBoxIDs;
            MissionType = missionType;
        }
    }

    /// <summary>
    /// Body of ChargedChallenge/SetChargedMissionExecution: the photo goes inline as Base64.
    /// </summary>
    public class MissionExecutionRequestParameterBefore
    {
        public string ChallengeID { get; set; }
        public string CUID { get; set; }
        public string MissionCode { get; set; }
        public string MissionDate { get; set; }
        public string Comment { get; set; }
        public string QuestionToExpert { get; set; }
        public string CertificateCheckBoxIDs { get; set; }
        public string ImageData { get; set; }
        /// <summary>
        /// This is the only non-string field of the two mission bodies; the V2 body sends
        /// MissionType instead.
        /// </summary>
        public bool IsPaid { get; set; }

        public MissionExecutionRequestParameterBefore(string challengeID, string cuid, string missionCode, string missionDate, string comment,
            string questionToExpert, string certificateCheckBoxIDs, string imageData, bool isPaid)
        {
            ChallengeID = challengeID;
            CUID = cuid;
            MissionCode = missionCode;
            MissionDate = missionDate;
            Comment = comment;
            QuestionToExpert = questionToExpert;
            CertificateCheckBoxIDs = certificateCheckBoxIDs;
            ImageData = imageData;
            IsPaid = isPaid;
        }
    }
}
