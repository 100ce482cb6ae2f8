/*
 * Holds the credentials sent in an authentication request. The public ProductKey, Password and
 * Token properties hold the values, and private DataMember wrappers expose them to serialization
 * under those same names.
 */
using Evnevo.INVWebApi.Client.Extensions;
using System.Runtime.Serialization;

namespace Evnevo.INVWebApi.Client.Web.Param

{
    [DataContract]
    internal class AuthParam
    {
        /// <summary>
        /// The serialized name is ProductKey even though the wrapper is called UserIdDataMember.
        /// Each wrapper passes its value through ToStringExt on both read and write.
        /// </summary>
        [DataMember(Name = "ProductKey")]
        private string UserIdDataMember { get { return this.ProductKey.ToStringExt(); } set { this.ProductKey = value.ToStringExt(); } }
        [DataMember(Name = "Password")]
        private string PasswordDataMember { get { return this.Password.ToStringExt(); } set { this.Password = value.ToStringExt(); } }
        [DataMember(Name = "Token")]
        private string TokenDataMember { get { return this.Token.ToStringExt(); } set { this.Token = value.ToStringExt(); } }

        [IgnoreDataMember]
        public string ProductKey { get; set; }
        [IgnoreDataMember]
        public string Password { get; set; }
        [IgnoreDataMember]
        public string Token { get; set; }

        /// <summary>
        /// All three start as null here, while SendFileParam starts its strings empty.
        /// </summary>
        public AuthParam()
        {
            ProductKey = null;
            Password = null;
            Token = null;
        }
    }
}
