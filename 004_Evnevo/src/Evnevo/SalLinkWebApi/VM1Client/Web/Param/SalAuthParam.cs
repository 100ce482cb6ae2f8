/*
 * Sign-in request body with three strings: KikCd, UserId and Password. Private properties marked
 * with the wire names carry the values for the data contract serializer and convert through
 * ToStringExt each way. Callers use the public properties marked IgnoreDataMember.
 */
using Evnevo.SalLinkWebApi.VM1Client.Extensions;
using System.Runtime.Serialization;

namespace Evnevo.SalLinkWebApi.VM1Client.Web.Param
{
    /// <summary>
    /// Data contract serialization still picks up private DataMember properties, so these wrappers
    /// need no public access.
    /// </summary>
    [DataContract]
    internal class SalAuthParam
    {
        /// <summary>
        /// KikCdのデータメンバです
        /// </summary>
        [DataMember(Name = "KikCd")]
        private string KikCdDataMember { get { return this.KikCd.ToStringExt(); } set { this.KikCd = value.ToStringExt(); } }

        /// <summary>
        /// UserIdのデータメンバです
        /// </summary>
        [DataMember(Name = "UserId")]
        private string UserIdDataMember { get { return this.UserId.ToStringExt(); } set { this.UserId = value.ToStringExt(); } }

        /// <summary>
        /// Passwordのデータメンバです
        /// </summary>
        [DataMember(Name = "Password")]
        private string PasswordDataMember { get { return this.Password.ToStringExt(); } set { this.Password = value.ToStringExt(); } }

        /// <summary>
        /// KikCdのゲッター、セッターです
        /// </summary>
        [IgnoreDataMember]
        public string KikCd { get; set; }

        /// <summary>
        /// UserIdのゲッター、セッターです
        /// </summary>
        [IgnoreDataMember]
        public string UserId { get; set; }

        /// <summary>
        /// Passwordのゲッター、セッターです
        /// </summary>
        [IgnoreDataMember]
        public string Password { get; set; }

        /// <summary>
        /// All three fields start null. WebFacade.Authenticate fills them, with Password already
        /// passed through EncryptPassProtect.
        /// </summary>
        public SalAuthParam()
        {
            // データの初期化
            this.KikCd = null;
            this.UserId = null;
            this.Password = null;
        }
    }
}
