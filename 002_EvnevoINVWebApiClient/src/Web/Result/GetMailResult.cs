/*
 * Mail result response in which the serialized ResultMailInfoList member maps to the
 * MailResultList property, so the wire name differs from the C# name. Each MailResultInfo carries
 * TokenGUID, SeikyusyoGUID, MailResult and TransientCount as public fields. WebFacade.CheckMail
 * returns the list to its caller.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Evnevo.INVWebApi.Client.Extensions;

namespace Evnevo.INVWebApi.Client.Web.Result
{
    [DataContract]
    internal class GetMailResult
    {
        [DataMember(Name = "ResultMailInfoList")]
        private List<MailResultInfo> MailResultListData { get { return this.MailResultList; } set { this.MailResultList = value; } }

        [IgnoreDataMember]
        public List<MailResultInfo> MailResultList { get; set; }

        public GetMailResult()
        {
            this.MailResultList = new List<MailResultInfo>();
        }
    }

    public class MailResultInfo
    {
        public string TokenGUID;
        public string SeikyusyoGUID;
        public int MailResult;
        public int TransientCount;
    }
}
