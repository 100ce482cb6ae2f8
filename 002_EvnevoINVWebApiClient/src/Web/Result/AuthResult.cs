/*
 * Authentication response holding the Token and TokenGUID sent back by the server. Both start as
 * null and are read and written through DataMember wrappers that apply ToStringExt.
 * WebFacade.AuthSendMail copies both into its out parameters.
 */
using System.Runtime.Serialization;
using Evnevo.INVWebApi.Client.Extensions;

namespace Evnevo.INVWebApi.Client.Web.Result
{
    [DataContract]
    internal class AuthResult
    {
        [DataMember(Name = "Token")]
        private string TokenDataMember { get { return this.Token.ToStringExt(); } set { this.Token = value.ToStringExt(); } }
        [DataMember(Name = "TokenGUID")]
        private string TokenGUIDDataMember { get { return this.TokenGUID.ToStringExt(); } set { this.TokenGUID = value.ToStringExt(); } }

        [IgnoreDataMember]
        public string Token { get; set; }
        [IgnoreDataMember]
        public string TokenGUID { get; set; }

        public AuthResult()
        {
            this.Token = null;
            this.TokenGUID = null;
        }
    }
}
