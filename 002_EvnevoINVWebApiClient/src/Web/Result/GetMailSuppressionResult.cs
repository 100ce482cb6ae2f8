/*
 * Suppression check response whose MailSuppressionList member is read into MailSuppression objects
 * holding one Mail string each. WebFacade.CheckSuppressionList overwrites the caller's list with
 * this one, so the caller ends up holding the server's returned entries.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Evnevo.INVWebApi.Client.Web.Result
{
    [DataContract]
    internal class GetMailSuppressionResult
    {
        [DataMember(Name = "MailSuppressionList")]
        private List<MailSuppression> MailSuppressionListListData { get { return this.MailSuppressionList; } set { this.MailSuppressionList = value; } }

        [IgnoreDataMember]
        public List<MailSuppression> MailSuppressionList { get; set; }

        public GetMailSuppressionResult()
        {
            this.MailSuppressionList = new List<MailSuppression>();
        }
    }

    public class MailSuppression
    {
        public string Mail;
    }
}
