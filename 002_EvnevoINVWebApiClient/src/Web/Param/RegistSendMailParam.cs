/*
 * Describes a mail registration request as nested JSON: a list of BasicInfoStr records and a list
 * of MailInfoStr records, with each MailInfoStr holding its own FormInfoStr and SendInfoStr lists.
 * Every collection is created empty in its constructor, so callers can append to it directly.
 * WebFacade.RegistSendMail replaces both top-level lists with the caller's own lists. Each
 * JsonProperty name matches its C# property name one for one.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Evnevo.INVWebApi.Client.Web.Param
{
    internal class RegistSendMailParam
    {
        [JsonProperty("BasicInfoList")]
        public List<BasicInfoStr> BasicInfoList { get; set; }
        [JsonProperty("MailInfoList")]
        public List<MailInfoStr> MailInfoList { get; set; }

        public RegistSendMailParam()
        {
            BasicInfoList = new List<BasicInfoStr>();
            MailInfoList = new List<MailInfoStr>();
        }
    }

    public class BasicInfoStr
    {
        [JsonProperty("TokenGUID")]
        public string TokenGUID { get; set; }
        [JsonProperty("RegistFrom")]
        public int RegistFrom { get; set; }
        [JsonProperty("Symbol")]
        public string Symbol { get; set; }
        [JsonProperty("CompanyID")]
        public string CompanyID { get; set; }
        [JsonProperty("FileName")]
        public string FileName { get; set; }
        /// <summary>
        /// FileName and FileInfo are sent as plain strings, and this class applies no encoding to
        /// them.
        /// </summary>
        [JsonProperty("FileInfo")]
        public string FileInfo { get; set; }
        [JsonProperty("NotifyMailAddress")]
        public string NotifyMailAddress { get; set; }
    }

    public class MailInfoStr
    {
        [JsonProperty("FormInfoList")]
        public List<FormInfoStr> FormInfoList { get; set; }
        [JsonProperty("SendInfoList")]
        public List<SendInfoStr> SendInfoList { get; set; }

        public MailInfoStr()
        {
            FormInfoList = new List<FormInfoStr>();
            SendInfoList = new List<SendInfoStr>();
        }
    }

    public class FormInfoStr
    {
        [JsonProperty("SeikyusyoGUID")]
        public string SeikyusyoGUID { get; set; }
        /// <summary>
        /// Type, SaveSystemID, HozonKikan, PayType and PayStatus are raw integer codes passed
        /// through unchanged, with no range checks in this class.
        /// </summary>
        [JsonProperty("Type")]
        public int Type { get; set; }
        [JsonProperty("SaveSystemID")]
        public int SaveSystemID { get; set; }
        [JsonProperty("HozonKikan")]
        public int HozonKikan { get; set; }
        /// <summary>
        /// PublicationPeriodYMD and TorihikiDate are ints rather than DateTime, so no date
        /// formatting or validation happens here.
        /// </summary>
        [JsonProperty("PublicationPeriodYMD")]
        public int PublicationPeriodYMD { get; set; }
        [JsonProperty("HaishinURLEnabled")]
        public bool HaishinURLEnabled { get; set; }
        [JsonProperty("IsSetPass")]
        public bool IsSetPass { get; set; }
        [JsonProperty("PayType")]
        public int PayType { get; set; }
        [JsonProperty("PayStatus")]
        public int PayStatus { get; set; }
        [JsonProperty("TorihikiDate")]
        public int TorihikiDate { get; set; }
        /// <summary>
        /// The amount fields are long, which leaves room for totals above the int limit of
        /// 2,147,483,647.
        /// </summary>
        [JsonProperty("TorihikiAmt")]
        public long TorihikiAmt { get; set; }
        [JsonProperty("TorihikiAmtSub")]
        public long TorihikiAmtSub { get; set; }
        [JsonProperty("Shohizei08")]
        public long Shohizei08 { get; set; }
        [JsonProperty("Shohizei10")]
        public long Shohizei10 { get; set; }
        [JsonProperty("SubTotalAmt08")]
        public long SubTotalAmt08 { get; set; }
        [JsonProperty("SubTotalAmt10")]
        public long SubTotalAmt10 { get; set; }
    }
    public class SendInfoStr
    {
        /// <summary>
        /// SendTiming is an integer code and ReservationTime is a free string. Nothing here ties
        /// one to the other or checks the time format.
        /// </summary>
        [JsonProperty("SendTiming")]
        public int SendTiming { get; set; }
        [JsonProperty("ReservationTime")]
        public string ReservationTime { get; set; }
        [JsonProperty("Email")]
        public string Email { get; set; }
        /// <summary>
        /// CC starts as an empty list, so an entry with no copy recipients serializes as an empty
        /// array rather than null.
        /// </summary>
        [JsonProperty("CC")]
        public List<string> CC { get; set; }
        [JsonProperty("MailTitle")]
        public string MailTitle { get; set; }
        [JsonProperty("MailContents")]
        public string MailContents { get; set; }

        public SendInfoStr()
        {
            CC = new List<string>();
        }
    }
}
