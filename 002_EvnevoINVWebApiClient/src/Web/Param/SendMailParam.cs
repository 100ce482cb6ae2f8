/*
 * Request body for the send-mail call. Because of [DataContract], JSON.NET and
 * DataContractSerializer write only [DataMember] members. The public properties are therefore
 * skipped, and three private wrappers emit MailAddress, Title and Body through ToStringExt on both
 * read and write.
 */
namespace Evnevo.INVWebApi.Client.Web.Param
{
    using System.Runtime.Serialization;
    using Extensions;

    [DataContract]
    internal class SendMailParam
    {
        public SendMailParam()
        {
            MailAddress = string.Empty;
            Title = string.Empty;
            Body = string.Empty;
        }

        [IgnoreDataMember]
        public string MailAddress { get; set; }
        [IgnoreDataMember]
        public string Title { get; set; }
        [IgnoreDataMember]
        public string Body { get; set; }

        /// <summary>
        /// This private member is still serialized because it carries [DataMember]. The Name keeps
        /// the JSON key equal to the public property name.
        /// </summary>
        [DataMember(Name = "MailAddress")]
        string MailAddressDataMember
        {
            get { return MailAddress.ToStringExt(); }
            set { MailAddress = value.ToStringExt(); }
        }
        [DataMember(Name = "Title")]
        string TitleDataMember
        {
            get { return Title.ToStringExt(); }
            set { Title = value.ToStringExt(); }
        }
        [DataMember(Name = "Body")]
        string BodyDataMember
        {
            get { return Body.ToStringExt(); }
            set { Body = value.ToStringExt(); }
        }
    }
}
