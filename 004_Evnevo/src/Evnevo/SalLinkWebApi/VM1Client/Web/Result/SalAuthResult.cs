/*
 * Sign-in response holding a Token string, converted through ToStringExt, and a JigyoshoList of
 * offices, each a UniKCd with a name. The wrappers have no access modifier and so are private, yet
 * data contract serialization still reads them under the names Token and JigyoshoList.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Evnevo.SalLinkWebApi.VM1Client.Extensions;

namespace Evnevo.SalLinkWebApi.VM1Client.Web.Result
{
    /// <summary>
    /// JigyoshoInfo, declared below, has no contract attributes, so its two public fields are
    /// mapped by their own names.
    /// </summary>
    [DataContract]
    internal class SalAuthResult
    {
        /// <summary>
        /// Tokenデータメンバです
        /// </summary>
        [DataMember(Name = "Token")]
        string TokenDataMember { get { return this.Token.ToStringExt(); } set { this.Token = value.ToStringExt(); } }

        /// <summary>
        /// JigyoshoListデータメンバです
        /// </summary>
        [DataMember(Name = "JigyoshoList")]
        List<JigyoshoInfo> JigyoshoListData { get { return this.JigyoshoList; } set { this.JigyoshoList = value; } }

        /// <summary>
        /// Tokenのゲッター、セッターです
        /// </summary>
        [IgnoreDataMember]
        public string Token { get; set; }

        /// <summary>
        /// JigyoshoListのゲッター、セッターです
        /// </summary>
        [IgnoreDataMember]
        public List<JigyoshoInfo> JigyoshoList { get; set; }

        /// <summary>
        /// コンストラクタです
        /// </summary>
        public SalAuthResult()
        {
            // データの初期化
            this.Token = null;
            // A new instance holds an empty list rather than null, and WebFacade.Authenticate
            // hands this list on to its caller.
            this.JigyoshoList = new List<JigyoshoInfo>();
        }
    }

    /// <summary>
    /// 事業所情報  
    /// </summary>
    public class JigyoshoInfo
    {
        /// <summary>
        /// ユニバーサルコード
        /// </summary>
        public long UniKCd;

        /// <summary>
        /// 事業所名
        /// </summary>
        public string JigyoshoName;
    }
}
