/*
 * Response for the mail domain query: the MailDomainList member is read into MailDomain objects
 * that each hold one Domain string. The list starts empty, and WebFacade.GetMailDomain returns it
 * through its ref parameter.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Evnevo.INVWebApi.Client.Web.Result
{
    [DataContract]
    internal class GetMailDomainResult
    {
        [DataMember(Name = "MailDomainList")]
        private List<MailDomain> MailDomainListData { get { return this.MailDomainList; } set { this.MailDomainList = value; } }

        [IgnoreDataMember]
        public List<MailDomain> MailDomainList { get; set; }

        public GetMailDomainResult()
        {
            this.MailDomainList = new List<MailDomain>();
        }
    }

    public class MailDomain
    {
        public string Domain;
    }
}
