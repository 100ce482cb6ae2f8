/*
 * Registration response holding only a Token, which starts empty and is marked IgnoreDataMember.
 */
using System.Runtime.Serialization;

namespace Evnevo.INVWebApi.Client.Web.Result
{
    [DataContract]
    internal class RegistSendMailResult
    {
        [IgnoreDataMember]
        public string Token { get; set; }
        public RegistSendMailResult()
        {
            Token = string.Empty;
        }
    }
}
