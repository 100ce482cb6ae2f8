using System.Runtime.Serialization;

namespace Evnevo.SalLinkWebApi.VM1Client.Web.Result
{
    /// <summary>
    /// 事業所認証Resultクラスです
    /// </summary>
    [DataContract]
    internal class JigyoshoAuthResult
    {
        /// <summary>
        /// ユニバーサルコードのデータメンバです
        /// </summary>
        [DataMember(Name = "UniKCd")]
        private long UniKCdDataMember { get { return this.UniKCd; } set { this.UniKCd = value; } }

        /// <summary>
        /// ユニバーサルコードのゲッター、セッターです
        /// </summary>
        [IgnoreDataMember]
        public long UniKCd { get; set; }

        /// <summary>
        /// コンストラクタです
        /// </summary>
        public JigyoshoAuthResult()
        {
            // データの初期化
            this.UniKCd = 0;
        }
    }
}
