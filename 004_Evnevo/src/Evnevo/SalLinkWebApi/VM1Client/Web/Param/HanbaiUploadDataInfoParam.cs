using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Evnevo.SalLinkWebApi.VM1Client.Web.Param
{
    /// <summary>
    /// 販売仕入情報アップロードのクラスです
    /// </summary>
    [DataContract]
    internal class HanbaiUploadDataInfoParam
    {
        /// <summary>
        /// 認証トークンのデータメンバです
        /// </summary>
        [DataMember(Name = "Token")]
        public string TokenDataMember { get { return this.Token; } set { this.Token = value; } }

        /// <summary>
        /// ユニバーサルコードのデータメンバです
        /// </summary>
        [DataMember(Name = "UniKCd")]
        public long UniKCdDataMember { get { return this.UniKCd; } set { this.UniKCd = value; } }

        /// <summary>
        /// 販売仕入情報のデータメンバです
        /// </summary>
        [DataMember(Name = "DataInfoList")]
        public List<HanbaiFileInfo> DataInfoListDataMember { get { return this.DataInfoList; } set { this.DataInfoList = value; } }

        /// <summary>
        /// 取消対象UpdateIDのデータメンバです
        /// </summary>
        [DataMember(Name = "GroupNo")]
        public string GroupNoDataMember { get { return this.GroupNo; } set { this.GroupNo = value; } }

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
        /// 販売仕入情報のゲッター、セッターです
        /// </summary>
        [IgnoreDataMember]
        public List<HanbaiFileInfo> DataInfoList { get; set; }

        /// <summary>
        /// 取消対象UpdateIDのゲッター、セッターです
        /// </summary>
        [IgnoreDataMember]
        public string GroupNo { get; set; }

        /// <summary>
        /// コンストラクタです
        /// </summary>
        public HanbaiUploadDataInfoParam()
        {
            // データの初期化
            this.Token = null;
            // The DataMember properties mirror these, so the values set here are what is sent.
            this.UniKCd = 0;
            this.DataInfoList = new List<HanbaiFileInfo>();
            // GroupNo starts empty, the value that marks the first record of a group.
            this.GroupNo = string.Empty;
        }
    }
}
