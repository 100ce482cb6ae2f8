/*
 * Response envelope with four wire fields, errCode, errMessage, result and getTime, mapped through
 * private wrappers onto public properties. The three strings pass through ToStringExt on the way
 * in and on the way out. StatusCode and ErrorCodeUpdateManualy are marked IgnoreDataMember, so
 * they are not part of the data contract and can only be set by code.
 */
using Evnevo.SalLinkWebApi.VM1Client.Extensions;
using System.Runtime.Serialization;

namespace Evnevo.SalLinkWebApi.VM1Client.Web.Result
{
    /// <summary>
    /// パスワードプロテクトをかけて、通信時に受け取る値です。
    /// </summary>
    [DataContract]
    internal class RestReturnWithProtect
    {
        /// <summary>
        /// エラーコードのデータメンバです。
        /// </summary>
        [DataMember(Name = "errCode")]
        private int ErrCodeDataMember { get { return this.ErrCode; } set { this.ErrCode = value; } }

        /// <summary>
        /// エラーメッセージのデータメンバです。
        /// </summary>
        [DataMember(Name = "errMessage")]
        private string ErrMessageDataMember { get { return this.ErrMessage.ToStringExt(); } set { this.ErrMessage = value.ToStringExt(); } }

        /// <summary>
        /// 結果のデータメンバです。
        /// </summary>
        [DataMember(Name = "result")]
        private string ResultDataMember { get { return this.Result.ToStringExt(); } set { this.Result = value.ToStringExt(); } }

        /// <summary>
        /// リクエスト時間のデータメンバです。
        /// </summary>
        [DataMember(Name = "getTime")]
        private string GetTimeDataMember { get { return this.GetTime.ToStringExt(); } set { this.GetTime = value.ToStringExt(); } }

        /// <summary>
        /// エラーコードのゲッター、セッターです。
        /// </summary>
        [IgnoreDataMember]
        public int ErrCode { get; set; }

        /// <summary>
        /// エラーメッセージのゲッター、セッターです。
        /// </summary>
        [IgnoreDataMember]
        public string ErrMessage { get; set; }

        /// <summary>
        /// 結果のゲッター、セッターです。
        /// </summary>
        [IgnoreDataMember]
        public string Result { get; set; }

        /// <summary>
        /// リクエスト時間のゲッター、セッターです。
        /// </summary>
        [IgnoreDataMember]
        public string GetTime { get; set; }

        /// <summary>
        /// ステータスコードのゲッター、セッターです。
        /// </summary>
        [IgnoreDataMember]
        public int StatusCode { get; set; }

        /// <summary>
        /// 手動でステータスコードを更新したかどうか
        /// </summary>
        [IgnoreDataMember]
        public bool ErrorCodeUpdateManualy { get; set; }

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public RestReturnWithProtect()
        {
            // データの初期化
            this.ErrCode = -1;
            // The three strings start null, and their wrappers hand them to ToStringExt whenever
            // they are read for serialization.
            this.ErrMessage = null;
            this.Result = null;
            this.GetTime = null;
            // StatusCode, like ErrCode, starts at -1 on a new instance, a value kept apart from 0.
            this.StatusCode = -1;
            // ErrorCodeUpdateManualy starts false, and nothing in this class changes it.
            this.ErrorCodeUpdateManualy = false;
        }
    }
}
