/*
 * Request body for the office authentication call, carrying the session token and the numeric
 * UniKCd. The public contract properties, named by the wire names, hand values to and from the
 * plain properties. The token passes through ToStringExt in both directions; the number goes
 * unchanged.
 */
using Evnevo.SalLinkWebApi.VM1Client.Extensions;
using System.Runtime.Serialization;

namespace Evnevo.SalLinkWebApi.VM1Client.Web.Param
{
    /// <summary>
    /// 事業所認証のクラスです
    /// </summary>
    [DataContract]
    internal class JigyoshoAuthParam
    {
        /// <summary>
        /// 認証トークンのデータメンバです
        /// </summary>
        [DataMember(Name = "Token")]
        public string TokenDataMember { get { return this.Token.ToStringExt(); } set { this.Token = value.ToStringExt(); } }

        /// <summary>
        /// ユニバーサルコードのデータメンバです
        /// </summary>
        [DataMember(Name = "UniKCd")]
        public long UniKCdDataMember { get { return this.UniKCd; } set { this.UniKCd = value; } }

        /// <summary>
        /// 認証トークンのゲッター、セッターです
        /// </summary>
        [IgnoreDataMember]
        public string Token { get; set; }

        /// <summary>
        /// ユニバーサルコードのゲッター、セッターです
        /// </summary>
        [IgnoreDataMember]
        public long UniKCd { get; set; }

        /// <summary>
        /// コンストラクタです
        /// </summary>
        public JigyoshoAuthParam()
        {
            // 初期化処理
            this.Token = null;
            // WebFacade.JigyoshoAuth sets both values before sending, so 0 here is only the state
            // of a new instance.
            this.UniKCd = 0;
        }
    }
}
