/*
 * Request body for the sign-out call. Its single Token value travels under the wire name Token
 * through a private contract property, and every read or write passes through ToStringExt.
 */
using Evnevo.SalLinkWebApi.VM1Client.Extensions;
using System.Runtime.Serialization;

namespace Evnevo.SalLinkWebApi.VM1Client.Web.Param
{
    /// <summary>
    /// ユーザー取消のクラスです
    /// </summary>
    [DataContract]
    internal class DeAuthParam
    {
        /// <summary>
        /// Tokenのデータメンバです
        /// </summary>
        [DataMember(Name = "Token")]
        private string TokenDataMember { get { return this.Token.ToStringExt(); } set { this.Token = value.ToStringExt(); } }

        /// <summary>
        /// Tokenのゲッター、セッターです
        /// </summary>
        [IgnoreDataMember]
        public string Token { get; set; }

        /// <summary>
        /// コンストラクタです
        /// </summary>
        public DeAuthParam()
        {
            // Token stays null until WebFacade.DeAuthenticate copies the caller's token in.
            this.Token = null;
        }
    }
}
