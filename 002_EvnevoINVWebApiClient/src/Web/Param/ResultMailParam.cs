/*
 * Request body holding ResultMailInfoStr entries, each with TokenGUID, SeikyusyoGUID and the
 * MailResult and TransientCount integers, in a list that starts empty. The fields mirror
 * MailResultInfo in GetMailResult, but as JSON-named properties rather than plain fields.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Evnevo.INVWebApi.Client.Web.Param
{
    internal class ResultMailParam
    {
        [JsonProperty("ResultMailInfoList")]
        public List<ResultMailInfoStr> ResultMailInfoList { get; set; }

        public ResultMailParam()
        {
            ResultMailInfoList = new List<ResultMailInfoStr>();
        }
    }

    public class ResultMailInfoStr
    {
        [JsonProperty("TokenGUID")]
        public string TokenGUID { get; set; }
        [JsonProperty("SeikyusyoGUID")]
        public string SeikyusyoGUID { get; set; }
        [JsonProperty("MailResult")]
        public int MailResult { get; set; }
        [JsonProperty("TransientCount")]
        public int TransientCount { get; set; }
    }
}
