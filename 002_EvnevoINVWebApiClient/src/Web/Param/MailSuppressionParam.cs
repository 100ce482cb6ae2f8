/*
 * Request body listing mail addresses, one MailSuppressionInfoStr per Mail string.
 * WebFacade.CheckSuppressionList builds entries of this shape from the addresses it is given.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Evnevo.INVWebApi.Client.Web.Param
{
    internal class MailSuppressionParam
    {
        [JsonProperty("MailSuppressionList")]
        public List<MailSuppressionInfoStr> MailSuppressionList { get; set; }

        public MailSuppressionParam()
        {
            MailSuppressionList = new List<MailSuppressionInfoStr>();
        }
    }

    public class MailSuppressionInfoStr
    {
        [JsonProperty("Mail")]
        public string Mail { get; set; }
    }
}
