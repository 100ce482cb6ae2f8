/*
 * Response body of one sales record upload, giving back a UniKCd and a GroupNo. The private
 * wrappers map the wire names UniKCd and GroupNo onto the public properties, whatever the
 * wrappers' own names are. Neither value goes through ToStringExt.
 */
using System.Runtime.Serialization;

namespace Evnevo.SalLinkWebApi.VM1Client.Web.Result
{
    /// <summary>
    /// 販売仕入情報アップロードResultクラスです
    /// </summary>
    [DataContract]
    internal class HanbaiUploadDataInfoResult
    {
        /// <summary>
        /// ユニバーサルコードのデータメンバです
        /// </summary>
        [DataMember(Name = "UniKCd")]
        private long UserUniCdDataMember { get { return this.UniKCd; } set { this.UniKCd = value; } }

        /// <summary>
        /// 取消対象UpdateIDのデータメンバです
        /// </summary>
        [DataMember(Name = "GroupNo")]
        private string UserGroupNoDataMember { get { return this.GroupNo; } set { this.GroupNo = value; } }

        /// <summary>
        /// ユニバーサルコードのゲッター、セッターです
        /// </summary>
        [IgnoreDataMember]
        public long UniKCd { get; set; }

        /// <summary>
        /// 取消対象UpdateIDのゲッター、セッターです
        /// </summary>
        [IgnoreDataMember]
        public string GroupNo { get; set; }

        /// <summary>
        /// コンストラクタです
        /// </summary>
        public HanbaiUploadDataInfoResult()
        {
            // データの初期化
            this.UniKCd = 0;
            // WebFacade copies GroupNo out, and the upload loop in SLCVM1Access sends it back as
            // the next request's GroupNo.
            this.GroupNo = string.Empty;
        }
    }
}
